using System.Runtime.InteropServices;

/// <summary>
/// Holder of the window message another starting copy sends to bring the main window forward
/// (MainForm3.WndProc; 002 calls it WindowMessages.ShowInstance). Absent from both parts, and
/// nothing in the sources sends it; registered under the product name.
/// </summary>
internal static class ha
{
    public static readonly int cau = RegisterWindowMessage(AppStrings.ProductName);

    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    private static extern int RegisterWindowMessage(string name);
}
