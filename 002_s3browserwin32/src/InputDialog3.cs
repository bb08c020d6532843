/*
 * Asks for one line of text, with optional autocomplete suggestions, and closes with DialogResult
 * OK or Cancel. OK is enabled only while the box has text, and Enter in the box clicks OK. Once
 * shown, the box is focused, its text is selected, and it is moved to sit just after the hint
 * label.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using s3browser_win32.Properties;

public class AutoCompleteDialog : LayoutForm
{
	private IContainer components;

	public Label HintLabel;

	private Button cancelButton;

	private Button okButton;

	public TextBox InputBox;

	private Label errorLabel;

	public string InputText
	{
		get
		{
			return InputBox.Text;
		}
		set
		{
			InputBox.Text = value;
		}
	}

	public string[] AutoCompleteItems
	{
		set
		{
			AutoCompleteStringCollection items = new AutoCompleteStringCollection();
			// Each assignment builds a new collection, so earlier suggestions are replaced rather
			// than merged.
			items.AddRange(value);
			InputBox.AutoCompleteSource = AutoCompleteSource.CustomSource;
			InputBox.AutoCompleteCustomSource = items;
			InputBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
		}
	}

	public void ShowError(string message)
	{
		errorLabel.Text = message;
		errorLabel.Visible = true;
	}

	public AutoCompleteDialog(Size size)
		: base(size)
	{
		InitializeComponent();
		RestoreSizeAndPosition();
		InputBox.TextChanged += new EventHandler(InputBox_TextChanged);
		Shown += new EventHandler(InputDialog3_ShownLayout);
	}

	private void UpdateOkButton()
	{
		okButton.Enabled = !string.IsNullOrEmpty(InputBox.Text);
	}

	private void OkButton_Click(object sender, EventArgs e)
	{
		if (string.IsNullOrEmpty(InputBox.Text))
		{
			// The message is the prefix string plus the hint in lower case, with trailing colons
			// trimmed; e.g. the hint "Name:" ends as "...name".
			errorLabel.Text = StringTable.a(4003) + HintLabel.Text.ToLower();
			errorLabel.Text = errorLabel.Text.TrimEnd(new char[] { ':' });
			errorLabel.Visible = true;
			return;
		}
		DialogResult = DialogResult.OK;
		Close();
	}

	private void CancelButton_Click(object sender, EventArgs e)
	{
		DialogResult = DialogResult.Cancel;
		Close();
	}

	private void InputBox_KeyPress(object sender, KeyPressEventArgs e)
	{
		errorLabel.Visible = false;
		// Enter arrives in KeyPress as '\r'.
		if (e.KeyChar == '\r')
		{
			okButton.PerformClick();
		}
	}

	private void InputDialog3_Shown(object sender, EventArgs e)
	{
		InputBox.Focus();
		InputBox.SelectAll();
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
		ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(AutoCompleteDialog));
		HintLabel = new Label();
		InputBox = new TextBox();
		cancelButton = new Button();
		okButton = new Button();
		errorLabel = new Label();
		SuspendLayout();
		HintLabel.AutoSize = true;
		HintLabel.Location = new Point(17, 23);
		HintLabel.Margin = new Padding(4, 0, 4, 0);
		HintLabel.Name = StringTable.a(44591);
		HintLabel.Size = new Size(0, 16);
		HintLabel.TabIndex = 0;
		InputBox.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
		InputBox.Location = new Point(155, 20);
		InputBox.Margin = new Padding(4);
		InputBox.Name = StringTable.a(4046);
		InputBox.Size = new Size(373, 22);
		InputBox.TabIndex = 1;
		InputBox.KeyPress += new KeyPressEventHandler(InputBox_KeyPress);
		cancelButton.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
		cancelButton.Image = Resources.Image29;
		cancelButton.Location = new Point(428, 61);
		cancelButton.Margin = new Padding(4);
		cancelButton.Name = StringTable.a(55756);
		cancelButton.Size = new Size(100, 36);
		cancelButton.TabIndex = 3;
		cancelButton.Text = StringTable.a(55363);
		cancelButton.TextImageRelation = TextImageRelation.ImageBeforeText;
		cancelButton.UseVisualStyleBackColor = true;
		cancelButton.Click += new EventHandler(CancelButton_Click);
		okButton.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
		okButton.Enabled = false;
		okButton.Image = Resources.Image138;
		okButton.Location = new Point(320, 61);
		okButton.Margin = new Padding(4);
		okButton.Name = StringTable.a(4020);
		okButton.Size = new Size(100, 36);
		okButton.TabIndex = 2;
		okButton.Text = StringTable.a(52021);
		okButton.TextImageRelation = TextImageRelation.ImageBeforeText;
		okButton.UseVisualStyleBackColor = true;
		okButton.Click += new EventHandler(OkButton_Click);
		errorLabel.AutoSize = true;
		errorLabel.ForeColor = Color.Red;
		errorLabel.Location = new Point(152, 44);
		errorLabel.Name = StringTable.a(4029);
		errorLabel.Size = new Size(0, 16);
		errorLabel.TabIndex = 21;
		errorLabel.Visible = false;
		AutoScaleDimensions = new SizeF(8f, 16f);
		AutoScaleMode = AutoScaleMode.Font;
		ClientSize = new Size(541, 110);
		Controls.Add(errorLabel);
		Controls.Add(okButton);
		Controls.Add(cancelButton);
		Controls.Add(InputBox);
		Controls.Add(HintLabel);
		Font = new Font(StringTable.a(44661), 9.75f, FontStyle.Regular, GraphicsUnit.Point, 204);
		Margin = new Padding(4);
		MaximizeBox = false;
		Name = StringTable.a(4038);
		StartPosition = FormStartPosition.Manual;
		Shown += new EventHandler(InputDialog3_Shown);
		ResumeLayout(false);
		PerformLayout();
	}

	private void InputBox_TextChanged(object sender, EventArgs e)
	{
		UpdateOkButton();
	}

	private void InputDialog3_ShownLayout(object sender, EventArgs e)
	{
		// The box moves to 8 pixels past the hint label and shrinks by the same amount, so its
		// right edge stays put; e.g. Left 155, Width 373 and a hint ending at 120 give Left 128
		// and Width 400.
		int oldLeft = InputBox.Left;
		InputBox.Left = HintLabel.Left + HintLabel.Width + 8;
		InputBox.Width -= InputBox.Left - oldLeft;
		errorLabel.Left = InputBox.Left;
	}
}
