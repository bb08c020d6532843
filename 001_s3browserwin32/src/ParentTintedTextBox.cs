/// <summary>
/// A borderless, read-only, multiline box in dark gray text. On each Text change it copies its
/// parent's background color when a parent exists, so it blends into whatever hosts it.
/// </summary>
public class ParentTintedTextBox : System.Windows.Forms.TextBox {
    public ParentTintedTextBox() {
        this.BorderStyle = System.Windows.Forms.BorderStyle.None;
        this.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        this.SetStyle(System.Windows.Forms.ControlStyles.SupportsTransparentBackColor, true);
        this.ReadOnly = true;
        this.Multiline = true;
        this.TextChanged += new System.EventHandler(this.SyncBackColor);
    }
    private void SyncBackColor(System.Object sender, System.EventArgs e) {
        if (this.Parent != null) {
            this.BackColor = this.Parent.BackColor;
        }
    }
}
