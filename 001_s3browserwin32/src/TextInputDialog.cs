/*
 * Keeps two copies of the text: acceptedText is the committed value, and the text box holds edits
 * that are still in progress. OK copies the box into acceptedText and Cancel copies acceptedText
 * back into the box. Because the owner reuses the same instance, the next showing starts from the
 * last accepted text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Edits one block of text (the routing rules of a bucket's website settings). The owner keeps the
/// dialog and shows it again as needed; BodyText is the text last accepted with OK, and Cancel
/// puts that text back.
/// </summary>
public class TextInputDialog : LayoutForm
{
    private readonly TextBox bodyTextBox = new TextBox();
    private readonly Button okButton = new Button();
    private readonly Button cancelButton = new Button();
    private string acceptedText = string.Empty;

    public string BodyText
    {
        get { return acceptedText; }
        set
        {
            // A null value is stored as empty, so BodyText never returns null. Both copies are set
            // so the next showing displays the new value.
            acceptedText = value ?? string.Empty;
            bodyTextBox.Text = acceptedText;
        }
    }

    public TextInputDialog(string bucketName) : base(new Size(600, 400))
    {
        Text = bucketName;
        ClientSize = new Size(584, 361);
        StartPosition = FormStartPosition.CenterParent;

        bodyTextBox.Multiline = true;
        bodyTextBox.ScrollBars = ScrollBars.Both;
        bodyTextBox.WordWrap = false;
        bodyTextBox.Font = new Font(FontFamily.GenericMonospace, 9f);
        bodyTextBox.Location = new Point(12, 12);
        bodyTextBox.Size = new Size(560, 290);
        bodyTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

        okButton.Image = s3browser_win32.Properties.Resources.Image138;
        okButton.Text = "OK";
        okButton.TextImageRelation = TextImageRelation.ImageBeforeText;
        okButton.Size = new Size(100, 36);
        okButton.Location = new Point(364, 313);
        okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        okButton.Click += OnOkClick;

        cancelButton.Image = s3browser_win32.Properties.Resources.Image29;
        cancelButton.Text = "Cancel";
        cancelButton.TextImageRelation = TextImageRelation.ImageBeforeText;
        cancelButton.Size = new Size(100, 36);
        cancelButton.Location = new Point(472, 313);
        cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        cancelButton.Click += OnCancelClick;

        Controls.Add(bodyTextBox);
        Controls.Add(okButton);
        Controls.Add(cancelButton);
        // With no default button, Enter in the multiline box inserts a new line instead of
        // pressing OK.
        AcceptButton = null;
        // Escape runs OnCancelClick, so it also restores the accepted text.
        CancelButton = cancelButton;
        RestoreSizeAndPosition();
    }

    private void OnOkClick(object sender, EventArgs e)
    {
        // Only this handler commits edits.
        acceptedText = bodyTextBox.Text;
        DialogResult = DialogResult.OK;
        Close();
    }

    private void OnCancelClick(object sender, EventArgs e)
    {
        // Discarded edits are wiped here, so reopening the dialog does not show them.
        bodyTextBox.Text = acceptedText;
        DialogResult = DialogResult.Cancel;
        Close();
    }
}
