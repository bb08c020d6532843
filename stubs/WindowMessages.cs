using System.Runtime.InteropServices;

/// <summary>
/// Holder of the window message another starting copy sends to bring the main window forward
/// (MainForm3.WndProc, and MainForm2 in 002). Absent from both parts, and
/// nothing in the sources sends it; registered under the product name. Where user32 has no
/// RegisterWindowMessage (Mono on Linux), it is the first id of the registered range.
/// </summary>
internal static class WindowMessages
{
    public static readonly int ShowInstance = Register(AppStrings.ProductName);

    private static int Register(string name)
    {
        try { return RegisterWindowMessage(name); }
        catch (System.TypeLoadException) { return 0xC000; }
    }

    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    private static extern int RegisterWindowMessage(string name);
}
