/*
 * Shows a message with four buttons and reports which one was pressed: each button stores 1 to 4
 * in Choice, sets closeAllowed and closes the form. Any close attempt before a button press is
 * cancelled in FormClosing. The message label is re-centred whenever the message is set or the
 * form is resized.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using s3browser_win32.Properties;

public class ChoiceDialog : LayoutForm
{
	/// <summary>
	/// The caller reads this after the form closes; it starts at 1, so it still holds 1 if read
	/// before any button is pressed.
	/// </summary>
	public int Choice;

	private bool closeAllowed;

	private IContainer components;

	private Button secondChoiceButton;

	private Button firstChoiceButton;

	private Button thirdChoiceButton;

	private Button fourthChoiceButton;

	private Label messageLabel;

	public string Message
	{
		set
		{
			messageLabel.Text = string.Format(StringTable.a(4054), value);
			CenterMessage();
		}
	}

	public ChoiceDialog(Size a)
		: base(a)
	{
		Choice = 1;
		InitializeComponent();
		RestoreSizeAndPosition();
		Text = AppStrings.DetailsText;
		FormClosing += new FormClosingEventHandler(ChoiceDialog_FormClosing);
		SizeChanged += new EventHandler(ChoiceDialog_SizeChanged);
	}

	private void CenterMessage()
	{
		// Centres using the form's outer Width rather than ClientSize; e.g. Width 592 and label
		// width 200 give Left 196.
		messageLabel.Left = (Width - messageLabel.Width) / 2;
	}

	private void SelectChoice(int choice)
	{
		Choice = choice;
		// Must be set before Close, because Close raises FormClosing, which cancels while this
		// flag is false.
		closeAllowed = true;
		Close();
	}

	private void FirstChoiceButton_Click(object sender, EventArgs e)
	{
		SelectChoice(1);
	}

	private void ThirdChoiceButton_Click(object sender, EventArgs e)
	{
		SelectChoice(3);
	}

	private void SecondChoiceButton_Click(object sender, EventArgs e)
	{
		SelectChoice(2);
	}

	private void FourthChoiceButton_Click(object sender, EventArgs e)
	{
		SelectChoice(4);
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
		new ComponentResourceManager(typeof(ChoiceDialog));
		firstChoiceButton = new Button();
		secondChoiceButton = new Button();
		thirdChoiceButton = new Button();
		fourthChoiceButton = new Button();
		messageLabel = new Label();
		SuspendLayout();
		firstChoiceButton.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
		firstChoiceButton.Image = Resources.Image138;
		firstChoiceButton.Location = new Point(13, 89);
		firstChoiceButton.Margin = new Padding(4);
		firstChoiceButton.Name = StringTable.a(3921);
		firstChoiceButton.Size = new Size(122, 36);
		firstChoiceButton.TabIndex = 2;
		firstChoiceButton.Text = StringTable.a(3900);
		firstChoiceButton.TextImageRelation = TextImageRelation.ImageBeforeText;
		firstChoiceButton.UseVisualStyleBackColor = true;
		firstChoiceButton.Click += new EventHandler(FirstChoiceButton_Click);
		secondChoiceButton.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
		secondChoiceButton.Image = Resources.Image29;
		secondChoiceButton.Location = new Point(355, 89);
		secondChoiceButton.Margin = new Padding(4);
		secondChoiceButton.Name = StringTable.a(3948);
		secondChoiceButton.Size = new Size(100, 36);
		secondChoiceButton.TabIndex = 3;
		secondChoiceButton.Text = StringTable.a(3940);
		secondChoiceButton.TextImageRelation = TextImageRelation.ImageBeforeText;
		secondChoiceButton.UseVisualStyleBackColor = true;
		secondChoiceButton.Click += new EventHandler(SecondChoiceButton_Click);
		thirdChoiceButton.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
		thirdChoiceButton.Image = Resources.Image138;
		thirdChoiceButton.Location = new Point(143, 89);
		thirdChoiceButton.Margin = new Padding(4);
		thirdChoiceButton.Name = StringTable.a(3715);
		thirdChoiceButton.Size = new Size(122, 36);
		thirdChoiceButton.TabIndex = 4;
		thirdChoiceButton.Text = StringTable.a(3862);
		thirdChoiceButton.TextImageRelation = TextImageRelation.ImageBeforeText;
		thirdChoiceButton.UseVisualStyleBackColor = true;
		thirdChoiceButton.Click += new EventHandler(ThirdChoiceButton_Click);
		fourthChoiceButton.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
		fourthChoiceButton.Image = Resources.Image29;
		fourthChoiceButton.Location = new Point(463, 89);
		fourthChoiceButton.Margin = new Padding(4);
		fourthChoiceButton.Name = StringTable.a(3958);
		fourthChoiceButton.Size = new Size(100, 36);
		fourthChoiceButton.TabIndex = 5;
		fourthChoiceButton.Text = StringTable.a(3967);
		fourthChoiceButton.TextImageRelation = TextImageRelation.ImageBeforeText;
		fourthChoiceButton.UseVisualStyleBackColor = true;
		fourthChoiceButton.Click += new EventHandler(FourthChoiceButton_Click);
		messageLabel.AutoSize = true;
		messageLabel.Location = new Point(12, 37);
		messageLabel.Name = StringTable.a(3872);
		messageLabel.Size = new Size(0, 16);
		messageLabel.TabIndex = 6;
		AutoScaleDimensions = new SizeF(8f, 16f);
		AutoScaleMode = AutoScaleMode.Font;
		ClientSize = new Size(576, 138);
		Controls.Add(messageLabel);
		Controls.Add(fourthChoiceButton);
		Controls.Add(thirdChoiceButton);
		Controls.Add(firstChoiceButton);
		Controls.Add(secondChoiceButton);
		Font = new Font(StringTable.a(44661), 9.75f, FontStyle.Regular, GraphicsUnit.Point, 204);
		Margin = new Padding(4);
		MaximizeBox = false;
		MinimizeBox = false;
		Name = StringTable.a(3914);
		StartPosition = FormStartPosition.Manual;
		ResumeLayout(false);
		PerformLayout();
	}

	private void ChoiceDialog_FormClosing(object sender, FormClosingEventArgs e)
	{
		e.Cancel = !closeAllowed;
	}

	private void ChoiceDialog_SizeChanged(object sender, EventArgs e)
	{
		CenterMessage();
	}
}
