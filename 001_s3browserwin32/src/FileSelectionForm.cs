/*
 * A dialog that shows a folder path read-only and closes with a numeric choice in Result: 1 after
 * Apply on a new path, 2 from the permissions button, 3 from "Don't change". FormClosing cancels
 * every close until CloseWithResult sets canClose, so the title-bar close button does nothing.
 * Callers read Result, RememberChecked and EditedPath once the form has closed. The change-folder
 * button swaps itself for an inline path editor, and Apply stays disabled while that path is
 * empty.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public class FileSelectionForm : LayoutForm
{
	public bool RememberChecked
	{
		get
		{
			return this.chkApplyToAllFiles.Checked;
		}
	}

	public string EditedPath
	{
		get
		{
			return this.txtNewIncompleteFolder.Text;
		}
		set
		{
			this.txtNewIncompleteFolder.Text = value;
		}
	}

	/// <summary>
	/// InitializeComponent must run first because the later calls use the controls it creates; the
	/// text set last replaces the designer's placeholder path.
	/// </summary>
	public FileSelectionForm(string a) : base(new Size(670, 375))
	{
		this.InitializeComponent();
		this.RestoreSizeAndPosition();
		this.HookEvents();
		this.txtCurrentFolder.Text = a;
	}

	private void HookEvents()
	{
		this.lblRemoveWarnings.Click += new EventHandler(FileSelectionForm.OnHelpLinkClicked);
		this.btnApply.Click += new EventHandler(this.btnApply_Click);
		this.txtNewIncompleteFolder.TextChanged += new EventHandler(this.txtNewIncompleteFolder_TextChanged);
		this.btnCancelIncompletePath.Click += new EventHandler(this.btnCancelIncompletePath_Click);
		this.btnDontChange.Click += new EventHandler(this.btnDontChange_Click);
		this.btnChangeFolder.Click += new EventHandler(this.btnChangeFolder_Click);
		this.txtNewIncompleteFolder.KeyUp += new KeyEventHandler(this.txtNewIncompleteFolder_KeyUp);
		this.btnChangePerm.Click += new EventHandler(this.btnChangePerm_Click);
		base.FormClosing += new FormClosingEventHandler(this.FileSelectionForm_FormClosing);
	}

	/// <summary>
	/// Lays out the text box between the label and Apply with 10-pixel gaps, e.g. label right 84
	/// and Apply left 456 give left 94 and width 352, then syncs Apply's enabled state.
	/// </summary>
	private void ShowNewLocation(bool a)
	{
		this.btnChangeFolder.Visible = !a;
		this.lblNewLocation.Visible = a;
		this.txtNewIncompleteFolder.Visible = a;
		this.btnApply.Visible = a;
		this.btnCancelIncompletePath.Visible = a;
		this.txtNewIncompleteFolder.Left = this.lblNewLocation.Right + 10;
		this.txtNewIncompleteFolder.Width = this.btnApply.Left - this.txtNewIncompleteFolder.Left - 10;
		if (a)
		{
			this.txtNewIncompleteFolder.Focus();
		}
		this.UpdateApplyButton();
	}

	private void UpdateApplyButton()
	{
		this.btnApply.Enabled = !string.IsNullOrEmpty(this.EditedPath);
	}

	/// <summary>
	/// canClose is set before Close so the FormClosing handler lets this close through.
	/// </summary>
	private void CloseWithResult(int a)
	{
		this.Result = a;
		this.canClose = true;
		this.Close();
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
		this.btnChangeFolder = new System.Windows.Forms.Button();
		this.btnChangePerm = new System.Windows.Forms.Button();
		this.btnDontChange = new System.Windows.Forms.Button();
		this.txtCurrentFolder = new System.Windows.Forms.TextBox();
		this.chkApplyToAllFiles = new System.Windows.Forms.CheckBox();
		this.lineHeader = new SunkenBorderControl();
		this.lblTitle = new System.Windows.Forms.Label();
		this.lblTitleDescr = new System.Windows.Forms.Label();
		this.pictureBox1 = new System.Windows.Forms.PictureBox();
		this.lblRemoveWarnings = new HoverLinkLabel();
		this.lblCurrentFolder = new System.Windows.Forms.Label();
		this.lblNewLocation = new System.Windows.Forms.Label();
		this.txtNewIncompleteFolder = new System.Windows.Forms.TextBox();
		this.btnApply = new System.Windows.Forms.Button();
		this.btnCancelIncompletePath = new System.Windows.Forms.Button();
		((System.ComponentModel.ISupportInitialize)this.pictureBox1).BeginInit();
		base.SuspendLayout();
		this.btnChangeFolder.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
		this.btnChangeFolder.Image = s3browser_win32.Properties.Resources.Image85;
		this.btnChangeFolder.ImageAlign = ContentAlignment.MiddleRight;
		this.btnChangeFolder.Location = new Point(13, 200);
		this.btnChangeFolder.Margin = new System.Windows.Forms.Padding(4);
		this.btnChangeFolder.Name = "btnChangeFolder";
		this.btnChangeFolder.Size = new Size(629, 36);
		this.btnChangeFolder.TabIndex = 2;
		this.btnChangeFolder.Text = "       Progress indicator is not available when you change incomplete folders";
		this.btnChangeFolder.TextImageRelation = TextImageRelation.ImageBeforeText;
		this.btnChangeFolder.UseVisualStyleBackColor = true;
		this.btnChangePerm.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
		this.btnChangePerm.Image = s3browser_win32.Properties.Resources.Image82;
		this.btnChangePerm.ImageAlign = ContentAlignment.MiddleRight;
		this.btnChangePerm.Location = new Point(13, 244);
		this.btnChangePerm.Margin = new System.Windows.Forms.Padding(4);
		this.btnChangePerm.Name = "btnChangePerm";
		this.btnChangePerm.Size = new Size(630, 36);
		this.btnChangePerm.TabIndex = 4;
		this.btnChangePerm.Text = "       Change permissions";
		this.btnChangePerm.TextImageRelation = TextImageRelation.ImageBeforeText;
		this.btnChangePerm.UseVisualStyleBackColor = true;
		this.btnDontChange.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
		this.btnDontChange.Image = s3browser_win32.Properties.Resources.Image29;
		this.btnDontChange.ImageAlign = ContentAlignment.MiddleRight;
		this.btnDontChange.Location = new Point(13, 288);
		this.btnDontChange.Margin = new System.Windows.Forms.Padding(4);
		this.btnDontChange.Name = "btnDontChange";
		this.btnDontChange.Size = new Size(630, 36);
		this.btnDontChange.TabIndex = 5;
		this.btnDontChange.Text = "       Don't change";
		this.btnDontChange.TextImageRelation = TextImageRelation.ImageBeforeText;
		this.btnDontChange.UseVisualStyleBackColor = true;
		this.txtCurrentFolder.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
		this.txtCurrentFolder.Location = new Point(16, 126);
		this.txtCurrentFolder.Name = "txtCurrentFolder";
		this.txtCurrentFolder.ReadOnly = true;
		this.txtCurrentFolder.Size = new Size(627, 22);
		this.txtCurrentFolder.TabIndex = 7;
		this.txtCurrentFolder.Text = "c:\\COMPWClient";
		this.chkApplyToAllFiles.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
		this.chkApplyToAllFiles.AutoSize = true;
		this.chkApplyToAllFiles.Location = new Point(16, 163);
		this.chkApplyToAllFiles.Name = "chkApplyToAllFiles";
		this.chkApplyToAllFiles.Size = new Size(312, 20);
		this.chkApplyToAllFiles.TabIndex = 9;
		this.chkApplyToAllFiles.Text = "Apply this action to all files in the transfer list";
		this.chkApplyToAllFiles.UseVisualStyleBackColor = true;
		this.lineHeader.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
		this.lineHeader.Location = new Point(16, 81);
		this.lineHeader.Name = "lineHeader";
		this.lineHeader.Size = new Size(620, 10);
		this.lineHeader.TabIndex = 48;
		this.lineHeader.TabStop = false;
		this.lblTitle.AutoSize = true;
		this.lblTitle.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 204);
		this.lblTitle.Location = new Point(79, 15);
		this.lblTitle.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
		this.lblTitle.Name = "lblTitle";
		this.lblTitle.Size = new Size(221, 16);
		this.lblTitle.TabIndex = 47;
		this.lblTitle.Text = "Change permissions or location";
		this.lblTitleDescr.AutoSize = true;
		this.lblTitleDescr.Location = new Point(79, 47);
		this.lblTitleDescr.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
		this.lblTitleDescr.Name = "lblTitleDescr";
		this.lblTitleDescr.Size = new Size(350, 16);
		this.lblTitleDescr.TabIndex = 46;
		this.lblTitleDescr.Text = "Are you sure you want to change permissions?";
		this.pictureBox1.Image = s3browser_win32.Properties.Resources.Image60;
		this.pictureBox1.Location = new Point(16, 15);
		this.pictureBox1.Margin = new System.Windows.Forms.Padding(4);
		this.pictureBox1.Name = "pictureBox1";
		this.pictureBox1.Size = new Size(48, 48);
		this.pictureBox1.SizeMode = PictureBoxSizeMode.AutoSize;
		this.pictureBox1.TabIndex = 45;
		this.pictureBox1.TabStop = false;
		this.lblRemoveWarnings.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
		this.lblRemoveWarnings.AutoSize = true;
		this.lblRemoveWarnings.Location = new Point(569, 9);
		this.lblRemoveWarnings.Name = "lblRemoveWarnings";
		this.lblRemoveWarnings.RightToLeft = RightToLeft.No;
		this.lblRemoveWarnings.Size = new Size(73, 16);
		this.lblRemoveWarnings.TabIndex = 44;
		this.lblRemoveWarnings.TabStop = true;
		this.lblRemoveWarnings.Text = "[x]";
		this.lblCurrentFolder.AutoSize = true;
		this.lblCurrentFolder.Location = new Point(13, 97);
		this.lblCurrentFolder.Name = "label1";
		this.lblCurrentFolder.Size = new Size(221, 16);
		this.lblCurrentFolder.TabIndex = 49;
		this.lblCurrentFolder.Text = "Current incomplete uploads folder:";
		this.lblNewLocation.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
		this.lblNewLocation.AutoSize = true;
		this.lblNewLocation.Location = new Point(13, 210);
		this.lblNewLocation.Name = "lblCurIncompleteFolder";
		this.lblNewLocation.Size = new Size(71, 16);
		this.lblNewLocation.TabIndex = 50;
		this.lblNewLocation.Text = "New location:";
		this.lblNewLocation.Visible = false;
		this.txtNewIncompleteFolder.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
		this.txtNewIncompleteFolder.Location = new Point(116, 207);
		this.txtNewIncompleteFolder.Name = "txtNewIncompleteFolder";
		this.txtNewIncompleteFolder.Size = new Size(334, 22);
		this.txtNewIncompleteFolder.TabIndex = 51;
		this.txtNewIncompleteFolder.Visible = false;
		this.btnApply.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
		this.btnApply.Image = s3browser_win32.Properties.Resources.Image138;
		this.btnApply.Location = new Point(456, 200);
		this.btnApply.Name = "btnApply";
		this.btnApply.Size = new Size(90, 36);
		this.btnApply.TabIndex = 52;
		this.btnApply.Text = "Apply";
		this.btnApply.TextImageRelation = TextImageRelation.ImageBeforeText;
		this.btnApply.UseVisualStyleBackColor = true;
		this.btnApply.Visible = false;
		this.btnCancelIncompletePath.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
		this.btnCancelIncompletePath.Image = s3browser_win32.Properties.Resources.Image29;
		this.btnCancelIncompletePath.Location = new Point(552, 200);
		this.btnCancelIncompletePath.Name = "btnCancelIncompletePath";
		this.btnCancelIncompletePath.Size = new Size(90, 36);
		this.btnCancelIncompletePath.TabIndex = 53;
		this.btnCancelIncompletePath.Text = "Cancel";
		this.btnCancelIncompletePath.TextImageRelation = TextImageRelation.ImageBeforeText;
		this.btnCancelIncompletePath.UseVisualStyleBackColor = true;
		this.btnCancelIncompletePath.Visible = false;
		this.AutoScaleDimensions = new SizeF(8f, 16f);
		this.AutoScaleMode = AutoScaleMode.Font;
		this.ClientSize = new Size(654, 337);
		this.Controls.Add(this.btnCancelIncompletePath);
		this.Controls.Add(this.btnApply);
		this.Controls.Add(this.txtNewIncompleteFolder);
		this.Controls.Add(this.lblNewLocation);
		this.Controls.Add(this.lblCurrentFolder);
		this.Controls.Add(this.lineHeader);
		this.Controls.Add(this.lblTitle);
		this.Controls.Add(this.lblTitleDescr);
		this.Controls.Add(this.pictureBox1);
		this.Controls.Add(this.lblRemoveWarnings);
		this.Controls.Add(this.chkApplyToAllFiles);
		this.Controls.Add(this.txtCurrentFolder);
		this.Controls.Add(this.btnDontChange);
		this.Controls.Add(this.btnChangePerm);
		this.Controls.Add(this.btnChangeFolder);
		this.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 204);
		this.Margin = new System.Windows.Forms.Padding(4);
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "ChangeIncompleteForm";
		base.StartPosition = FormStartPosition.Manual;
		this.Text = "Change permissions or location";
		((System.ComponentModel.ISupportInitialize)this.pictureBox1).EndInit();
		base.ResumeLayout(false);
		base.PerformLayout();
	}

	private static void OnHelpLinkClicked(object a, EventArgs ex)
	{
		HelpLauncher.ShowHelpTopic(AppStrings.Message40);
	}

	private void FileSelectionForm_FormClosing(object a, FormClosingEventArgs ex)
	{
		// Any close not started by CloseWithResult is cancelled.
		ex.Cancel = !this.canClose;
	}

	private void btnChangeFolder_Click(object a, EventArgs ex)
	{
		this.ShowNewLocation(true);
	}

	private void btnApply_Click(object a, EventArgs ex)
	{
		this.CloseWithResult(1);
	}

	private void btnCancelIncompletePath_Click(object a, EventArgs ex)
	{
		this.ShowNewLocation(false);
	}

	private void txtNewIncompleteFolder_TextChanged(object a, EventArgs ex)
	{
		this.UpdateApplyButton();
	}

	private void txtNewIncompleteFolder_KeyUp(object a, KeyEventArgs ex)
	{
		// PerformClick does nothing while Apply is disabled, so Enter on an empty path leaves the
		// form open.
		if (Keys.Return == ex.KeyCode)
		{
			this.btnApply.PerformClick();
		}
	}

	private void btnChangePerm_Click(object a, EventArgs ex)
	{
		this.CloseWithResult(2);
	}

	private void btnDontChange_Click(object a, EventArgs ex)
	{
		this.CloseWithResult(3);
	}

	/// <summary>
	/// Stays 0 until one of the three choices closes the form.
	/// </summary>
	public int Result;

	private bool canClose;

	private IContainer components;

	private Button btnChangeFolder;

	private Button btnChangePerm;

	private Button btnDontChange;

	private TextBox txtCurrentFolder;

	private CheckBox chkApplyToAllFiles;

	private SunkenBorderControl lineHeader;

	private Label lblTitle;

	private Label lblTitleDescr;

	private PictureBox pictureBox1;

	private HoverLinkLabel lblRemoveWarnings;

	private Label lblCurrentFolder;

	private Label lblNewLocation;

	private TextBox txtNewIncompleteFolder;

	private Button btnApply;

	private Button btnCancelIncompletePath;
}
