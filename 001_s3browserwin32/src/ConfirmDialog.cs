using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Asks whether to turn on versioning for a bucket before its versions are opened; OK goes on,
/// Cancel stops.
/// </summary>
public class ConfirmDialog : LayoutForm
{
    public ConfirmDialog(string bucket) : base(new Size(420, 150))
    {
        Text = bucket;
        StartPosition = FormStartPosition.CenterParent;
        ClientSize = new Size(420, 150);
        var message = new Label { Text = string.Format(StringTable.a(25219), bucket), Dock = DockStyle.Fill, Padding = new Padding(12) };
        var okButton = new Button { Text = StringTable.a(54330), DialogResult = DialogResult.OK };
        var cancelButton = new Button { Text = StringTable.a(54572), DialogResult = DialogResult.Cancel };
        var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Bottom, AutoSize = true };
        buttons.Controls.Add(cancelButton);
        buttons.Controls.Add(okButton);
        Controls.Add(message);
        Controls.Add(buttons);
        AcceptButton = okButton;
        CancelButton = cancelButton;
    }
}
