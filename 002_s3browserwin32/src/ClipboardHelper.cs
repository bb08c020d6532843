/// <summary>
/// Puts non-empty text on the clipboard. If that throws, a message box names the process that owns
/// the clipboard, or shows fallback text when no owner is found.
/// </summary>
public static class ClipboardHelper {
    public static void CopyToClipboard(string text) {
        if (string.IsNullOrEmpty(text)) {
            return;
        }
        try {
            System.Windows.Forms.Clipboard.SetText(text);
        } catch {
            System.Diagnostics.Process owner = NativeFileApi.GetClipboardOwnerProcess();
            string ownerName = owner == null ? StringTable.a(35392) : owner.ProcessName;
            System.Windows.Forms.MessageBox.Show(StringTable.a(35408) + ownerName);
        }
    }
}
