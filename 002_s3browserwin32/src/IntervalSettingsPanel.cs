/*
 * A wizard page that collects a path, a match mode, a value and an interval, and writes them into
 * the ConfigRecord held as the page context when it is hidden. On show it reveals or hides the
 * mode, value and interval controls based on the record's Mode and Active. On hide it stores the
 * path, the radio choice, the value, and the interval scaled by the selected unit.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

public class DurationPanel : WizardPage
{
    private global::System.ComponentModel.IContainer components;

    private global::System.Windows.Forms.TextBox txtGetValue;

    private global::System.Windows.Forms.Label lblGetVal;

    private global::System.Windows.Forms.Label label1;

    private global::System.Windows.Forms.Label label2;

    private global::System.Windows.Forms.TextBox txtGetPath;

    private global::System.Windows.Forms.RadioButton rbInside;

    private global::System.Windows.Forms.RadioButton rbLeft;

    private global::System.Windows.Forms.Label label4;

    private ParentTintedTextBox label5;

    private ParentTintedTextBox label6;

    private global::System.Windows.Forms.ComboBox cmbSizeMetric;

    private global::System.Windows.Forms.NumericUpDown nudSize;

    private global::System.Windows.Forms.Label label8;

    private ParentTintedTextBox label9;

    public DurationPanel(object args) : base(args)
    {
        InitializeComponent();
        CanGoNext = true;
        CanGoBack = true;
        headerText = StringTable.a(55175);
        footerText = StringTable.a(55198);
        // Starting on the first unit keeps the switch below off its default branch unless the
        // selection is lost.
        cmbSizeMetric.SelectedIndex = 0;
    }

    protected override void OnVisibleChanged(EventArgs e)
    {
        base.OnVisibleChanged(e);
        var browser = context as ConfigRecord;
        // The match mode, value and interval are offered only when Mode is zero and Active is false;
        // the path is always shown.
        bool showInterval = browser.Mode == 0 && !browser.Active;
        if (Visible)
        {
            label4.Visible = showInterval;
            rbLeft.Visible = showInterval;
            rbInside.Visible = showInterval;
            label5.Visible = showInterval;
            lblGetVal.Visible = showInterval;
            txtGetValue.Visible = showInterval;
            label6.Visible = showInterval;
            label8.Visible = showInterval;
            nudSize.Visible = showInterval;
            cmbSizeMetric.Visible = showInterval;
            label9.Visible = showInterval;
            return;
        }

        // The write-back runs on every hide, even when the interval controls were hidden, so
        // Caption and Note then come from whatever those controls hold.
        browser.Visible = true;
        browser.Title = txtGetPath.Text;
        // rbLeft starts checked, so Locked stays false unless the other button was picked.
        browser.Locked = rbInside.Checked;
        browser.Caption = txtGetValue.Text;

        // Index 0 stores the number as is, and indexes 1 to 3 multiply it by 60, 3600 and 86400.
        // For example, 2 with index 2 stores "7200".
        switch (cmbSizeMetric.SelectedIndex)
        {
            case 0:
                browser.Note = nudSize.Value.ToString();
                break;
            case 1:
                browser.Note = (nudSize.Value * 60m).ToString();
                break;
            case 2:
                browser.Note = (nudSize.Value * 3600m).ToString();
                break;
            case 3:
                browser.Note = (nudSize.Value * 86400m).ToString();
                break;
            // With no unit selected Note keeps its previous value and only a warning is logged.
            default:
                Logger.Instance.LogError(StringTable.a(55236));
                break;
        }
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
        ComponentResourceManager resources = new ComponentResourceManager(typeof(DurationPanel));
        txtGetValue = new global::System.Windows.Forms.TextBox();
        lblGetVal = new global::System.Windows.Forms.Label();
        label1 = new global::System.Windows.Forms.Label();
        label2 = new global::System.Windows.Forms.Label();
        txtGetPath = new global::System.Windows.Forms.TextBox();
        rbInside = new global::System.Windows.Forms.RadioButton();
        rbLeft = new global::System.Windows.Forms.RadioButton();
        label4 = new global::System.Windows.Forms.Label();
        label5 = new ParentTintedTextBox();
        label6 = new ParentTintedTextBox();
        cmbSizeMetric = new System.Windows.Forms.ComboBox();
        nudSize = new System.Windows.Forms.NumericUpDown();
        label8 = new global::System.Windows.Forms.Label();
        label9 = new ParentTintedTextBox();
        ((global::System.ComponentModel.ISupportInitialize)nudSize).BeginInit();
        SuspendLayout();
        txtGetValue.Anchor = (global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right);
        txtGetValue.Location = new global::System.Drawing.Point(46, 240);
        txtGetValue.Name = StringTable.a(54814);
        txtGetValue.Size = new global::System.Drawing.Size(725, 22);
        txtGetValue.TabIndex = 77;
        lblGetVal.AutoSize = true;
        lblGetVal.Location = new global::System.Drawing.Point(25, 210);
        lblGetVal.Margin = new global::System.Windows.Forms.Padding(4, 0, 4, 0);
        lblGetVal.Name = StringTable.a(55010);
        lblGetVal.Size = new global::System.Drawing.Size(127, 16);
        lblGetVal.TabIndex = 76;
        lblGetVal.Text = StringTable.a(54795);
        label1.AutoSize = true;
        label1.Location = new global::System.Drawing.Point(25, 16);
        label1.Margin = new global::System.Windows.Forms.Padding(4, 0, 4, 0);
        label1.Name = StringTable.a(55293);
        label1.Size = new global::System.Drawing.Size(68, 16);
        label1.TabIndex = 74;
        label1.Text = StringTable.a(55048);
        label2.AutoSize = true;
        label2.ForeColor = global::System.Drawing.SystemColors.ControlDark;
        label2.Location = new global::System.Drawing.Point(43, 75);
        label2.Name = StringTable.a(55166);
        label2.Size = new global::System.Drawing.Size(526, 16);
        label2.TabIndex = 78;
        label2.Text = StringTable.a(54925);
        txtGetPath.Anchor = (global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right);
        txtGetPath.Location = new global::System.Drawing.Point(46, 46);
        txtGetPath.MaxLength = 128;
        txtGetPath.Name = StringTable.a(54998);
        txtGetPath.Size = new global::System.Drawing.Size(725, 22);
        txtGetPath.TabIndex = 80;
        rbInside.AutoSize = true;
        rbInside.Location = new global::System.Drawing.Point(242, 134);
        rbInside.Name = StringTable.a(55047);
        rbInside.Size = new global::System.Drawing.Size(102, 20);
        rbInside.TabIndex = 85;
        rbInside.Text = StringTable.a(55079);
        rbInside.UseVisualStyleBackColor = true;
        rbLeft.AutoSize = true;
        rbLeft.Checked = true;
        rbLeft.Location = new global::System.Drawing.Point(46, 134);
        rbLeft.Name = StringTable.a(55129);
        rbLeft.Size = new global::System.Drawing.Size(138, 20);
        rbLeft.TabIndex = 84;
        rbLeft.TabStop = true;
        rbLeft.Text = StringTable.a(55276);
        rbLeft.UseVisualStyleBackColor = true;
        label4.AutoSize = true;
        label4.Location = new global::System.Drawing.Point(25, 110);
        label4.Margin = new global::System.Windows.Forms.Padding(4, 0, 4, 0);
        label4.Name = StringTable.a(54633);
        label4.Size = new global::System.Drawing.Size(136, 16);
        label4.TabIndex = 83;
        label4.Text = StringTable.a(54641);
        label5.Anchor = (global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right);
        label5.BackColor = global::System.Drawing.SystemColors.Control;
        label5.BorderStyle = global::System.Windows.Forms.BorderStyle.None;
        label5.ForeColor = global::System.Drawing.SystemColors.ControlDark;
        label5.Location = new global::System.Drawing.Point(46, 160);
        label5.Multiline = true;
        label5.Name = StringTable.a(54816);
        label5.Size = new global::System.Drawing.Size(725, 35);
        label5.TabIndex = 86;
        label5.Text = StringTable.a(54404);
        label6.Anchor = (global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right);
        label6.BackColor = global::System.Drawing.SystemColors.Control;
        label6.BorderStyle = global::System.Windows.Forms.BorderStyle.None;
        label6.ForeColor = global::System.Drawing.SystemColors.ControlDark;
        label6.Location = new global::System.Drawing.Point(46, 268);
        label6.Multiline = true;
        label6.Name = StringTable.a(54900);
        label6.Size = new global::System.Drawing.Size(725, 23);
        label6.TabIndex = 87;
        label6.Text = StringTable.a(54708);
        cmbSizeMetric.FormattingEnabled = true;
        cmbSizeMetric.Items.AddRange(new object[] {
        StringTable.a(54604),
        StringTable.a(54596),
        StringTable.a(54620),
        StringTable.a(54614)});
        cmbSizeMetric.Location = new global::System.Drawing.Point(131, 333);
        cmbSizeMetric.Name = StringTable.a(54583);
        cmbSizeMetric.Size = new global::System.Drawing.Size(100, 24);
        cmbSizeMetric.TabIndex = 90;
        nudSize.Location = new global::System.Drawing.Point(46, 333);
        nudSize.Name = StringTable.a(54904);
        nudSize.Size = new global::System.Drawing.Size(54, 22);
        nudSize.TabIndex = 89;
        label8.AutoSize = true;
        label8.Location = new global::System.Drawing.Point(25, 303);
        label8.Margin = new global::System.Windows.Forms.Padding(4, 0, 4, 0);
        label8.Name = StringTable.a(54860);
        label8.Size = new global::System.Drawing.Size(206, 16);
        label8.TabIndex = 88;
        label8.Text = StringTable.a(54872);
        label9.Anchor = (global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right);
        label9.BackColor = global::System.Drawing.SystemColors.Control;
        label9.BorderStyle = global::System.Windows.Forms.BorderStyle.None;
        label9.ForeColor = global::System.Drawing.SystemColors.ControlDark;
        label9.Location = new global::System.Drawing.Point(28, 363);
        label9.Multiline = true;
        label9.Name = StringTable.a(54673);
        label9.Size = new global::System.Drawing.Size(743, 37);
        label9.TabIndex = 91;
        label9.Text = resources.GetString(StringTable.a(54689));
        AutoScaleDimensions = new global::System.Drawing.SizeF(8f, 16f);
        AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
        base.Controls.Add(label9);
        base.Controls.Add(cmbSizeMetric);
        base.Controls.Add(nudSize);
        base.Controls.Add(label8);
        base.Controls.Add(label6);
        base.Controls.Add(label5);
        base.Controls.Add(rbInside);
        base.Controls.Add(rbLeft);
        base.Controls.Add(label4);
        base.Controls.Add(txtGetPath);
        base.Controls.Add(label2);
        base.Controls.Add(txtGetValue);
        base.Controls.Add(lblGetVal);
        base.Controls.Add(label1);
        base.Font = new global::System.Drawing.Font(StringTable.a(44661), 9.75f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, (byte)204);
        base.Margin = new global::System.Windows.Forms.Padding(4);
        base.Name = StringTable.a(55100);
        base.Size = new global::System.Drawing.Size(781, 415);
        ((global::System.ComponentModel.ISupportInitialize)nudSize).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }
}
