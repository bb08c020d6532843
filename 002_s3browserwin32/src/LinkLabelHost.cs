/*
 * Wraps a plain LinkLabel so it can be placed on a ToolStrip or StatusStrip.
 */
using System.Windows.Forms.Design;
using System.Windows.Forms;

[ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip | ToolStripItemDesignerAvailability.StatusStrip)]
public class LinkLabelHost : ToolStripControlHost
{
	public LinkLabelHost() : base(new LinkLabel())
	{
	}
}
