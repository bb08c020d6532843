/// <summary>
/// Makes every in-line OverflowTextBox on a horizontal strip share the width left over after other
/// items. It subtracts the overflow button (if visible) and each other non-overflowed item's width
/// plus margins, subtracts only the margins of each OverflowTextBox, splits the rest among them
/// (including this one), and clamps the result to DefaultSize width; height comes from the base.
/// For example, width 500, a hidden overflow button, one 100-wide item with margin 4, and two boxes
/// with margins 4: 500-104-4-4=388, so each box is 194. On a vertical strip or in overflow,
/// DefaultSize is returned.
/// </summary>
public class OverflowTextBox : System.Windows.Forms.ToolStripTextBox {
    public override System.Drawing.Size GetPreferredSize(System.Drawing.Size constrainingSize) {
        if (!this.IsOnOverflow) {
            if (!(this.Owner.Orientation == System.Windows.Forms.Orientation.Vertical)) {
                System.Drawing.Rectangle owner_area = this.Owner.DisplayRectangle;
                int num_size = owner_area.Width;
                if (this.Owner.OverflowButton.Visible) {
                    num_size = num_size - this.Owner.OverflowButton.Width - this.Owner.OverflowButton.Margin.Horizontal;
                }
                int num_item = 0;
                foreach (System.Windows.Forms.ToolStripItem item in this.Owner.Items) {
                    if (!item.IsOnOverflow) {
                        if (!(item is OverflowTextBox)) {
                            num_size = num_size - item.Width - item.Margin.Horizontal;
                        }
                        else {
                            num_item++;
                            num_size = num_size - item.Margin.Horizontal;
                        }
                    }
                }
                if (num_item > 1) {
                    num_size /= num_item;
                }
                if (num_size < this.DefaultSize.Width) {
                    num_size = this.DefaultSize.Width;
                }
                System.Drawing.Size ret_size = base.GetPreferredSize(constrainingSize);
                ret_size.Width = num_size;
                return ret_size;
            }
            else {
                return this.DefaultSize;
            }
        }
        return this.DefaultSize;
    }
}
