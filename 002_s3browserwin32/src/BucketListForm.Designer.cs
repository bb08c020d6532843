using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using s3browser_win32.Properties;

public partial class BucketListForm
{

  private void InitializeComponent()
  {
    this.pictureBoxIcon = new PictureBox();
    this.labelDescription = new Label();
    this.labelTitle = new Label();
    this.labelAccounts = new Label();
    this.separator = new BorderedUserControl();
    this.pictureBoxAnimation = new PictureBox();
    this.statusStrip = new StatusStrip();
    this.statusLabel = new ToolStripStatusLabel();
    this.listAccounts = new FileListView();
    this.editButton = new Button();
    this.addButton = new Button();
    this.deleteButton = new Button();
    this.columnId = new ColumnHeader();
    this.columnName = new ColumnHeader();
    this.okButton = new Button();
    this.cancelButton = new Button();
    this.linkHelp = new HoverLinkLabel();
    ((System.ComponentModel.ISupportInitialize)(this.pictureBoxIcon)).BeginInit();
    ((System.ComponentModel.ISupportInitialize)(this.pictureBoxAnimation)).BeginInit();
    this.statusStrip.SuspendLayout();
    this.SuspendLayout();
    // 
    // pictureBoxIcon
    // 
    this.pictureBoxIcon.Image = Resources.ce;
    this.pictureBoxIcon.Location = new Point(16, 15);
    this.pictureBoxIcon.Margin = new Padding(4);
    this.pictureBoxIcon.Name = "pictureBoxIcon";
    this.pictureBoxIcon.Size = new Size(48, 48);
    this.pictureBoxIcon.SizeMode = PictureBoxSizeMode.AutoSize;
    this.pictureBoxIcon.TabIndex = 0;
    this.pictureBoxIcon.TabStop = false;
    // 
    // labelDescription
    // 
    this.labelDescription.AutoSize = true;
    this.labelDescription.Location = new Point(79, 47);
    this.labelDescription.Margin = new Padding(4, 0, 4, 0);
    this.labelDescription.Name = "labelDescription";
    this.labelDescription.Size = new Size(532, 16);
    this.labelDescription.TabIndex = 4;
    this.labelDescription.Text = "Follow the instruction below to change settings on you Amazon S3 account";
    // 
    // labelTitle
    // 
    this.labelTitle.AutoSize = true;
    this.labelTitle.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
    this.labelTitle.Location = new Point(79, 15);
    this.labelTitle.Margin = new Padding(4, 0, 4, 0);
    this.labelTitle.Name = "labelTitle";
    this.labelTitle.Size = new Size(152, 16);
    this.labelTitle.TabIndex = 14;
    this.labelTitle.Text = "Change Account Settings";
    // 
    // labelAccounts
    // 
    this.labelAccounts.AutoSize = true;
    this.labelAccounts.Location = new Point(13, 97);
    this.labelAccounts.Margin = new Padding(4, 0, 4, 0);
    this.labelAccounts.Name = "labelAccounts";
    this.labelAccounts.Size = new Size(209, 16);
    this.labelAccounts.TabIndex = 19;
    this.labelAccounts.Text = "Accounts settings for account {0}:";
    // 
    // separator
    // 
    this.separator.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
    this.separator.Location = new Point(16, 81);
    this.separator.Name = "separator";
    this.separator.Size = new Size(686, 2);
    this.separator.TabIndex = 35;
    this.separator.TabStop = false;
    // 
    // pictureBoxAnimation
    // 
    this.pictureBoxAnimation.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right);
    this.pictureBoxAnimation.Image = Resources.ik;
    this.pictureBoxAnimation.Location = new Point(154, 269);
    this.pictureBoxAnimation.Name = "pictureBoxAnimation";
    this.pictureBoxAnimation.Size = new Size(25, 25);
    this.pictureBoxAnimation.TabIndex = 39;
    this.pictureBoxAnimation.TabStop = false;
    this.pictureBoxAnimation.Visible = false;
    // 
    // statusStrip
    // 
    this.statusStrip.Items.AddRange(new ToolStripItem[] {
                                                      this.statusLabel});
    this.statusStrip.Location = new Point(0, 491);
    this.statusStrip.Name = "statusStrip1";
    this.statusStrip.Size = new Size(715, 22);
    this.statusStrip.TabIndex = 42;
    this.statusStrip.Text = "statusStrip1";
    // 
    // statusLabel
    // 
    this.statusLabel.Size = new Size(700, 17);
    this.statusLabel.Name = "statusLabel";
    this.statusLabel.Spring = true;
    this.statusLabel.TextAlign = ContentAlignment.MiddleLeft;
    // 
    // listAccounts
    // 
    this.listAccounts.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
    this.listAccounts.Columns.AddRange(new ColumnHeader[] {this.columnId, this.columnName});
    this.listAccounts.FullRowSelect = true;
    this.listAccounts.GridLines = true;
    this.listAccounts.HeaderStyle = ColumnHeaderStyle.Nonclickable;
    this.listAccounts.HideSelection = false;
    this.listAccounts.Location = new Point(13, 127);
    this.listAccounts.Name = "listAccounts";
    this.listAccounts.ShowItemToolTips = true;
    this.listAccounts.Size = new Size(689, 300);
    this.listAccounts.TabIndex = 43;
    this.listAccounts.UseCompatibleStateImageBehavior = false;
    this.listAccounts.View = View.Details;
    // 
    // editButton
    // 
    this.editButton.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left);
    this.editButton.Enabled = false;
    this.editButton.Image = Resources.cx;
    this.editButton.Location = new Point(121, 442);
    this.editButton.Margin = new Padding(4);
    this.editButton.Name = "editButton";
    this.editButton.Size = new Size(100, 36);
    this.editButton.TabIndex = 47;
    this.editButton.Text = "Edit";
    this.editButton.TextImageRelation = TextImageRelation.ImageBeforeText;
    this.editButton.UseVisualStyleBackColor = true;
    // 
    // addButton
    // 
    this.addButton.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left);
    this.addButton.Image = Resources.h;
    this.addButton.Location = new Point(13, 442);
    this.addButton.Margin = new Padding(4);
    this.addButton.Name = "addButton";
    this.addButton.Size = new Size(100, 36);
    this.addButton.TabIndex = 46;
    this.addButton.Text = "Add";
    this.addButton.TextImageRelation = TextImageRelation.ImageBeforeText;
    this.addButton.UseVisualStyleBackColor = true;
    // 
    // deleteButton
    // 
    this.deleteButton.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
    this.deleteButton.Enabled = false;
    this.deleteButton.Image = Resources.co;
    this.deleteButton.Location = new Point(229, 442);
    this.deleteButton.Margin = new Padding(4);
    this.deleteButton.Name = "deleteButton";
    this.deleteButton.Size = new Size(100, 36);
    this.deleteButton.TabIndex = 48;
    this.deleteButton.Text = "Delete";
    this.deleteButton.TextImageRelation = TextImageRelation.ImageBeforeText;
    this.deleteButton.UseVisualStyleBackColor = true;
    // 
    // columnId
    // 
    this.columnId.Name = "columnId";
    this.columnId.Text = "Account ID";
    this.columnId.Width = 229;
    // 
    // columnName
    // 
    this.columnName.Name = "columnName";
    this.columnName.Text = "Account name";
    this.columnName.Width = 308;
    // 
    // okButton
    // 
    this.okButton.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
    this.okButton.Image = Resources.gj;
    this.okButton.Location = new Point(494, 442);
    this.okButton.Margin = new Padding(4);
    this.okButton.Name = "okButton";
    this.okButton.Size = new Size(100, 36);
    this.okButton.TabIndex = 44;
    this.okButton.Text = "&Cancel";
    this.okButton.TextImageRelation = TextImageRelation.ImageBeforeText;
    this.okButton.UseVisualStyleBackColor = true;
    // 
    // cancelButton
    // 
    this.cancelButton.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right);
    this.cancelButton.Image = Resources.ao;
    this.cancelButton.Location = new Point(602, 442);
    this.cancelButton.Margin = new Padding(4);
    this.cancelButton.Name = "cancelButton";
    this.cancelButton.Size = new Size(100, 36);
    this.cancelButton.TabIndex = 45;
    this.cancelButton.Text = "OK";
    this.cancelButton.TextImageRelation = TextImageRelation.ImageBeforeText;
    this.cancelButton.UseVisualStyleBackColor = true;
    // 
    // linkHelp
    // 
    this.linkHelp.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
    this.linkHelp.AutoSize = true;
    this.linkHelp.Location = new Point(629, 9);
    this.linkHelp.Name = "linkHelp";
    this.linkHelp.Size = new Size(73, 16);
    this.linkHelp.TabIndex = 49;
    this.linkHelp.TabStop = true;
    this.linkHelp.Text = "Help in BS3Browser";
    // 
    // accounts
    // 
    this.AutoScaleDimensions = new SizeF(8F, 16F);
    this.AutoScaleMode = AutoScaleMode.Font;
    this.ClientSize = new Size(715, 513);
    this.Controls.Add(this.linkHelp);
    this.Controls.Add(this.deleteButton);
    this.Controls.Add(this.editButton);
    this.Controls.Add(this.addButton);
    this.Controls.Add(this.okButton);
    this.Controls.Add(this.cancelButton);
    this.Controls.Add(this.listAccounts);
    this.Controls.Add(this.statusStrip);
    this.Controls.Add(this.pictureBoxAnimation);
    this.Controls.Add(this.separator);
    this.Controls.Add(this.labelAccounts);
    this.Controls.Add(this.labelTitle);
    this.Controls.Add(this.labelDescription);
    this.Controls.Add(this.pictureBoxIcon);
    this.Font = new Font("Microsoft Sans Serif", 9.75F);
    this.Margin = new Padding(4);
    this.Name = "accounts";
    this.StartPosition = FormStartPosition.Manual;
    this.Text = "Change Account Settings";
    ((System.ComponentModel.ISupportInitialize)(this.pictureBoxIcon)).EndInit();
    ((System.ComponentModel.ISupportInitialize)(this.pictureBoxAnimation)).EndInit();
    this.statusStrip.ResumeLayout(false);
    this.statusStrip.PerformLayout();
    this.ResumeLayout(false);
    this.PerformLayout();
  }

  private string account;
  private KeyValueList accounts;
  private bool hadAccounts;

  /// <summary>
  /// Required designer variable.
  /// </summary>
  private System.ComponentModel.IContainer components;

  /// <summary>
  /// Clean up any resources being used.
  /// </summary>
  protected override void Dispose(bool disposing)
  {
    if (disposing && (components != null))
    {
      components.Dispose();
    }
    base.Dispose(disposing);
  }

  private PictureBox pictureBoxIcon;
  private Label labelDescription, labelTitle, labelAccounts;
  private BorderedUserControl separator;
  private PictureBox pictureBoxAnimation;
  private StatusStrip statusStrip;
  private ToolStripStatusLabel statusLabel;
  private FileListView listAccounts;
  private ColumnHeader columnName, columnId;
  private Button deleteButton, editButton, addButton, okButton, cancelButton;
  private HoverLinkLabel linkHelp;
}
