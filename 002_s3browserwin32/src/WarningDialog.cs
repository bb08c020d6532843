/*
 * Keeps a dialog open while the application saves its settings and providers and waits for queued
 * transfers, then lets it close. FormClosing cancels every close until closeAllowed is set, and
 * ControlBox is off so the user cannot dismiss it. When shown, it saves state. If
 * TransferQueue.buy is above zero it subscribes to TransferFinished and calls TransferQueue.c;
 * otherwise it finishes at once. Finishing logs, flushes the log and closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public class WarningDialog : BaseForm
{
    private bool closeAllowed;
    private CloseReason closeReason;
    private IContainer components;
    private Label messageLabel;
    private PictureBox iconPictureBox;

    public WarningDialog(CloseReason reason)
        : base(new Size(320, 115))
    {
        this.InitializeComponent();
        RestoreSizeAndPosition();
        this.closeReason = reason;
        this.Text = Endpoints.ReportUrl;
        this.FormClosing += new FormClosingEventHandler(this.WarningDialog_FormClosing);
        this.Shown += new EventHandler(this.WarningDialog_Shown);
        Logger.Instance.InfoWithArg(Strings.EventLogPromptForFirstRun, this.closeReason.ToString());
    }

    /// <summary>
    /// Sets the flag and unsubscribes before the thread check. A call from another thread therefore
    /// does both and then runs again on the UI thread, where removing the already-removed handler
    /// has no effect.
    /// </summary>
    private void OnTransfersFinished()
    {
        this.closeAllowed = true;
        TransferQueue.TransferFinished -= new TransferQueue.ChangedHandler(this.OnTransfersFinished);
        if (this.InvokeRequired)
        {
            this.BeginInvoke((Delegate)new TransferQueue.ChangedHandler(this.OnTransfersFinished));
            return;
        }
        Logger.Instance.Info(Logs.InfoLog01);
        Logger.Instance.Flush();
        this.Close();
    }

    private void WarningDialog_FormClosing(object sender, FormClosingEventArgs e) 
    {
        // Until a finish has been seen, this cancels user and programmatic closes alike.
        e.Cancel = !this.closeAllowed;
    }

    private void WarningDialog_Shown(object sender, EventArgs e)
    {
        AppSettings.hc_.WriteToDisk();
        AccountStore.SaveCurrentProviders();
        // Subscribing before the call to c means a finish raised during that call is not missed.
        if (TransferQueue.buy > 0)
        {
            TransferQueue.TransferFinished += new TransferQueue.ChangedHandler(this.OnTransfersFinished);
            TransferQueue.c();
        }
        else
        {
            this.OnTransfersFinished();
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    private void InitializeComponent()
    {
        this.messageLabel = new Label();
        this.iconPictureBox = new PictureBox();
        ((ISupportInitialize)this.iconPictureBox).BeginInit();

        this.SuspendLayout();
        this.iconPictureBox.Image = s3browser_win32.Properties.Resources.promo;
        this.iconPictureBox.Location = new Point(32, 28);
        this.iconPictureBox.Name = "pictureBox1";
        this.iconPictureBox.Size = new Size(16, 16);
        this.iconPictureBox.TabIndex = 5;
        this.iconPictureBox.TabStop = false;
        this.messageLabel.AutoSize = true;
        this.messageLabel.Location = new Point(55, 28);
        this.messageLabel.Margin = new Padding(4, 0, 4, 0);
        this.messageLabel.Name = "clickhereLabel";
        this.messageLabel.Size = new Size(212, 16);
        this.messageLabel.TabIndex = 4;
        this.messageLabel.Text = "Please connect to AWS to get started";
        this.AutoScaleDimensions = new SizeF(8f, 16f);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.Controls.Add((Control)this.iconPictureBox);
        this.Controls.Add((Control)this.messageLabel);
        this.Name = "PromptForFirstRunWindow";
        this.StartPosition = FormStartPosition.Manual;
        this.ControlBox = false;
        this.ClientSize = new Size(304, 77);
        this.Font = new Font("Microsoft Sans Serif", 9.75f);
        this.Margin = new Padding(4);
        ((ISupportInitialize)this.iconPictureBox).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
    #endregion
}
