/*
 * Holds a name and an optional value that are split from, or joined into, one text at
 * LinkHelper.Delimiter. Value is read back through LinkHelper.EnsureSuffix, while RawValue returns
 * the value as it was stored. Plain text, XML node text and ToString all use this delimited form,
 * and equality compares names and suffixed values.
 */
using System.Text;
using System.Xml;

public class NameValuePair
{
    public string Name;
    private string bye;
    public string Value {
        get {
            // Each read passes the stored text through EnsureSuffix, so Value can differ from
            // RawValue.
            return LinkHelper.EnsureSuffix (bye);
        }
        set {
            bye = value;
        }
    }
    public string RawValue {
        get {
            return bye;
        }
    }

    private NameValuePair() {}

    public NameValuePair (string name, string value)
    {
        Name = name;
        Value = value;
    }

    public NameValuePair (string text)
    {
        // Only the first delimiter splits the text, so any later ones stay in the value. With no
        // delimiter, the value is never assigned.
        int index = text.IndexOf (LinkHelper.Delimiter);
        if (-1 == index)
        {
            Name = text;
            return;
        }
        Name = text.Substring (0, index);
        Value = text.Substring (index + 1);
    }

    public override string ToString()
    {
        var num = Name;
        // A null or empty value leaves out the delimiter, so the text is just the name.
        if (!string.IsNullOrEmpty (Value))
        {
            num = num + LinkHelper.Delimiter + Value;
        }
        return num;
    }

    public string ToDisplayString()
    {
        var stringBuilder = new StringBuilder();
        string format = StringTable.a (25499);
        stringBuilder.AppendFormat (format, ToString());
        return stringBuilder.ToString();
    }

    public static NameValuePair FromXml (XmlNode node)
    {
        return new NameValuePair (node.InnerText);
    }

    public override bool Equals (object obj)
    {
        if (obj == null)
        {
            return false;
        }
        NameValuePair other = (NameValuePair) obj;
        return Name == other.Name && Value == other.Value;
    }

    public override int GetHashCode()
    {
        return Name.GetHashCode() + Value.GetHashCode();
    }

    public static bool operator == (NameValuePair set1, NameValuePair set2)
    {
        // A null left operand is handled here, so Equals is never called on null. A null right
        // operand reaches Equals, which returns false.
        if (ReferenceEquals (set1, null))
        {
            return ReferenceEquals (set2, null);
        }
        return set1.Equals (set2);
    }

    public static bool operator != (NameValuePair set1, NameValuePair set2)
    {
        return !(set1 == set2);
    }
}
