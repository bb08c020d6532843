/*
 * A read-only panel showing a name, a value and a bold summary. It has a button that copies the
 * name and value, formatted together with currentItem, to the clipboard, and a help link. Callers
 * fill it through the text properties and currentItem. In trial mode both text boxes are disabled,
 * and the copy button shows an upgrade prompt instead of copying; answering Yes opens a help topic
 * built from the prompt's source string.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

public class OutputBox : UserControl
{
	private System.ComponentModel.IContainer components;

	private TextBox valueTextBox;

	private Label valueLabel;

	/// <summary>
	/// Starts as a Credential built from an empty string, so the copy format has a value before a
	/// caller assigns one.
	/// </summary>
	public Credential currentItem = new Credential("");

	private TextBox nameTextBox;

	private Label nameLabel;

	private Label summaryLabel;

	private Button copyButton;

	private Label hintLabel;

	private HoverLinkLabel helpLink;

	public string NameText
	{
		get
		{
			return this.nameTextBox.Text;
		}
		set
		{
			this.nameTextBox.Text = value;
		}
	}

	public string ValueText
	{
		get
		{
			return this.valueTextBox.Text;
		}
		set
		{
			this.valueTextBox.Text = value;
		}
	}

	public string SummaryText
	{
		get
		{
			return this.summaryLabel.Text;
		}
		set
		{
			this.summaryLabel.Text = value;
		}
	}

	public bool LinkVisible
	{
		get
		{
			return this.helpLink.Visible;
		}
		set
		{
			this.helpLink.Visible = value;
		}
	}

	public OutputBox()
	{
		this.InitializeComponent();
		// Must follow InitializeComponent, which creates the text boxes disabled here.
		if (LicenseActivator.IsTrial)
		{
			this.nameTextBox.Enabled = (this.valueTextBox.Enabled = false);
		}
	}

	private void OnCopyClick(object sender, EventArgs e)
	{
		if (LicenseActivator.IsTrial)
		{
			OutputBox.PromptUpgrade(StringTable.a(30452));
			return;
		}
		string message = string.Format(StringTable.a(30209), this.NameText, this.ValueText, this.currentItem);
		ClipboardHelper.CopyToClipboard(message);
	}

	private static void PromptUpgrade(string source)
	{
		if (DialogResult.Yes == MessageBox.Show(global::s3browser_win32.Properties.Resources.Text51 + StringTable.a(34746) + global::s3browser_win32.Properties.Resources.Text44, AppStrings.DetailsText, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk))
		{
			HelpLauncher.ShowHelpTopic(AppStrings.BuildLink(source));
		}
	}

	private void OnLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
	{
		HelpLauncher.ShowHelpTopic(AppStrings.Message07);
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && this.components != null)
		{
			this.components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		this.nameTextBox = new System.Windows.Forms.TextBox();
		this.nameLabel = new System.Windows.Forms.Label();
		this.valueTextBox = new System.Windows.Forms.TextBox();
		this.valueLabel = new System.Windows.Forms.Label();
		this.summaryLabel = new System.Windows.Forms.Label();
		this.copyButton = new System.Windows.Forms.Button();
		this.hintLabel = new System.Windows.Forms.Label();
		this.helpLink = new HoverLinkLabel();
		this.SuspendLayout();
		this.nameTextBox.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
		this.nameTextBox.Location = new System.Drawing.Point(161, 29);
		this.nameTextBox.Name = StringTable.a(30144);
		this.nameTextBox.ReadOnly = true;
		this.nameTextBox.Size = new System.Drawing.Size(594, 22);
		this.nameTextBox.TabIndex = 0;
		this.nameLabel.AutoSize = true;
		this.nameLabel.Location = new System.Drawing.Point(19, 32);
		this.nameLabel.Name = StringTable.a(44440);
		this.nameLabel.Size = new System.Drawing.Size(98, 16);
		this.nameLabel.TabIndex = 52;
		this.nameLabel.Text = StringTable.a(61888);
		this.valueTextBox.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
		this.valueTextBox.Location = new System.Drawing.Point(161, 69);
		this.valueTextBox.Name = StringTable.a(30272);
		this.valueTextBox.ReadOnly = true;
		this.valueTextBox.Size = new System.Drawing.Size(594, 22);
		this.valueTextBox.TabIndex = 1;
		this.valueLabel.AutoSize = true;
		this.valueLabel.Location = new System.Drawing.Point(19, 72);
		this.valueLabel.Name = StringTable.a(65384);
		this.valueLabel.Size = new System.Drawing.Size(121, 16);
		this.valueLabel.TabIndex = 54;
		this.valueLabel.Text = StringTable.a(30024);
		this.summaryLabel.AutoSize = true;
		this.summaryLabel.Location = new System.Drawing.Point(0, 0);
		this.summaryLabel.Name = StringTable.a(55453);
		this.summaryLabel.Font = new System.Drawing.Font(StringTable.a(44661), 9.75f, FontStyle.Bold, GraphicsUnit.Point, 204);
		this.summaryLabel.Size = new System.Drawing.Size(249, 16);
		this.summaryLabel.TabIndex = 56;
		this.summaryLabel.Text = StringTable.a(22539);
		this.copyButton.Image = global::s3browser_win32.Properties.Resources.Image64;
		this.copyButton.Location = new System.Drawing.Point(22, 148);
		this.copyButton.Margin = new System.Windows.Forms.Padding(4);
		this.copyButton.Name = StringTable.a(30162);
		this.copyButton.Size = new System.Drawing.Size(339, 36);
		this.copyButton.TabIndex = 2;
		this.copyButton.Text = StringTable.a(30317);
		this.copyButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
		this.copyButton.UseVisualStyleBackColor = true;
		this.copyButton.Click += new System.EventHandler(this.OnCopyClick);
		this.hintLabel.AutoSize = true;
		this.hintLabel.Location = new System.Drawing.Point(19, 117);
		this.hintLabel.Name = StringTable.a(44597);
		this.hintLabel.Size = new System.Drawing.Size(523, 16);
		this.hintLabel.TabIndex = 58;
		this.hintLabel.Text = StringTable.a(30183);
		this.helpLink.AutoSize = true;
		this.helpLink.Location = new System.Drawing.Point(19, 196);
		this.helpLink.Name = StringTable.a(55779);
		this.helpLink.Size = new System.Drawing.Size(358, 16);
		this.helpLink.TabIndex = 3;
		this.helpLink.TabStop = true;
		this.helpLink.Text = StringTable.a(30107);
		this.helpLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnLinkClicked);
		this.AutoScaleDimensions = new System.Drawing.SizeF(8f, 16f);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add(this.helpLink);
		this.Controls.Add(this.hintLabel);
		this.Controls.Add(this.copyButton);
		this.Controls.Add(this.summaryLabel);
		this.Controls.Add(this.valueTextBox);
		this.Controls.Add(this.valueLabel);
		this.Controls.Add(this.nameTextBox);
		this.Controls.Add(this.nameLabel);
		this.Font = new System.Drawing.Font(StringTable.a(44661), 9.75f, FontStyle.Regular, GraphicsUnit.Point, 204);
		this.Margin = new System.Windows.Forms.Padding(4);
		this.Name = StringTable.a(30300);
		this.Size = new System.Drawing.Size(758, 424);
		this.ResumeLayout(false);
		this.PerformLayout();
	}
}
