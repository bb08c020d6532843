using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public partial class CredentialsDialog3
{
    private IContainer components = null;
    private Label label1;
    private Label label2;
    private PictureBox picBoxIcon;
    private Label lbl_Desc;
    private Button btn_Cancel;
    private Label lbl_Name;
    private Button btn_Execute;
    private TextBox txt_LogName;
    private TextBox txt_SourceURLList;
    private SunkenBorderControl separator;
    private Label lbl_SourceURLList;
    private PictureBox picBoxProgress;
    private HoverLinkLabel linkLabel1;

    protected override void Dispose(bool disposing)
    {
        if (disposing && (this.components != null))
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        new ComponentResourceManager(typeof(CredentialsDialog3));
        this.picBoxIcon = new PictureBox();
        this.label2 = new Label();
        this.label1 = new Label();
        this.btn_Cancel = new Button();
        this.lbl_Name = new Label();
        this.lbl_Desc = new Label();
        this.btn_Execute = new Button();
        this.txt_LogName = new TextBox();
        this.txt_SourceURLList = new TextBox();
        this.separator = new SunkenBorderControl();
        this.lbl_SourceURLList = new Label();
        this.picBoxProgress = new PictureBox();
        this.linkLabel1 = new HoverLinkLabel();
        ((ISupportInitialize)this.picBoxIcon).BeginInit();
        ((ISupportInitialize)this.picBoxProgress).BeginInit();
        base.SuspendLayout();
        this.picBoxIcon.Location = new Point(0x10, 0xf);
        this.picBoxIcon.Margin = new Padding(4);
        this.picBoxIcon.Name = StringTable.a(55111);
        this.picBoxIcon.Size = new Size(0x30, 0x30);
        this.picBoxIcon.SizeMode = PictureBoxSizeMode.AutoSize;
        this.picBoxIcon.TabIndex = 0;
        this.picBoxIcon.TabStop = false;
        this.label2.AutoSize = true;
        this.label2.Location = new Point(0x4f, 0x2f);
        this.label2.Margin = new Padding(4, 0, 4, 0);
        this.label2.Name = StringTable.a(55160);
        this.label2.Size = new Size(0xa7, 0x10);
        this.label2.TabIndex = 4;
        this.label2.Text = StringTable.a(19356);
        this.label1.AutoSize = true;
        this.label1.Font = new Font(StringTable.a(43007), 9.75f, FontStyle.Bold, GraphicsUnit.Point, (byte) 0xcc);
        this.label1.Location = new Point(0x4f, 0xf);
        this.label1.Margin = new Padding(4, 0, 4, 0);
        this.label1.Name = StringTable.a(53944);
        this.label1.Size = new Size(0xa6, 0x10);
        this.label1.TabIndex = 0xe;
        this.label1.Text = StringTable.a(18650);
        this.btn_Cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        this.btn_Cancel.Image = s3browser_win32.Properties.Resources.Image29;
        this.btn_Cancel.Location = new Point(0x1a3, 0x19c);
        this.btn_Cancel.Margin = new Padding(4);
        this.btn_Cancel.Name = StringTable.a(54150);
        this.btn_Cancel.Size = new Size(0x64, 0x24);
        this.btn_Cancel.TabIndex = 3;
        this.btn_Cancel.Text = StringTable.a(54572);
        this.btn_Cancel.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.btn_Cancel.UseVisualStyleBackColor = true;
        this.btn_Cancel.Click += new System.EventHandler(this.OnClick_btn_Cancel);
        this.lbl_Name.AutoSize = true;
        this.lbl_Name.Location = new Point(0xd, 0x61);
        this.lbl_Name.Margin = new Padding(4, 0, 4, 0);
        this.lbl_Name.Name = StringTable.a(18672);
        this.lbl_Name.Size = new Size(0xa1, 0x10);
        this.lbl_Name.TabIndex = 0x13;
        this.lbl_Name.Text = StringTable.a(19246);
        this.lbl_Desc.AutoSize = true;
        this.lbl_Desc.Location = new Point(0xd, 0xa6);
        this.lbl_Desc.Margin = new Padding(4, 0, 4, 0);
        this.lbl_Desc.Name = StringTable.a(19271);
        this.lbl_Desc.Size = new Size(0x7f, 0x10);
        this.lbl_Desc.TabIndex = 0x15;
        this.lbl_Desc.Text = StringTable.a(18662);
        this.btn_Execute.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        this.btn_Execute.Image = s3browser_win32.Properties.Resources.Image138;
        this.btn_Execute.Location = new Point(0xe2, 0x19c);
        this.btn_Execute.Margin = new Padding(4);
        this.btn_Execute.Name = StringTable.a(1388);
        this.btn_Execute.Size = new Size(0xb0, 0x24);
        this.btn_Execute.TabIndex = 2;
        this.btn_Execute.Text = StringTable.a(19383);
        this.btn_Execute.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.btn_Execute.UseVisualStyleBackColor = true;
        this.btn_Execute.Click += new System.EventHandler(this.OnClick_btn_Execute);
        this.txt_LogName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        this.txt_LogName.Location = new Point(0x22, 0x7b);
        this.txt_LogName.Name = StringTable.a(19259);
        this.txt_LogName.Size = new Size(0x1e5, 0x16);
        this.txt_LogName.TabIndex = 0;
        this.txt_SourceURLList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        this.txt_SourceURLList.Font = new Font(StringTable.a(61594), 9f, FontStyle.Regular, GraphicsUnit.Point, (byte) 0xcc);
        this.txt_SourceURLList.Location = new Point(0x22, 0xc0);
        this.txt_SourceURLList.Multiline = true;
        this.txt_SourceURLList.Name = StringTable.a(19313);
        this.txt_SourceURLList.ScrollBars = ScrollBars.Both;
        this.txt_SourceURLList.Size = new Size(0x1e5, 0xb1);
        this.txt_SourceURLList.TabIndex = 1;
        this.txt_SourceURLList.WordWrap = false;
        this.separator.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        this.separator.Location = new Point(0x10, 0x51);
        this.separator.Name = StringTable.a(53958);
        this.separator.Size = new Size(0x1f7, 2);
        this.separator.TabIndex = 0x23;
        this.separator.TabStop = false;
        this.lbl_SourceURLList.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        this.lbl_SourceURLList.AutoSize = true;
        this.lbl_SourceURLList.ForeColor = Color.Red;
        this.lbl_SourceURLList.Location = new Point(0xd, 0x17f);
        this.lbl_SourceURLList.Margin = new Padding(4, 0, 4, 0);
        this.lbl_SourceURLList.Name = StringTable.a(1410);
        this.lbl_SourceURLList.Size = new Size(0x81, 0x10);
        this.lbl_SourceURLList.TabIndex = 0x24;
        this.lbl_SourceURLList.Text = StringTable.a(19296);
        this.lbl_SourceURLList.Visible = false;
        this.picBoxProgress.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        this.picBoxProgress.Image = s3browser_win32.Properties.Resources.Image189;
        this.picBoxProgress.Location = new Point(0xc2, 0x1a2);
        this.picBoxProgress.Name = StringTable.a(54564);
        this.picBoxProgress.Size = new Size(0x19, 0x19);
        this.picBoxProgress.TabIndex = 0x27;
        this.picBoxProgress.TabStop = false;
        this.picBoxProgress.Visible = false;
        this.linkLabel1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.linkLabel1.AutoSize = true;
        this.linkLabel1.Font = new Font(StringTable.a(43007), 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte) 0xcc);
        this.linkLabel1.Location = new Point(0x1b2, 0xa9);
        this.linkLabel1.Name = StringTable.a(19214);
        this.linkLabel1.Size = new Size(0x55, 0xd);
        this.linkLabel1.TabIndex = 0x2c;
        ((Label)this.linkLabel1).TabStop = true;
        this.linkLabel1.Text = StringTable.a(60794);
        this.linkLabel1.LinkClicked += new LinkLabelLinkClickedEventHandler(this.OnLinkClicked_linkLabel1);
        base.AutoScaleDimensions = new SizeF(8f, 16f);
        base.AutoScaleMode = AutoScaleMode.Font;
        base.ClientSize = new Size(0x214, 0x1cd);
        base.Controls.Add(this.linkLabel1);
        base.Controls.Add(this.picBoxProgress);
        base.Controls.Add(this.separator);
        base.Controls.Add(this.txt_SourceURLList);
        base.Controls.Add(this.txt_LogName);
        base.Controls.Add(this.btn_Execute);
        base.Controls.Add(this.lbl_Desc);
        base.Controls.Add(this.lbl_Name);
        base.Controls.Add(this.btn_Cancel);
        base.Controls.Add(this.label1);
        base.Controls.Add(this.label2);
        base.Controls.Add(this.picBoxIcon);
        base.Controls.Add(this.lbl_SourceURLList);
        this.Font = new Font(StringTable.a(43007), 9.75f);
        base.Margin = new Padding(4);
        this.Name = StringTable.a(19219);
        base.StartPosition = FormStartPosition.Manual;
        this.Text = StringTable.a(18650);
        ((ISupportInitialize)this.picBoxIcon).EndInit();
        ((ISupportInitialize)this.picBoxProgress).EndInit();
        base.ResumeLayout(false);
        base.PerformLayout();
    }

    private WorkerPool Workers
    {
        get
        {
            if (this._mgr == null)
            {
                this._mgr = new WorkerPool(1);
                base.FormClosing += new FormClosingEventHandler(this.OnFormClosing);
            }
            return this._mgr;
        }
    }
}
