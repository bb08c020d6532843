/*
 * Shows the saved client configurations in a list view and lets the user add, edit and delete
 * them, then save the result. The constructor copies AccountStore.Providers into
 * _CurrentStorageAccounts and fills the list view, with each row's Tag holding its ClientConfig.
 * Add, edit and delete change that working list and the rows together. Only Save writes the list
 * back through AccountStore.SaveProviders, and Close discards it. Keys, double-click and buttons
 * all lead to the same prompt methods, and selection changes refresh the buttons.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System;
using Newtonsoft.Json;
using System.Security.Cryptography;
using System.Web;
using System.Drawing;
using Ionic.Zip;
using s3browser_win32.Properties;

public partial class EntryListForm : BaseForm {
	/// <summary>
	/// Working copy of the accounts shown, in the same order as the rows; it reaches AccountStore
	/// only when Save is clicked.
	/// </summary>
	private List<ClientConfig> _CurrentStorageAccounts;

	public EntryListForm() : base(new System.Drawing.Size(730, 490)) {
        // The controls must exist before the image list, handlers and rows below use them. The
        // image list is set before any row is added, so each row's ImageIndex 0 finds the logo.
        InitializeComponent();
        RestoreSizeAndPosition();
        _InitApplicationImageLogo();
        _InitEventHandlers();
        _InitCurrentStorageAccounts();
    }

    private void _InitApplicationImageLogo() {
        bcoStorageAccounts.SmallImageList = new ImageList();
        bcoStorageAccounts.SmallImageList.Images.Add(Resources.blond);
    }
	
	private void _InitEventHandlers() {
		bcoStorageAccounts.SizeChanged += new System.EventHandler(this.bcoStorageAccounts_SizeChanged);
		bcoStorageAccounts.KeyDown += new System.Windows.Forms.KeyEventHandler(this.bcoStorageAccounts_KeyDown);
		bcoStorageAccounts.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.bcoStorageAccounts_MouseDoubleClick);
		bcoStorageAccounts.SelectedIndexChanged += new System.EventHandler(this.bcoStorageAccounts_SelectedIndexChanged);
		bcbAddNewStorageAccount.Click += new System.EventHandler(this.bcbAddNewStorageAccount_Click);
		bcbEditSelectedStorageAccount.Click += new System.EventHandler(this.bcbEditSelectedStorageAccount_Click);
		bcbRemoveSelectedStorageAccount.Click += new System.EventHandler(this.bcbRemoveSelectedStorageAccount_Click);
		bcbSave.Click += new System.EventHandler(this.bcbSave_Click);
		bcbClose.Click += new System.EventHandler(this.bcbClose_Click);
        linkLabel2.Click += new System.EventHandler(linkLabel2_Click);
    }
    
    private void _InitCurrentStorageAccounts() {
        // Copies the sequence into a new list, so adding or removing entries here leaves
        // AccountStore.Providers unchanged until saved.
        _CurrentStorageAccounts = new List<ClientConfig>(AccountStore.Providers);
        bcoStorageAccounts.Items.Clear();
        foreach (ClientConfig el in _CurrentStorageAccounts) {
            AppendStorageAccountItemToList(el);
        }
    }

    private void _SaveAccounts() {
        AccountStore.SaveProviders(_CurrentStorageAccounts.ToArray());
    }

    private void _PromptBucketAdd() {
        // In trial mode, once two or more accounts exist, a Yes/No message appears instead of the
        // editor. Yes opens a help page, and either answer returns without adding.
        if (LicenseActivator.IsTrial && _CurrentStorageAccounts.Count >= 2) {
            DialogResult result = System.Windows.Forms.MessageBox.Show(Resources.ISSM_ADD_LIMITER + StringTable.a(34746) + Resources.ISSM_ONLY_PUBLIC_ADD, this.Text, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Asterisk);
            if (DialogResult.Yes == result) {
                HelpLauncher.ShowHelp(Endpoints.ForUpdateUrl(StringTable.a(15637)));
            }

            return;
        }
        
        var prompt = new EntryEditDialog(null);
        // Cancelling the editor adds nothing; on OK the new account is appended to both the list
        // and the view.
        if (DialogResult.OK != prompt.ShowDialog()) {
            return;
        }

        _CurrentStorageAccounts.Add(prompt.StorageAccount);
        AppendStorageAccountItemToList(prompt.StorageAccount);
    }

    private void _PromptBucketEdit() {
        int i = default(int);
        // _Edit is null unless exactly one row is selected, so F2 or a double-click with several
        // rows selected ends at this message.
        ClientConfig currEditAcc = _Edit;
        if (null == currEditAcc) {
            System.Windows.Forms.MessageBox.Show(StringTable.a(15650), Endpoints.ReportUrl, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
            return;
        }
        
        // If the stored access keys cannot be decrypted, the editor is not opened.
        bool tryToDecrypt = _Edit.TryToDecryptAccessKeys();
        if (!tryToDecrypt) {
            return;
        }
                                                
        var edit = new EntryEditDialog(_Edit);
        if (DialogResult.OK != edit.ShowDialog()) {
            return;
        }
        
        ClientConfig newAccount = edit.StorageAccount;
        // Replaces the entry with the same uniq_id in place, keeping its position; if none
        // matches, the list is left as it is.
        for (i = 0; i < _CurrentStorageAccounts.Count; i++) {
            if (newAccount.uniq_id == _CurrentStorageAccounts[i].uniq_id) {
                _CurrentStorageAccounts.RemoveAt(i);
                _CurrentStorageAccounts.Insert(i, newAccount);
                break;
            }
        }
        
        // Rebuilds every row from the list so the edited title and storage name appear where the
        // old ones were.
        bcoStorageAccounts.Items.Clear();
            
        foreach (ClientConfig el in _CurrentStorageAccounts) {
            AppendStorageAccountItemToList(el);
        }
        
        // Keeps AccountStore's selected provider pointing at the edited object; this takes effect
        // at once, before any Save.
        if (newAccount.uniq_id == AccountStore.SelectedProvider.uniq_id) {
            AccountStore.SelectedProvider = newAccount;
        }
    }
    
    private void _PromptBucketDelete() {
        // Deletes every selected account without asking. The list entry is removed by List.Remove
        // equality and the row by uniq_id.
        ClientConfig[] accountsToDelete = _EditArray;

        foreach (ClientConfig el in accountsToDelete) {
            _CurrentStorageAccounts.Remove(el);
            _RemoveAccountFromList(el);
        }
    }

    private void _UpdateButtonsState() {
        // Edit needs exactly one selected row; Remove needs at least one.
        bcbEditSelectedStorageAccount.Enabled = _AllowButtonEditAndMove;
        bcbRemoveSelectedStorageAccount.Enabled = _AllowButtonEdit;
    }
    
    private void _RemoveAccountFromList(ClientConfig sac) {
        foreach (ListViewItem el in bcoStorageAccounts.Items) {
            if ((el.Tag as ClientConfig).uniq_id == sac.uniq_id) {
                bcoStorageAccounts.Items.Remove(el);
                break;
            }
        }
    }

    private void bcoStorageAccounts_SizeChanged(object sender, System.EventArgs e) {
        System.Drawing.Size clientSize = bcoStorageAccounts.ClientSize;
        // Leaves 15 pixels spare and splits the rest evenly: a client width of 688 gives 673, so
        // each column gets 336 after truncation.
        int width = clientSize.Width - 15;
        bcoStorageAccounts.Columns[0].Width = (int)(width * 0.5);
        bcoStorageAccounts.Columns[1].Width = (int)(width * 0.5);
    }

    private void bcoStorageAccounts_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
        if (Keys.F2 == e.KeyCode && _AllowButtonEdit) {
            this._PromptBucketEdit();
        }

        if (e.KeyCode == Keys.Delete && _AllowButtonEdit) {
            this._PromptBucketDelete();
        }

        if (Keys.Insert == e.KeyCode) {
            this._PromptBucketAdd();
        }
    }
    
    private void bcoStorageAccounts_MouseDoubleClick(object sender, MouseEventArgs e) {
        if (_AllowButtonEdit) {
            this._PromptBucketEdit();
        }
    }

    private void bcoStorageAccounts_SelectedIndexChanged(object sender, EventArgs e) {
        this._UpdateButtonsState();
    }
    
    private void bcbAddNewStorageAccount_Click(object sender, EventArgs e) {
        this._PromptBucketAdd();
    }
    
    private void bcbEditSelectedStorageAccount_Click(object sender, EventArgs e) {
        this._PromptBucketEdit();
    }
    
    private void bcbRemoveSelectedStorageAccount_Click(object sender, EventArgs e) {
        this._PromptBucketDelete();
    }

    private void bcbSave_Click(object sender, EventArgs e) {
        // Persists the working list before closing with OK, whereas Close sets Cancel and drops
        // unsaved list changes.
        this._SaveAccounts();
        DialogResult = System.Windows.Forms.DialogResult.OK;
        Close();
    }
    
    private void bcbClose_Click(object sender, EventArgs e) {
        DialogResult = System.Windows.Forms.DialogResult.Cancel;
        Close();
    }

    private static void linkLabel2_Click(object sender, System.EventArgs e) {
        HelpLauncher.ShowHelp(Endpoints.LoginUrl);
    }
}
