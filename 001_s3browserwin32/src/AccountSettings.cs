/*
 * Holds one logging configuration as a validity flag, a label and an address. ParseFromStream
 * builds it from an XML response, and Describe turns it back into request-body text. The load,
 * disable and enable requests pass it between them. An instance is valid only when it has a
 * non-empty label. Equality treats all invalid instances as the same.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;

public class AccountSettings
{
	public string Address;
	public string Label;
	public bool IsValid;

	/// <summary>
	/// Private, and used only by ParseFromStream, which fills the fields after construction.
	/// </summary>
	AccountSettings()
	{
	}

	public AccountSettings(bool isValid, string label, string address)
	{
		this.IsValid = isValid;
		this.Label = label;
		this.Address = address;
	}

	public string Describe()
	{
		// An invalid instance gives one fixed text with no label or address; PageRequest sends
		// this text as its body.
		if (!this.IsValid)
		{
			return StringTable.a(106376);
		}
		StringBuilder builder = new StringBuilder();
		builder.Append(StringTable.a(106021));
		builder.Append(StringTable.a(106401));
		builder.AppendFormat(StringTable.a(106477), this.Label);
		builder.AppendFormat(StringTable.a(106448), this.Address);
		builder.Append(StringTable.a(106483));
		builder.Append(StringTable.a(105996));
		return builder.ToString();
	}

	public static AccountSettings ParseFromStream(Stream input)
	{
		XmlDocument document = new XmlDocument();
		document.Load(input);
		AccountSettings settings = new AccountSettings();
		// If this child element is missing, Label stays null and the result comes out invalid.
		XmlNode root = document.DocumentElement[StringTable.a(106067)];
		if (root != null)
		{
			XmlNode labelNode = root[StringTable.a(106048)];
			if (labelNode != null)
			{
				settings.Label = labelNode.InnerText;
			}
			XmlNode addressNode = root[StringTable.a(106103)];
			if (addressNode != null)
			{
				settings.Address = addressNode.InnerText;
			}
		}
		// Validity depends only on the label. A document with an address but no label gives
		// IsValid false, with Address still set.
		settings.IsValid = true;
		settings.IsValid &= !String.IsNullOrEmpty(settings.Label);
		return settings;
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		AccountSettings other = (AccountSettings)obj;
		// Two invalid instances compare equal even when their labels or addresses differ.
		if (!this.IsValid && !other.IsValid)
		{
			return true;
		}
		if (this.IsValid != other.IsValid)
		{
			return false;
		}
		if (this.Label != other.Label)
		{
			return false;
		}
		return this.Address == other.Address;
	}

	public override int GetHashCode()
	{
		return (this.IsValid.GetHashCode()
			+ (this.Label == null ? 0 : this.Label.GetHashCode())
			+ (this.Address == null ? 0 : this.Address.GetHashCode()));
	}

	public static bool operator == (AccountSettings set1, AccountSettings set2)
	{
		// A null left operand equals only a null right operand. A non-null left operand defers to
		// Equals, which returns false for null.
		if (Object.ReferenceEquals(set1, null))
		{
			return (Object.ReferenceEquals(set2, null));
		}
		return set1.Equals(set2);
	}

	public static bool operator != (AccountSettings set1, AccountSettings set2)
	{
		return !(set1 == set2);
	}
}
