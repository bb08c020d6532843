/*
 * A modal dialog that collects one line of text and reports the choice through DialogResult. Save
 * As returns OK, Done returns Cancel, and Enter in the text box goes through Save As. The
 * constructor builds the controls, wires their handlers, then focuses the text box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public class InputDialog : LayoutForm
{
   private IContainer components;
   private PictureBox iconPictureBox;
   private Label hintLabel;
   private Label titleLabel;
   private Label locationLabel;
   private TextBox inputTextBox;
   private Button saveButton;
   private Button doneButton;
   private SunkenBorderControl separator;
   private HoverLinkLabel websiteLink;
   private Label noteLabel;

   public InputDialog() : base(new Size(520, 265)) 
   {
      InitializeComponent();
      // Runs after InitializeComponent so the controls and the Manual start position exist first.
      RestoreSizeAndPosition();
      InitializeEvents();
      inputTextBox.Focus();
   }
   
   public string InputText
   {
      // Reads the box directly with no trimming, so it is empty when nothing was typed.
      get { return inputTextBox.Text; }
   }

   private void InitializeEvents() 
   {
      inputTextBox.KeyDown += OnInputKeyDown;
      saveButton.Click += OnSaveClick;
      doneButton.Click += OnDoneClick;
      websiteLink.Click += OnWebsiteLinkClick;
   }
   
   protected override void Dispose(bool disposing) 
   {
      if (disposing && components != null)
         components.Dispose();
      base.Dispose(disposing);
   }
   
   private void InitializeComponent()
   {
      this.iconPictureBox = new PictureBox();
      this.hintLabel = new Label();
      this.titleLabel = new Label();
      this.locationLabel = new Label();
      this.inputTextBox = new TextBox();
      this.saveButton = new Button();
      this.doneButton = new Button();
      this.separator = new SunkenBorderControl();
      this.websiteLink = new HoverLinkLabel();
      this.noteLabel = new Label();
      ((ISupportInitialize)(this.iconPictureBox)).BeginInit();
      this.SuspendLayout();
      // 
      // e
      // 
      this.iconPictureBox.Image = s3browser_win32.Properties.Resources.Image95;
      this.iconPictureBox.Location = new Point(16, 15);
      this.iconPictureBox.Margin = new Padding(4);
      this.iconPictureBox.Name = "e";
      this.iconPictureBox.Size = new Size(48, 48);
      this.iconPictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
      this.iconPictureBox.TabIndex = 0;
      this.iconPictureBox.TabStop = false;
      // 
      // i
      // 
      this.hintLabel.AutoSize = true;
      this.hintLabel.Location = new Point(79, 47);
      this.hintLabel.Margin = new Padding(4, 0, 4, 0);
      this.hintLabel.Name = "i";
      this.hintLabel.Size = new Size(368, 16);
      this.hintLabel.TabIndex = 4;
      this.hintLabel.Text = "Unique identifier for these objects in a public bucket\r\n https://s3.amazonaws.com" 
      + "/\'unique_identifier\'/{filename}";
      // 
      // j
      // 
      this.titleLabel.AutoSize = true;
      this.titleLabel.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((Byte)(204)));
      this.titleLabel.Location = new Point(79, 15);
      this.titleLabel.Margin = new Padding(4, 0, 4, 0);
      this.titleLabel.Name = "j";
      this.titleLabel.Size = new Size(73, 16);
      this.titleLabel.TabIndex = 14;
      this.titleLabel.Text = "Public URL:";
      // 
      // l
      // 
      this.locationLabel.AutoSize = true;
      this.locationLabel.Location = new Point(13, 97);
      this.locationLabel.Name = "l";
      this.locationLabel.Size = new Size(83, 16);
      this.locationLabel.TabIndex = 20;
      this.locationLabel.Text = "File location:";
      // 
      // m
      // 
      this.inputTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.inputTextBox.Location = new Point(34, 123);
      this.inputTextBox.Name = "m";
      this.inputTextBox.Size = new Size(459, 22);
      this.inputTextBox.TabIndex = 0;
      // 
      // k
      // 
      this.saveButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this.saveButton.Image = s3browser_win32.Properties.Resources.Image138;
      this.saveButton.ImageAlign = ContentAlignment.MiddleRight;
      this.saveButton.Location = new Point(258, 178);
      this.saveButton.Margin = new Padding(4);
      this.saveButton.Name = "k";
      this.saveButton.Size = new Size(125, 36);
      this.saveButton.TabIndex = 1;
      this.saveButton.Text = "Save As...";
      this.saveButton.TextAlign = ContentAlignment.MiddleLeft;
      this.saveButton.TextImageRelation = TextImageRelation.ImageBeforeText;
      this.saveButton.UseVisualStyleBackColor = true;
      // 
      // l
      // 
      this.doneButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this.doneButton.DialogResult = DialogResult.Cancel;
      this.doneButton.Image = s3browser_win32.Properties.Resources.Image29;
      this.doneButton.Location = new Point(391, 178);
      this.doneButton.Margin = new Padding(4);
      this.doneButton.Name = "l";
      this.doneButton.Size = new Size(100, 36);
      this.doneButton.TabIndex = 2;
      this.doneButton.Text = "Done";
      this.doneButton.TextAlign = ContentAlignment.MiddleRight;
      this.doneButton.TextImageRelation = TextImageRelation.ImageBeforeText;
      this.doneButton.UseVisualStyleBackColor = true;
      // 
      // bp
      // 
      this.separator.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.separator.Location = new Point(16, 81);
      this.separator.Name = "bp";
      this.separator.Size = new Size(477, 2);
      this.separator.TabIndex = 42;
      this.separator.TabStop = false;
      // 
      // bm
      // 
      this.websiteLink.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      this.websiteLink.AutoSize = true;
      this.websiteLink.Location = new Point(418, 9);
      this.websiteLink.Name = "bm";
      this.websiteLink.RightToLeft = RightToLeft.No;
      this.websiteLink.Size = new Size(73, 16);
      this.websiteLink.TabIndex = 43;
      this.websiteLink.TabStop = true;
      this.websiteLink.Text = "Open Website";
      // 
      // bo
      // 
      this.noteLabel.AutoSize = true;
      this.noteLabel.ForeColor = SystemColors.ControlDarkDark;
      this.noteLabel.Location = new Point(31, 148);
      this.noteLabel.Name = "bo";
      this.noteLabel.Size = new Size(417, 16);
      this.noteLabel.TabIndex = 44;
      this.noteLabel.Text = "Note: the user may be required to access the file using https protocol for security reason"
      + "s.";
      // 
      // bk
      // 
      this.AutoScaleDimensions = new SizeF(8F, 16F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.ClientSize = new Size(504, 227);
      this.Controls.Add(this.noteLabel);
      this.Controls.Add(this.websiteLink);
      this.Controls.Add(this.separator);
      this.Controls.Add(this.saveButton);
      this.Controls.Add(this.doneButton);
      this.Controls.Add(this.inputTextBox);
      this.Controls.Add(this.locationLabel);
      this.Controls.Add(this.titleLabel);
      this.Controls.Add(this.hintLabel);
      this.Controls.Add(this.iconPictureBox);
      this.Font = new Font("Microsoft Sans Serif", 9.75F);
      this.Margin = new Padding(4);
      this.Name = "bk";
      this.StartPosition = FormStartPosition.Manual;
      this.Text = "Get Object URL";
      ((ISupportInitialize)(this.iconPictureBox)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
   }
   
   private void OnInputKeyDown(object sender, KeyEventArgs e) 
   {
      // Handled on KeyDown, so releasing the Enter press that opened the dialog cannot trigger a save; routing
      // through PerformClick keeps one confirm path.
      if (Keys.Return == e.KeyCode)
         saveButton.PerformClick();
   }
   
   private void OnSaveClick(object sender, EventArgs e) 
   {
      // OK is what separates a save from Done, which returns Cancel.
      DialogResult = DialogResult.OK;
      Close();
   }
   
   private void OnDoneClick(object sender, EventArgs e) 
   {
      DialogResult = DialogResult.Cancel;
      Close();
   }

   private static void OnWebsiteLinkClick(object sender, EventArgs e) 
   {
      // Static because it uses no dialog state.
      HelpLauncher.ShowHelpTopic(AppStrings.Message11);
   }
}
