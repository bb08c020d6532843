/*
 * Lets the user pick a set of file attribute flags with a row of check boxes on one panel, and
 * stores the selection as the unsigned decimal value of the combined FileAttributes flags. Each
 * box's CheckedChanged raises FilterChanged with this filter as sender, while key releases from
 * any box are re-raised with that box as sender. The Pattern getter and setter convert between the
 * boxes and the number, so a saved pattern restores the same boxes.
 */
using System;
using System.IO;
using System.Windows.Forms;

// FileAttributesFilter
public class FileAttributesFilter : IFilterControl
{
    #region IFilterControl Members

    public event EventHandler FilterChanged;
    public event KeyEventHandler KeyUp;

    public bool FilterIsReady
    {
        get
        {
            // Ready as soon as at least one box is checked; with none checked the pattern would be
            // "0".
            if (normal.Checked
                || directory.Checked
                || readOnly.Checked
                || hidden.Checked
                || system.Checked
                || archive.Checked
                || compressed.Checked
                )
                return true;
            return encrypted.Checked;
        }
    }

    public string Name
    {
        get { return StringTable.a(14531); }
    }

    public string Hint
    {
        get { return StringTable.a(14578); }
    }

    public string Pattern
    {
        get
        {
            // Starts from no flags and ORs in one FileAttributes bit per checked box; for example
            // ReadOnly (1) plus Hidden (2) plus Archive (32) gives 35.
            FileAttributes attr = 0;

            if (normal.Checked) attr |= FileAttributes.Normal;
            if (directory.Checked) attr |= FileAttributes.Directory;
            if (readOnly.Checked) attr |= FileAttributes.ReadOnly;
            if (hidden.Checked) attr |= FileAttributes.Hidden;
            if (system.Checked) attr |= FileAttributes.System;
            if (archive.Checked) attr |= FileAttributes.Archive;
            if (compressed.Checked) attr |= FileAttributes.Compressed;
            if (encrypted.Checked) attr |= FileAttributes.Encrypted;

            // Cast to uint before formatting so the stored text is the unsigned form that the
            // setter parses with UInt32.Parse.
            return ((uint)attr).ToString();
        }
        set
        {
            // Each box is set from whether its bit is present; bits with no box are ignored, and a
            // value such as "35" checks ReadOnly, Hidden and Archive and clears the rest. Setting
            // Checked raises CheckedChanged, so FilterChanged may fire once for each box that
            // changes.
            FileAttributes attr = (FileAttributes)UInt32.Parse(value);
            normal.Checked = (FileAttributes.Normal & attr) > 0;
            readOnly.Checked = (FileAttributes.ReadOnly & attr) > 0;
            hidden.Checked = (FileAttributes.Hidden & attr) > 0;
            system.Checked = (FileAttributes.System & attr) > 0;
            archive.Checked = (FileAttributes.Archive & attr) > 0;
            compressed.Checked = (FileAttributes.Compressed & attr) > 0;
            encrypted.Checked = (FileAttributes.Encrypted & attr) > 0;
            directory.Checked = (FileAttributes.Directory & attr) > 0;
        }
    }

    public Control Control
    {
        get { return panel; }
    }

    #endregion

    private CheckBox normal;
    private CheckBox directory;
    private CheckBox readOnly;
    private CheckBox hidden;
    private CheckBox system;
    private CheckBox archive;
    private CheckBox compressed;
    private CheckBox encrypted;
    private Panel panel;

    public FileAttributesFilter()
    {
        panel = new Panel();
        
    
        {
            // Boxes are laid out left to right, each placed 10 pixels past the right edge of the
            // previous one, starting at the panel's origin.
            normal = new System.Windows.Forms.CheckBox();
            normal.Text = StringTable.a(32967);
            normal.Location = new System.Drawing.Point(0, 0);
            normal.AutoSize = true;
            normal.CheckedChanged += delegate(object sender, EventArgs e) { if (FilterChanged != null) FilterChanged(this, null); };
            panel.Controls.Add(normal);

            directory = new System.Windows.Forms.CheckBox();
            directory.Text = StringTable.a(15130);
            directory.Left = normal.Right + 10;
            directory.AutoSize = true;
            directory.CheckedChanged += delegate(object sender, EventArgs e) { if (FilterChanged != null) FilterChanged(this, null); };
            panel.Controls.Add(directory);

            readOnly = new System.Windows.Forms.CheckBox();
            readOnly.Text = StringTable.a(15107);
            readOnly.Left = directory.Right + 10;
            readOnly.AutoSize = true;
            readOnly.CheckedChanged += delegate(object sender, EventArgs e) { if (FilterChanged != null) FilterChanged(this, null); };
            panel.Controls.Add(readOnly);

            hidden = new System.Windows.Forms.CheckBox();
            hidden.Text = StringTable.a(15114);
            hidden.Left = readOnly.Right + 10;
            hidden.AutoSize = true;
            hidden.CheckedChanged += delegate(object sender, EventArgs e) { if (FilterChanged != null) FilterChanged(this, null); };
            panel.Controls.Add(hidden);

            system = new System.Windows.Forms.CheckBox();
            system.Text = StringTable.a(41446);
            system.Left = hidden.Right + 10;
            system.AutoSize = true;
            system.CheckedChanged += delegate(object sender, EventArgs e) { if (FilterChanged != null) FilterChanged(this, null); };
            panel.Controls.Add(system);

            archive = new System.Windows.Forms.CheckBox();
            archive.Text = StringTable.a(15155);
            archive.Left = system.Right + 10;
            archive.AutoSize = true;
            archive.CheckedChanged += delegate(object sender, EventArgs e) { if (FilterChanged != null) FilterChanged(this, null); };
            panel.Controls.Add(archive);

            compressed = new System.Windows.Forms.CheckBox();
            compressed.Text = StringTable.a(15163);
            compressed.Left = archive.Right + 10;
            compressed.AutoSize = true;
            compressed.CheckedChanged += delegate(object sender, EventArgs e) { if (FilterChanged != null) FilterChanged(this, null); };
            panel.Controls.Add(compressed);
        }

        encrypted = new System.Windows.Forms.CheckBox();
        encrypted.Text = StringTable.a(15148);
        // The last box sits 15 pixels past the compressed box instead of 10.
        encrypted.Left = compressed.Right + 15;
        encrypted.AutoSize = true;
        encrypted.CheckedChanged += delegate(object sender, EventArgs e) { if (FilterChanged != null) FilterChanged(this, null); };
        panel.Controls.Add(encrypted);

        // This loop must run after every box has been added to the panel, since only controls
        // already in panel.Controls get the KeyUp relay.
        foreach (Control c in panel.Controls)
        {
            c.KeyUp += delegate(object sender, KeyEventArgs e)
            {
                // The sender passed on is the check box itself, not this filter, unlike
                // FilterChanged.
                if (KeyUp != null) KeyUp(sender, e);
            };
        }

        // Zero padding and margin keep the panel flush with the control that hosts it.
        panel.Padding = new Padding(0);
        panel.Margin = new Padding(0);
    }
}
