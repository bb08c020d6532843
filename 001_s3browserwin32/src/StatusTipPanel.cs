/// <summary>
/// Shows a short message in a strip docked at the bottom of the given parent, then hides it after
/// the given number of milliseconds. The constructor needs a non-null parent, since the layout
/// reads the parent's height. ShowMessage sets the label text and timer interval, shows the panel,
/// and sizes it to the measured text height plus 6 (13 px of text gives 19). The first timer tick
/// stops the timer and hides the panel. The interval must be at least 1, as Timer.Interval
/// requires.
/// </summary>
public class StatusTipPanel : System.Windows.Forms.Panel {
    private System.Windows.Forms.Label messageLabel;
    private System.Windows.Forms.Timer hideTimer = new System.Windows.Forms.Timer();
    public StatusTipPanel(System.Windows.Forms.Control parent) {
        messageLabel = new System.Windows.Forms.Label();
        messageLabel.Text = "";
        messageLabel.AutoSize = true;
        messageLabel.Parent = this;
        this.Visible = false;
        this.ForeColor = System.Drawing.Color.Blue;
        this.Dock = System.Windows.Forms.DockStyle.Bottom;
        this.Parent = parent;
        hideTimer.Tick += new System.EventHandler(this.OnHideTimerTick);
        hideTimer.Enabled = false;
        this.UpdateLayout();
        messageLabel.Top = 2;
    }
    private void UpdateLayout() {
        System.Drawing.Size size = System.Windows.Forms.TextRenderer.MeasureText(messageLabel.Text, messageLabel.Font);
        this.Height = size.Height + 6;
        this.Padding = new System.Windows.Forms.Padding(2);
        this.Top = this.Parent.Height - this.Height;
    }
    public void ShowMessage(string text, int millisceonds) {
        messageLabel.Text = text;
        hideTimer.Interval = millisceonds;
        this.Show();
        this.UpdateLayout();
        hideTimer.Enabled = true;
    }
    private void OnHideTimerTick(System.Object sender, System.EventArgs e) {
        hideTimer.Enabled = false;
        this.Hide();
    }
}
