using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Wizard page that picks the bucket the new entry serves (ConfigRecord.Body, a TextSetting as the
/// other pages and ResultDetailsView read it) and its extra names, one a line (ConfigRecord.Lines).
/// The page is in neither part; this is the plainest form of it, written from its caller in
/// S3BrowserForm2.ShowSettings and the pages that read the same record.
/// </summary>
public class ServerSelectionForm : WizardPage
{
    private readonly ComboBox bucketComboBox = new ComboBox();
    private readonly TextBox linesTextBox = new TextBox();

    public ServerSelectionForm(string[] paths, string endpoint, object settings) : base(settings)
    {
        CanGoBack = true;
        Size = new Size(592, 283);

        bucketComboBox.Location = new Point(25, 20);
        bucketComboBox.Size = new Size(540, 24);
        bucketComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        bucketComboBox.Items.AddRange(paths ?? new string[0]);
        bucketComboBox.Text = endpoint;
        bucketComboBox.TextChanged += (sender, e) => OnEnabledChanged(!string.IsNullOrEmpty(bucketComboBox.Text));

        linesTextBox.Location = new Point(25, 60);
        linesTextBox.Size = new Size(540, 200);
        linesTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        linesTextBox.Multiline = true;
        linesTextBox.ScrollBars = ScrollBars.Vertical;

        Controls.Add(bucketComboBox);
        Controls.Add(linesTextBox);
        CanGoNext = !string.IsNullOrEmpty(bucketComboBox.Text);
    }

    protected override void OnVisibleChanged(EventArgs e)
    {
        base.OnVisibleChanged(e);
        if (Visible)
        {
            return;
        }
        // Leaving the page stores the choice, as the other pages do.
        ConfigRecord record = context as ConfigRecord;
        record.Body = new TextSetting(bucketComboBox.Text);
        List<string> lines = new List<string>();
        foreach (string line in linesTextBox.Lines)
        {
            if (line.Trim().Length > 0)
            {
                lines.Add(line.Trim());
            }
        }
        record.Lines = lines.ToArray();
    }
}
