using System.Collections.Generic;
using System.ComponentModel;
using System.Security.Cryptography;
using System.Windows.Forms;

public partial class MainForm
{
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    private System.Windows.Forms.PictureBox pictureBox_quotaIcon;
    private System.Windows.Forms.Label label_folderInfo;
    private System.Windows.Forms.Label label_name;
    private BorderedUserControl f_headerlinePanel;
    private System.Windows.Forms.PictureBox pb_DropHere;
    private System.Windows.Forms.ColumnHeader columnHeader_extensions;
    private System.Windows.Forms.Button button_remove;
    private System.Windows.Forms.Button button_edit;
    private System.Windows.Forms.Button button_add;
    private System.Windows.Forms.Button button_ok;
    private System.Windows.Forms.Button button_cancel;
    private HoverLinkLabel linkLabel_multipart;
    private DoubleClickControl listView_extensions;
    private System.Windows.Forms.ColumnHeader columnHeader2;
    private System.Windows.Forms.ColumnHeader columnHeader3;
    private System.Windows.Forms.ColumnHeader columnHeader_types;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.pictureBox_quotaIcon = new System.Windows.Forms.PictureBox();
        this.label_folderInfo = new System.Windows.Forms.Label();
        this.label_name = new System.Windows.Forms.Label();
        this.f_headerlinePanel = new BorderedUserControl();
        this.pb_DropHere = new System.Windows.Forms.PictureBox();
        this.listView_extensions = new DoubleClickControl();
        this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
        this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
        this.columnHeader_extensions = new System.Windows.Forms.ColumnHeader();
        this.button_remove = new System.Windows.Forms.Button();
        this.button_edit = new System.Windows.Forms.Button();
        this.button_add = new System.Windows.Forms.Button();
        this.button_ok = new System.Windows.Forms.Button();
        this.button_cancel = new System.Windows.Forms.Button();
        this.linkLabel_multipart = new HoverLinkLabel();
        this.columnHeader_types = new System.Windows.Forms.ColumnHeader();
        ((System.ComponentModel.ISupportInitialize)(this.pictureBox_quotaIcon)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.pb_DropHere)).BeginInit();
        this.SuspendLayout();
        this.pictureBox_quotaIcon.Image = s3browser_win32.Properties.Resources.bs;
        this.pictureBox_quotaIcon.Location = new System.Drawing.Point(16, 15);
        this.pictureBox_quotaIcon.Margin = new System.Windows.Forms.Padding(4);
        this.pictureBox_quotaIcon.Name = StringTable.a(56788);
        this.pictureBox_quotaIcon.Size = new System.Drawing.Size(48, 48);
        this.pictureBox_quotaIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
        this.pictureBox_quotaIcon.TabIndex = 0;
        this.pictureBox_quotaIcon.TabStop = false;
        this.label_folderInfo.AutoSize = true;
        this.label_folderInfo.Location = new System.Drawing.Point(79, 47);
        this.label_folderInfo.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.label_folderInfo.Name = StringTable.a(56864);
        this.label_folderInfo.Size = new System.Drawing.Size(358, 16);
        this.label_folderInfo.TabIndex = 4;
        this.label_folderInfo.Text = StringTable.a(6749);
        this.label_name.AutoSize = true;
        this.label_name.Font = new System.Drawing.Font(StringTable.a(44661), 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
        this.label_name.Location = new System.Drawing.Point(79, 15);
        this.label_name.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.label_name.Name = StringTable.a(55453);
        this.label_name.Size = new System.Drawing.Size(250, 16);
        this.label_name.TabIndex = 14;
        this.label_name.Text = StringTable.a(6678);
        this.pb_DropHere.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.pb_DropHere.Image = s3browser_win32.Properties.Resources.ik;
        this.pb_DropHere.Location = new System.Drawing.Point(63, 198);
        this.pb_DropHere.Name = StringTable.a(55600);
        this.pb_DropHere.Size = new System.Drawing.Size(25, 25);
        this.pb_DropHere.TabIndex = 39;
        this.pb_DropHere.TabStop = false;
        this.pb_DropHere.Visible = false;
        this.f_headerlinePanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this.f_headerlinePanel.Location = new System.Drawing.Point(16, 81);
        this.f_headerlinePanel.Name = StringTable.a(55364);
        this.f_headerlinePanel.Size = new System.Drawing.Size(595, 2);
        this.f_headerlinePanel.TabIndex = 35;
        this.f_headerlinePanel.TabStop = false;
        this.listView_extensions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this.listView_extensions.CheckBoxes = true;
        this.listView_extensions.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader_extensions,
            this.columnHeader_types});
        this.listView_extensions.FullRowSelect = true;
        this.listView_extensions.GridLines = true;
        this.listView_extensions.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
        this.listView_extensions.HideSelection = false;
        this.listView_extensions.Location = new System.Drawing.Point(13, 99);
        this.listView_extensions.Name = StringTable.a(50347);
        this.listView_extensions.ShowItemToolTips = true;
        this.listView_extensions.Size = new System.Drawing.Size(599, 287);
        this.listView_extensions.TabIndex = 43;
        this.listView_extensions.UseCompatibleStateImageBehavior = false;
        this.listView_extensions.View = System.Windows.Forms.View.Details;
        this.columnHeader2.Text = StringTable.a(63980);
        this.columnHeader2.Width = 30;
        this.columnHeader3.Name = StringTable.a(6734);
        this.columnHeader3.Text = StringTable.a(6724);
        this.columnHeader3.Width = 150;
        this.columnHeader_extensions.Name = StringTable.a(63832);
        this.columnHeader_extensions.Text = StringTable.a(63824);
        this.columnHeader_extensions.Width = 200;
        this.columnHeader_types.Text = StringTable.a(6709);
        this.columnHeader_types.Width = 200;
        this.button_remove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.button_remove.Enabled = false;
        this.button_remove.Image = s3browser_win32.Properties.Resources.co;
        this.button_remove.Location = new System.Drawing.Point(229, 393);
        this.button_remove.Margin = new System.Windows.Forms.Padding(4);
        this.button_remove.Name = StringTable.a(63819);
        this.button_remove.Size = new System.Drawing.Size(100, 36);
        this.button_remove.TabIndex = 48;
        this.button_remove.Text = StringTable.a(63815);
        this.button_remove.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.button_remove.UseVisualStyleBackColor = true;
        this.button_edit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.button_edit.Enabled = false;
        this.button_edit.Image = s3browser_win32.Properties.Resources.cx;
        this.button_edit.Location = new System.Drawing.Point(121, 393);
        this.button_edit.Margin = new System.Windows.Forms.Padding(4);
        this.button_edit.Name = StringTable.a(63927);
        this.button_edit.Size = new System.Drawing.Size(100, 36);
        this.button_edit.TabIndex = 47;
        this.button_edit.Text = StringTable.a(63949);
        this.button_edit.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.button_edit.UseVisualStyleBackColor = true;
        this.button_add.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.button_add.Image = s3browser_win32.Properties.Resources.h;
        this.button_add.Location = new System.Drawing.Point(13, 393);
        this.button_add.Margin = new System.Windows.Forms.Padding(4);
        this.button_add.Name = StringTable.a(63953);
        this.button_add.Size = new System.Drawing.Size(100, 36);
        this.button_add.TabIndex = 46;
        this.button_add.Text = StringTable.a(63976);
        this.button_add.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.button_add.UseVisualStyleBackColor = true;
        this.button_ok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.button_ok.Image = s3browser_win32.Properties.Resources.gj;
        this.button_ok.Location = new System.Drawing.Point(404, 393);
        this.button_ok.Margin = new System.Windows.Forms.Padding(4);
        this.button_ok.Name = StringTable.a(63936);
        this.button_ok.Size = new System.Drawing.Size(100, 36);
        this.button_ok.TabIndex = 44;
        this.button_ok.Text = StringTable.a(63966);
        this.button_ok.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.button_ok.UseVisualStyleBackColor = true;
        this.button_cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.button_cancel.Image = s3browser_win32.Properties.Resources.ao;
        this.button_cancel.Location = new System.Drawing.Point(512, 393);
        this.button_cancel.Margin = new System.Windows.Forms.Padding(4);
        this.button_cancel.Name = StringTable.a(55756);
        this.button_cancel.Size = new System.Drawing.Size(100, 36);
        this.button_cancel.TabIndex = 45;
        this.button_cancel.Text = StringTable.a(55363);
        this.button_cancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.button_cancel.UseVisualStyleBackColor = true;
        this.linkLabel_multipart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.linkLabel_multipart.AutoSize = true;
        this.linkLabel_multipart.Location = new System.Drawing.Point(539, 9);
        this.linkLabel_multipart.Name = StringTable.a(55779);
        this.linkLabel_multipart.Size = new System.Drawing.Size(73, 16);
        this.linkLabel_multipart.TabIndex = 49;
        this.linkLabel_multipart.TabStop = true;
        this.linkLabel_multipart.Text = StringTable.a(55332);
        this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(624, 442);
        this.Controls.Add(this.linkLabel_multipart);
        this.Controls.Add(this.button_remove);
        this.Controls.Add(this.button_edit);
        this.Controls.Add(this.button_add);
        this.Controls.Add(this.button_ok);
        this.Controls.Add(this.button_cancel);
        this.Controls.Add(this.listView_extensions);
        this.Controls.Add(this.pb_DropHere);
        this.Controls.Add(this.f_headerlinePanel);
        this.Controls.Add(this.label_name);
        this.Controls.Add(this.label_folderInfo);
        this.Controls.Add(this.pictureBox_quotaIcon);
        this.Font = new System.Drawing.Font(StringTable.a(44661), 9.75F);
        this.Margin = new System.Windows.Forms.Padding(4);
        this.Name = StringTable.a(6664);
        this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
        this.Text = StringTable.a(6678);
        ((System.ComponentModel.ISupportInitialize)(this.pictureBox_quotaIcon)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.pb_DropHere)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();

    }
    #endregion
}
