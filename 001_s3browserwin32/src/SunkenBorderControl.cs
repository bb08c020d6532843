/// <summary>
/// Draws a thin sunken 3D line, with one border thickness as its height, that can't be selected or
/// tabbed to. Outside the designer, WndProc answers message 33 with result 4 and skips base
/// handling. ResizeRedraw makes each resize repaint. When orientation is Horizontal, OnPaint draws
/// a SunkenOuter border over the full width at border height; otherwise it draws one over the full
/// height at border width.
/// </summary>
public class SunkenBorderControl : System.Windows.Forms.UserControl {
    private System.Windows.Forms.Orientation orientation;
    public SunkenBorderControl() {
        this.ResizeRedraw = true;
        this.Height = System.Windows.Forms.SystemInformation.Border3DSize.Height;
        this.SetStyle(System.Windows.Forms.ControlStyles.Selectable, false);
        this.TabStop = false;
    }
    [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Flags=System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
    protected override void WndProc(ref System.Windows.Forms.Message m) {
        if (m.Msg == 33) {
            if (!this.DesignMode) {
                m.Result = (System.IntPtr)4;
                return;
            }
        }
        base.WndProc(ref m);
    }
    protected override void OnPaint(System.Windows.Forms.PaintEventArgs e) {
        if (this.orientation == System.Windows.Forms.Orientation.Horizontal) {
            System.Windows.Forms.ControlPaint.DrawBorder3D(e.Graphics, new System.Drawing.Rectangle(0, 0, this.Width, System.Windows.Forms.SystemInformation.Border3DSize.Height), System.Windows.Forms.Border3DStyle.SunkenOuter, System.Windows.Forms.Border3DSide.All);
        }
        else {
            System.Windows.Forms.ControlPaint.DrawBorder3D(e.Graphics, new System.Drawing.Rectangle(0, 0, System.Windows.Forms.SystemInformation.Border3DSize.Width, this.Height), System.Windows.Forms.Border3DStyle.SunkenOuter, System.Windows.Forms.Border3DSide.All);
        }
    }
}
