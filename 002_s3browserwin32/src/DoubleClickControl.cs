/*
 * Turns window message 515 into a double-click event with null arguments, bypassing the default
 * handling.
 */
using System.Windows.Forms;

internal sealed class DoubleClickControl : FileListView
{
	protected override void WndProc(ref Message m)
	{
		if (m.Msg == 515)
		{
			base.OnMouseDoubleClick(null);
			return;
		}
		base.WndProc(ref m);
	}
}
