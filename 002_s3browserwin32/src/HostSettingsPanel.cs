/*
 * A wizard page that can attach a details record to the ConfigRecord held as the page context. A
 * checkbox enables a combo box, filled from the constructor's cols, and a text box with their
 * labels. While it is checked, the page offers the next step only once the combo box has text. The
 * text box is prefilled from the record's Body on show, and the choice goes back to Details on
 * hide.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

public class ExpiryPanel : WizardPage
{
    private global::System.ComponentModel.IContainer components;

    private global::System.Windows.Forms.CheckBox chkDelDirs;

    private global::System.Windows.Forms.TextBox txtDelValue;

    private global::System.Windows.Forms.Label chkDelDirsLabel;

    private global::System.Windows.Forms.ComboBox cmbDelParam;
    private global::System.Windows.Forms.Label label1;
    private global::System.Windows.Forms.Label label4;
    private global::System.Windows.Forms.Label label5;

    public ExpiryPanel(string[] cols, object type) : base(type)
    {
        InitializeComponent();
        CanGoNext = true;
        CanGoBack = true;
        headerText = StringTable.a(53737);
        footerText = StringTable.a(53729);
        cmbDelParam.Items.AddRange(cols);
        chkDelDirs.Click += chkDelDirs_Click;
        cmbDelParam.TextChanged += cmbDelParam_TextChanged;
    }

    private void UpdateNextState()
    {
        // An unchecked box always passes, while a checked box needs non-empty combo text, so a
        // blank entry blocks the next step.
        bool canContinue = !chkDelDirs.Checked || !string.IsNullOrEmpty(cmbDelParam.Text);
        OnEnabledChanged(canContinue);
    }

    protected override void OnVisibleChanged(EventArgs e)
    {
        base.OnVisibleChanged(e);
        ConfigRecord app = context as ConfigRecord;
        if (Visible)
        {
            // Each show overwrites the text box: a TextSetting body gives its Text, any other body
            // gives its Value, and a fixed StringTable suffix is appended.
            txtDelValue.Text = ((app.Body is TextSetting) ? (app.Body as TextSetting).Text : app.Body.Value) + StringTable.a(53527);
            return;
        }
        // An unchecked box stores null, so no earlier choice survives.
        app.Details = (chkDelDirs.Checked ? new ConfigRecord.DetailsInfo { Bucket = cmbDelParam.Text, Prefix = txtDelValue.Text } : null);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
    private void InitializeComponent()
    {
        chkDelDirs = new global::System.Windows.Forms.CheckBox();
        txtDelValue = new global::System.Windows.Forms.TextBox();
        chkDelDirsLabel = new global::System.Windows.Forms.Label();
        cmbDelParam = new global::System.Windows.Forms.ComboBox();
        label1 = new global::System.Windows.Forms.Label();
        label4 = new global::System.Windows.Forms.Label();
        label5 = new global::System.Windows.Forms.Label();
        SuspendLayout();
        chkDelDirs.AutoSize = true;
        chkDelDirs.Location = new global::System.Drawing.Point(25, 18);
        chkDelDirs.Name = StringTable.a(53549);
        chkDelDirs.Size = new global::System.Drawing.Size(118, 20);
        chkDelDirs.TabIndex = 54;
        chkDelDirs.Text = StringTable.a(53382);
        chkDelDirs.UseVisualStyleBackColor = true;
        txtDelValue.Anchor = (global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right);
        txtDelValue.Enabled = false;
        txtDelValue.Location = new global::System.Drawing.Point(45, 180);
        txtDelValue.Name = StringTable.a(53482);
        txtDelValue.Size = new global::System.Drawing.Size(536, 22);
        txtDelValue.TabIndex = 77;
        chkDelDirsLabel.AutoSize = true;
        chkDelDirsLabel.Enabled = false;
        chkDelDirsLabel.Location = new global::System.Drawing.Point(24, 150);
        chkDelDirsLabel.Margin = new global::System.Windows.Forms.Padding(4, 0, 4, 0);
        chkDelDirsLabel.Name = StringTable.a(53496);
        chkDelDirsLabel.Size = new global::System.Drawing.Size(96, 16);
        chkDelDirsLabel.TabIndex = 76;
        chkDelDirsLabel.Text = StringTable.a(53261);
        cmbDelParam.Anchor = (global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right);
        cmbDelParam.Enabled = false;
        cmbDelParam.FormattingEnabled = true;
        cmbDelParam.Location = new global::System.Drawing.Point(45, 88);
        cmbDelParam.Name = StringTable.a(53599);
        cmbDelParam.Size = new global::System.Drawing.Size(536, 24);
        cmbDelParam.TabIndex = 75;
        label1.AutoSize = true;
        label1.Enabled = false;
        label1.Location = new global::System.Drawing.Point(24, 58);
        label1.Margin = new global::System.Windows.Forms.Padding(4, 0, 4, 0);
        label1.Name = StringTable.a(53399);
        label1.Size = new global::System.Drawing.Size(104, 16);
        label1.TabIndex = 74;
        label1.Text = StringTable.a(53622);
        label4.AutoSize = true;
        label4.Enabled = false;
        label4.ForeColor = global::System.Drawing.SystemColors.ControlDark;
        label4.Location = new global::System.Drawing.Point(42, 117);
        label4.Name = StringTable.a(53613);
        label4.Size = new global::System.Drawing.Size(306, 16);
        label4.TabIndex = 78;
        label4.Text = StringTable.a(53412);
        label5.AutoSize = true;
        label5.Enabled = false;
        label5.ForeColor = global::System.Drawing.SystemColors.ControlDark;
        label5.Location = new global::System.Drawing.Point(42, 205);
        label5.Name = StringTable.a(53277);
        label5.Size = new global::System.Drawing.Size(521, 16);
        label5.TabIndex = 79;
        label5.Text = StringTable.a(53286);
        AutoScaleDimensions = new global::System.Drawing.SizeF(8f, 16f);
        AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
        base.Controls.Add(label5);
        base.Controls.Add(label4);
        base.Controls.Add(txtDelValue);
        base.Controls.Add(chkDelDirsLabel);
        base.Controls.Add(cmbDelParam);
        base.Controls.Add(label1);
        base.Controls.Add(chkDelDirs);
        base.Font = new global::System.Drawing.Font(StringTable.a(44661), 9.75f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, (byte)204);
        base.Margin = new global::System.Windows.Forms.Padding(4);
        base.Name = StringTable.a(53554);
        base.Size = new global::System.Drawing.Size(592, 283);
        ResumeLayout(false);
        PerformLayout();
    }

    private void chkDelDirs_Click(object sender, EventArgs e)
    {
        // The controls start disabled in InitializeComponent to match the unchecked box.
        label1.Enabled = chkDelDirs.Checked;
        cmbDelParam.Enabled = chkDelDirs.Checked;
        label4.Enabled = chkDelDirs.Checked;
        chkDelDirsLabel.Enabled = chkDelDirs.Checked;
        txtDelValue.Enabled = chkDelDirs.Checked;
        label5.Enabled = chkDelDirs.Checked;
        UpdateNextState();
    }

    private void cmbDelParam_TextChanged(object sender, EventArgs e)
    {
        UpdateNextState();
    }
}
