/*
 * Builds a record from an XML node, adding a name, a size and a level to the fields BaseRecord
 * reads. It gives the record value equality over all nine fields, with a matching hash and
 * operators.
 */
using System;
using System.Xml;

public class ItemRecord2 : BaseRecord
{
	public String Name;
	public long Size;
	/// <summary>
	/// The constructor always replaces this 3 with the parsed status code.
	/// </summary>
	public int Level = 3;

	public ItemRecord2(XmlNode node) : base(node)
	{
		// A missing child element makes the indexer return null, so this throws
		// NullReferenceException. long.Parse throws when the size text is not a valid 64-bit
		// integer.
		this.Name = node[StringTable.a(36022)].InnerText;
		this.Size = long.Parse(node[StringTable.a(15837)].InnerText);
		this.Level = StatusCodes.GetStatusCode(node[StringTable.a(24494)].InnerText);
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}

		ItemRecord2 record = obj as ItemRecord2;
		// An object that is not an ItemRecord2 is compared by BaseRecord's Equals instead.
		if ((Object)record == null)
		{
			return base.Equals(obj);
		}

		ItemRecord2 other = obj as ItemRecord2;

		return ((this.Key == other.Key)
			&& (base.Label == other.Label) && (base.IsLocked == other.IsLocked)
			&& (this.Timestamp == other.Timestamp) && (this.Note == other.Note)
			&& (this.Source == other.Source) && (this.Name == other.Name)
			&& (this.Size == other.Size) && (this.Level == other.Level));
	}

	public override int GetHashCode()
	{
		// Sums the hashes of the same fields that Equals compares, so equal records hash alike.
		// Null strings add nothing, and overflow wraps in the default unchecked context.
		int hash = 0;

		if (this.Key != null)
		{
			hash = hash + this.Key.GetHashCode();
		}

		if (base.Label != null)
		{
			hash = hash + base.Label.GetHashCode();
		}

		hash = hash + base.IsLocked.GetHashCode();

		hash = hash + this.Timestamp.GetHashCode();

		if (this.Note != null)
		{
			hash = hash + this.Note.GetHashCode();
		}

		if (this.Source != null)
		{
			hash = hash + this.Source.GetHashCode();
		}

		if (this.Name != null)
		{
			hash = hash + this.Name.GetHashCode();
		}

		hash = hash + this.Size.GetHashCode();

		hash = hash + this.Level.GetHashCode();

		return hash;
	}

	public static bool operator ==(ItemRecord2 set1, ItemRecord2 set2)
	{
		// Two nulls are equal, and null against a non-null record is unequal; otherwise Equals
		// decides.
		if (Object.ReferenceEquals(set1, null))
		{
			return Object.ReferenceEquals(set2, null);
		}

		return set1.Equals(set2);
	}

	public static bool operator !=(ItemRecord2 set1, ItemRecord2 set2)
	{
		return !(set1 == set2);
	}
}
