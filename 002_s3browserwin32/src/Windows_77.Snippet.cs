/*
 * Derives the button rules and the selected accounts from the list view's selection, and adds a
 * row for each account.
 */
using s3browser_win32;
using System.Collections.Generic;
using System.Windows.Forms;
using Newtonsoft.Json;
using System.Management;

public partial class EntryListForm : BaseForm {	
	private bool _AllowButtonEdit {
		get {		
			return bcoStorageAccounts.SelectedItems != null && bcoStorageAccounts.SelectedItems.Count > 0;
		}
	}

	private bool _AllowButtonEditAndMove {
		get {		
			return _AllowButtonEdit && bcoStorageAccounts.SelectedItems.Count == 1;
		}
	}

	/// <summary>
	/// Returns the ClientConfig in the Tag of the single selected row, or null when zero or several
	/// rows are selected.
	/// </summary>
	private ClientConfig _Edit {
		get {
			if (!_AllowButtonEditAndMove) {
				return null;
			}

			return bcoStorageAccounts.SelectedItems[0].Tag as ClientConfig;
		}
	}

	/// <summary>
	/// Returns the Tag of each selected row in selection order, or null when nothing is selected.
	/// </summary>
	private ClientConfig[] _EditArray {
		get {
			if (!_AllowButtonEdit) {
				return null;
			}

			var list = new List<ClientConfig>();
			foreach (ListViewItem o in bcoStorageAccounts.SelectedItems) {
				list.Add(o.Tag as ClientConfig);
			}

			return list.ToArray();
		}
	}
	
	protected override void Dispose(bool disposing) {
		if (disposing && (components != null)) {
			components.Dispose();
		}

		base.Dispose(disposing);
	}
		
	private void AppendStorageAccountItemToList(ClientConfig storageAccount) {
		// Column one shows Title and column two the storage name for StorageType; image 0 is the
		// logo the constructor loads.
		var item = new ListViewItem(storageAccount.Title);
		item.Tag = storageAccount;
		item.ImageIndex = 0;
		item.SubItems.Add(StorageRegistry.GetStorageName(storageAccount.StorageType));
		bcoStorageAccounts.Items.Add(item);
	}
}
