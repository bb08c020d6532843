using System.Drawing;

/// <summary>
/// The bucket window of Buckets>15 and the bucket context menu (MainForm3.ShowBrowserDialog,
/// ShowFifthDialog), opened for the current bucket. Neither part declares it (002 calls it
/// RunMaintenanceTask), so only what its callers show is written: the bucket it is opened for, and
/// Close.
/// </summary>
public class BrowserForm2 : PlainWindow
{
    public BrowserForm2(string bucket) : base(new Size(400, 300), bucket)
    {
    }
}
