/*
 * Tool strip text box that stretches across the strip's unused horizontal width and splits it
 * equally with other boxes of this type. On the overflow menu or a vertical strip, it keeps its
 * default size.
 */
using System.Drawing;
using System.Windows.Forms;

public class OverflowTextBox : ToolStripTextBox
{
	public override Size GetPreferredSize(Size constrainingSize)
	{
		if (IsOnOverflow || Owner.Orientation == Orientation.Vertical)
		{
			return DefaultSize;
		}
		int width = Owner.DisplayRectangle.Width;
		if (Owner.OverflowButton.Visible)
		{
			width = width - Owner.OverflowButton.Width - Owner.OverflowButton.Margin.Horizontal;
		}
		int springCount = 0;
		foreach (ToolStripItem toolStripItem in Owner.Items)
		{
			if (toolStripItem.IsOnOverflow)
			{
				continue;
			}
			if (toolStripItem is OverflowTextBox)
			{
				springCount++;
				width -= toolStripItem.Margin.Horizontal;
			}
			else
			{
				// Each other visible item takes up its width plus its margins. A spring box gives
				// up only its margins.
				width = width - toolStripItem.Width - toolStripItem.Margin.Horizontal;
			}
		}
		if (springCount > 1)
		{
			// For example, 400 pixels left over for two boxes gives each box 200.
			width /= springCount;
		}
		if (width < DefaultSize.Width)
		{
			width = DefaultSize.Width;
		}
		Size result = base.GetPreferredSize(constrainingSize);
		result.Width = width;
		return result;
	}
}
