/*
 * Enables visual styles before the first form is created, then runs the main window's message loop
 * on this thread.
 */
using System;
using System.Windows.Forms;

internal static class Start
{
    [STAThread]
    private static void Main()
    {
        BootstrapHelper.Initialize();
        CrashReporter.RegisterHandlers();
        Application.EnableVisualStyles();
        Application.Run(new MainForm3());
    }
}
