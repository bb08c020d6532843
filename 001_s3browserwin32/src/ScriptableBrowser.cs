/*
 * Extends WebBrowser with helpers that find an element of the loaded document by id and change its
 * text, an attribute or its style. If no element has that id, each helper logs a warning with the
 * id and returns without changing anything; IsElementVisible then returns false.
 */
using System;
using System.Windows.Forms;

public class ScriptableBrowser : System.Windows.Forms.WebBrowser
{
    public void SetElementText(string elementId, string text)
    {
        HtmlElement q = Document.GetElementById(elementId);
        if (q == null)
        {
            Logger.Instance.LogWarning(StringTable.Get(33693) + elementId);
            return;
        }
        q.InnerText = text;
    }

    public void SetElementValue(string elementId, string value)
    {
        HtmlElement q = Document.GetElementById(elementId);
        if (q == null)
        {
            Logger.Instance.LogWarning(StringTable.Get(33708) + elementId);
            return;
        }
        // The value is wrapped in a string-table pattern before it is stored in the attribute, and
        // the element is then shown.
        q.SetAttribute(StringTable.Get(33778), String.Format(StringTable.Get(33790), value));
        SetElementVisible(elementId, true);
    }

    public void SetElementVisible(string elementId, bool visible)
    {
        HtmlElement q = Document.GetElementById(elementId);
        if (q == null)
        {
            Logger.Instance.LogWarning(StringTable.Get(33296) + elementId);
            return;
        }
        // The whole Style text is replaced by one of two string-table values, so any other inline
        // style on the element is lost.
        q.Style = (visible ? StringTable.Get(33367) : StringTable.Get(33313));
    }

    public bool IsElementVisible(string elementId)
    {
        HtmlElement q = Document.GetElementById(elementId);
        if (q == null)
        {
            Logger.Instance.LogWarning(StringTable.Get(33351) + elementId);
            return false;
        }
        bool hidden = String.Equals(StringTable.Get(33313), q.Style, StringComparison.InvariantCultureIgnoreCase);
        SetElementVisible(elementId, hidden);
        return hidden;
    }
}
