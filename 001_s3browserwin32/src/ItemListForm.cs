/*
 * Lets the user maintain a list of ArchiveSettings entries, shown as checkable rows in a list
 * view. The entries are loaded through DriverCollector when the form is built. Each row's Tag
 * holds its settings object: ArchiveForm dialogs create or replace that object, and RefreshItem
 * redraws the row from it. Ticking a row writes Enabled straight into that settings object. Export
 * saves every row's settings in list order and closes with OK, while the Select button closes with
 * Cancel and saves nothing.
 */
using System.Collections.Generic;
using System.Windows.Forms;

public class ItemListForm : LayoutForm {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.PictureBox iconPictureBox;
    private System.Windows.Forms.Label descriptionLabel;
    private System.Windows.Forms.Label titleLabel;
    private SunkenBorderControl separator;
    private System.Windows.Forms.PictureBox waitPictureBox;
    private System.Windows.Forms.ColumnHeader statusColumn;
    private System.Windows.Forms.Button removeButton;
    private System.Windows.Forms.Button editButton;
    private System.Windows.Forms.Button addButton;
    private System.Windows.Forms.Button saveButton;
    private System.Windows.Forms.Button closeButton;
    private HoverLinkLabel helpLinkLabel;
    private DoubleClickRelay projectListView;
    private System.Windows.Forms.ColumnHeader projectIdColumn;
    private System.Windows.Forms.ColumnHeader keyColumn;
    private System.Windows.Forms.ColumnHeader keyDescriptionColumn;
    /// <summary>
    /// Cached in a static field the first time it is needed, so every instance subscribes the same
    /// delegate.
    /// </summary>
    private static System.Windows.Forms.ItemCheckedEventHandler itemCheckedHandler;
    private static System.EventHandler helpClickHandler;
    /// <summary>
    /// Controls must exist before the size and position are restored and before handlers are wired.
    /// Rows are loaded last, once the list and its handlers are in place.
    /// </summary>
    public ItemListForm() : base(new System.Drawing.Size(640, 480)) {
        this.InitializeComponent();
        RestoreSizeAndPosition();
        this.WireEvents();
        this.LoadProjects();
    }
    private void LoadProjects() {
        var arr = DriverCollector.Load();
        for (int i = 0; i < arr.Length; i++) {
            this.AddProjectItem(arr[i]);
        }
    }
    /// <summary>
    /// Passing null opens the dialog for a new entry. Any result other than OK leaves the list
    /// unchanged.
    /// </summary>
    private void AddProject() {
        var b = new ArchiveForm(null);
        if (DialogResult.OK != b.ShowDialog())
            return;
        this.AddProjectItem(b.Options);
    }
    private void RemoveSelectedProjects() {
        if (!projectListView.HasSelected)
            return;
        foreach (System.Windows.Forms.ListViewItem lvi in projectListView.SelectedItems) {
            lvi.Remove();
        }
    }
    /// <summary>
    /// Only the first selected row is edited. On OK, the row's Tag is replaced by the dialog's
    /// settings object and the row is redrawn from it.
    /// </summary>
    private void EditSelectedProject() {
        if (!projectListView.HasSelected)
            return;
        var lvi = projectListView.SelectedItems[0];
        var win = new ArchiveForm(lvi.Tag as ArchiveSettings);
        if (DialogResult.OK != win.ShowDialog())
            return;
        lvi.Tag = win.Options;
        this.RefreshItem(lvi);
    }
    /// <summary>
    /// The item joins the list before RefreshItem sets its text and check state.
    /// </summary>
    private void AddProjectItem(ArchiveSettings settings) {
        var lvi = new System.Windows.Forms.ListViewItem();
        lvi.Tag = settings;
        projectListView.Items.Add(lvi);
        this.RefreshItem(lvi);
    }
    private void WireEvents() {
        projectListView.SelectedIndexChanged += this.OnSelectedIndexChanged;
        projectListView.ItemChecked += itemCheckedHandler ??= OnItemChecked;
        projectListView.MouseDoubleClick += this.OnMouseDoubleClick;
        projectListView.KeyUp += this.OnKeyUp;
        this.removeButton.Click += this.OnRemoveClick;
        this.editButton.Click += this.OnEditClick;
        this.addButton.Click += this.OnAddClick;
        this.saveButton.Click += this.OnSaveClick;
        this.closeButton.Click += this.OnCloseClick;
        this.helpLinkLabel.Click += helpClickHandler ??= OnHelpClick;
    }
    /// <summary>
    /// Edit needs exactly one selected row, while Remove accepts one or more.
    /// </summary>
    private void UpdateButtons() {
        editButton.Enabled = projectListView.HasOneSelected;
        removeButton.Enabled = projectListView.HasSelected;
    }
    /// <summary>
    /// Clearing first stops repeated refreshes, such as the one after an edit, from appending a
    /// second set of values. An empty or placeholder Pattern shows a fallback label instead, for
    /// example "" displays "Global Google Project".
    /// </summary>
    private void RefreshItem(System.Windows.Forms.ListViewItem item) {
        var acc = item.Tag as ArchiveSettings;
        item.SubItems.Clear();
        if (string.IsNullOrEmpty(acc.Pattern) || "YOUR_DEFAULT_API_KEY" == acc.Pattern)
            item.SubItems.Add(("Global Google Project"));
        else
            item.SubItems.Add(acc.Pattern);
        if (string.IsNullOrEmpty(acc.PathPattern) || "YOUR_DEFAULT_API_KEY" == acc.PathPattern)
            item.SubItems.Add(("Select at Each Bucket"));
        else
            item.SubItems.Add(acc.PathPattern);
        item.SubItems.Add(acc.Description);
        item.Checked = acc.Enabled;
    }
    protected override void Dispose(bool disposing) {
        if (true == disposing) {
            if (null != components)
                components.Dispose();
        }
        base.Dispose(disposing);
    }
    /// <summary>
    /// Edit and Remove start disabled until a selection exists. StartPosition is Manual, so the
    /// location set while restoring is used rather than a system-chosen one.
    /// </summary>
    private void InitializeComponent() {
        iconPictureBox = new();
        descriptionLabel = new();
        titleLabel = new();
        separator = new();
        waitPictureBox = new();
        projectListView = new();
        projectIdColumn = new();
        keyColumn = new();
        statusColumn = new();
        removeButton = new();
        editButton = new();
        addButton = new();
        saveButton = new();
        closeButton = new();
        helpLinkLabel = new();
        keyDescriptionColumn = new();
        ((System.ComponentModel.ISupportInitialize)iconPictureBox).BeginInit();
        ((System.ComponentModel.ISupportInitialize)waitPictureBox).BeginInit();
        this.SuspendLayout();
        iconPictureBox.Image = s3browser_win32.Properties.Resources.Image57;
        iconPictureBox.Location = new(16, 15);
        iconPictureBox.Margin = new(4);
        iconPictureBox.Name = ("pictureBox1");
        iconPictureBox.Size = new(48, 48);
        iconPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
        iconPictureBox.TabIndex = 0;
        iconPictureBox.TabStop = false;
        descriptionLabel.AutoSize = true;
        descriptionLabel.Location = new(79, 47);
        descriptionLabel.Margin = new(4, 0, 4, 0);
        descriptionLabel.Name = ("label2");
        descriptionLabel.Size = new(358, 16);
        descriptionLabel.TabIndex = 4;
        descriptionLabel.Text = ("Add, edit or remove Google projects");
        titleLabel.AutoSize = true;
        titleLabel.Font = new("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte)204);
        waitPictureBox.Location = new(63, 198);
        waitPictureBox.Name = ("wait");
        waitPictureBox.Size = new(25, 25);
        waitPictureBox.TabIndex = 39;
        waitPictureBox.TabStop = false;
        waitPictureBox.Visible = false;
        projectListView.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom |
                     System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        projectListView.CheckBoxes = true;
        projectListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            projectIdColumn,
            keyColumn,
            statusColumn,
            keyDescriptionColumn});
        projectListView.FullRowSelect = true;
        projectListView.GridLines = true;
        projectListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
        projectListView.HideSelection = false;
        projectListView.Location = new(13, 99);
        projectListView.Name = ("listView1");
        projectListView.ShowItemToolTips = true;
        projectListView.Size = new(599, 287);
        projectListView.TabIndex = 43;
        projectListView.UseCompatibleStateImageBehavior = false;
        projectListView.View = System.Windows.Forms.View.Details;
        projectIdColumn.Text = ("Google Project ID");
        projectIdColumn.Width = 30;
        keyColumn.Name = ("clientid");
        keyColumn.Text = ("Key");
        keyColumn.Width = 150;
        statusColumn.Name = ("clientsecret");
        statusColumn.Text = ("Status");
        statusColumn.Width = 200;
        keyDescriptionColumn.Text = ("Key Description");
        keyDescriptionColumn.Width = 200;
        removeButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
        removeButton.Enabled = false;
        removeButton.Image = s3browser_win32.Properties.Resources.Image76;
        removeButton.Location = new(229, 393);
        removeButton.Margin = new(4);
        removeButton.Name = ("remove_btn");
        removeButton.Size = new(100, 36);
        removeButton.TabIndex = 48;
        removeButton.Text = ("Remove");
        removeButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        removeButton.UseVisualStyleBackColor = true;
        editButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
        editButton.Enabled = false;
        editButton.Image = s3browser_win32.Properties.Resources.Image85;
        editButton.Location = new(121, 393);
        editButton.Margin = new(4);
        editButton.Name = ("edit_btn");
        editButton.Size = new(100, 36);
        editButton.TabIndex = 47;
        editButton.Text = ("Edit");
        editButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        editButton.UseVisualStyleBackColor = true;
        addButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
        addButton.Image = s3browser_win32.Properties.Resources.Image6;
        addButton.Location = new(13, 393);
        addButton.Margin = new(4);
        addButton.Name = ("add_btn");
        addButton.Size = new(100, 36);
        addButton.TabIndex = 46;
        addButton.Text = ("Add");
        addButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        addButton.UseVisualStyleBackColor = true;
        saveButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
        saveButton.Image = s3browser_win32.Properties.Resources.Image138;
        saveButton.Location = new(404, 393);
        saveButton.Margin = new(4);
        saveButton.Name = ("saveas_btn");
        saveButton.Size = new(100, 36);
        saveButton.TabIndex = 44;
        saveButton.Text = ("Export");
        saveButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        saveButton.UseVisualStyleBackColor = true;
        closeButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
        closeButton.Image = s3browser_win32.Properties.Resources.Image29;
        closeButton.Location = new(512, 393);
        closeButton.Margin = new(4);
        closeButton.Name = ("select_btn");
        closeButton.Size = new(100, 36);
        closeButton.TabIndex = 45;
        closeButton.Text = ("Select");
        closeButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        closeButton.UseVisualStyleBackColor = true;
        helpLinkLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        helpLinkLabel.AutoSize = true;
        helpLinkLabel.Location = new(539, 9);
        helpLinkLabel.Name = ("help_lable");
        helpLinkLabel.Size = new(73, 16);
        helpLinkLabel.TabIndex = 49;
        helpLinkLabel.TabStop = true;
        helpLinkLabel.Text = ("Need Help?");
        separator.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left |
                     System.Windows.Forms.AnchorStyles.Right;
        separator.Location = new(16, 81);
        separator.Name = ("label1");
        separator.Size = new(595, 2);
        separator.TabIndex = 35;
        separator.TabStop = false;
        waitPictureBox.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
        waitPictureBox.Image = s3browser_win32.Properties.Resources.Image189;
        titleLabel.Location = new(79, 15);
        titleLabel.Margin = new(4, 0, 4, 0);
        titleLabel.Name = ("label3");
        titleLabel.Size = new(250, 16);
        titleLabel.TabIndex = 14;
        titleLabel.Text = ("Manage Google Projects");
        this.AutoScaleDimensions = new(8f, 16f);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new(624, 442);
        this.Controls.Add(helpLinkLabel);
        this.Controls.Add(removeButton);
        this.Controls.Add(editButton);
        this.Controls.Add(addButton);
        this.Controls.Add(saveButton);
        this.Controls.Add(closeButton);
        this.Controls.Add(projectListView);
        this.Controls.Add(waitPictureBox);
        this.Controls.Add(separator);
        this.Controls.Add(titleLabel);
        this.Controls.Add(descriptionLabel);
        this.Controls.Add(iconPictureBox);
        this.Font = new("Microsoft Sans Serif", 9.75f);
        this.Margin = new(4);
        this.Name = ("manage_google_projects");
        StartPosition = System.Windows.Forms.FormStartPosition.Manual;
        this.Text = ("Manage Google Projects");
        ((System.ComponentModel.ISupportInitialize)iconPictureBox).EndInit();
        ((System.ComponentModel.ISupportInitialize)waitPictureBox).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
    private void OnSelectedIndexChanged(object sender, System.EventArgs e) {
        this.UpdateButtons();
    }
    /// <summary>
    /// Static, so it reaches the settings only through e.Item. It writes the check state into that
    /// item's settings and greys unchecked rows.
    /// </summary>
    private static void OnItemChecked(object sender, System.Windows.Forms.ItemCheckedEventArgs e) {
        var acc = e.Item.Tag as ArchiveSettings;
        acc.Enabled = e.Item.Checked;
        e.Item.ForeColor = e.Item.Checked ? System.Drawing.SystemColors.WindowText : System.Drawing.SystemColors.GrayText;
    }
    /// <summary>
    /// Keyboard shortcuts go through PerformClick, which does nothing while the target button is
    /// disabled. This way Delete and F2 follow the same selection rules as the buttons.
    /// </summary>
    private void OnKeyUp(object sender, System.Windows.Forms.KeyEventArgs e) {
        if (System.Windows.Forms.Keys.Delete == e.KeyCode) {
            removeButton.PerformClick();
        }
        else if (System.Windows.Forms.Keys.Insert == e.KeyCode) {
            addButton.PerformClick();
        }
        else if (System.Windows.Forms.Keys.F2 == e.KeyCode) {
            editButton.PerformClick();
        }
    }
    private void OnMouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e) {
        this.EditSelectedProject();
    }
    private void OnAddClick(object sender, System.EventArgs e) {
        this.AddProject();
    }
    private void OnEditClick(object sender, System.EventArgs e) {
        this.EditSelectedProject();
    }
    private void OnRemoveClick(object sender, System.EventArgs e) {
        this.RemoveSelectedProjects();
    }
    /// <summary>
    /// All rows are saved, unchecked ones included, since each settings object carries its own
    /// Enabled flag.
    /// </summary>
    private void OnSaveClick(object sender, System.EventArgs e) {
        var items = projectListView.Items;
        List<ArchiveSettings> exportItems = new();
        foreach (System.Windows.Forms.ListViewItem lvi in items) {
            exportItems.Add(lvi.Tag as ArchiveSettings);
        }
        DriverCollector.Save(exportItems.ToArray());
        DialogResult = System.Windows.Forms.DialogResult.OK;
        Close();
    }
    private void OnCloseClick(object sender, System.EventArgs e) {
        DialogResult = System.Windows.Forms.DialogResult.Cancel;
        Close();
    }
    private static void OnHelpClick(object sender, System.EventArgs e) {
        HelpLauncher.ShowHelpTopic(global::AppStrings.Message37);
    }
}
