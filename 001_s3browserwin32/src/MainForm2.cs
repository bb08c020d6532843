using System.Drawing;

/// <summary>
/// The small tool of Tools>2 (MainForm3.RunSecondTool). Neither part declares it (002 calls it dn;
/// 002's MainForm2 is its main window), so only what its caller shows is written: a window, and
/// Close.
/// </summary>
public class MainForm2 : PlainWindow
{
    public MainForm2() : base(new Size(400, 300), null)
    {
    }
}
