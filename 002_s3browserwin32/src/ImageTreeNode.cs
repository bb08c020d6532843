/*
 * Tree node showing a fixed text, using image 2 whether selected or not.
 */
using System.Windows.Forms;

public class ImageTreeNode : TreeNode
{
    public ImageTreeNode()
    {
        this.Text = StringTable.Get(64459);
        this.ImageIndex = 2;
        this.SelectedImageIndex = 2;
    }
}
