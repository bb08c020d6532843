/*
 * Modal dialog that shows a path read-only and asks the user to confirm an action on it. Apply
 * starts disabled and turns on only while the expiration checkbox is checked. Apply closes the
 * dialog with OK and Cancel closes it with Cancel, so the caller branches on the result. The help
 * link opens a help topic without closing the dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

public class AgreementDialog : LayoutForm
{
    /// <summary>
    /// Controls are created first, so the path and handlers below can use them.
    /// </summary>
    public AgreementDialog(string path) : base(new Size(500, 290))
    {
        InitializeComponent();
        RestoreSizeAndPosition();
        Temp_TB.Text = path;
        SetupEvents();
    }

    private void SetupEvents()
    {
        ExpireOn_CB.CheckedChanged += ExpireOn_CB_CheckedChanged;
        Apply_BT.Click += Apply_BT_Click;
        Cancel_BT.Click += Cancel_BT_Click;
        PublicReadHelp_LK.Click += PublicReadHelp_LK_Click;
    }

    protected override void Dispose( bool disposing )
    {
        if( disposing && (components != null) ) {
            components.Dispose();
        }
        base.Dispose( disposing );
    }

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
        this.Icon_PB = new System.Windows.Forms.PictureBox();
        this.Caption_LB = new System.Windows.Forms.Label();
        this.LinkInidcator_LB = new System.Windows.Forms.Label();
        this.Notice_LB = new System.Windows.Forms.Label();
        this.Apply_BT = new System.Windows.Forms.Button();
        this.Cancel_BT = new System.Windows.Forms.Button();
        this.Groupping1_GB = new SunkenBorderControl();
        this.PublicReadHelp_LK = new HoverLinkLabel();
        this.Temp_TB = new System.Windows.Forms.TextBox();
        this.ExpireOn_CB = new System.Windows.Forms.CheckBox();
        ((System.ComponentModel.ISupportInitialize)(this.Icon_PB)).BeginInit();
        this.SuspendLayout();
        // 
        // Icon_PB
        // 
        this.Icon_PB.Image = global::s3browser_win32.Properties.Resources.y;
        this.Icon_PB.Location = new System.Drawing.Point(16, 15);
        this.Icon_PB.Margin = new System.Windows.Forms.Padding(4);
        this.Icon_PB.Name = "Icon_PB";
        this.Icon_PB.Size = new System.Drawing.Size(48, 48);
        this.Icon_PB.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
        this.Icon_PB.TabIndex = 0;
        this.Icon_PB.TabStop = false;
        // 
        // Caption_LB
        // 
        this.Caption_LB.AutoSize = true;
        this.Caption_LB.Location = new System.Drawing.Point(79, 47);
        this.Caption_LB.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.Caption_LB.Name = "Caption_LB";
        this.Caption_LB.Size = new System.Drawing.Size(258, 16);
        this.Caption_LB.TabIndex = 4;
        this.Caption_LB.Text = "at the following address for everyone on the internet";
        // 
        // LinkInidcator_LB
        // 
        this.LinkInidcator_LB.AutoSize = true;
        this.LinkInidcator_LB.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
        this.LinkInidcator_LB.Location = new System.Drawing.Point(79, 15);
        this.LinkInidcator_LB.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.LinkInidcator_LB.Name = "LinkInidcator_LB";
        this.LinkInidcator_LB.Size = new System.Drawing.Size(173, 16);
        this.LinkInidcator_LB.TabIndex = 14;
        this.LinkInidcator_LB.Text = "Make selected item available";
        // 
        // Notice_LB
        // 
        this.Notice_LB.AutoSize = true;
        this.Notice_LB.Location = new System.Drawing.Point(13, 97);
        this.Notice_LB.Name = StringTable.a(7450);
        this.Notice_LB.Size = new System.Drawing.Size(425, 16);
        this.Notice_LB.TabIndex = 20;
        this.Notice_LB.Text = StringTable.a(7466);
        // 
        // Apply_BT
        // 
        this.Apply_BT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.Apply_BT.Enabled = false;
        this.Apply_BT.Image = global::s3browser_win32.Properties.Resources.Image138;
        this.Apply_BT.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
        this.Apply_BT.Location = new System.Drawing.Point(223, 203);
        this.Apply_BT.Margin = new System.Windows.Forms.Padding(4);
        this.Apply_BT.Name = "Apply_BT";
        this.Apply_BT.Size = new System.Drawing.Size(140, 36);
        this.Apply_BT.TabIndex = 2;
        this.Apply_BT.Text = "Make Public";
        this.Apply_BT.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.Apply_BT.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.Apply_BT.UseVisualStyleBackColor = true;
        // 
        // Cancel_BT
        // 
        this.Cancel_BT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.Cancel_BT.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.Cancel_BT.Image = global::s3browser_win32.Properties.Resources.Image29;
        this.Cancel_BT.Location = new System.Drawing.Point(371, 203);
        this.Cancel_BT.Margin = new System.Windows.Forms.Padding(4);
        this.Cancel_BT.Name = "Cancel_BT";
        this.Cancel_BT.Size = new System.Drawing.Size(100, 36);
        this.Cancel_BT.TabIndex = 3;
        this.Cancel_BT.Text = "Cancel";
        this.Cancel_BT.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.Cancel_BT.UseVisualStyleBackColor = true;
        // 
        // Groupping1_GB
        // 
        this.Groupping1_GB.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.Groupping1_GB.Location = new System.Drawing.Point(16, 81);
        this.Groupping1_GB.Name = "Groupping1_GB";
        this.Groupping1_GB.Size = new System.Drawing.Size(458, 2);
        this.Groupping1_GB.TabIndex = 42;
        this.Groupping1_GB.TabStop = false;
        // 
        // PublicReadHelp_LK
        // 
        this.PublicReadHelp_LK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.PublicReadHelp_LK.AutoSize = true;
        this.PublicReadHelp_LK.Location = new System.Drawing.Point(404, 9);
        this.PublicReadHelp_LK.Name = "PublicReadHelp_LK";
        this.PublicReadHelp_LK.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.PublicReadHelp_LK.Size = new System.Drawing.Size(73, 16);
        this.PublicReadHelp_LK.TabIndex = 4;
        this.PublicReadHelp_LK.TabStop = true;
        this.PublicReadHelp_LK.Text = "What does it mean?";
        // 
        // Temp_TB
        // 
        this.Temp_TB.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.Temp_TB.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
        this.Temp_TB.Location = new System.Drawing.Point(16, 125);
        this.Temp_TB.Name = "Temp_TB";
        this.Temp_TB.ReadOnly = true;
        this.Temp_TB.Size = new System.Drawing.Size(422, 22);
        this.Temp_TB.TabIndex = 0;
        // 
        // ExpireOn_CB
        // 
        this.ExpireOn_CB.AutoSize = true;
        this.ExpireOn_CB.Location = new System.Drawing.Point(16, 166);
        this.ExpireOn_CB.Name = "ExpireOn_CB";
        this.ExpireOn_CB.Size = new System.Drawing.Size(272, 20);
        this.ExpireOn_CB.TabIndex = 1;
        this.ExpireOn_CB.Text = "Set expiration on the following date/time";
        this.ExpireOn_CB.UseVisualStyleBackColor = true;
        // 
        // AgreementDialog
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(484, 252);
        this.Controls.Add(this.ExpireOn_CB);
        this.Controls.Add(this.Temp_TB);
        this.Controls.Add(this.PublicReadHelp_LK);
        this.Controls.Add(this.Groupping1_GB);
        this.Controls.Add(this.Apply_BT);
        this.Controls.Add(this.Cancel_BT);
        this.Controls.Add(this.Notice_LB);
        this.Controls.Add(this.LinkInidcator_LB);
        this.Controls.Add(this.Caption_LB);
        this.Controls.Add(this.Icon_PB);
        this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
        this.Margin = new System.Windows.Forms.Padding(4);
        this.Name = "MakePublicForm";
        this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
        this.Text = "Make selected item available";
        ((System.ComponentModel.ISupportInitialize)(this.Icon_PB)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    #endregion

    private System.ComponentModel.IContainer components = null;

    private System.Windows.Forms.PictureBox Icon_PB;
    private System.Windows.Forms.Label Caption_LB;
    private System.Windows.Forms.Label LinkInidcator_LB;
    private System.Windows.Forms.Label Notice_LB;
    private System.Windows.Forms.Button Apply_BT;
    private System.Windows.Forms.Button Cancel_BT;
    private SunkenBorderControl Groupping1_GB;
    private HoverLinkLabel PublicReadHelp_LK;
    private System.Windows.Forms.TextBox Temp_TB;
    private System.Windows.Forms.CheckBox ExpireOn_CB;

    private void ExpireOn_CB_CheckedChanged(object sender, EventArgs e)
    {
        // Apply mirrors the checkbox, so the dialog can return OK only while the checkbox is
        // checked.
        Apply_BT.Enabled = ExpireOn_CB.Checked;
    }

    private void Apply_BT_Click(object sender, EventArgs e)
    {
        // Setting DialogResult tells the caller of ShowDialog which button closed the form.
        DialogResult = DialogResult.OK;
        this.Close();
    }

    private void Cancel_BT_Click( object sender, EventArgs e )
    {
        DialogResult = DialogResult.Cancel;
        this.Close();
    }

    private static void PublicReadHelp_LK_Click( object sender, EventArgs e )
    {
        HelpLauncher.ShowHelpTopic( AppStrings.Message44 );
    }
}
