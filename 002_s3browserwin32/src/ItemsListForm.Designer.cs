using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using s3browser_win32.Properties;

public partial class MainForm4
{
    private ContextMenuStrip contextMenu;
    private ToolStripMenuItem exportMenuItem;
    private IContainer components;
    private Button closeButton;
    private Button refreshButton;
    private Button deleteButton;
    private ColumnHeader detailsColumnHeader;
    private BufferedListView itemsListView;
    private SunkenBorderControl headerBorder;
    private Label titleLabel;
    private Label descriptionLabel;
    private PictureBox headerPictureBox;
    private ColumnHeader nameColumnHeader;
    private Label hintLabel;
    private StatusStrip statusStrip;
    private ToolStripStatusLabel statusLabel;
    private PictureBox busyAnimation;
    private HoverLinkLabel billingInfoLinkLabel;

    [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId =
        "System.Windows.Forms.Control.set_Text(System.String)")]
    [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId =
        "System.Windows.Forms.ListView+ColumnHeaderCollection.Add(System.String,System.Int32,System.Windows.Fo" +
        "rms.HorizontalAlignment)")]
    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(MainForm4));
        closeButton = new Button();
        refreshButton = new Button();
        deleteButton = new Button();
        detailsColumnHeader = new ColumnHeader();
        itemsListView = new BufferedListView();
        nameColumnHeader = new ColumnHeader();
        headerBorder = new SunkenBorderControl();
        titleLabel = new Label();
        descriptionLabel = new Label();
        headerPictureBox = new PictureBox();
        hintLabel = new Label();
        statusStrip = new StatusStrip();
        statusLabel = new ToolStripStatusLabel();
        busyAnimation = new PictureBox();
        billingInfoLinkLabel = new HoverLinkLabel();
        ((ISupportInitialize)headerPictureBox).BeginInit();
        statusStrip.SuspendLayout();
        ((ISupportInitialize)busyAnimation).BeginInit();
        SuspendLayout();

        closeButton.Anchor = (AnchorStyles) ((AnchorStyles.Bottom | AnchorStyles.Right));
        closeButton.Image = Resources.Image138;
        closeButton.Location = new Point(580, 459);
        closeButton.Margin = new Padding(4);
        closeButton.Name = "closeButton";
        closeButton.Size = new Size(100, 36);
        closeButton.TabIndex = 16;
        closeButton.Text = "Close";
        closeButton.TextImageRelation = TextImageRelation.ImageBeforeText;
        closeButton.UseVisualStyleBackColor = true;

        refreshButton.Anchor = (AnchorStyles) ((AnchorStyles.Bottom | AnchorStyles.Left));
        refreshButton.Image = (Image) resources.GetObject(StringTable.a(22438));
        refreshButton.Location = new Point(13, 459);
        refreshButton.Margin = new Padding(4);
        refreshButton.Name = "refreshButton";
        refreshButton.Size = new Size(220, 36);
        refreshButton.TabIndex = 17;
        refreshButton.Text = "Refresh the list of buckets";
        refreshButton.TextAlign = ContentAlignment.MiddleRight;
        refreshButton.TextImageRelation = TextImageRelation.ImageBeforeText;
        refreshButton.UseVisualStyleBackColor = true;

        deleteButton.Anchor = (AnchorStyles) ((AnchorStyles.Bottom | AnchorStyles.Left));
        deleteButton.Enabled = false;
        deleteButton.Image = Resources.hg;
        deleteButton.Location = new Point(241, 459);
        deleteButton.Margin = new Padding(4);
        deleteButton.Name = "deleteButton";
        deleteButton.Size = new Size(220, 36);
        deleteButton.TabIndex = 18;
        deleteButton.Text = "Delete the selected buckets";
        deleteButton.TextAlign = ContentAlignment.MiddleRight;
        deleteButton.TextImageRelation = TextImageRelation.ImageBeforeText;
        deleteButton.UseVisualStyleBackColor = true;

        detailsColumnHeader.Text = "Size";
        detailsColumnHeader.Width = 435;

        itemsListView.Anchor = (AnchorStyles) (((AnchorStyles.Top | AnchorStyles.Bottom) 
                    | AnchorStyles.Left) 
                    | AnchorStyles.Right);
        itemsListView.Columns.AddRange(new ColumnHeader[]
        {
            nameColumnHeader,
            detailsColumnHeader
        });
        itemsListView.FullRowSelect = true;
        itemsListView.GridLines = true;
        itemsListView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
        itemsListView.HideSelection = false;
        itemsListView.Location = new Point(13, 109);
        itemsListView.Margin = new Padding(4);
        itemsListView.Name = StringTable.a(22443);
        itemsListView.ShowItemToolTips = true;
        itemsListView.Size = new Size(666, 336);
        itemsListView.TabIndex = 0;
        itemsListView.UseCompatibleStateImageBehavior = false;
        itemsListView.View = View.Details;

        nameColumnHeader.Text = "Name";
        nameColumnHeader.Width = 212;

        titleLabel.AutoSize = true;
        titleLabel.Font = new Font("Microsoft Sans Serif", 9.75F, 
                    ((FontStyle) ((FontStyle.Bold))), 
                    GraphicsUnit.Point, ((byte) (204)));
        titleLabel.Location = new Point(79, 15);
        titleLabel.Margin = new Padding(4, 0, 4, 0);
        titleLabel.Name = "label3";
        titleLabel.Size = new Size(139, 16);
        titleLabel.TabIndex = 38;
        titleLabel.Text = StringTable.a(22406);

        descriptionLabel.AutoSize = true;
        descriptionLabel.Location = new Point(79, 47);
        descriptionLabel.Margin = new Padding(4, 0, 4, 0);
        descriptionLabel.Name = "label4";
        descriptionLabel.Size = new Size(514, 16);
        descriptionLabel.TabIndex = 37;
        descriptionLabel.Text = "Please select one or more S3 Buckets from the list below and hit the Open or " +
            "Expand button.";

        headerPictureBox.Image = Resources.hf;
        headerPictureBox.Location = new Point(16, 15);
        headerPictureBox.Margin = new Padding(4);
        headerPictureBox.Name = "pictureBox1";
        headerPictureBox.Size = new Size(48, 48);
        headerPictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
        headerPictureBox.TabIndex = 36;
        headerPictureBox.TabStop = false;

        hintLabel.AutoSize = true;
        hintLabel.Location = new Point(80, 63);
        hintLabel.Margin = new Padding(4, 0, 4, 0);
        hintLabel.Name = "label9";
        hintLabel.Size = new Size(479, 16);
        hintLabel.TabIndex = 40;
        hintLabel.Text = "     You can select multiple files for download or multiple files and folde" +
            "rs for deletion.";

        statusStrip.Items.AddRange(new ToolStripItem[]
        {
            statusLabel
        });
        statusStrip.Location = new Point(0, 499);
        statusStrip.Name = "statusStrip1";
        statusStrip.Size = new Size(692, 22);
        statusStrip.TabIndex = 41;
        statusStrip.Text = "statusStrip1";

        statusLabel.Name = "StatusBar";
        statusLabel.Size = new Size(677, 17);
        statusLabel.Spring = true;
        statusLabel.TextAlign = ContentAlignment.MiddleLeft;

        busyAnimation.Anchor = (AnchorStyles) ((AnchorStyles.Bottom | AnchorStyles.Right));
        busyAnimation.Image = Resources.Image189;
        busyAnimation.Location = new Point(548, 464);
        busyAnimation.Name = "ExplorerAnimation";
        busyAnimation.Size = new Size(25, 25);
        busyAnimation.TabIndex = 42;
        busyAnimation.TabStop = false;
        busyAnimation.Visible = false;

        billingInfoLinkLabel.Anchor = (AnchorStyles) ((AnchorStyles.Top | AnchorStyles.Right));
        billingInfoLinkLabel.AutoSize = true;
        billingInfoLinkLabel.Location = new Point(601, 9);
        billingInfoLinkLabel.Name = "BillingInfoLinkLabel";
        billingInfoLinkLabel.Size = new Size(79, 16);
        billingInfoLinkLabel.TabIndex = 43;
        billingInfoLinkLabel.TabStop = true;
        billingInfoLinkLabel.Text = "View S3Bills";

        headerBorder.Anchor = (AnchorStyles) (((AnchorStyles.Top | AnchorStyles.Left)
                    | AnchorStyles.Right));
        headerBorder.Location = new Point(16, 92);
        headerBorder.Name = "hBorder2";
        headerBorder.Size = new Size(664, 2);
        headerBorder.TabIndex = 39;
        headerBorder.TabStop = false;

        AutoScaleDimensions = new SizeF(8F, 16F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(692, 521);
        Controls.Add(billingInfoLinkLabel);
        Controls.Add(busyAnimation);
        Controls.Add(statusStrip);
        Controls.Add(hintLabel);
        Controls.Add(headerBorder);
        Controls.Add(titleLabel);
        Controls.Add(descriptionLabel);
        Controls.Add(headerPictureBox);
        Controls.Add(deleteButton);
        Controls.Add(refreshButton);
        Controls.Add(closeButton);
        Controls.Add(itemsListView);
        Font = new Font("Microsoft Sans Serif", 9.75F);
        Margin = new Padding(4);

        Name = "S3BrowserWindow";
        StartPosition = FormStartPosition.Manual;
        Text = StringTable.a(22406);
        ((ISupportInitialize)headerPictureBox).EndInit();
        statusStrip.ResumeLayout(false);
        statusStrip.PerformLayout();
        ((ISupportInitialize)busyAnimation).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }
}
