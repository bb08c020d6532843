/*
 * Shows a dialog listing the given CacheItem2 entries in a list view and lets the user pick one,
 * returned through SelectedItem. The constructor builds the controls, restores the saved size and
 * position, fills the path into the label text, wires the events, and then adds one row per entry.
 * OK stays disabled until a row is selected. Double-clicking a row or pressing OK closes the
 * dialog with DialogResult.OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using s3browser_win32.Properties;

public class ItemSelectionForm : LayoutForm
{
    private string path;
    private CacheItem2[] files;
    private IContainer components = null;
    private PictureBox pictureBox1;
    private Label label1;
    private Label label2;
    private Label label3;
    private SunkenBorderControl separatorLine;
    private PictureBox pbTL;
    private StatusStrip statusStrip1;
    private ToolStripStatusLabel lblStatus;
    private ListView lvBuckets;
    private Button btnOK;
    private Button btnCancel;
    private ColumnHeader colBucket;
    private ColumnHeader colCreated;
    private ColumnHeader colKeyCount;
    private ColumnHeader colOwner;
    private ColumnHeader colType;
    private ColumnHeader colLocation;
    private ColumnHeader colTotalDate;
    private ColumnHeader colTotalSize;
    private HoverLinkLabel lnkHelp;

    /// <summary>
    /// Returns the first entry whose Label equals the text of cell index 1 in the selected row.
    /// Returns null when nothing is selected or when no entry's Label matches.
    /// </summary>
    public CacheItem2 SelectedItem
    {
        get
        {
            if (!isItemSelected)
            {
                return null;
            }

            foreach (CacheItem2 file in files)
            {
                if (file.Label == lvBuckets.SelectedItems[0].SubItems[1].Text)
                {
                    return file;
                }
            }

            return null;
        }
    }

    public ItemSelectionForm(string getPath, CacheItem2[] buckets)
        : base(new Size(700, 525))
    {
        // The controls must exist before the saved size and position are applied, label3 is
        // formatted and events are attached.
        this.InitializeComponent();
        this.RestoreSizeAndPosition();

        path = getPath;
        files = buckets;
        // label3's resource text is used as a format string, so the path fills its {0}
        // placeholder.
        label3.Text = string.Format(label3.Text, path);
        initEvents();

        foreach (CacheItem2 f in buckets)
        {
            addFile(f);
        }
    }

    private void initEvents()
    {
        lvBuckets.SelectedIndexChanged += (x, y) =>
        {
            updateControlsState();
        };

        // Double-clicking goes through the OK button, so it takes the same close path with
        // DialogResult.OK.
        lvBuckets.MouseDoubleClick += (x, y) =>
        {
            btnOK.PerformClick();
        };

        btnOK.Click += (x, y) =>
        {
            DialogResult = DialogResult.OK;
            Close();
        };

        btnCancel.Click += (x, y) =>
        {
            DialogResult = DialogResult.Cancel;
            Close();
        };

        lnkHelp.Click += (x, y) =>
        {
            HelpLauncher.ShowHelpTopic(AppStrings.Message32);
        };
    }

    /// <summary>
    /// Runs on every selection change. OK starts disabled and is enabled only while a row is
    /// selected.
    /// </summary>
    private void updateControlsState()
    {
        btnOK.Enabled = isItemSelected;
    }

    /// <summary>
    /// Builds a row from the item text plus seven sub-items. Cell index 1 holds Label, which is the
    /// value SelectedItem matches on.
    /// </summary>
    private void addFile(CacheItem2 f)
    {
        ListViewItem lvi = new ListViewItem(((BaseEntry)f).a);
        lvi.SubItems.Add(f.Label);
        lvi.SubItems.Add(f.Title);
        lvi.SubItems.Add(f.Description);
        lvi.SubItems.Add(f.Content.Value);
        lvi.SubItems.Add(f.cgp);
        lvi.SubItems.Add(f.IsEnabled ? "Public" : "Private");
        lvi.SubItems.Add(f.Id);

        // Items whose IsEnabled is false are shown greyed but remain selectable.
        lvi.ForeColor = f.IsEnabled ? SystemColors.WindowText : SystemColors.GrayText;

        lvBuckets.Items.Add(lvi);
    }

    /// <summary>
    /// MultiSelect is off, so at most one row is selected and SelectedItems[0] is that row.
    /// </summary>
    private bool isItemSelected
    {
        get
        {
            return
                lvBuckets.SelectedItems != null &&
                lvBuckets.SelectedItems.Count > 0;
        }
    }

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
        ComponentResourceManager resources = new ComponentResourceManager(typeof(ItemSelectionForm));
        this.pictureBox1 = new PictureBox();
        this.label1 = new Label();
        this.label2 = new Label();
        this.label3 = new Label();
        this.separatorLine = new SunkenBorderControl();
        this.pbTL = new PictureBox();
        this.statusStrip1 = new StatusStrip();
        this.lblStatus = new ToolStripStatusLabel();
        this.lvBuckets = new ListView();
        this.colBucket = new ColumnHeader();
        this.colKeyCount = new ColumnHeader();
        this.colCreated = new ColumnHeader();
        this.colOwner = new ColumnHeader();
        this.colType = new ColumnHeader();
        this.colLocation = new ColumnHeader();
        this.colTotalDate = new ColumnHeader();
        this.colTotalSize = new ColumnHeader();
        this.btnOK = new Button();
        this.btnCancel = new Button();
        this.lnkHelp = new HoverLinkLabel();
        ((System.ComponentModel.ISupportInitialize)this.pictureBox1).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.pbTL).BeginInit();
        this.statusStrip1.SuspendLayout();
        this.SuspendLayout();
        this.pictureBox1.Image = Resources.Image47;
        this.pictureBox1.Location = new System.Drawing.Point(16, 15);
        this.pictureBox1.Margin = new Padding(4);
        this.pictureBox1.Name = "pictureBox1";
        this.pictureBox1.Size = new System.Drawing.Size(48, 48);
        this.pictureBox1.SizeMode = PictureBoxSizeMode.AutoSize;
        this.pictureBox1.TabIndex = 0;
        this.pictureBox1.TabStop = false;
        this.label1.AutoSize = true;
        this.label1.Location = new System.Drawing.Point(79, 47);
        this.label1.Margin = new Padding(4, 0, 4, 0);
        this.label1.Name = "label1";
        this.label1.Size = new System.Drawing.Size(602, 16);
        this.label1.TabIndex = 4;
        this.label1.Text = Resources.k299;

        this.label2.AutoSize = true;
        this.label2.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
        this.label2.Location = new System.Drawing.Point(79, 15);
        this.label2.Margin = new Padding(4, 0, 4, 0);
        this.label2.Name = "label2";
        this.label2.Size = new System.Drawing.Size(213, 16);
        this.label2.TabIndex = 14;
        this.label2.Text = "Select Bucket";

        this.label3.AutoSize = true;
        this.label3.Location = new System.Drawing.Point(13, 97);
        this.label3.Margin = new Padding(4, 0, 4, 0);
        this.label3.Name = "label3";
        this.label3.Size = new System.Drawing.Size(308, 16);
        this.label3.TabIndex = 19;
        this.label3.Text = Resources.k306;
        this.separatorLine.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                    | AnchorStyles.Right)));
        this.separatorLine.Location = new System.Drawing.Point(16, 81);
        this.separatorLine.Name = "separatorLine";
        this.separatorLine.Size = new System.Drawing.Size(665, 2);
        this.separatorLine.TabIndex = 35;
        this.separatorLine.TabStop = false;
        this.pbTL.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
        this.pbTL.Image = Resources.Image189;
        this.pbTL.Location = new System.Drawing.Point(133, 198);
        this.pbTL.Name = "pbTL";
        this.pbTL.Size = new System.Drawing.Size(25, 25);
        this.pbTL.TabIndex = 39;
        this.pbTL.TabStop = false;
        this.pbTL.Visible = false;
        this.statusStrip1.Items.AddRange(new ToolStripItem[] {
            this.lblStatus});
        this.statusStrip1.Location = new System.Drawing.Point(0, 420);
        this.statusStrip1.Name = "statusStrip1";
        this.statusStrip1.Size = new System.Drawing.Size(694, 22);
        this.statusStrip1.TabIndex = 42;
        this.statusStrip1.Text = "statusStrip1";
        this.lblStatus.Name = "lblStatus";
        this.lblStatus.Size = new System.Drawing.Size(679, 17);
        this.lblStatus.Spring = true;
        this.lblStatus.TextAlign = ContentAlignment.MiddleLeft;
        this.lvBuckets.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                    | AnchorStyles.Left)
                    | AnchorStyles.Right)));
        this.lvBuckets.Columns.AddRange(new ColumnHeader[] {
            this.colBucket,
            this.colKeyCount,
            this.colCreated,
            this.colOwner,
            this.colType,
            this.colLocation,
            this.colTotalDate,
            this.colTotalSize});
        this.lvBuckets.FullRowSelect = true;
        this.lvBuckets.GridLines = true;
        this.lvBuckets.HeaderStyle = ColumnHeaderStyle.Nonclickable;
        this.lvBuckets.HideSelection = false;
        this.lvBuckets.Location = new System.Drawing.Point(13, 127);
        this.lvBuckets.MultiSelect = false;
        this.lvBuckets.Name = "lvBuckets";
        this.lvBuckets.ShowItemToolTips = true;
        this.lvBuckets.Size = new System.Drawing.Size(668, 229);
        this.lvBuckets.TabIndex = 43;
        this.lvBuckets.UseCompatibleStateImageBehavior = false;
        this.lvBuckets.View = View.Details;

        this.colBucket.Name = "colBucket";
        this.colBucket.Text = "Bucket Name";
        this.colBucket.Width = 114;

        this.colKeyCount.Name = "colKeyCount";
        this.colKeyCount.Text = "Key Count";
        this.colKeyCount.Width = 87;

        this.colCreated.Name = "colCreated";
        this.colCreated.Text = "Creation Date";
        this.colCreated.Width = 104;

        this.colOwner.Name = "colOwner";
        this.colOwner.Text = "Owner";
        this.colOwner.Width = 78;

        this.colType.Name = "colType";
        this.colType.Text = "Access Type";

        this.colLocation.Name = "colLocation";
        this.colLocation.Text = "Location";

        this.colTotalDate.Name = "colTotalDate";
        this.colTotalDate.Text = "Total/Monthly Date";

        this.colTotalSize.Name = "colTotalSize";
        this.colTotalSize.Text = "Total/Monthly Size";
        this.colTotalSize.Width = 93;

        this.btnOK.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
        this.btnOK.Enabled = false;
        this.btnOK.Image = Resources.Image138;
        this.btnOK.Location = new System.Drawing.Point(473, 371);
        this.btnOK.Margin = new Padding(4);
        this.btnOK.Name = "btnOK";
        this.btnOK.Size = new System.Drawing.Size(100, 36);
        this.btnOK.TabIndex = 44;
        this.btnOK.Text = Resources.k303;
        this.btnOK.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.btnOK.UseVisualStyleBackColor = true;
        this.btnCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
        this.btnCancel.Image = Resources.Image29;
        this.btnCancel.Location = new System.Drawing.Point(581, 371);
        this.btnCancel.Margin = new Padding(4);
        this.btnCancel.Name = "btnCancel";
        this.btnCancel.Size = new System.Drawing.Size(100, 36);
        this.btnCancel.TabIndex = 45;
        this.btnCancel.Text = Resources.k300;
        this.btnCancel.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.btnCancel.UseVisualStyleBackColor = true;
        this.lnkHelp.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
        this.lnkHelp.AutoSize = true;
        this.lnkHelp.Location = new System.Drawing.Point(609, 9);
        this.lnkHelp.Name = "lnkHelp";
        this.lnkHelp.RightToLeft = RightToLeft.No;
        this.lnkHelp.Size = new System.Drawing.Size(73, 16);
        this.lnkHelp.TabIndex = 46;
        this.lnkHelp.TabStop = true;
        this.lnkHelp.Text = Resources.k301;
        this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(694, 442);
        this.Controls.Add(this.lnkHelp);
        this.Controls.Add(this.btnOK);
        this.Controls.Add(this.btnCancel);
        this.Controls.Add(this.lvBuckets);
        this.Controls.Add(this.statusStrip1);
        this.Controls.Add(this.pbTL);
        this.Controls.Add(this.separatorLine);
        this.Controls.Add(this.label3);
        this.Controls.Add(this.label2);
        this.Controls.Add(this.label1);
        this.Controls.Add(this.pictureBox1);
        this.Font = new System.Drawing.Font("Tahoma", 9.75F);
        this.Margin = new Padding(4);
        this.Name = "SelectRootToolForm";
        this.StartPosition = FormStartPosition.Manual;
        this.Text = "Select Bucket";
        ((System.ComponentModel.ISupportInitialize)this.pictureBox1).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.pbTL).EndInit();
        this.statusStrip1.ResumeLayout(false);
        this.statusStrip1.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
