/*
 * Wraps a single text box as a filter control whose pattern is the raw text, ready once the text
 * is non-empty, raising FilterChanged on each text edit and relaying key releases with the text
 * box as sender.
 */
using System;
using System.Windows.Forms;

public class FilterTextBox : IFilterControl
{
    #region IFilterControl Members

    public event EventHandler FilterChanged;
    public event KeyEventHandler KeyUp;

    public bool FilterIsReady
    {
        get { return !String.IsNullOrEmpty(textBox.Text); }
    }

    public string Name
    {
        get { return StringTable.a(14837); }
    }

    public string Hint
    {
        get { return StringTable.a(14846); }
    }

    public string Pattern
    {
        get { return textBox.Text; }
        // No parsing on either side, so any string round-trips unchanged.
        set { textBox.Text = value; }
    }

    public Control Control
    {
        get { return textBox; }
    }

    #endregion

    private TextBox textBox;

    public FilterTextBox()
    {
        textBox = new TextBox();
        textBox.TextChanged += delegate(object sender, EventArgs e) { if (FilterChanged != null) FilterChanged(this, null); };
        textBox.KeyUp +=
            delegate(object sender, KeyEventArgs e) 
                { 
                    if (KeyUp != null) KeyUp(sender, e); 
                };
    }
}
