/*
 * Tree node preset with table text and image index 2.
 */
using System.Windows.Forms;

public class IconTreeNode : TreeNode
{
    public IconTreeNode()
    {
        Text = StringTable.a(61846);
        ImageIndex = 2;
        SelectedImageIndex = 2;
    }
}
