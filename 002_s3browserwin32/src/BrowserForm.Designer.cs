using System.Drawing;
using System.Windows.Forms;

public partial class BrowserForm : BaseForm
{
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.PictureBox pbSourceFile;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label lblConfirmationMessage;
    private BorderedUserControl hrSeparator1;
    private System.Windows.Forms.PictureBox pbAnimatedIcon;
    private System.Windows.Forms.StatusStrip statusStrip1;
    private System.Windows.Forms.ToolStripStatusLabel lblStatus;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.SplitContainer splitContainer1;
    private System.Windows.Forms.ListView lvFolder;
    private System.Windows.Forms.ColumnHeader columnHeader1;
    private System.Windows.Forms.ColumnHeader columnHeader3;
    private System.Windows.Forms.Label lblFullPath;
    private System.Windows.Forms.ListView lvFile;
    private System.Windows.Forms.ColumnHeader columnHeader4;
    private System.Windows.Forms.Label label3;
    private HoverLinkLabel s3notasslinkLabel;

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
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BrowserForm));
        pbSourceFile = new PictureBox();
        label1 = new Label();
        lblConfirmationMessage = new Label();
        hrSeparator1 = new BorderedUserControl();
        pbAnimatedIcon = new PictureBox();
        statusStrip1 = new StatusStrip();
        lblStatus = new ToolStripStatusLabel();
        btnCancel = new Button();
        splitContainer1 = new SplitContainer();
        lvFolder = new ListView();
        columnHeader1 = new ColumnHeader();
        columnHeader3 = new ColumnHeader();
        lblFullPath = new Label();
        lvFile = new ListView();
        columnHeader4 = new ColumnHeader();
        label3 = new Label();
        s3notasslinkLabel = new HoverLinkLabel();
        ((System.ComponentModel.ISupportInitialize)pbSourceFile).BeginInit();
        ((System.ComponentModel.ISupportInitialize)pbAnimatedIcon).BeginInit();
        statusStrip1.SuspendLayout();
        splitContainer1.Panel1.SuspendLayout();
        splitContainer1.Panel2.SuspendLayout();
        splitContainer1.SuspendLayout();
        SuspendLayout();

        pbSourceFile.Image = s3browser_win32.Properties.Resources.be;
        pbSourceFile.Location = new Point(16, 15);
        pbSourceFile.Margin = new Padding(4);
        pbSourceFile.Name = StringTable.a(56788);
        pbSourceFile.Size = new Size(48, 48);
        pbSourceFile.SizeMode = PictureBoxSizeMode.AutoSize;
        pbSourceFile.TabIndex = 0;
        pbSourceFile.TabStop = false;

        label1.AutoSize = true;
        label1.Location = new Point(79, 47);
        label1.Margin = new Padding(4, 0, 4, 0);
        label1.Name = StringTable.a(56864);
        label1.Size = new Size(428, 16);
        label1.TabIndex = 4;
        label1.Text = StringTable.a(56882);

        lblConfirmationMessage.AutoSize = true;
        lblConfirmationMessage.Font = new Font(StringTable.a(44661), 9.75f, FontStyle.Bold, GraphicsUnit.Point, 204);
        lblConfirmationMessage.Location = new Point(79, 15);
        lblConfirmationMessage.Margin = new Padding(4, 0, 4, 0);
        lblConfirmationMessage.Name = StringTable.a(55453);
        lblConfirmationMessage.Size = new Size(227, 16);
        lblConfirmationMessage.TabIndex = 14;
        lblConfirmationMessage.Text = StringTable.a(56751);

        hrSeparator1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        hrSeparator1.Location = new Point(16, 81);
        hrSeparator1.Name = StringTable.a(55364);
        hrSeparator1.Size = new Size(685, 2);
        hrSeparator1.TabIndex = 35;
        hrSeparator1.TabStop = false;

        pbAnimatedIcon.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        pbAnimatedIcon.Image = s3browser_win32.Properties.Resources.ik;
        pbAnimatedIcon.Location = new Point(568, 557);
        pbAnimatedIcon.Name = StringTable.a(55600);
        pbAnimatedIcon.Size = new Size(25, 25);
        pbAnimatedIcon.TabIndex = 39;
        pbAnimatedIcon.TabStop = false;
        pbAnimatedIcon.Visible = false;

        statusStrip1.Items.AddRange(new ToolStripItem[1] { lblStatus });
        statusStrip1.Location = new Point(0, 600);
        statusStrip1.Name = StringTable.a(55571);
        statusStrip1.Size = new Size(714, 22);
        statusStrip1.TabIndex = 42;
        statusStrip1.Text = StringTable.a(55571);

        lblStatus.Name = StringTable.a(55598);
        lblStatus.Size = new Size(699, 17);
        lblStatus.Spring = true;
        lblStatus.TextAlign = ContentAlignment.MiddleLeft;

        btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btnCancel.Image = s3browser_win32.Properties.Resources.gj;
        btnCancel.Location = new Point(600, 551);
        btnCancel.Margin = new Padding(4);
        btnCancel.Name = StringTable.a(55756);
        btnCancel.Size = new Size(100, 36);
        btnCancel.TabIndex = 44;
        btnCancel.Text = StringTable.a(56671);
        btnCancel.TextImageRelation = TextImageRelation.ImageBeforeText;
        btnCancel.UseVisualStyleBackColor = true;

        splitContainer1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        splitContainer1.Location = new Point(16, 89);
        splitContainer1.Name = StringTable.a(56772);
        splitContainer1.Orientation = Orientation.Horizontal;
        splitContainer1.Panel1.Controls.Add(lvFolder);
        splitContainer1.Panel1.Controls.Add(lblFullPath);
        splitContainer1.Panel2.Controls.Add(lvFile);
        splitContainer1.Panel2.Controls.Add(label3);
        splitContainer1.Size = new Size(686, 455);
        splitContainer1.SplitterDistance = 214;
        splitContainer1.TabIndex = 45;

        lvFolder.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        lvFolder.Columns.AddRange(new ColumnHeader[2] { columnHeader1, columnHeader3 });
        lvFolder.FullRowSelect = true;
        lvFolder.GridLines = true;
        lvFolder.HeaderStyle = ColumnHeaderStyle.Nonclickable;
        lvFolder.HideSelection = false;
        lvFolder.Location = new Point(4, 40);
        lvFolder.MultiSelect = false;
        lvFolder.Name = StringTable.a(56712);
        lvFolder.ShowItemToolTips = true;
        lvFolder.Size = new Size(679, 171);
        lvFolder.TabIndex = 54;
        lvFolder.UseCompatibleStateImageBehavior = false;
        lvFolder.View = View.Details;

        columnHeader1.Name = StringTable.a(56833);
        columnHeader1.Text = StringTable.a(37223);
        columnHeader1.Width = 190;

        columnHeader3.Name = StringTable.a(56859);
        columnHeader3.Text = StringTable.a(56849);
        columnHeader3.Width = 174;

        lblFullPath.AutoSize = true;
        lblFullPath.Location = new Point(2, 10);
        lblFullPath.Margin = new Padding(4, 0, 4, 0);
        lblFullPath.Name = StringTable.a(56600);
        lblFullPath.Size = new Size(235, 16);
        lblFullPath.TabIndex = 53;
        lblFullPath.Text = StringTable.a(56610);

        lvFile.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        lvFile.Columns.AddRange(new ColumnHeader[1] { columnHeader4 });
        lvFile.FullRowSelect = true;
        lvFile.GridLines = true;
        lvFile.HeaderStyle = ColumnHeaderStyle.Nonclickable;
        lvFile.HideSelection = false;
        lvFile.Location = new Point(4, 40);
        lvFile.Name = StringTable.a(56783);
        lvFile.ShowItemToolTips = true;
        lvFile.Size = new Size(679, 194);
        lvFile.TabIndex = 56;
        lvFile.UseCompatibleStateImageBehavior = false;
        lvFile.View = View.Details;

        columnHeader4.Text = StringTable.a(56874);

        label3.AutoSize = true;
        label3.Location = new Point(2, 10);
        label3.Margin = new Padding(4, 0, 4, 0);
        label3.Name = StringTable.a(56801);
        label3.Size = new Size(104, 16);
        label3.TabIndex = 55;
        label3.Text = StringTable.a(56587);

        s3notasslinkLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        s3notasslinkLabel.AutoSize = true;
        s3notasslinkLabel.Location = new Point(629, 9);
        s3notasslinkLabel.Name = StringTable.a(55779);
        s3notasslinkLabel.RightToLeft = RightToLeft.No;
        s3notasslinkLabel.Size = new Size(73, 16);
        s3notasslinkLabel.TabIndex = 46;
        ((Label)s3notasslinkLabel).TabStop = true;
        s3notasslinkLabel.Text = StringTable.a(55332);

        AutoScaleDimensions = new SizeF(8f, 16f);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(714, 622);
        Controls.Add(s3notasslinkLabel);
        Controls.Add(splitContainer1);
        Controls.Add(btnCancel);
        Controls.Add(statusStrip1);
        Controls.Add(pbAnimatedIcon);
        Controls.Add(hrSeparator1);
        Controls.Add(lblConfirmationMessage);
        Controls.Add(label1);
        Controls.Add(pbSourceFile);
        Font = new Font(StringTable.a(44661), 9.75f);
        Margin = new Padding(4);
        Name = StringTable.a(56731);
        StartPosition = FormStartPosition.Manual;
        Text = StringTable.a(56751);
        ((System.ComponentModel.ISupportInitialize)pbSourceFile).EndInit();
        ((System.ComponentModel.ISupportInitialize)pbAnimatedIcon).EndInit();
        statusStrip1.ResumeLayout(false);
        statusStrip1.PerformLayout();
        splitContainer1.Panel1.ResumeLayout(false);
        splitContainer1.Panel1.PerformLayout();
        splitContainer1.Panel2.ResumeLayout(false);
        splitContainer1.Panel2.PerformLayout();
        splitContainer1.ResumeLayout(false);
        ResumeLayout(false);
        PerformLayout();
    }
}
