using System.Drawing;

/// <summary>
/// The window S3BrowserForm2 opens for one entry's invalidation list. It is in neither part, and
/// neither part has a request that reads such a list, so this plainest form only names the entry
/// it was opened for and closes again.
/// </summary>
public class S3BrowserForm : PlainWindow
{
    public S3BrowserForm(string label) : base(new Size(420, 200), label)
    {
    }
}
