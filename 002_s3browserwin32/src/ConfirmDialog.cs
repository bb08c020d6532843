/*
 * Modal Yes/No dialog. Each button sets the matching DialogResult and closes the form. After it
 * returns, the caller can read RememberChoice to get the checkbox state.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

public class YesNoDialog : LayoutForm
{
    /// <summary>
    /// Reads the checkbox itself rather than a stored copy, so it reports the state at the moment
    /// it is queried.
    /// </summary>
    public bool RememberChoice
    {
        get { return CopyInfo_CB.Checked; }
    }

    public YesNoDialog() : base( new Size( 645, 175 ) )
    {
        InitializeComponent();
        RestoreSizeAndPosition();
        SetupEvents();
    }

    private void SetupEvents()
    {
        Yes_BT.Click += Yes_BT_Click;
        No_BT.Click += No_BT_Click;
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
        this.Yes_BT = new System.Windows.Forms.Button();
        this.No_BT = new System.Windows.Forms.Button();
        this.CopyInfo_CB = new System.Windows.Forms.CheckBox();
        this.Description_BOX = new ParentTintedTextBox();
        this.SuspendLayout();
        // 
        // Yes_BT
        // 
        this.Yes_BT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.Yes_BT.Image = global::s3browser_win32.Properties.Resources.Image138;
        this.Yes_BT.Location = new System.Drawing.Point(408, 88);
        this.Yes_BT.Margin = new System.Windows.Forms.Padding(4);
        this.Yes_BT.Name = "Yes_BT";
        this.Yes_BT.Size = new System.Drawing.Size(100, 36);
        this.Yes_BT.TabIndex = 19;
        this.Yes_BT.Text = "Yes";
        this.Yes_BT.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.Yes_BT.UseVisualStyleBackColor = true;
        // 
        // No_BT
        // 
        this.No_BT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.No_BT.Image = global::s3browser_win32.Properties.Resources.Image29;
        this.No_BT.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
        this.No_BT.Location = new System.Drawing.Point(516, 88);
        this.No_BT.Margin = new System.Windows.Forms.Padding(4);
        this.No_BT.Name = "No_BT";
        this.No_BT.Size = new System.Drawing.Size(100, 36);
        this.No_BT.TabIndex = 20;
        this.No_BT.Text = "No";
        this.No_BT.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.No_BT.UseVisualStyleBackColor = true;
        // 
        // CopyInfo_CB
        // 
        this.CopyInfo_CB.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.CopyInfo_CB.AutoSize = true;
        this.CopyInfo_CB.Location = new System.Drawing.Point(12, 97);
        this.CopyInfo_CB.Name = "CopyInfo_CB";
        this.CopyInfo_CB.Size = new System.Drawing.Size(220, 20);
        this.CopyInfo_CB.TabIndex = 23;
        this.CopyInfo_CB.Text = "Copy public access data to clipboard";
        this.CopyInfo_CB.UseVisualStyleBackColor = true;
        // 
        // Description_BOX
        // 
        this.Description_BOX.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.Description_BOX.BackColor = System.Drawing.SystemColors.Control;
        this.Description_BOX.BorderStyle = System.Windows.Forms.BorderStyle.None;
        this.Description_BOX.ForeColor = System.Drawing.SystemColors.ControlText;
        this.Description_BOX.Location = new System.Drawing.Point(12, 23);
        this.Description_BOX.Multiline = true;
        this.Description_BOX.Name = "Description_BOX";
        this.Description_BOX.ReadOnly = true;
        this.Description_BOX.Size = new System.Drawing.Size(604, 50);
        this.Description_BOX.TabIndex = 95;
        this.Description_BOX.Text = "Direct link to your content was copied to clipboard. You can access it even when" +
            " logged out.";
        this.Description_BOX.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
        // 
        // ConfirmDialog
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(629, 137);
        this.Controls.Add(this.Description_BOX);
        this.Controls.Add(this.CopyInfo_CB);
        this.Controls.Add(this.Yes_BT);
        this.Controls.Add(this.No_BT);
        this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
        this.Margin = new System.Windows.Forms.Padding(4);
        this.Name = "MakePublicConfirmationForm";
        this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
        this.Text = "Done, my pals";
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    #endregion

    private System.ComponentModel.IContainer components = null;

    private System.Windows.Forms.Button No_BT;
    private System.Windows.Forms.Button Yes_BT;
    private ParentTintedTextBox Description_BOX;
    private System.Windows.Forms.CheckBox CopyInfo_CB;

    private void Yes_BT_Click( object sender, EventArgs e )
    {
        // Returning Yes rather than OK lets the caller tell the two answers apart.
        DialogResult = DialogResult.Yes;
        this.Close();
    }

    private void No_BT_Click( object sender, EventArgs e )
    {
        DialogResult = DialogResult.No;
        this.Close();
    }
}
