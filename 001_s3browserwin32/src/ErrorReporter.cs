/*
 * Shows a modal exclamation box describing a failed AsyncOperation: its status, then its error
 * code and message, each set between separator lines, and optional extra details. The two shorter
 * methods pass null for the status label and the details, so they get the box alone.
 */
using System.Text;
using System.Windows.Forms;

public static class ErrorReporter
{
    public static void ShowErrorReport(AsyncOperation operation)
    {
        ShowErrorReportDetailed(operation, null, null);
    }

    public static void ShowErrorReportWithStatus(AsyncOperation operation, ToolStripStatusLabel statusLabel)
    {
        ShowErrorReportDetailed(operation, statusLabel, null);
    }

    public static void ShowErrorReportDetailed(AsyncOperation operation, ToolStripStatusLabel statusLabel, string details)
    {
        StringBuilder msg = new StringBuilder();
        msg.AppendLine(StringTable.Get(33796));
        msg.AppendLine(StringTable.Get(34271));
        msg.AppendLine(operation.Status);
        msg.AppendLine(StringTable.Get(34271));
        msg.AppendLine();
        msg.AppendLine(StringTable.Get(33877));
        msg.AppendLine(StringTable.Get(34271));
        msg.AppendFormat(StringTable.Get(33824), operation.ErrorCode, operation.ErrorMessage);
        msg.AppendLine(StringTable.Get(34271));
        msg.AppendLine();
        msg.AppendLine(StringTable.Get(34125));

        // Null or empty details add nothing, which leaves the closing string-table line last.
        if (!string.IsNullOrEmpty(details))
            msg.AppendLine(details);

        MessageBox.Show(msg.ToString(), AppStrings.DetailsText, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

        // The label is updated only after the user closes the message box.
        if (statusLabel != null)
            statusLabel.Text = string.Format(StringTable.Get(35983), operation.ErrorCode, operation.ErrorMessage);
    }
}
