using System.Drawing;

/// <summary>
/// The tool window of Tools>9 (MainForm3.RunFifthTool). Neither part declares it (002 calls it da), so only what its caller shows is written: a window, and Close.
/// </summary>
public class ConnectionDialog3 : PlainWindow
{
    public ConnectionDialog3() : base(new Size(400, 300), null)
    {
    }
}
