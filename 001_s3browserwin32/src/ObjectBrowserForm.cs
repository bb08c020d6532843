using System.Drawing;

/// <summary>
/// The tool window of Tools>7 (MainForm3.RunSizedTool640), opened at 640 by 480 once the stored
/// credentials can be decrypted. Neither part declares it (002 calls it PageBrowserForm), so only
/// what its caller shows is written: a window of the given size, and Close.
/// </summary>
public class ObjectBrowserForm : PlainWindow
{
    public ObjectBrowserForm(Size size) : base(size, null)
    {
    }
}
