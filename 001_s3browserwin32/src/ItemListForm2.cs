/*
 * A dialog that lists AuthEntry records from ItemStore in a checkable list view, lets the user
 * add, edit, remove and enable or disable them, and writes the whole list back only when OK is
 * pressed. Each row keeps its AuthEntry in Tag. UpdateItem rebuilds a row's text from that entry,
 * and the ItemChecked handler copies the checkbox state back into the entry. Cancel closes without
 * calling SaveItems.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public class ItemListForm2 : LayoutForm {
    private IContainer components;

    private Button okButton;

    private Button cancelButton;

    private Button addButton;

    private Button editButton;

    private Button removeButton;

    private ColumnHeader detailColumn;

    private ColumnHeader firstPropertyColumn;

    private ColumnHeader secondPropertyColumn;

    private DoubleClickRelay itemsListView;

    private SunkenBorderControl separator;

    private Label titleLabel;

    private Label descriptionLabel;

    private PictureBox iconPictureBox;

    private ColumnHeader labelColumn;

    private HoverLinkLabel helpLinkLabel;

    private ColumnHeader checkColumn;

    public ItemListForm2()
        : base(new Size(700, 520)) {
        this.InitializeComponent();
        this.RestoreSizeAndPosition();
        // WireEvents must follow InitializeComponent, because it subscribes to controls that
        // InitializeComponent creates.
        this.WireEvents();
        this.LoadItems();
    }

    private void LoadItems() {
        AuthEntry[] entries = ItemStore.Load();
        int index = 0;
        while (index < entries.Length) {
            this.AddItem(entries[index]);
            index++;
        }
    }

    private void AddItem(AuthEntry entry) {
        ListViewItem item = new ListViewItem();
        item.Tag = entry;
        this.UpdateItem(item);
        itemsListView.Items.Add(item);
    }

    /// <summary>
    /// The first value added after Clear becomes the item's own text, so the five values fill the
    /// five columns in order, starting with the check column.
    /// </summary>
    private void UpdateItem(ListViewItem item) {
        AuthEntry entry = item.Tag as AuthEntry;
        item.SubItems.Clear();
        // An empty name, or one equal to that table string, is treated as missing and shown with a
        // placeholder text instead.
        if (!String.IsNullOrEmpty(entry.Name) && StringTable.a(34000) != entry.Name) {
            item.SubItems.Add(entry.Name);
        } else {
            item.SubItems.Add(StringTable.a(4269));
        }
        if (!String.IsNullOrEmpty(entry.Label) && StringTable.a(34000) != entry.Label) {
            item.SubItems.Add(entry.Label);
        } else {
            item.SubItems.Add(StringTable.a(62300));
        }
        item.SubItems.Add(entry.Address.Name);
        item.SubItems.Add(entry.Address.Title);
        // Setting Checked here also restores the row's check state after an edit.
        item.Checked = entry.Enabled;
    }

    /// <summary>
    /// Every row is saved in display order, including unchecked ones, which are stored with Enabled
    /// false.
    /// </summary>
    private void SaveItems() {
        System.Collections.Generic.List<AuthEntry> entries = new System.Collections.Generic.List<AuthEntry>();
        foreach (ListViewItem item in itemsListView.Items) {
            entries.Add(item.Tag as AuthEntry);
        }
        ItemStore.Save(entries.ToArray());
    }

    private void AddNew() {
        // In trial mode a fifth entry is the limit. Answering Yes to the message only opens a help
        // topic, and no entry is added either way.
        if (LicenseActivator.IsTrial && itemsListView.Items.Count >= 5) {
            if (System.Windows.Forms.DialogResult.Yes == (System.Windows.Forms.MessageBox.Show(StringTable.a(439) + s3browser_win32.Properties.Resources.Text44, this.Text, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Asterisk))) {
                HelpLauncher.ShowHelpTopic(AppStrings.BuildLink(StringTable.a(459)));
            }
            return;
        }
        // Passing null asks the dialog for a new entry rather than an edit of an existing one.
        ConnectionDialog2 dialog = new ConnectionDialog2(null);
        if (System.Windows.Forms.DialogResult.OK != dialog.ShowDialog()) {
            return;
        }
        this.AddItem(dialog.ConnectionInfo);
    }

    private void EditSelected() {
        if (!itemsListView.HasOneSelected) {
            return;
        }
        ListViewItem item = itemsListView.SelectedItems[0];
        ConnectionDialog2 dialog = new ConnectionDialog2(item.Tag as AuthEntry);
        if (System.Windows.Forms.DialogResult.OK != dialog.ShowDialog()) {
            return;
        }
        // The row takes the dialog's returned object, which replaces the old entry reference, so
        // the edit lands in the list and is saved only on OK.
        item.Tag = dialog.ConnectionInfo;
        this.UpdateItem(item);
    }

    private void RemoveSelected() {
        if (!itemsListView.HasSelected) {
            return;
        }
        foreach (ListViewItem item in itemsListView.SelectedItems) {
            itemsListView.Items.Remove(item);
        }
    }

    private void WireEvents() {
        (helpLinkLabel).LinkClicked += (object sender, LinkLabelLinkClickedEventArgs e) => HelpLauncher.ShowHelpTopic(AppStrings.Message18);
        itemsListView.SelectedIndexChanged += (object sender, EventArgs e) => {
            // Edit needs exactly one selected row, while remove accepts any number.
            editButton.Enabled = itemsListView.HasOneSelected;
            removeButton.Enabled = itemsListView.HasSelected;
        };
        itemsListView.SizeChanged += (object sender, EventArgs e) => this.ResizeColumns();
        // Keeps entry.Enabled in step with the checkbox and greys out disabled rows.
        itemsListView.ItemChecked += (object sender, ItemCheckedEventArgs e) => {
            (e.Item.Tag as AuthEntry).Enabled = e.Item.Checked;
            e.Item.ForeColor = e.Item.Checked ? SystemColors.WindowText : SystemColors.GrayText;
        };
        this.ResizeColumns();
        // Shortcuts go through PerformClick, so a disabled Edit or Remove button also ignores its
        // key.
        itemsListView.KeyDown += (object sender, KeyEventArgs e) => {
            if (e.KeyCode == Keys.Insert) {
                addButton.PerformClick();
            }
            if (e.KeyCode == Keys.F2) {
                editButton.PerformClick();
            }
            if (e.KeyCode == Keys.Delete) {
                removeButton.PerformClick();
            }
        }

    ;
        itemsListView.MouseDoubleClick += (object sender, MouseEventArgs e) => editButton.PerformClick();
        (addButton).Click += (object sender, EventArgs e) => this.AddNew();
        (editButton).Click += (object sender, EventArgs e) => this.EditSelected();
        (removeButton).Click += (object sender, EventArgs e) => this.RemoveSelected();
        (okButton).Click += (object sender, EventArgs e) => {
            // The list is saved before the dialog result is set and the form closes.
            this.SaveItems();
            DialogResult = DialogResult.OK;
            Close();
        }

    ;
        (cancelButton).Click += (object sender, EventArgs e) => {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    ;
    }

    private void ResizeColumns() {
        // Column 0, the checkbox column, keeps its width. The other four share the width left
        // after 50 pixels are set aside, for example 666 - 50 = 616, giving 154 each.
        int width = itemsListView.Width - 50;
        (itemsListView.Columns[3]).Width = (int)(0.25 * width);
        (itemsListView.Columns[1]).Width = (int)(0.25 * width);
        itemsListView.Columns[2].Width = (int)(0.25 * width);
        (itemsListView.Columns[4]).Width = (int)(0.25 * width);
    }

    protected override void Dispose(bool disposing) {
        if (disposing && components != null) {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent() {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(ItemListForm2));
        this.okButton = new Button();
        this.cancelButton = new Button();
        this.addButton = new Button();
        this.editButton = new Button();
        this.removeButton = new Button();
        this.detailColumn = new ColumnHeader();
        this.firstPropertyColumn = new ColumnHeader();
        this.secondPropertyColumn = new ColumnHeader();
        this.itemsListView = new DoubleClickRelay();
        this.checkColumn = new ColumnHeader();
        this.labelColumn = new ColumnHeader();
        this.separator = new SunkenBorderControl();
        this.titleLabel = new Label();
        this.descriptionLabel = new Label();
        this.iconPictureBox = new PictureBox();
        this.helpLinkLabel = new HoverLinkLabel();
        ((System.ComponentModel.ISupportInitialize)this.iconPictureBox).BeginInit();
        this.SuspendLayout();
        (this.okButton).Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
        (this.okButton).Image = s3browser_win32.Properties.Resources.Image138;
        (this.okButton).Location = new Point(420, 442);
        (this.okButton).Margin = new System.Windows.Forms.Padding(4);
        (this.okButton).Name = StringTable.a(49564);
        (this.okButton).Size = new Size(152, 36);
        (this.okButton).TabIndex = 15;
        (this.okButton).Text = StringTable.a(4591);
        (this.okButton).TextAlign = ContentAlignment.MiddleRight;
        (this.okButton).TextImageRelation = TextImageRelation.ImageBeforeText;
        this.okButton.UseVisualStyleBackColor = true;
        (this.cancelButton).Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
        (this.cancelButton).Image = s3browser_win32.Properties.Resources.Image29;
        (this.cancelButton).Location = new Point(580, 442);
        (this.cancelButton).Margin = new System.Windows.Forms.Padding(4);
        (this.cancelButton).Name = StringTable.a(54121);
        (this.cancelButton).Size = new Size(100, 36);
        (this.cancelButton).TabIndex = 16;
        (this.cancelButton).Text = StringTable.a(54572);
        (this.cancelButton).TextImageRelation = TextImageRelation.ImageBeforeText;
        this.cancelButton.UseVisualStyleBackColor = true;
        (this.addButton).Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
        (this.addButton).Image = s3browser_win32.Properties.Resources.Image6;
        (this.addButton).Location = new Point(13, 442);
        (this.addButton).Margin = new System.Windows.Forms.Padding(4);
        (this.addButton).Name = StringTable.a(62344);
        (this.addButton).Size = new Size(100, 36);
        (this.addButton).TabIndex = 17;
        (this.addButton).Text = StringTable.a(62387);
        (this.addButton).TextImageRelation = TextImageRelation.ImageBeforeText;
        this.addButton.UseVisualStyleBackColor = true;
        (this.editButton).Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
        (this.editButton).Enabled = false;
        (this.editButton).Image = s3browser_win32.Properties.Resources.Image85;
        (this.editButton).Location = new Point(121, 442);
        (this.editButton).Margin = new System.Windows.Forms.Padding(4);
        (this.editButton).Name = StringTable.a(62098);
        (this.editButton).Size = new Size(100, 36);
        (this.editButton).TabIndex = 18;
        (this.editButton).Text = StringTable.a(62084);
        (this.editButton).TextImageRelation = TextImageRelation.ImageBeforeText;
        this.editButton.UseVisualStyleBackColor = true;
        (this.removeButton).Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
        (this.removeButton).Enabled = false;
        (this.removeButton).Image = s3browser_win32.Properties.Resources.Image76;
        (this.removeButton).Location = new Point(229, 442);
        (this.removeButton).Margin = new System.Windows.Forms.Padding(4);
        (this.removeButton).Name = StringTable.a(62399);
        (this.removeButton).Size = new Size(100, 36);
        (this.removeButton).TabIndex = 19;
        (this.removeButton).Text = StringTable.a(62371);
        (this.removeButton).TextImageRelation = TextImageRelation.ImageBeforeText;
        this.removeButton.UseVisualStyleBackColor = true;
        (this.detailColumn).Text = StringTable.a(122);
        (this.detailColumn).Width = 151;
        (this.firstPropertyColumn).Text = StringTable.a(3246);
        (this.firstPropertyColumn).Width = 141;
        (this.secondPropertyColumn).Text = StringTable.a(3287);
        (this.secondPropertyColumn).Width = 100;
        (this.itemsListView).Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
        (this.itemsListView).CheckBoxes = true;
        (this.itemsListView).Columns.AddRange(new ColumnHeader[] {
            this.checkColumn,
            this.labelColumn,
            this.detailColumn,
            this.firstPropertyColumn,
            this.secondPropertyColumn});
        (this.itemsListView).FullRowSelect = true;
        (this.itemsListView).GridLines = true;
        (this.itemsListView).HeaderStyle = ColumnHeaderStyle.Nonclickable;
        (this.itemsListView).HideSelection = false;
        (this.itemsListView).Location = new Point(13, 97);
        (this.itemsListView).Margin = new System.Windows.Forms.Padding(4);
        (this.itemsListView).Name = StringTable.a(108);
        (this.itemsListView).ShowItemToolTips = true;
        (this.itemsListView).Size = new Size(666, 333);
        (this.itemsListView).TabIndex = 0;
        (this.itemsListView).UseCompatibleStateImageBehavior = false;
        (this.itemsListView).View = View.Details;
        (this.checkColumn).Text = StringTable.a(62362);
        (this.checkColumn).Width = 30;
        (this.labelColumn).Text = StringTable.a(4934);
        (this.labelColumn).Width = 112;
        (this.separator).Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
        (this.separator).Location = new Point(16, 81);
        (this.separator).Name = StringTable.a(53958);
        (this.separator).Size = new Size(664, 2);
        (this.separator).TabIndex = 39;
        (this.separator).TabStop = false;
        (this.titleLabel).AutoSize = true;
        (this.titleLabel).Font = new Font(StringTable.a(43007), 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
        (this.titleLabel).Location = new Point(79, 15);
        (this.titleLabel).Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        (this.titleLabel).Name = StringTable.a(53944);
        (this.titleLabel).Size = new Size(153, 16);
        (this.titleLabel).TabIndex = 38;
        (this.titleLabel).Text = StringTable.a(79);
        (this.descriptionLabel).AutoSize = true;
        (this.descriptionLabel).Location = new Point(79, 47);
        (this.descriptionLabel).Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        (this.descriptionLabel).Name = StringTable.a(55160);
        (this.descriptionLabel).Size = new Size(491, 16);
        (this.descriptionLabel).TabIndex = 37;
        (this.descriptionLabel).Text = StringTable.a(497);
        (this.iconPictureBox).Image = s3browser_win32.Properties.Resources.Image117;
        (this.iconPictureBox).Location = new Point(16, 15);
        (this.iconPictureBox).Margin = new System.Windows.Forms.Padding(4);
        (this.iconPictureBox).Name = StringTable.a(55111);
        (this.iconPictureBox).Size = new Size(48, 48);
        (this.iconPictureBox).SizeMode = PictureBoxSizeMode.AutoSize;
        (this.iconPictureBox).TabIndex = 36;
        (this.iconPictureBox).TabStop = false;
        (this.helpLinkLabel).Anchor = ((AnchorStyles.Top | AnchorStyles.Right));
        (this.helpLinkLabel).AutoSize = true;
        (this.helpLinkLabel).Location = new Point(607, 9);
        (this.helpLinkLabel).Name = StringTable.a(54206);
        (this.helpLinkLabel).Size = new Size(73, 16);
        (this.helpLinkLabel).TabIndex = 40;
        (this.helpLinkLabel).TabStop = true;
        (this.helpLinkLabel).Text = StringTable.a(54552);
        this.AutoScaleDimensions = new SizeF(8F, 16F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.ClientSize = new Size(692, 491);
        this.Controls.Add(this.helpLinkLabel);
        this.Controls.Add(this.separator);
        this.Controls.Add(this.titleLabel);
        this.Controls.Add(this.descriptionLabel);
        this.Controls.Add(this.iconPictureBox);
        this.Controls.Add(this.removeButton);
        this.Controls.Add(this.editButton);
        this.Controls.Add(this.addButton);
        this.Controls.Add(this.okButton);
        this.Controls.Add(this.cancelButton);
        this.Controls.Add(this.itemsListView);
        this.Font = new Font(StringTable.a(43007), 9.75F);
        this.Icon = (Icon)resources.GetObject(StringTable.a(45));
        this.Margin = new System.Windows.Forms.Padding(4);
        this.Name = StringTable.a(86);
        this.StartPosition = FormStartPosition.Manual;
        this.Text = StringTable.a(79);
        ((System.ComponentModel.ISupportInitialize)this.iconPictureBox).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
