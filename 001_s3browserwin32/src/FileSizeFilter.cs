/*
 * Takes a file size as a whole number plus a unit chosen from a five-item list, and stores it as a
 * byte count in decimal text. The Pattern getter scales the number by powers of 1024 according to
 * the selected unit; the setter splits a byte count back into the largest fitting unit. Text edits
 * raise FilterChanged, and key releases from both child controls are relayed.
 */
using System;
using System.Windows.Forms;

// FileSizeFilter
public class FileSizeFilter : IFilterControl
{
    #region IFilterControl Members

    public event EventHandler FilterChanged;
    public event KeyEventHandler KeyUp;

    public bool FilterIsReady
    {
        // Checks the spinner's text rather than its Value, so clearing the box makes the filter
        // not ready.
        get { return !String.IsNullOrEmpty(numeric.Text); }
    }

    public string Name
    {
        get { return StringTable.a(14386); }
    }

    public string Hint
    {
        get { return StringTable.a(14375); }
    }

    public string Pattern
    {
        get
        {            
            long l = 0;
            // Index 0 uses the number as is and each later index multiplies by another 1024; for
            // example 5 with index 2 gives 5 * 1048576 = 5242880.
            switch (comboBox.SelectedIndex)
            {
                case 0:
                    l = (long)numeric.Value;
                    break;
                case 1:
                    l = (long)numeric.Value * 1024L;
                    break;
                case 2:
                    l = (long)numeric.Value * 1024L * 1024L;
                    break;
                case 3:
                    l = (long)numeric.Value * 1024L * 1024L * 1024L;
                    break;
                case 4:
                    l = (long)numeric.Value * 1024L * 1024L * 1024L * 1024L;
                    break;
                default:
                    // Reached only when no item is selected; the error is logged and "0" is
                    // returned.
                    Logger.Instance.LogError(StringTable.a(14459));
                    break;
            }
            return l.ToString();
        }
        set
        {
            long l = Int64.Parse(value);
            // Picks the largest unit the value reaches and divides with integer division, so
            // remainders are lost: 1536 becomes 1 at index 1, which reads back as 1024.
            if (l < 1024)
            {
                numeric.Value = l;
                comboBox.SelectedIndex = 0;
            }
            else if (l < 1024 * 1024)
            {
                numeric.Value = l / 1024;
                comboBox.SelectedIndex = 1;
            }
            else if (l < 1024 * 1024 * 1024)
            {
                numeric.Value = l / (1024 * 1024);
                comboBox.SelectedIndex = 2;
            }
            else if (l < 1024L * 1024L * 1024L * 1024L)
            {
                numeric.Value = l / (1024 * 1024 * 1024);
                comboBox.SelectedIndex = 3;
            }
            else
            {
                numeric.Value = l / (1024L * 1024L * 1024L * 1024L);
                comboBox.SelectedIndex = 4;
            }
        }
    }

    public Control Control
    {
        get { return panel; }
    }

    #endregion

    private NumericUpDown numeric;
    private ComboBox comboBox;
    private Panel panel;
    
    public FileSizeFilter()
    {
        numeric = new NumericUpDown();
        numeric.Location = new System.Drawing.Point(0, 0);
        numeric.Width = 140;
        numeric.Minimum = new decimal(0);
        // Upper bound of the spinner; the setter assigns Value directly, so a quotient above this
        // range makes NumericUpDown throw.
        numeric.Maximum = new decimal(8388607);
        numeric.TextChanged += delegate(object sender, EventArgs e) { if (FilterChanged != null) FilterChanged(this, null); };

        comboBox = new ComboBox();
        comboBox.Items.AddRange(new object[] { StringTable.a(14525), StringTable.a(14523), StringTable.a(14509), StringTable.a(14551), StringTable.a(14553) });
        comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
        comboBox.SelectedIndex = 0;
        comboBox.Left = numeric.Right + 20;
        comboBox.Width = 120;

        panel = new Panel();
        panel.Controls.AddRange(new Control[] { numeric, comboBox });
        panel.Padding = new Padding(0);
        panel.Margin = new Padding(0);

        foreach (Control c in panel.Controls)
        {
            c.KeyUp += delegate(object sender, KeyEventArgs e)
                {
                    if (KeyUp != null) KeyUp(sender, e);
                };
        }

    }
}
