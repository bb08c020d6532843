/*
 * Draws a thin sunken 3D line in a control that cannot be selected or tabbed to and that ignores
 * mouse clicks at run time. The line runs along the top edge when the orientation is horizontal,
 * which is the enum's default, and along the left edge otherwise.
 */
using System;
using System.Drawing;
using System.Security.Permissions;
using System.Windows.Forms;

public class BorderedUserControl : UserControl
{
	private Orientation orientation;

	public BorderedUserControl()
	{
		// Redraws on resize so the line spans the new width.
		ResizeRedraw = true;
		base.Height = SystemInformation.Border3DSize.Height;
		SetStyle(ControlStyles.Selectable, false);
		TabStop = false;
	}

	[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
	protected override void WndProc(ref Message m)
	{
		// Message 33 is WM_MOUSEACTIVATE; returning 4 (MA_NOACTIVATEANDEAT) neither activates the
		// window nor passes the click on, except in the designer.
		if (m.Msg == 33 && !base.DesignMode)
		{
			m.Result = new IntPtr(4);
			return;
		}
		base.WndProc(ref m);
	}

	protected override void OnPaint(PaintEventArgs e)
	{
		if (orientation == Orientation.Horizontal)
		{
			ControlPaint.DrawBorder3D(e.Graphics, new Rectangle(0, 0, this.Width, SystemInformation.Border3DSize.Height), Border3DStyle.SunkenOuter, Border3DSide.All);
			return;
		}
		ControlPaint.DrawBorder3D(e.Graphics, new Rectangle(0, 0, SystemInformation.Border3DSize.Width, this.Height), Border3DStyle.SunkenOuter, Border3DSide.All);
	}
}
