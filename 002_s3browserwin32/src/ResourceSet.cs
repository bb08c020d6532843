/*
 * Holds an ordered list of string values that share one qualified name and one location, and
 * converts the set to and from XML. Parse fills a new instance from an XmlNode, and Serialize
 * writes it back as a string. Equals, GetHashCode and the == operators all compare those
 * serialized strings, so two sets are equal when their location, name and values, in order,
 * serialize identically.
 */
using System;

using System.Collections.Generic;

using System.Security;

using System.Text;

using System.Xml;



public class ResourceSet

{

	public string LocalName

	{

		get

		{

			bool flag = string.IsNullOrEmpty(this.QualifiedName);

			string result;

			if (flag)

			{

				result = this.QualifiedName;

			}

			else

			{

				// Returns the part after the last ':', so "a:b:c" gives "c". A name without a
				// colon, or with its only colon at index 0, is returned whole.
				int num = this.QualifiedName.LastIndexOf(':');

				if (num <= 0)

				{

					result = this.QualifiedName;

				}

				else

				{

					result = this.QualifiedName.Substring(num + 1);

				}

			}

			return result;

		}

		set

		{

			// Stores value behind a fixed prefix, while the getter strips up to the last ':'.
			// Whether the round trip returns the same value therefore depends on that prefix and
			// on the value.
			this.QualifiedName = StringTable.a(100109) + value;

		}

	}



	public string LastSegment

	{

		get

		{

			bool flag = string.IsNullOrEmpty(this.Location);

			string result;

			if (flag)

			{

				result = this.Location;

			}

			else

			{

				// Uses the same rule as LocalName but with '/': "x/y/z" gives "z", "/z" is
				// returned whole because its slash is at index 0, and "x/" gives an empty string.
				int num = this.Location.LastIndexOf('/');

				if (num <= 0)

				{

					result = this.Location;

				}

				else

				{

					result = this.Location.Substring(num + 1);

				}

			}

			return result;

		}

	}



	public string[] Values

	{

		get

		{

			// Returns a copy, so changing the array doesn't change the set; values are added only
			// through AddValue or the constructor.
			return this.values.ToArray();

		}

	}



	public void AddValue(string item)

	{

		this.values.Add(item);

	}



	public bool HasValues

	{

		get

		{

			return this.values.Count > 0;

		}

	}



	public bool HasBlankFirstValue

	{

		get

		{

			// Checks only the first entry; blank values later in the list don't count.
			return this.values.Count > 0 && string.IsNullOrEmpty(this.values[0]);

		}

	}



	/// <summary>
	/// LocalName goes through its setter, so QualifiedName gets the prefix. The items array is
	/// copied into the list in order.
	/// </summary>
	public ResourceSet(string localName, string location, string[] items)

	{

		this.LocalName = localName;

		this.Location = location;

		this.values.AddRange(items);

	}



	public ResourceSet()

	{

	}



	public string Serialize()

	{

		StringBuilder stringBuilder = new StringBuilder();

		stringBuilder.Append(StringTable.a(100127));

		stringBuilder.AppendFormat(StringTable.a(100132), SecurityElement.Escape(this.Location));

		// Each value is written together with the same QualifiedName; values, Location and
		// QualifiedName are escaped for XML.
		foreach (string text in this.values)

		{

			stringBuilder.Append(StringTable.a(106339));

			stringBuilder.Append(StringTable.a(100171));

			stringBuilder.AppendFormat(StringTable.a(106328), SecurityElement.Escape(text));

			stringBuilder.AppendFormat(StringTable.a(100178), SecurityElement.Escape(this.QualifiedName));

			stringBuilder.Append(StringTable.a(105961));

		}

		stringBuilder.Append(StringTable.a(99970));

		return stringBuilder.ToString();

	}



	public static ResourceSet Parse(XmlNode o)

	{

		ResourceSet resourceSet = new ResourceSet();

		XmlElement xmlElement = o[StringTable.a(100014)];

		bool flag = xmlElement != null;

		if (flag)

		{

			resourceSet.Location = o[StringTable.a(100014)].InnerText;

		}

		bool hasChildNodes = o.HasChildNodes;

		if (hasChildNodes)

		{

			// Each child with the matching name adds its inner value text when present. Each
			// nested name element found overwrites QualifiedName, so the last one wins.
			foreach (object obj in o.ChildNodes)

			{

				XmlNode xmlNode = (XmlNode)obj;

				bool flag2 = StringTable.a(105953) == xmlNode.Name;

				if (flag2)

				{

					bool flag3 = xmlNode[StringTable.a(26404)] != null;

					if (flag3)

					{

						resourceSet.AddValue(xmlNode[StringTable.a(26404)].InnerText);

					}

					bool flag4 = xmlNode[StringTable.a(100001)] != null;

					if (flag4)

					{

						bool flag5 = xmlNode[StringTable.a(100001)][StringTable.a(6724)] != null;

						if (flag5)

						{

							resourceSet.QualifiedName = xmlNode[StringTable.a(100001)][StringTable.a(6724)].InnerText;

						}

					}

				}

			}

		}

		return resourceSet;

	}



	public override string ToString()

	{

		return string.Format(StringTable.a(100029), this.QualifiedName, this.Location, this.Values.Length);

	}



	public override bool Equals(object obj)

	{

		bool flag = obj == null;

		bool result;

		if (flag)

		{

			result = false;

		}

		else

		{

			ResourceSet other = obj as ResourceSet;

			result = (this.Serialize() == other.Serialize());

		}

		return result;

	}



	public override int GetHashCode()

	{

		// Agrees with Equals because both rely on Serialize; the string is rebuilt on every call.
		return this.Serialize().GetHashCode();

	}



	public static bool operator ==(ResourceSet set1, ResourceSet set2)

	{

		// A null left side equals only a null right side; otherwise Equals decides.
		bool flag = !object.ReferenceEquals(set1, null);

		bool result;

		if (flag)

		{

			result = set1.Equals(set2);

		}

		else

		{

			result = object.ReferenceEquals(set2, null);

		}

		return result;

	}



	public static bool operator !=(ResourceSet set1, ResourceSet set2)

	{

		return !(set1 == set2);

	}



	public string QualifiedName;



	public string Location;



	private List<string> values = new List<string>();

}
