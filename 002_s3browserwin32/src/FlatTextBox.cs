/*
 * Borderless, read-only, multiline text box that shows text like a label and copies its parent's
 * background colour each time its text changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

public class FlatTextBox : TextBox
{
	public FlatTextBox()
	{
		this.BorderStyle = BorderStyle.None;
		ForeColor = SystemColors.ControlDarkDark;
		Multiline = true;
		ReadOnly = true;
		SetStyle(ControlStyles.SupportsTransparentBackColor, true);
		TextChanged += SyncBackColor;
	}

	private void SyncBackColor(object sender, EventArgs e)
	{
		if (Parent != null)
		{
			BackColor = Parent.BackColor;
		}
	}
}
