/*
 * Keeps a shutdown notice on screen until pending transfers have been flushed, then closes itself.
 * The constructor logs the close reason and wires two handlers. When the form is first shown, it
 * saves settings and reloads accounts. If Flusher reports pending work, it waits for
 * TransferFinished; otherwise it finishes at once. Until OnFlushCompleted sets closeAllowed, every
 * close request is cancelled, and the control box is hidden.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public class ShutdownNoticeForm : LayoutForm
{
    private bool closeAllowed;
    private CloseReason closeReason;
    private IContainer components;
    private Label messageLabel;
    private PictureBox iconPictureBox;

    public ShutdownNoticeForm(CloseReason reason)
        : base(new Size(320, 115))
    {
        this.InitializeComponent();
        this.Text = AppStrings.DetailsText;
        this.closeReason = reason;
        this.FormClosing += new FormClosingEventHandler(this.ShutdownNoticeForm_FormClosing);
        this.RestoreSizeAndPosition();
        this.Shown += new EventHandler(this.ShutdownNoticeForm_Shown);
        Logger.Instance.LogWithArg(StringTable.a(65500), this.closeReason.ToString());
    }

    private void OnFlushCompleted()
    {
        // closeAllowed is set before the thread check, so the Close call at the end is not
        // cancelled by the FormClosing handler.
        this.closeAllowed = true;
        // Detaching here stops later TransferFinished events from re-entering. On the re-entry
        // from BeginInvoke, removing a handler that is no longer attached does nothing.
        Flusher.TransferFinished -= new Flusher.ChangedHandler(this.OnFlushCompleted);
        if (this.InvokeRequired)
        {
            // TransferFinished may arrive off the UI thread, so the call is queued to the form's
            // thread and this method runs again from the top.
            this.BeginInvoke(new Flusher.ChangedHandler(this.OnFlushCompleted));
            return;
        }
        Logger.Instance.LogInfo(StringTable.a(65047));
        Logger.Instance.Flush();
        this.Close();
    }

    private void ShutdownNoticeForm_FormClosing(object sender, FormClosingEventArgs e)
    {
        // This blocks user and system close attempts alike until the flush has completed.
        e.Cancel = !this.closeAllowed;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
            this.components.Dispose();
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.iconPictureBox = new PictureBox();
        this.messageLabel = new Label();
        ((ISupportInitialize) this.iconPictureBox).BeginInit();
        this.SuspendLayout();
        this.iconPictureBox.Image = s3browser_win32.Properties.Resources.Image191;
        this.iconPictureBox.Location = new Point(32, 28);
        this.iconPictureBox.Name = StringTable.a(54548);
        this.iconPictureBox.Size = new Size(16, 16);
        this.iconPictureBox.TabIndex = 5;
        this.iconPictureBox.TabStop = false;
        this.messageLabel.AutoSize = true;
        this.messageLabel.Location = new Point(55, 28);
        this.messageLabel.Margin = new Padding(4, 0, 4, 0);
        this.messageLabel.Name = StringTable.a(65106);
        this.messageLabel.Size = new Size(212, 16);
        this.messageLabel.TabIndex = 4;
        this.messageLabel.Text = StringTable.a(65100);
        this.AutoScaleDimensions = new SizeF(8f, 16f);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.ClientSize = new Size(304, 77);
        this.ControlBox = false;
        this.Font = new Font(StringTable.a(43007), 9.75f);
        this.Margin = new Padding(4);
        this.Name = StringTable.a(65061);
        this.StartPosition = FormStartPosition.Manual;
        this.Text = StringTable.a(65114);
        this.Controls.Add(this.iconPictureBox);
        this.Controls.Add(this.messageLabel);
        ((ISupportInitialize) this.iconPictureBox).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    private void ShutdownNoticeForm_Shown(object sender, EventArgs e)
    {
        AppSettings.Instance.WriteToDisk();
        AccountManager.ReloadAccounts();
        // With nothing pending, completion runs directly, so the form closes right after it
        // appears.
        if (Flusher.TotalCount > 0)
        {
            Flusher.TransferFinished += new Flusher.ChangedHandler(this.OnFlushCompleted);
            Flusher.RefreshTasks();
        }
        else
        {
            this.OnFlushCompleted();
        }
    }
}
