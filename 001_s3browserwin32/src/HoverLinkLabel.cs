/// <summary>
/// Colors the link red while the mouse is over it and blue once it leaves; SimulateClick raises
/// Click with empty event data, without any mouse input.
/// </summary>
public class HoverLinkLabel : System.Windows.Forms.LinkLabel {
    protected override void OnMouseEnter(System.EventArgs e) {
        base.OnMouseEnter(e);
        this.LinkColor = System.Drawing.Color.FromArgb(255, 0, 0);
    }
    protected override void OnMouseLeave(System.EventArgs e) {
        base.OnMouseLeave(e);
        this.LinkColor = System.Drawing.Color.FromArgb(0, 0, 255);
    }
    public void SimulateClick() {
        this.OnClick(new System.EventArgs());
    }
}
