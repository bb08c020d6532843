/*
 * Exposes a date picker as a filter control whose pattern is the selected date-time serialized to
 * a string, raising FilterChanged on any value change and relaying key releases from the picker.
 */
using System;
using System.Windows.Forms;

// DateFilter
public class DateFilter : IFilterControl
{
    #region IFilterControl Members

    public event EventHandler FilterChanged;
    public event KeyEventHandler KeyUp;

    public bool FilterIsReady
    {
        get { return true; }
    }

    public string Name
    {
        get { return StringTable.a(15190); }
    }

    public string Hint
    {
        get { return StringTable.a(15175); }
    }

    public string Pattern
    {
        get
        {
            // ToBinary packs the DateTimeKind together with the ticks into one long, so the
            // decimal string round-trips through the setter's FromBinary; a non-numeric string
            // makes Int64.Parse throw.
            return datePicker.Value.ToBinary().ToString();
        }
        set
        {
            datePicker.Value = DateTime.FromBinary(Int64.Parse(value));
        }
    }

    public Control Control
    {
        get { return datePicker; }
    }

    #endregion

    private DateTimePicker datePicker;
    
    public DateFilter()
    {
        datePicker = new DateTimePicker();

        datePicker.Format = DateTimePickerFormat.Custom;
        datePicker.ShowUpDown = true;
        datePicker.CustomFormat = StringTable.a(15224);
        datePicker.ValueChanged += delegate(object sender, EventArgs e) { if (FilterChanged != null) FilterChanged(this, null); };
        datePicker.KeyUp +=
            delegate(object sender, KeyEventArgs e)
            {
                if (KeyUp != null) KeyUp(sender, e);
            };

    }
}
