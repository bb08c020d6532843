/*
 * Hosts a new CheckBox as a ToolStrip or StatusStrip item and exposes its Checked state.
 */
using System.Windows.Forms;
using System.Windows.Forms.Design;

[ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip | ToolStripItemDesignerAvailability.StatusStrip)]
public class CheckBoxHost : ToolStripControlHost
{
    public CheckBoxHost()
        : base(new CheckBox()) { }
    public bool Checked{
        get{
            // Reads and writes the hosted CheckBox directly, so the item keeps no separate state.
            return ((CheckBox)Control).Checked;
        }
        set
        {
            ((CheckBox)Control).Checked = value;
        }
    }


}
