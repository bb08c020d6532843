/*
 * Shows a dialog where the user adds, edits and deletes storage accounts, listed in a two-column
 * list view. All edits change only a local working list. That list is written back through
 * AccountManager.SaveAccounts only when OK is pressed, and Cancel just closes the dialog. Each
 * list item's Tag holds its StorageProvider, and the selection helpers read accounts back from
 * those tags. The constructor must build the controls first, then restore the window's size and
 * position, add the icon, wire the events and fill the list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public class EntryListForm : LayoutForm
{
    /// <summary>
    /// Working list of accounts, built in InitAccounts. Add, edit and delete change it, and only
    /// SaveAccounts persists it.
    /// </summary>
    private List<StorageProvider> accounts;

    private IContainer components = null;
    private Button buttonOk;
    private Button buttonCancel;
    private Button buttonAdd;
    private Button buttonEdit;
    private Button buttonDelete;
    private ListView listViewAccounts;
    private ColumnHeader columnHeaderAccount;
    private ColumnHeader columnHeaderType;
    private HoverLinkLabel linkLabelHelp;
    private SunkenBorderControl separator;
    private Label labelTitle;
    private Label labelDescription;
    private PictureBox pictureBoxIcon;

    public EntryListForm() : base(new Size(730, 490))
    {
        // Controls must exist before anything below touches them, so this runs first.
        InitializeComponent();

        RestoreSizeAndPosition();

        InitImageList();

        InitEvents();

        InitAccounts();
    }

    private void InitEvents()
    {
        listViewAccounts.SizeChanged += ListViewAccounts_SizeChanged;
        listViewAccounts.KeyDown += ListViewAccounts_KeyDown;
        listViewAccounts.MouseDoubleClick += ListViewAccounts_MouseDoubleClick;
        listViewAccounts.SelectedIndexChanged += ListViewAccounts_SelectedIndexChanged;
        buttonAdd.Click += ButtonAdd_Click;
        buttonEdit.Click += ButtonEdit_Click;
        buttonDelete.Click += ButtonDelete_Click;
        buttonOk.Click += ButtonOk_Click;
        buttonCancel.Click += ButtonCancel_Click;
        linkLabelHelp.Click += LinkLabelAccountsAndServices_Click;
    }

    private void InitAccounts()
    {
        // The new List copies the sequence, so Add, Insert and Remove here do not change the
        // collection held by AccountManager.
        this.accounts = new List<StorageProvider>(AccountManager.Accounts);

        this.listViewAccounts.Items.Clear();
        foreach (var account in this.accounts)
        {
            AddItemToListView(account);
        }
    }

    private void SaveAccounts()
    {
        AccountManager.SaveAccounts(this.accounts.ToArray());
    }

    #region events

    private void ListViewAccounts_SizeChanged(object sender, EventArgs e)
    {
        // Splits the client width, less 15 pixels, evenly between the two columns. For example, a
        // width of 688 leaves 673, and each column gets 336 after truncation.
        int width = listViewAccounts.ClientSize.Width - 15;
        listViewAccounts.Columns[0].Width = (int)(width * 0.5);
        listViewAccounts.Columns[1].Width = (int)(width * 0.5);
    }

    private void ListViewAccounts_KeyDown(object sender, KeyEventArgs e)
    {
        // The three checks are separate ifs, not else-ifs. F2 and Delete need a selection, while
        // Insert always opens the add dialog.
        if (e.KeyCode == Keys.F2 && isAccountSelected)
        {
            EditAccount();
        }

        if (e.KeyCode == Keys.Delete && isAccountSelected)
        {
            DeleteAccount();
        }

        if (e.KeyCode == Keys.Insert)
        {
            AddAccount();
        }
    }

    private void ListViewAccounts_MouseDoubleClick(object sender, MouseEventArgs e)
    {
        // EditAccount still warns and stops if more than one item is selected.
        if (isAccountSelected)
        {
            EditAccount();
        }
    }

    private void ListViewAccounts_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Edit is enabled for exactly one selected item, and Delete for one or more.
        UpdateButtons();
    }

    private void ButtonAdd_Click(object sender, EventArgs e)
    {
        AddAccount();
    }

    private void ButtonCancel_Click(object sender, EventArgs e)
    {
        // The working list is dropped because SaveAccounts is never called on this path.
        DialogResult = DialogResult.Cancel;
        Close();
    }

    private void ButtonDelete_Click(object sender, EventArgs e)
    {
        DeleteAccount();
    }

    private void ButtonEdit_Click(object sender, EventArgs e)
    {
        EditAccount();
    }

    private void ButtonOk_Click(object sender, EventArgs e)
    {
        // Saving happens before DialogResult is set, so the caller sees OK only after the write.
        SaveAccounts();
        DialogResult = DialogResult.OK;
        Close();
    }

    private static void LinkLabelAccountsAndServices_Click(object sender, EventArgs e)
    {
        HelpLauncher.ShowHelpTopic(AppStrings.Message03);
    }

    #endregion

    #region account actions

    private void AddAccount()
    {
        // In trial mode with two or more accounts, shows a Yes/No message. Yes opens a help topic,
        // and either answer returns without adding an account.
        if (LicenseActivator.IsTrial && this.accounts.Count >= 2)
        {
            var result = System.Windows.Forms.MessageBox.Show(s3browser_win32.Properties.Resources.Text46 + StringTable.a(36193)
                    + s3browser_win32.Properties.Resources.Text44, this.Text,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Information);

            if (DialogResult.Yes == result)
            {
                HelpLauncher.ShowHelpTopic(AppStrings.BuildLink(StringTable.a(14324)));
            }

            return;
        }

        // Passing null opens the dialog for a new account. Its Profile is read only after OK.
        var addAccount = new S3SettingsDialog(null);
        if (DialogResult.OK != addAccount.ShowDialog())
        {
            return;
        }

        this.accounts.Add(addAccount.Profile);

        AddItemToListView(addAccount.Profile);
    }

    private void EditAccount()
    {
        // SelectedAccount is null when none or several items are selected. For example,
        // double-clicking with two items selected lands here and shows the warning.
        if (this.SelectedAccount == null)
        {
            MessageBox.Show(StringTable.a(14329), AppStrings.DetailsText,
                MessageBoxButtons.OK, MessageBoxIcon.Warning);

            return;
        }

        // If the stored access keys cannot be decrypted, the edit stops before the settings dialog
        // opens.
        if (!this.SelectedAccount.TryToDecryptAccessKeys())
        {
            return;
        }

        var edittAccount = new S3SettingsDialog(this.SelectedAccount);
        if (DialogResult.OK != edittAccount.ShowDialog())
        {
            return;
        }

        var editedAccount = edittAccount.Profile;

        // Replaces the first account whose Name matches the edited profile, at the same index, so
        // the order is kept. If no name matches, or the list is empty, the working list stays
        // unchanged.
        int i = 0;

        while (i < this.accounts.Count) 
        {
            if (editedAccount.Name == this.accounts[i].Name)
            {
                this.accounts.RemoveAt(i);
                this.accounts.Insert(i, editedAccount);
                break;
            }

            i++;
            if (i < this.accounts.Count)
            {
                continue;
            }
            else
            {
                break;
            }
        }

        // The whole view is rebuilt from the working list so the edited label and type appear in
        // place. The current selection is lost as a result.
        this.listViewAccounts.Items.Clear();
        foreach (var account in this.accounts)
        {
            AddItemToListView(account);
        }

        // Keeps the application-wide selected account pointing at the edited profile when the
        // names match.
        if (editedAccount.Name == AccountManager.SelectedAccount.Name)
        {
            AccountManager.SelectedAccount = editedAccount;
        }
    }

    private void DeleteAccount()
    {
        // Called only when a selection exists, either from the Delete key check or from the Delete
        // button, which is enabled only then. Each selected account is removed from the list by
        // reference and from the view by Name.
        var accountsToDelete = this.StorageAccounts;

        int numOfAccounts = accountsToDelete.Length;
        var selection = accountsToDelete;
        int i = 0;

        while (i < numOfAccounts)
        {
            var currentAccount = selection[i];

            this.accounts.Remove(currentAccount);

            this.RemoveItemFromListView(currentAccount);

            i++;

        }
    }

    #endregion

    #region private methods

    private void InitImageList()
    {
        // A single image at index 0, which every item uses.
        listViewAccounts.SmallImageList = new ImageList();
        listViewAccounts.SmallImageList.Images.Add(s3browser_win32.Properties.Resources.Image11);
    }

    private void AddItemToListView(StorageProvider account)
    {
        ListViewItem item = new ListViewItem(account.AccountLabel);
        item.SubItems.Add(StorageTypeRegistry.GetName(account.StorageType));
        item.ImageIndex = 0;
        // The Tag is the link back from an item to its account, used by SelectedAccount and
        // StorageAccounts.
        item.Tag = account;
        listViewAccounts.Items.Add(item);
    }

    private void RemoveItemFromListView(StorageProvider account)
    {
        foreach (var item in listViewAccounts.Items)
        {
            // Compares by Name and removes only the first matching item.
            if (((item as ListViewItem).Tag as StorageProvider).Name == account.Name)
            {
                listViewAccounts.Items.Remove(item as ListViewItem);
                break;
            }
        }
    }

    private void UpdateButtons()
    {
        buttonEdit.Enabled = isOnlyOneAccountSelected;
        buttonDelete.Enabled = isAccountSelected;
    }

    #endregion

    #region Utilities

    private bool isAccountSelected
    {
        get
        {
            return listViewAccounts.SelectedItems != null && listViewAccounts.SelectedItems.Count > 0;
        }
    }

    private bool isOnlyOneAccountSelected
    {
        get
        {
            // Guarding with isAccountSelected first keeps this false for an empty selection.
            if (!isAccountSelected)
            {
                return false;
            }
            return listViewAccounts.SelectedItems.Count == 1;
        }
    }

    private StorageProvider SelectedAccount
    {
        get
        {
            if (!isOnlyOneAccountSelected)
            {
                return null;
            }

            // Safe to index 0 because exactly one item is selected at this point.
            return listViewAccounts.SelectedItems[0].Tag as StorageProvider;
        }
    }

    private StorageProvider[] StorageAccounts
    {
        get
        {
            if (!isAccountSelected)
            {
                return null;
            }

            List<StorageProvider> selectedAccounts = new List<StorageProvider>();
            // Collects accounts in the order the selection collection returns them.
            foreach (ListViewItem item in listViewAccounts.SelectedItems)
            {
                selectedAccounts.Add(item.Tag as StorageProvider);
            }
            return selectedAccounts.ToArray();
        }
    }

    #endregion

    #region Dispose

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #endregion

    #region Windows Form Designer generated code

    /// <summary>
    /// Edit and Delete start disabled and are only enabled later by UpdateButtons, after a
    /// selection change. All names and captions come from StringTable lookups.
    /// </summary>
    private void InitializeComponent()
    {
        this.buttonOk = new Button();
        this.buttonCancel = new Button();
        this.buttonAdd = new Button();
        this.buttonEdit = new Button();
        this.buttonDelete = new Button();
        this.listViewAccounts = new ListView();
        this.columnHeaderAccount = new ColumnHeader();
        this.columnHeaderType = new ColumnHeader();
        this.linkLabelHelp = new HoverLinkLabel();
        this.separator = new SunkenBorderControl();
        this.labelTitle = new Label();
        this.labelDescription = new Label();
        this.pictureBoxIcon = new PictureBox();
        ((ISupportInitialize)(this.pictureBoxIcon)).BeginInit();
        this.SuspendLayout();
        // 
        // buttonOk
        // 
        this.buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        this.buttonOk.Image = s3browser_win32.Properties.Resources.Image138;
        this.buttonOk.ImageAlign = ContentAlignment.MiddleRight;
        this.buttonOk.Location = new Point(435, 403);
        this.buttonOk.Margin = new Padding(4);
        this.buttonOk.Name = StringTable.a(62357);
        this.buttonOk.Size = new Size(159, 36);
        this.buttonOk.TabIndex = 15;
        this.buttonOk.Text = StringTable.a(54330);
        this.buttonOk.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.buttonOk.UseVisualStyleBackColor = true;
        // 
        // buttonCancel
        // 
        this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        this.buttonCancel.Image = s3browser_win32.Properties.Resources.Image29;
        this.buttonCancel.ImageAlign = ContentAlignment.MiddleRight;
        this.buttonCancel.Location = new Point(602, 403);
        this.buttonCancel.Margin = new Padding(4);
        this.buttonCancel.Name = StringTable.a(54150);
        this.buttonCancel.Size = new Size(100, 36);
        this.buttonCancel.TabIndex = 16;
        this.buttonCancel.Text = StringTable.a(54572);
        this.buttonCancel.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.buttonCancel.UseVisualStyleBackColor = true;
        // 
        // buttonAdd
        // 
        this.buttonAdd.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        this.buttonAdd.Image = s3browser_win32.Properties.Resources.Image6;
        this.buttonAdd.ImageAlign = ContentAlignment.MiddleRight;
        this.buttonAdd.Location = new Point(13, 403);
        this.buttonAdd.Margin = new Padding(4);
        this.buttonAdd.Name = StringTable.a(62344);
        this.buttonAdd.Size = new Size(100, 36);
        this.buttonAdd.TabIndex = 17;
        this.buttonAdd.Text = StringTable.a(62387);
        this.buttonAdd.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.buttonAdd.UseVisualStyleBackColor = true;
        // 
        // buttonEdit
        // 
        this.buttonEdit.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        this.buttonEdit.Enabled = false;
        this.buttonEdit.Image = s3browser_win32.Properties.Resources.Image85;
        this.buttonEdit.ImageAlign = ContentAlignment.MiddleRight;
        this.buttonEdit.Location = new Point(121, 403);
        this.buttonEdit.Margin = new Padding(4);
        this.buttonEdit.Name = StringTable.a(62098);
        this.buttonEdit.Size = new Size(100, 36);
        this.buttonEdit.TabIndex = 18;
        this.buttonEdit.Text = StringTable.a(62084);
        this.buttonEdit.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.buttonEdit.UseVisualStyleBackColor = true;
        // 
        // buttonDelete
        // 
        this.buttonDelete.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        this.buttonDelete.Enabled = false;
        this.buttonDelete.Image = s3browser_win32.Properties.Resources.Image76;
        this.buttonDelete.ImageAlign = ContentAlignment.MiddleRight;
        this.buttonDelete.Location = new Point(229, 403);
        this.buttonDelete.Margin = new Padding(4);
        this.buttonDelete.Name = StringTable.a(62399);
        this.buttonDelete.Size = new Size(100, 36);
        this.buttonDelete.TabIndex = 19;
        this.buttonDelete.Text = StringTable.a(62371);
        this.buttonDelete.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.buttonDelete.UseVisualStyleBackColor = true;
        // 
        // listViewAccounts
        // 
        this.listViewAccounts.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        this.listViewAccounts.Columns.AddRange(new ColumnHeader[] {
            this.columnHeaderAccount,
            this.columnHeaderType});
        this.listViewAccounts.FullRowSelect = true;
        this.listViewAccounts.GridLines = true;
        this.listViewAccounts.HeaderStyle = ColumnHeaderStyle.Nonclickable;
        this.listViewAccounts.Location = new Point(13, 97);
        this.listViewAccounts.Margin = new Padding(4);
        this.listViewAccounts.Name = StringTable.a(13899);
        this.listViewAccounts.ShowItemToolTips = true;
        this.listViewAccounts.Size = new Size(688, 293);
        this.listViewAccounts.TabIndex = 0;
        this.listViewAccounts.UseCompatibleStateImageBehavior = false;
        this.listViewAccounts.View = View.Details;
        // 
        // columnHeaderAccount
        // 
        this.columnHeaderAccount.Text = StringTable.a(13905);
        this.columnHeaderAccount.Width = 300;
        // 
        // columnHeaderType
        // 
        this.columnHeaderType.Text = StringTable.a(13892);
        this.columnHeaderType.Width = 300;
        // 
        // linkLabelHelp
        // 
        this.linkLabelHelp.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.linkLabelHelp.AutoSize = true;
        this.linkLabelHelp.Location = new Point(629, 9);
        this.linkLabelHelp.Name = StringTable.a(54206);
        this.linkLabelHelp.RightToLeft = RightToLeft.No;
        this.linkLabelHelp.Size = new Size(73, 16);
        this.linkLabelHelp.TabIndex = 48;
        this.linkLabelHelp.TabStop = true;
        this.linkLabelHelp.Text = StringTable.a(54552);
        // 
        // separator
        // 
        this.separator.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        this.separator.Location = new Point(16, 81);
        this.separator.Name = StringTable.a(53958);
        this.separator.Size = new Size(686, 2);
        this.separator.TabIndex = 47;
        this.separator.TabStop = false;
        // 
        // labelTitle
        // 
        this.labelTitle.AutoSize = true;
        this.labelTitle.Font = new Font(StringTable.a(43007), 9.75f, FontStyle.Bold, GraphicsUnit.Point, 204);
        this.labelTitle.Location = new Point(79, 15);
        this.labelTitle.Margin = new Padding(4, 0, 4, 0);
        this.labelTitle.Name = StringTable.a(53944);
        this.labelTitle.Size = new Size(130, 16);
        this.labelTitle.TabIndex = 46;
        this.labelTitle.Text = StringTable.a(13862);
        // 
        // labelDescription
        // 
        this.labelDescription.AutoSize = true;
        this.labelDescription.Location = new Point(79, 47);
        this.labelDescription.Margin = new Padding(4, 0, 4, 0);
        this.labelDescription.Name = StringTable.a(54269);
        this.labelDescription.Size = new Size(300, 16);
        this.labelDescription.TabIndex = 45;
        this.labelDescription.Text = StringTable.a(13844);
        // 
        // pictureBoxIcon
        // 
        this.pictureBoxIcon.Image = s3browser_win32.Properties.Resources.Image15;
        this.pictureBoxIcon.Location = new Point(16, 15);
        this.pictureBoxIcon.Margin = new Padding(4);
        this.pictureBoxIcon.Name = StringTable.a(54548);
        this.pictureBoxIcon.Size = new Size(48, 48);
        this.pictureBoxIcon.SizeMode = PictureBoxSizeMode.AutoSize;
        this.pictureBoxIcon.TabIndex = 44;
        this.pictureBoxIcon.TabStop = false;
        // 
        // EntryListForm
        // 
        this.AutoScaleDimensions = new SizeF(8f, 16f);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.ClientSize = new Size(714, 452);
        this.Controls.Add(this.linkLabelHelp);
        this.Controls.Add(this.separator);
        this.Controls.Add(this.labelTitle);
        this.Controls.Add(this.labelDescription);
        this.Controls.Add(this.pictureBoxIcon);
        this.Controls.Add(this.buttonDelete);
        this.Controls.Add(this.buttonEdit);
        this.Controls.Add(this.buttonAdd);
        this.Controls.Add(this.buttonOk);
        this.Controls.Add(this.buttonCancel);
        this.Controls.Add(this.listViewAccounts);
        this.Font = new Font(StringTable.a(43007), 9.75f);
        this.Margin = new Padding(4);
        this.Name = StringTable.a(13945);
        this.StartPosition = FormStartPosition.Manual;
        this.Text = StringTable.a(13862);
        ((ISupportInitialize)(this.pictureBoxIcon)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    #endregion
}
