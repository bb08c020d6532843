/*
 * Wraps a DateTimePicker as a filter that is always ready, turning value changes into
 * FilterChanged and relaying key releases through KeyUp; the pattern stores the date as the
 * decimal text of DateTime.ToBinary.
 */
using System;
using System.Windows.Forms;

public class DateFilter2 : IFilterControl
{
    private DateTimePicker picker;

    public event EventHandler FilterChanged;
    public event KeyEventHandler KeyUp;
    public bool FilterIsReady => true;
    public string Name => StringTable.a(15248);
    public string Hint => StringTable.a(15245);

    public string Pattern
    {
        get { return picker.Value.ToBinary().ToString(); }
        // long.Parse throws on non-integer text; a changed value raises ValueChanged and so
        // FilterChanged.
        set { picker.Value = DateTime.FromBinary(long.Parse(value)); }
    }

    public Control Control => picker;

    public DateFilter2()
    {
        picker = new DateTimePicker();
        picker.Format = DateTimePickerFormat.Custom;
        picker.ShowUpDown = true;
        picker.CustomFormat = StringTable.a(15224);
        picker.ValueChanged += new EventHandler(OnPickerValueChanged);
        picker.KeyUp += new KeyEventHandler(OnPickerKeyUp);
    }

    void OnPickerValueChanged(object sender, EventArgs e)
    {
        // Handlers receive null rather than EventArgs.Empty.
        FilterChanged?.Invoke(this, null);
    }

    void OnPickerKeyUp(object sender, KeyEventArgs e)
    {
        // Forwards the picker, not this filter, as sender.
        KeyUp?.Invoke(sender, e);
    }
}
