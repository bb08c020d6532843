/*
 * Hosts a new LinkLabel as an item that designers can place on a ToolStrip or StatusStrip.
 */
using System.Windows.Forms;
using System.Windows.Forms.Design;

[ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip | ToolStripItemDesignerAvailability.StatusStrip)]
public class LinkLabelHost : ToolStripControlHost
{
    public LinkLabelHost()
        : base(new LinkLabel()) { }
}
