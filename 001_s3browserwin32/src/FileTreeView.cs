/*
 * Shows entries as flat top-level nodes whose key and text are the same name, with icons taken
 * from a six-image list. Selecting a node copies its text into ApiContext.EndpointUrl and into the
 * selected account's Description, then raises SelectionChanged and NodeActivated. SelectSavedNode
 * reads that Description back to restore the selection. UpdateNodeIcons picks each node's icon
 * from the kind of its first ItemIndex entry and whether the account contains the node text as a
 * header.
 */
using System;
using System.Windows.Forms;

public class FileTreeView : TreeView
{
	public bool HasNodes
	{
		get
		{
			return this.Nodes.Count > 0;
		}
	}
	
	public delegate void NodeHandler();
	public NodeHandler SelectionChanged;
	public NodeHandler NodeActivated;
	
	public FileTreeView()
	{
		this.Dock = DockStyle.Fill;
		this.FullRowSelect = true;
		this.HideSelection = false;
		// Image order sets the indexes used below: 0 file, 1 folder, 2 and 4 kind 0 unmarked or
		// marked, 3 and 5 kind 1 unmarked or marked.
		this.ImageList = new ImageList();
		this.ImageList.Images.Add(global::s3browser_win32.Properties.Resources.Image108);
		this.ImageList.Images.Add(global::s3browser_win32.Properties.Resources.Image23);
		this.ImageList.Images.Add(global::s3browser_win32.Properties.Resources.Image36);
		this.ImageList.Images.Add(global::s3browser_win32.Properties.Resources.Image46);
		this.ImageList.Images.Add(global::s3browser_win32.Properties.Resources.Image35);
		this.ImageList.Images.Add(global::s3browser_win32.Properties.Resources.Image45);
	}
	
	public void AddFileNode(string name)
	{
		// The name is used as both key and text, so SelectSavedNode can find a node by key using
		// the text that OnAfterSelect saved.
		this.Nodes.Add(name, name, 0, 0);
	}
	
	public void AddFolderNode(string name)
	{
		this.Nodes.Add(name, name, 1, 1);
	}
	
	public void ClearNodes()
	{
		this.Nodes.Clear();
	}
	
	public void SelectSavedNode()
	{
		if (this.HasNodes == false)
		{
			return;
		}
		String saved = AccountManager.SelectedAccount.Description;
		// Falls back to the first node when there is only one node, no saved name, or a saved name
		// that is gone; for example, saved "x" with nodes "a","b" selects "a".
		if (this.Nodes.Count == 1 || string.IsNullOrEmpty(saved) || this.Nodes.ContainsKey(saved) == false)
		{
			this.SelectedNode = this.Nodes[0];
		}
		else
		{
			this.SelectedNode = this.Nodes[saved];
		}
	}
	
	public void UpdateNodeIcons()
	{
		foreach (TreeNode node in this.Nodes)
		{
			CacheItem2[] items = ItemIndex.GetItems(node.Text);
			// Nodes with no index entries keep their current icon.
			if (items == null || items.Length == 0)
			{
				continue;
			}
			bool marked = AccountManager.HasSelectedAccount && AccountManager.SelectedAccount.ContainsHeader(node.Text);
			
			switch (items[0].Kind)
			{
			case 0:
				node.ImageIndex = (marked) ? 4 : 2;
				node.SelectedImageIndex = (marked) ? 4 : 2;
				break;
			case 1:
				node.ImageIndex = (marked) ? 5 : 3;
				node.SelectedImageIndex = (marked) ? 5 : 3;
				break;
			default:
				// Unknown kinds leave the icon unchanged and only log a warning.
				Logger.Instance.LogWarning(StringTable.Get(31464));
				break;
			}
		}
	}
	
	protected override void OnAfterSelect(TreeViewEventArgs e)
	{
		base.OnAfterSelect(e);
		
		if (this.SelectedNode == null || !AccountManager.HasSelectedAccount)
		{
			return;
		}
		
		// The URL is stored before the handlers run, so they read the newly selected value.
		ApiContext.EndpointUrl = this.SelectedNode.Text;
		AccountManager.SelectedAccount.Description = ApiContext.EndpointUrl;
		
		if (SelectionChanged != null)
		{
			this.SelectionChanged();
		}
		
		if (NodeActivated != null)
		{
			NodeActivated();
		}
	}
	
	protected override void OnMouseUp(MouseEventArgs e)
	{
		base.OnMouseUp(e);
		if (System.Windows.Forms.MouseButtons.Right == e.Button)
		{
			TreeNode node = this.GetNodeAt(e.X, e.Y);
			// GetNodeAt matches a whole row, so the bounds check limits this to the node's label;
			// a right-click elsewhere returns before NodeActivated fires.
			if (node == null || !node.Bounds.Contains(e.X, e.Y))
			{
				return;
			}
			
			this.SelectedNode = node;
			this.ContextMenuStrip.Show(this, e.X, e.Y);
		}
		
		// Reached after any non-right button release, or after a right-click on a node.
		if (NodeActivated != null)
		{
			NodeActivated();
		}
	}
}
