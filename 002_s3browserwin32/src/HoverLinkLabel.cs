/*
 * Link label that turns red while the mouse is over it and blue after it leaves, and that lets
 * code raise its Click event.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

public class HoverLinkLabel : LinkLabel
{
	protected override void OnMouseEnter(EventArgs e)
	{
		base.OnMouseEnter(e);
		LinkColor = Color.FromArgb(255, 0, 0);
	}

	protected override void OnMouseLeave(EventArgs e)
	{
		base.OnMouseLeave(e);
		LinkColor = Color.FromArgb(0, 0, 255);
	}

	public void RaiseClick()
	{
		base.OnClick(new EventArgs());
	}
}
