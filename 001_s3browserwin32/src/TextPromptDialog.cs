using System.Drawing;

/// <summary>
/// The file dialog of Objects>8 (MainForm3.ShowShortcutsDialog, ShowFifthDialogAgain), opened for
/// the first selected file. Neither part declares it (002 calls it OpenSplashScreen), so only what
/// its callers show is written: the file it is opened for, and Close.
/// </summary>
public class TextPromptDialog : PlainWindow
{
    // The menu item is enabled only with a selection, but FirstSelected can still be null.
    public TextPromptDialog(FileItem item) : base(new Size(400, 300), null == item ? null : item.Name)
    {
    }
}
