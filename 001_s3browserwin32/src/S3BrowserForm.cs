using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// The window S3BrowserForm2 opens for one entry's invalidation list. It is in neither part, and
/// neither part has a request that reads such a list, so this plainest form only names the entry
/// it was opened for and closes again.
/// </summary>
public class S3BrowserForm : LayoutForm
{
    private readonly Button closeButton = new Button();

    public S3BrowserForm(string label) : base(new Size(420, 200))
    {
        ClientSize = new Size(404, 161);
        StartPosition = FormStartPosition.CenterParent;
        Text = label;

        closeButton.Image = s3browser_win32.Properties.Resources.Image138;
        closeButton.Text = "OK";
        closeButton.TextImageRelation = TextImageRelation.ImageBeforeText;
        closeButton.Size = new Size(100, 36);
        closeButton.Location = new Point(292, 113);
        closeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        closeButton.DialogResult = DialogResult.OK;

        Controls.Add(closeButton);
        AcceptButton = closeButton;
        CancelButton = closeButton;
        RestoreSizeAndPosition();
    }
}
