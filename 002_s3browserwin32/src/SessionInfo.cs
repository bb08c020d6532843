/*
 * Holds an Identifier and a list of value strings. It is either built new with a fresh GUID as
 * Identifier or read from an XML node's Name and Value children. Format writes it out as a
 * Policy/Statements XML string. Values pass through LinkHelper.EnsurePrefix when added and through
 * LinkHelper.UrlEncode when written.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

public class SessionInfo {
	private List<string> values = new List<string>();
	public string Identifier;

	public SessionInfo() {
		this.Identifier = Guid.NewGuid().ToString();
	}

    public SessionInfo(XmlNode node)
    {
        // Only direct children are read; if several Name elements appear, the last one wins, and
        // with none, Identifier stays null.
        foreach (XmlNode on in node)
        {
            if ("Name" == on.Name)
            {
                this.Identifier = on.InnerText;
            }
            else if ("Value" == on.Name)
            {
                // Values go through Add, so an empty Value element throws ArgumentNullException.
                this.Add(on.InnerText);
            }
        }

    }

    public string[] Names
    {
        get
        {
            return this.values.ToArray();
        }
    }

    public void Add(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            throw new ArgumentNullException("value");
        }

        value = LinkHelper.EnsurePrefix(value);
        // The lock covers only the append; Names copies the list without taking it.
        lock (this.values)
        {
            this.values.Add(value);
        }
    }

    public string Format()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("<Policy>");
        stringBuilder.Append("<Statements>");
        foreach (string str in this.Names)
        {
            stringBuilder.AppendFormat("<Value>{0}</Value>", LinkHelper.UrlEncode(str));
        }

        // The Identifier is written after all Value elements and, unlike them, is not URL-encoded.
        stringBuilder.AppendFormat("<Name>{0}</Name>", this.Identifier);
        stringBuilder.Append("</Statements></Policy>");
        return stringBuilder.ToString();
    }
}
