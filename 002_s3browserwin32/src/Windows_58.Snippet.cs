/*
 * Builds the dialog's controls. A details-view list with two non-clickable columns stretches with
 * the form. Add, Edit and Remove sit at the bottom left, with Edit and Remove disabled until
 * something is selected. Save and Close sit at the bottom right, under a header with an icon,
 * labels and a link.
 */
using s3browser_win32;
using s3browser_win32.Properties;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public partial class EntryListForm : BaseForm {
	private System.ComponentModel.IContainer components;
	private System.Windows.Forms.Button bcbSave;
	private System.Windows.Forms.Button bcbClose;
	private System.Windows.Forms.Button bcbAddNewStorageAccount;
	private System.Windows.Forms.Button bcbEditSelectedStorageAccount;
	private System.Windows.Forms.Button bcbRemoveSelectedStorageAccount;
	private System.Windows.Forms.ListView bcoStorageAccounts;
	private System.Windows.Forms.ColumnHeader columnHeader1;
	private System.Windows.Forms.ColumnHeader columnHeader2;
	private HoverLinkLabel linkLabel2;
	private BorderedUserControl lineSeparator;
	private System.Windows.Forms.Label label1;
	private System.Windows.Forms.Label label2;
	private System.Windows.Forms.PictureBox picAmazonS3;

	private void InitializeComponent() {
		this.bcbSave = new System.Windows.Forms.Button();
		this.bcbClose = new System.Windows.Forms.Button();
		this.bcbAddNewStorageAccount = new System.Windows.Forms.Button();
		this.bcbEditSelectedStorageAccount = new System.Windows.Forms.Button();
		this.bcbRemoveSelectedStorageAccount = new System.Windows.Forms.Button();
		this.bcoStorageAccounts = new System.Windows.Forms.ListView();
		this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
		this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
		this.linkLabel2 = new HoverLinkLabel();
		this.lineSeparator = new BorderedUserControl();
		this.label1 = new System.Windows.Forms.Label();
		this.label2 = new System.Windows.Forms.Label();
		this.picAmazonS3 = new System.Windows.Forms.PictureBox();
		((System.ComponentModel.ISupportInitialize)(this.picAmazonS3)).BeginInit();
		this.SuspendLayout();
		//
		// bcoStorageAccounts
		//
		this.bcoStorageAccounts.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
		this.bcoStorageAccounts.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {this.columnHeader1, this.columnHeader2});
		this.bcoStorageAccounts.FullRowSelect = true;
		this.bcoStorageAccounts.GridLines = true;
		this.bcoStorageAccounts.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
		this.bcoStorageAccounts.Location = new System.Drawing.Point(13, 97);
		this.bcoStorageAccounts.Margin = new System.Windows.Forms.Padding(4);
		this.bcoStorageAccounts.Name = "_1";
		this.bcoStorageAccounts.ShowItemToolTips = true;
		this.bcoStorageAccounts.Size = new System.Drawing.Size(688, 293);
		this.bcoStorageAccounts.TabIndex = 0;
		this.bcoStorageAccounts.UseCompatibleStateImageBehavior = false;
		this.bcoStorageAccounts.View = System.Windows.Forms.View.Details;
		//
		// picAmazonS3
		//
		this.picAmazonS3.Image = ((System.Drawing.Image)(Resources.accounts_large));
		this.picAmazonS3.Location = new System.Drawing.Point(16, 15);
		this.picAmazonS3.Margin = new System.Windows.Forms.Padding(4);
		this.picAmazonS3.Name = "_2";
		this.picAmazonS3.Size = new System.Drawing.Size(48, 48);
		this.picAmazonS3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
		this.picAmazonS3.TabIndex = 44;
		this.picAmazonS3.TabStop = false;
		//
		// bcbAddNewStorageAccount
		//
		this.bcbAddNewStorageAccount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
		this.bcbAddNewStorageAccount.Image = ((System.Drawing.Image)(Resources.plus));
		this.bcbAddNewStorageAccount.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
		this.bcbAddNewStorageAccount.Location = new System.Drawing.Point(13, 403);
		this.bcbAddNewStorageAccount.Margin = new System.Windows.Forms.Padding(4);
		this.bcbAddNewStorageAccount.Name = "_3";
		this.bcbAddNewStorageAccount.Size = new System.Drawing.Size(100, 36);
		this.bcbAddNewStorageAccount.TabIndex = 17;
		this.bcbAddNewStorageAccount.Text = "_4";
		this.bcbAddNewStorageAccount.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
		this.bcbAddNewStorageAccount.UseVisualStyleBackColor = true;
		//
		// bcbEditSelectedStorageAccount
		//
		this.bcbEditSelectedStorageAccount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
		this.bcbEditSelectedStorageAccount.Enabled = false;
		this.bcbEditSelectedStorageAccount.Image = ((System.Drawing.Image)(Resources.edit));
		this.bcbEditSelectedStorageAccount.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
		this.bcbEditSelectedStorageAccount.Location = new System.Drawing.Point(121, 403);
		this.bcbEditSelectedStorageAccount.Margin = new System.Windows.Forms.Padding(4);
		this.bcbEditSelectedStorageAccount.Name = "_5";
		this.bcbEditSelectedStorageAccount.Size = new System.Drawing.Size(100, 36);
		this.bcbEditSelectedStorageAccount.TabIndex = 18;
		this.bcbEditSelectedStorageAccount.Text = "EDIT";
		this.bcbEditSelectedStorageAccount.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
		this.bcbEditSelectedStorageAccount.UseVisualStyleBackColor = true;
		//
		// bcbRemoveSelectedStorageAccount
		//
		this.bcbRemoveSelectedStorageAccount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
		this.bcbRemoveSelectedStorageAccount.Enabled = false;
		this.bcbRemoveSelectedStorageAccount.Image = ((System.Drawing.Image)(Resources.delete));
		this.bcbRemoveSelectedStorageAccount.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
		this.bcbRemoveSelectedStorageAccount.Location = new System.Drawing.Point(229, 403);
		this.bcbRemoveSelectedStorageAccount.Margin = new System.Windows.Forms.Padding(4);
		this.bcbRemoveSelectedStorageAccount.Name = "_6";
		this.bcbRemoveSelectedStorageAccount.Size = new System.Drawing.Size(100, 36);
		this.bcbRemoveSelectedStorageAccount.TabIndex = 19;
		this.bcbRemoveSelectedStorageAccount.Text = "DELETE";
		this.bcbRemoveSelectedStorageAccount.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
		this.bcbRemoveSelectedStorageAccount.UseVisualStyleBackColor = true;
		//
		// bcbClose
		//
		this.bcbClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		this.bcbClose.Image = ((System.Drawing.Image)(Resources._exit));
		this.bcbClose.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
		this.bcbClose.Location = new System.Drawing.Point(602, 403);
		this.bcbClose.Margin = new System.Windows.Forms.Padding(4);
		this.bcbClose.Name = "_11";
		this.bcbClose.Size = new System.Drawing.Size(100, 36);
		this.bcbClose.TabIndex = 16;
		this.bcbClose.Text = "CLOSE";
		this.bcbClose.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
		this.bcbClose.UseVisualStyleBackColor = true;
		//
		// bcbSave
		//
		this.bcbSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		this.bcbSave.Image = ((System.Drawing.Image)(Resources.export));
		this.bcbSave.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
		this.bcbSave.Location = new System.Drawing.Point(435, 403);
		this.bcbSave.Margin = new System.Windows.Forms.Padding(4);
		this.bcbSave.Name = "_14";
		this.bcbSave.Size = new System.Drawing.Size(159, 36);
		this.bcbSave.TabIndex = 15;
		this.bcbSave.Text = "_15";
		this.bcbSave.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
		this.bcbSave.UseVisualStyleBackColor = true;
		//
		// columnHeader1
		//
		this.columnHeader1.Text = "_17";
		this.columnHeader1.Width = 300;
		//
		// columnHeader2
		//
		this.columnHeader2.Text = "_18";
		this.columnHeader2.Width = 300;
		//
		// linkLabel2
		//
		this.linkLabel2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
		this.linkLabel2.AutoSize = true;
		this.linkLabel2.Location = new System.Drawing.Point(629, 9);
		this.linkLabel2.Name = "_19";
		this.linkLabel2.RightToLeft = System.Windows.Forms.RightToLeft.No;
		this.linkLabel2.Size = new System.Drawing.Size(73, 16);
		this.linkLabel2.TabIndex = 48;
		this.linkLabel2.TabStop = true;
		this.linkLabel2.Text = "_20";
		//
		// lineSeparator
		//
		this.lineSeparator.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
		this.lineSeparator.Location = new System.Drawing.Point(16, 81);
		this.lineSeparator.Name = "_21";
		this.lineSeparator.Size = new System.Drawing.Size(686, 2);
		this.lineSeparator.TabIndex = 47;
		this.lineSeparator.TabStop = false;
		//
		// label2
		//
		this.label2.AutoSize = true;
		this.label2.Location = new System.Drawing.Point(79, 47);
		this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
		this.label2.Name = "_22";
		this.label2.Size = new System.Drawing.Size(300, 16);
		this.label2.TabIndex = 45;
		this.label2.Text = "_23";
		//
		// label1
		//
		this.label1.AutoSize = true;
		this.label1.Font = new System.Drawing.Font("_24", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
		this.label1.Location = new System.Drawing.Point(79, 15);
		this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
		this.label1.Name = "_25";
		this.label1.Size = new System.Drawing.Size(130, 16);
		this.label1.TabIndex = 46;
		this.label1.Text = "_26";
		//
		// EntryListForm
		//
		this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.ClientSize = new System.Drawing.Size(714, 452);
		this.Controls.Add(this.linkLabel2);
		this.Controls.Add(this.lineSeparator);
		this.Controls.Add(this.label1);
		this.Controls.Add(this.label2);
		this.Controls.Add(this.picAmazonS3);
		this.Controls.Add(this.bcbRemoveSelectedStorageAccount);
		this.Controls.Add(this.bcbEditSelectedStorageAccount);
		this.Controls.Add(this.bcbAddNewStorageAccount);
		this.Controls.Add(this.bcbSave);
		this.Controls.Add(this.bcbClose);
		this.Controls.Add(this.bcoStorageAccounts);
		this.Font = new System.Drawing.Font("_27", 9.75F);
		this.Margin = new System.Windows.Forms.Padding(4);
		this.Name = "_28";
		this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
		this.Text = "_29";
		((System.ComponentModel.ISupportInitialize)(this.picAmazonS3)).EndInit();
		this.ResumeLayout(false);
		this.PerformLayout();
	}
}
