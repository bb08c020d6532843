/*
 * Wraps a standard CheckBox so it can be placed on a ToolStrip or StatusStrip, and exposes its
 * Checked state.
 */
using System.Windows.Forms.Design;
using System.Windows.Forms;

[ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip | ToolStripItemDesignerAvailability.StatusStrip)]
public class CheckBoxHost : ToolStripControlHost
{
	public bool Checked
	{
		get
		{
			return ((CheckBox)base.Control).Checked;
		}
		set
		{
			((CheckBox)base.Control).Checked = value;
		}
	}

	public CheckBoxHost() : base(new CheckBox())
	{
	}
}
