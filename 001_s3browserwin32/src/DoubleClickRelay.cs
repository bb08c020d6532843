/*
 * Raises MouseDoubleClick for each left double-click message, bypassing native handling of that
 * message.
 */
using System.Windows.Forms;

internal sealed class DoubleClickRelay : BufferedListView
{
    protected override void WndProc(ref System.Windows.Forms.Message m)
    {
        if (m.Msg == 0x0203)//0x0203 = WM_LBUTTONDBLCLK
        {
            // Handlers get null event args, so they have no position or button.
            base.OnMouseDoubleClick(null);
        }
        else
        {
            base.WndProc(ref m);
        }
    }
}
