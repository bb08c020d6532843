/*
 * Maps small XML documents to plain C# objects and back. ModeSetting turns a status code and a
 * flag into an XML fragment with BuildDescription, and Load reads them from a stream.
 * Catalog2.Load reads one document into scalar fields and two lists, which are guarded by locks.
 * BaseRecord fills its fields from one XML element and compares records field by field. ItemRecord
 * only holds data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

public class ItemRecord
{
	public string Name;
	public string Path;
	public string Title;

	public int Size;

	public string Hash;

	public bool Enabled;

	/// <summary>
	/// Starts as an empty array rather than null, so callers can enumerate Children without a null
	/// check.
	/// </summary>
	public FileItem[] Children = new FileItem[0];
}

public class ModeSetting
{
	#region Constructors
	public bool Flag = false;
	
	public ModeSetting(int status, bool dataTransfer)
	{
		Mode = status;
		this.Flag = dataTransfer;
	}

	/// <summary>
	/// Used only by Load, so any element missing from the document keeps the field defaults: Mode
	/// is StatusUnknown and Flag is false.
	/// </summary>
	private ModeSetting() { } //default
	#endregion

	#region Fields
	
	//status
	private const int StatusActive = 0;
	private const int StatusSuspended = 1;
	private const int StatusUnknown = 2;

	/// <summary>
	/// Holds one of the three Status constants. ParseStatus folds any unrecognised text into
	/// StatusUnknown.
	/// </summary>
	public int Mode = StatusUnknown;

	public bool IsModeZero { get { return StatusActive == Mode; } }
	public bool IsModeOne { get { return StatusSuspended == Mode; } }
	public bool IsModeTwo { get { return StatusUnknown == Mode; } }
	#endregion
	
	#region XML
	
	/// <summary>
	/// Any value other than 0 or 1 prints as UNKNOWN, so values outside the three constants print
	/// the same as StatusUnknown.
	/// </summary>
	private static string toStringStatus(int status)
	{
		switch (status)
		{
			case StatusActive :
				return "ACTIVE";
			case StatusSuspended :
				return "SUSPENDED";
			default:
				return "UNKNOWN";
		}

	}
	
	private static int ParseStatus(string data)
	{
		switch (data)
		{
			case "ACTIVE" :
				return StatusActive;
			case "SUSPENDED":
				return StatusSuspended;
			default:
				return StatusUnknown;
		}
		
	}	
	
	private static string toStringDataTransfer(bool Enabled)
	{
		if (!Enabled)
		{
			return "DISABLED";
		}
		return "ACTIVE";

	}
	
	/// <summary>
	/// Only the exact text ACTIVE gives true. DISABLED, lowercase active, or an empty string all
	/// give false.
	/// </summary>
	private static bool ParseFlag(string data)
	{
		return "ACTIVE" == data;
	}
	
	/// <summary>
	/// The MfaDelete element is written only when valid is true. For example, Mode 1 with Flag true
	/// and valid true gives
	/// &lt;Status&gt;SUSPENDED&lt;/Status&gt;&lt;Versioning&gt;&lt;MfaDelete&gt;ACTIVE&lt;/MfaDelete&gt;&lt;/Versioning&gt;.
	/// With valid false, Versioning is empty.
	/// </summary>
	public string BuildDescription(bool valid)
	{
		var resultxml = new StringBuilder();
		resultxml.AppendFormat("<Status>{0}</Status>", toStringStatus(Mode));
		resultxml.Append("<Versioning>");
		if (valid)
		{
			resultxml.AppendFormat("<MfaDelete>{0}</MfaDelete>", toStringDataTransfer(Flag));
		}
		resultxml.Append("</Versioning>");
		return resultxml.ToString();
	}
	
	public static ModeSetting Load(Stream stream)
	{
		var doc = new XmlDocument();
		// Setting a null resolver keeps the parser from fetching external entities or DTDs that
		// the document references.
		doc.XmlResolver = null;
		doc.Load(stream);
		XmlNode node = doc.DocumentElement;
		var result = new ModeSetting();
		if (node["Status"]!=null)
		{
			result.Mode = ParseStatus(node["Status"].InnerText);
		}
		// Both lookups look only at direct children of the root element.
		XmlNode nodedata = node["MfaDelete"];
		if (nodedata!=null)
		{
			result.Flag = ParseFlag(nodedata.InnerText);
		}
		return result;
	}

	public override string ToString()
	{
		return String.Format("Version status = {0}; MFADelete = {1}", toStringStatus(Mode), toStringDataTransfer(Flag));
	}

	public override bool Equals(object _obj)
	{
		if (_obj == null)
			return false;

		ModeSetting set = (ModeSetting)_obj;

		if (Mode == set.Mode && Flag == set.Flag)
			return true;
		else
			return false;
	}

	/// <summary>
	/// Uses the same two fields as Equals, so records that compare equal also hash equal.
	/// </summary>
	public override int GetHashCode()
	{
		return Mode.GetHashCode() + Flag.GetHashCode();
	}

	public static bool operator ==(ModeSetting _set1, ModeSetting _set2)
	{
		// Casts to object so that the null check does not call this operator again. Two nulls
		// compare equal.
		if (((object)_set1) == null)
			return ((object)_set2) == null;
		return _set1.Equals(_set2);
	}

	public static bool operator !=(ModeSetting _set1, ModeSetting _set2)
	{
		return !(_set1 == _set2);
	}
	
	#endregion
	
}
public class Catalog2 {
	private List<ItemRecord2> items = new List<ItemRecord2>();
	private List<ItemTag> groups = new List<ItemTag>();
	public string Title;
	public string Subtitle;
	public string Summary;
	public string Version;
	public string Owner;
	public string Contact;
	public int Priority;
	public bool IsPublished;

	/// <summary>
	/// Copies the list under its lock and returns the copy, so later additions do not change an
	/// array a caller already holds.
	/// </summary>
	public ItemRecord2[] Items {
		get {
			ItemRecord2[] ret;

			lock (this.items) {
				ret = this.items.ToArray();
			}

			return ret;
		} 
	}
	public bool HasItems {
		get {
			bool ret;

			lock (this.items) {
				ret = this.items.Count > 0;
			}

			return ret;
		} 
	}
	private void AddItem(ItemRecord2 c) {
		lock (this.items) {
			this.items.Add(c);
		}
	}

	public ItemTag[] Groups {
		get {
			ItemTag[] ret;

			lock (this.groups) {
				ret = this.groups.ToArray();
			}

			return ret;
		} 
	}
	public bool HasGroups {
		get {
			bool ret;

			lock (this.groups) {
				ret = this.groups.Count > 0;
			}

			return ret;
		} 
	}
	private void AddGroup(ItemTag c) {
		lock (this.groups) {
			this.groups.Add(c);
		}
	}

	/// <summary>
	/// Each scalar element is optional and leaves its field at the default when absent. Days and
	/// Enabled throw on text that int.Parse or bool.Parse rejects.
	/// </summary>
	public static Catalog2 Load(Stream stream)	{
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		doc.Load(stream);

		XmlNode node = doc.DocumentElement;

		Catalog2 result = new Catalog2();

		if (node["ID"]!=null)
		{
			result.Title = node["ID"].InnerText;
		}

		if (node["Prefix"]!=null)
		{
			result.Subtitle = node["Prefix"].InnerText;
		}

		if (node["Status"]!=null)
		{
			result.Summary = node["Status"].InnerText;
		}

		if (node["StorageClass"]!=null)
		{
			result.Version = node["StorageClass"].InnerText;
		}

		if (node["Owner"]!=null)
		{
			result.Owner = node["Owner"].InnerText;
		}

		if (node["Contact"]!=null)
		{
			result.Contact = node["Contact"].InnerText;
		}

		if (node["Days"]!=null)
		{
			result.Priority = int.Parse(node["Days"].InnerText);
		}

		if (node["Enabled"]!=null)
		{
			result.IsPublished = bool.Parse(node["Enabled"].InnerText);
		}

		// Walks the children in document order. Rule elements become items and CORSRule elements
		// become groups; all other children are skipped.
		foreach (XmlNode xnode in node.ChildNodes)
		{
				if ("Rule" == xnode.Name)
					result.AddItem(new ItemRecord2(xnode));

				if ("CORSRule" == xnode.Name)
					result.AddGroup(new ItemTag(xnode));
		}

		return result;
	}
}
public abstract class BaseRecord
{
	#region Constructors
	public BaseRecord() {}
	#endregion

	#region Constructors
	/// <summary>
	/// Key, ETag, IsLocked and LastModified must all be present, or the indexer returns null and
	/// the access throws. Owner, and the Note and Source elements inside it, are optional.
	/// </summary>
	public BaseRecord(XmlNode node)
	{
		Key = node["Key"].InnerText;

		Label = node["ETag"].InnerText;

		IsLocked = bool.Parse(node["IsLocked"].InnerText);

		Timestamp = DateTime.Parse(node["LastModified"].InnerText);

		XmlNode nodeOwner = node["Owner"];
		if (nodeOwner!=null)
		{
			XmlNode nodeNote = nodeOwner["Note"];
			if (nodeNote!=null)
			{
				Note = nodeNote.InnerText;
			}

			XmlNode nodeSource = nodeOwner["Source"];
			if (nodeSource!=null)
			{
				Source = nodeSource.InnerText;
			}
		}
	}
	#endregion
	#region Fields
	public string Key;
	public string Label;
	public string Note;
	public DateTime Timestamp = DateTime.MinValue;
	public string Source = null;
	public bool IsLocked;
	#endregion

	#region Properties
	/// <summary>
	/// Is false for a null or empty Key, and true only when Key ends with ApiContext.ApiSuffix.
	/// </summary>
	public bool HasKnownSuffix { get { return !string.IsNullOrEmpty(Key) && Key.EndsWith(ApiContext.ApiSuffix); } }
	#endregion

	#region Equality members
	public override bool Equals(object obj)
	{
		if (null == obj)
			return false;

		var set = obj as BaseRecord;

		return Key == set.Key
		    && this.Label == set.Label
		    && this.IsLocked == set.IsLocked
		    && this.Timestamp == set.Timestamp
		    && this.Note == set.Note
		    && this.Source == set.Source;
	}

	public override int GetHashCode()
	{
		// Adds up the hash of each non-null field. A null field adds nothing, which matches Equals
		// treating two nulls as equal.
		int rez = 0;

		if (null != Key)
			rez += Key.GetHashCode();

		if (null != Label)
			rez += Label.GetHashCode();

		rez += IsLocked.GetHashCode();
		rez += Timestamp.GetHashCode();

		if (null != Note)
			rez += Note.GetHashCode();

		if (null != Source)
			rez += Source.GetHashCode();

		return rez;
	}

	public static bool operator ==(BaseRecord set1, BaseRecord set2)
	{
		if (((object)set1) == null)
			return ((object)set2) == null;
		return set1.Equals(set2);
	}

	public static bool operator !=(BaseRecord set1, BaseRecord set2)
	{
		return !(set1 == set2);
	}
	#endregion
}
