/*
 * Shows caller-supplied text in a read-only, scrollable, non-wrapping box inside a resizable
 * dialog centered on screen. OK and Cancel each set the dialog result and close, and the bottom
 * link opens a help topic. ResultText reads the box contents back after the dialog closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using s3browser_win32.Properties;

public class TextViewerDialog : Form {
    private System.ComponentModel.IContainer components;
    private PictureBox iconPictureBox;
    private Label titleLabel;
    private TextBox resultTextBox;
    private Button okButton;
    private Button cancelButton;
    private Label descriptionLabel;
    private Label productLabel;
    private Label hintLabel;
    private Label supportLabel;
    private HoverLinkLabel supportLink;

    /// <summary>
    /// InitializeComponent must run first because it creates the labels and box. It also gives them
    /// initial texts, which the lines below overwrite with formatted resource strings.
    /// </summary>
    public TextViewerDialog(string text) {
        InitializeComponent();
        productLabel.Text = string.Format(Resources.Text14, AppStrings.ProductName);
        Text = StringTable.a(34709);
        descriptionLabel.Text = string.Format(Resources.Text12, StringTable.a(955));
        resultTextBox.Text = text;
        titleLabel.Text = Resources.Text13;
    }

    /// <summary>
    /// Both buttons set DialogResult before Close so a modal ShowDialog caller can tell them apart.
    /// </summary>
    private void OnCancelClick(object sender, EventArgs e) {
        DialogResult = DialogResult.Cancel;
        Close();
    }

    private void OnOkClick(object sender, EventArgs e) {
        DialogResult = DialogResult.OK;
        Close();
    }

    private void OnSupportLinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
        HelpLauncher.ShowHelpTopic(AppStrings.Message47);
    }

    protected override void Dispose(bool disposing) {
        if (disposing)
            if (components != null) components.Dispose();
        base.Dispose(disposing);
    }

    private void InitializeComponent() {
        iconPictureBox = new PictureBox();
        titleLabel = new Label();
        resultTextBox = new TextBox();
        okButton = new Button();
        cancelButton = new Button();
        descriptionLabel = new Label();
        productLabel = new Label();
        hintLabel = new Label();
        supportLabel = new Label();
        supportLink = new HoverLinkLabel();
        ((System.ComponentModel.ISupportInitialize)iconPictureBox).BeginInit();
        SuspendLayout();
        //
        // okButton
        //
        okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        okButton.Image = Resources.Image138;
        okButton.Location = new Point(469, 513);
        okButton.Margin = new Padding(4);
        okButton.Name = StringTable.a(853);
        okButton.Size = new Size(100, 36);
        okButton.TabIndex = 18;
        okButton.Text = StringTable.a(877);
        okButton.TextImageRelation = TextImageRelation.ImageBeforeText;
        okButton.UseVisualStyleBackColor = true;
        okButton.Click += OnOkClick;
        //
        // cancelButton
        //
        cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        cancelButton.Image = Resources.Image29;
        cancelButton.Location = new Point(577, 513);
        cancelButton.Margin = new Padding(4);
        cancelButton.Name = StringTable.a(55756);
        cancelButton.Size = new Size(100, 36);
        cancelButton.TabIndex = 19;
        cancelButton.Text = StringTable.a(55363);
        cancelButton.TextImageRelation = TextImageRelation.ImageBeforeText;
        cancelButton.UseVisualStyleBackColor = true;
        cancelButton.Click += OnCancelClick;
        //
        // iconPictureBox
        //
        iconPictureBox.Location = new Point(16, 16);
        iconPictureBox.Margin = new Padding(4);
        iconPictureBox.Name = StringTable.a(55516);
        iconPictureBox.Size = new Size(48, 48);
        iconPictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
        iconPictureBox.TabIndex = 0;
        iconPictureBox.Image = Resources.cn;
        iconPictureBox.TabStop = false;
        //
        // titleLabel
        //
        titleLabel.AutoSize = true;
        titleLabel.Location = new Point(79, 16);
        titleLabel.Margin = new Padding(5, 0, 5, 0);
        titleLabel.Name = StringTable.a(999);
        titleLabel.Size = new Size(113, 16);
        titleLabel.TabIndex = 16;
        titleLabel.Text = StringTable.a(642);
        titleLabel.Font = new Font(StringTable.a(44661), 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
        //
        // resultTextBox
        //
        resultTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        resultTextBox.Font = new Font(StringTable.a(64261), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        resultTextBox.Location = new Point(16, 103);
        resultTextBox.Margin = new Padding(4);
        resultTextBox.Multiline = true;
        resultTextBox.Name = StringTable.a(881);
        resultTextBox.ReadOnly = true;
        resultTextBox.ScrollBars = ScrollBars.Both;
        resultTextBox.Size = new Size(661, 393);
        resultTextBox.TabIndex = 17;
        resultTextBox.WordWrap = false;
        //
        // descriptionLabel
        //
        descriptionLabel.Text = StringTable.a(948);
        descriptionLabel.AutoSize = true;
        descriptionLabel.Location = new Point(79, 48);
        descriptionLabel.Margin = new Padding(5, 0, 5, 0);
        descriptionLabel.Name = StringTable.a(864);
        descriptionLabel.Size = new Size(116, 16);
        descriptionLabel.TabIndex = 15;
        //
        // productLabel
        //
        productLabel.AutoSize = true;
        productLabel.Font = new Font(StringTable.a(44661), 9.75F);
        productLabel.Location = new Point(79, 74);
        productLabel.Margin = new Padding(5, 0, 5, 0);
        productLabel.Name = StringTable.a(966);
        productLabel.Size = new Size(116, 16);
        productLabel.TabIndex = 23;
        productLabel.Text = StringTable.a(859);
        //
        // hintLabel
        //
        hintLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        hintLabel.AutoSize = true;
        hintLabel.Font = new Font(StringTable.a(44661), 9.75F);
        hintLabel.Location = new Point(13, 510);
        hintLabel.Margin = new Padding(5, 0, 5, 0);
        hintLabel.Name = StringTable.a(44591);
        hintLabel.Size = new Size(197, 16);
        hintLabel.TabIndex = 24;
        hintLabel.Text = StringTable.a(670);
        //
        // supportLabel
        //
        supportLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        supportLabel.AutoSize = true;
        supportLabel.Font = new Font(StringTable.a(44661), 9.75F);
        supportLabel.Location = new Point(79, 534);
        supportLabel.Margin = new Padding(5, 0, 5, 0);
        supportLabel.Name = StringTable.a(44440);
        supportLabel.Size = new Size(319, 16);
        supportLabel.TabIndex = 25;
        supportLabel.Text = StringTable.a(786);
        //
        // supportLink
        //
        supportLink.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        supportLink.AutoSize = true;
        supportLink.Location = new Point(13, 534);
        supportLink.Name = StringTable.a(1008);
        supportLink.Size = new Size(67, 16);
        supportLink.TabIndex = 26;
        supportLink.TabStop = true;
        supportLink.Text = StringTable.a(773);
        supportLink.LinkClicked += OnSupportLinkClicked;
        //
        // TextViewerDialog
        //
        AutoScaleDimensions = new SizeF(8F, 16F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(694, 562);
        Controls.Add(supportLink);
        Controls.Add(supportLabel);
        Controls.Add(hintLabel);
        Controls.Add(productLabel);
        Controls.Add(okButton);
        Controls.Add(cancelButton);
        Controls.Add(resultTextBox);
        Controls.Add(titleLabel);
        Controls.Add(descriptionLabel);
        Controls.Add(iconPictureBox);
        Font = new Font(StringTable.a(44661), 9.75F);
        Margin = new Padding(4);
        MinimumSize = new Size(710, 400);
        Name = StringTable.a(983);
        StartPosition = FormStartPosition.CenterScreen;
        ((System.ComponentModel.ISupportInitialize)iconPictureBox).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }

    public string ResultText {
        get { return resultTextBox.Text; }
    }
}
