/// <summary>
/// Checks whether the current Windows identity is in the built-in Administrators role. If it is
/// not, this executable is started again with a shell verb, and a Win32Exception from that start is
/// reported in a message box.
/// </summary>
public static class ElevationHelper {
    public static bool IsAdministrator {
        get {
            return new System.Security.Principal.WindowsPrincipal(System.Security.Principal.WindowsIdentity.GetCurrent()).IsInRole(System.Security.Principal.WindowsBuiltInRole.Administrator);
        }
    }
    public static void RelaunchAsAdmin() {
        if (IsAdministrator) {
            return;
        }
        // The new process gets only the executable path, with no command-line arguments, and this
        // process keeps running.
        System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo(System.Windows.Forms.Application.ExecutablePath);
        startInfo.Verb = StringTable.a(35359);
        try {
            System.Diagnostics.Process.Start(startInfo);
        } catch (System.ComponentModel.Win32Exception) {
            System.Windows.Forms.MessageBox.Show(string.Format(StringTable.a(35345), AppStrings.ProductName), AppStrings.DetailsText, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
        }
    }
}
