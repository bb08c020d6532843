/*
 * Builds a dialog that lists each public instance field of an entry as a name and value row, with
 * one OK button. Everything is built in the constructor; a null entry gives an empty list and an
 * empty title.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

/// <summary>
/// Shows the properties of one profile entry (a CacheItem2) as name/value rows, read only. The
/// window its callers open is in neither part, so this is the plainest form of it.
/// </summary>
public class EntryEditorForm : LayoutForm
{
    private readonly ListView propertiesListView = new ListView();
    private readonly Button closeButton = new Button();

    public EntryEditorForm(CacheItem2 entry) : base(new Size(520, 400))
    {
        ClientSize = new Size(504, 361);
        StartPosition = FormStartPosition.CenterParent;
        Text = entry == null ? string.Empty : Convert.ToString(entry.Label);

        propertiesListView.View = View.Details;
        propertiesListView.FullRowSelect = true;
        propertiesListView.HeaderStyle = ColumnHeaderStyle.None;
        // Widths 150 + 330 add up to the list's 480-pixel width.
        propertiesListView.Columns.Add(string.Empty, 150);
        propertiesListView.Columns.Add(string.Empty, 330);
        propertiesListView.Location = new Point(12, 12);
        propertiesListView.Size = new Size(480, 290);
        propertiesListView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        if (entry != null)
        {
            // Reflection picks only public instance fields, so properties of the entry never
            // appear as rows.
            foreach (FieldInfo field in entry.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                ListViewItem row = new ListViewItem(field.Name);
                // A null field value becomes an empty string through Convert.ToString.
                row.SubItems.Add(Convert.ToString(field.GetValue(entry)));
                propertiesListView.Items.Add(row);
            }
        }

        closeButton.Image = s3browser_win32.Properties.Resources.Image138;
        closeButton.Text = "OK";
        closeButton.TextImageRelation = TextImageRelation.ImageBeforeText;
        closeButton.Size = new Size(100, 36);
        // 392 + 100 = 492 puts the button's right edge in line with the list's right edge (12 +
        // 480).
        closeButton.Location = new Point(392, 313);
        closeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        closeButton.DialogResult = DialogResult.OK;

        Controls.Add(propertiesListView);
        Controls.Add(closeButton);
        AcceptButton = closeButton;
        // Enter and Escape both press this button, and its DialogResult closes the modal dialog
        // with OK.
        CancelButton = closeButton;
        RestoreSizeAndPosition();
    }
}
