/*
 * Shows provider folders as top-level tree nodes, keyed and labelled by the same name, and
 * remembers which one is selected. Selecting a node copies its text to LinkHelper.Endpoint and to
 * the selected provider's qf, and RestoreSelection reads qf back to pick the node again after the
 * list is rebuilt. UpdateNodeImages re-picks each node's icon from its TagIndex entry and the
 * selected provider. The NodeSelected and NodeInteracted delegates tell listeners about selections
 * and mouse-ups.
 */
using System.Windows.Forms;

public class FolderTreeView : TreeView
{
    public FolderTreeView()
    {
        Dock = DockStyle.Fill;
        // The order of these six images sets their indices: 0 and 1 are used by AddNode and
        // AddLeafNode, and 2 to 5 by UpdateNodeImages.
        ImageList = new ImageList();
        ImageList.Images.Add(s3browser_win32.Properties.Resources.du);
        ImageList.Images.Add(s3browser_win32.Properties.Resources.z);
        ImageList.Images.Add(s3browser_win32.Properties.Resources.ax);
        ImageList.Images.Add(s3browser_win32.Properties.Resources.bh);
        ImageList.Images.Add(s3browser_win32.Properties.Resources.aw);
        ImageList.Images.Add(s3browser_win32.Properties.Resources.bg);
        FullRowSelect = true;
        HideSelection = false;
    }

    public void AddNode(string name)
    {
        // The name is both key and label, so RestoreSelection can look the node up by key.
        Nodes.Add(name, name, 0, 0);
    }

    public void AddLeafNode(string name)
    {
        Nodes.Add(name, name, 1, 1);
    }

    public void ClearNodes()
    {
        Nodes.Clear();
    }

    public void RestoreSelection()
    {
        if (HasNodes == false)
        {
            return;
        }
        var selectedName = AccountStore.SelectedProvider.qf;
        // It falls back to the first node when there is only one node, no saved name, or the saved
        // name is no longer in the list.
        if (Nodes.Count == 1
             || string.IsNullOrEmpty(selectedName)
             || Nodes.ContainsKey(selectedName) == false)
        {
            SelectedNode = Nodes[0];
            return;
        }
        SelectedNode = Nodes[selectedName];
    }

    public void UpdateNodeImages()
    {
        foreach (TreeNode text in Nodes)
        {
            var strs = TagIndex.Find(text.Text);
            if (strs == null)
            {
                continue;
            }
            if (strs.Length == 0)
            {
                continue;
            }
            // The flag stays false when no provider is selected.
            var flag = ((AccountStore.HasSelectedProvider == false) ? false : AccountStore.SelectedProvider.a(text.Text));
            // Only the first match is checked. Kind 0 gives image 2 or 4, and Kind 1 gives 3 or 5;
            // for example, Kind 1 with the flag true gives 5. Any other kind is logged and keeps
            // its current image.
            if (strs[0].Kind == 0)
            {
                text.ImageIndex = (flag == false) ? 2 : 4;
                text.SelectedImageIndex = (flag == false) ? 2 : 4;
            }
            else if (1 != strs[0].Kind)
            {
                Logger.Instance.Error(StringTable.a(28721));
            }
            else
            {
                text.ImageIndex = (flag == false) ? 3 : 5;
                text.SelectedImageIndex = (flag == false) ? 3 : 5;
            }
        }
    }

    public bool HasNodes
    {
        get { return Nodes.Count > 0; }
    }

    protected override void OnAfterSelect(TreeViewEventArgs e)
    {
        base.OnAfterSelect(e);
        if (SelectedNode == null)
        {
            return;
        }
        // Without a selected provider, nothing is stored and neither delegate is raised.
        if (AccountStore.HasSelectedProvider == false)
        {
            return;
        }
        LinkHelper.Endpoint = SelectedNode.Text;
        AccountStore.SelectedProvider.qf = LinkHelper.Endpoint;
        if (NodeSelected != null)
        {
            NodeSelected.Invoke();
        }
        if (NodeInteracted != null)
        {
            NodeInteracted.Invoke();
        }
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
        base.OnMouseUp(e);
        if (e.Button == MouseButtons.Right)
        {
            var nodeAt = GetNodeAt(e.X, e.Y);
            // A right-click only counts when it lands inside a node's own bounds. A click beside
            // the text returns here, so NodeInteracted is skipped.
            if (nodeAt == null
                 || nodeAt.Bounds.Contains(e.X, e.Y) == false)
            {
                return;
            }
            // Setting SelectedNode to a different node raises AfterSelect, so the delegates may
            // run before the menu opens.
            SelectedNode = nodeAt;
            ContextMenuStrip.Show(this, e.X, e.Y);
        }
        if (NodeInteracted != null)
        {
            NodeInteracted.Invoke();
        }
    }
    public FolderTreeView.NodeActionHandler NodeSelected;
    public FolderTreeView.NodeActionHandler NodeInteracted;

    public delegate void NodeActionHandler();
}
