/*
 * ValueSet holds a qualified name, a location and an ordered list of items, and converts between
 * XML and text. Parse reads a node into a set, and BuildText writes one back from StringTable
 * fragments with the values escaped. Equality and hashing both compare BuildText output, so two
 * sets are equal when their location, items in order and qualified name render identically.
 * ValueSetFetchTask GETs the resource with an empty parameter (entry 26847) and parses the
 * response into Values. If the request is skipped, Values keeps an empty set.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

public class ValueSet
{
    public string qualifiedName;
    public string location;

    /// <summary>
    /// The getter returns the text after the last colon: "ns:Foo" gives "Foo". Because index must
    /// be greater than 0, ":Foo" comes back unchanged. The setter stores the value behind a table
    /// prefix instead.
    /// </summary>
    public string LocalName
    {
        get
        {
            if (String.IsNullOrEmpty(qualifiedName))
            {
                return qualifiedName;
            }

            var index = qualifiedName.LastIndexOf(':');
            if (index > 0)
            {
                return qualifiedName.Substring(index + 1);
            }

            return qualifiedName;
        }
        set
        {
            qualifiedName = StringTable.Get(101852) + value;
        }
    }

    /// <summary>
    /// Returns the text after the last '/'. "a/b/c" gives "c", "a/" gives "", and "/c" comes back
    /// unchanged.
    /// </summary>
    public string LocationName
    {
        get
        {
            if (String.IsNullOrEmpty(location))
            {
                return location;
            }

            var index = location.LastIndexOf('/');
            if (index > 0)
            {
                return location.Substring(index + 1);
            }

            return location;
        }
    }

    /// <summary>
    /// Returns a copy, so changing the array does not change the set. Add is the only way to
    /// append.
    /// </summary>
    public string[] Items
    {
        get { return items.ToArray(); }
    }

    public void Add(string item)
    {
        items.Add(item);
    }

    public bool HasItems
    {
        get { return items.Count > 0; }
    }

    /// <summary>
    /// True when the first item is null or empty. An empty list gives false.
    /// </summary>
    public bool HasEmptyFirstItem
    {
        get { return items.Count > 0 && String.IsNullOrEmpty(items[0]); }
    }

    private List<string> items = new List<string>();

    /// <summary>
    /// Assigning through LocalName applies the table prefix to qualifiedName. A null items array
    /// makes AddRange throw an ArgumentNullException.
    /// </summary>
    public ValueSet(string localName, string location, string[] items)
    {
        LocalName = localName;
        this.location = location;
        this.items.AddRange(items);
    }

    public ValueSet()
    {
    }

    public string BuildText()
    {
        var builder = new StringBuilder();
        builder.Append(StringTable.Get(101826));
        builder.AppendFormat(StringTable.Get(101863), System.Security.SecurityElement.Escape(location));

        // Each item writes its own block that repeats the qualified name. With no items, the
        // qualified name never appears, so sets that differ only in it build the same text and
        // compare equal.
        foreach (var item in items)
        {
            builder.Append(StringTable.Get(103517));
            builder.Append(StringTable.Get(101398));
            builder.AppendFormat(StringTable.Get(103444), System.Security.SecurityElement.Escape(item));
            builder.AppendFormat(StringTable.Get(101385), System.Security.SecurityElement.Escape(qualifiedName));
            builder.Append(StringTable.Get(104368));
        }

        builder.Append(StringTable.Get(101465));
        return builder.ToString();
    }

    /// <summary>
    /// location comes from a direct child element. Every matching child adds its item element if
    /// present. Each matching child that has the nested name element overwrites qualifiedName, so
    /// the last one wins.
    /// </summary>
    public static ValueSet Parse(XmlNode node)
    {
        var result = new ValueSet();

        if (node[StringTable.Get(101501)] != null)
        {
            result.location = node[StringTable.Get(101501)].InnerText;
        }

        if (node.HasChildNodes)
        {
            foreach (XmlNode child in node.ChildNodes)
            {
                if (StringTable.Get(104376) == child.Name)
                {
                    if (child[StringTable.Get(28135)] != null)
                    {
                        result.Add(child[StringTable.Get(28135)].InnerText);
                    }

                    if (child[StringTable.Get(101496)] != null)
                    {
                        if (child[StringTable.Get(101496)][StringTable.Get(4934)] != null)
                        {
                            result.qualifiedName = child[StringTable.Get(101496)][StringTable.Get(4934)].InnerText;
                        }
                    }
                }
            }
        }

        return result;
    }

    public override string ToString()
    {
        return String.Format(StringTable.Get(101484), qualifiedName, location, Items.Length);
    }

    /// <summary>
    /// Compares rebuilt text, so the cost grows with the item count and item order matters: [a, b]
    /// is not equal to [b, a].
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        var other = obj as ValueSet;
        return other != null && BuildText() == other.BuildText();
    }

    /// <summary>
    /// Matches Equals because both come from BuildText. Calling Add after a set is stored as a hash
    /// key changes its hash.
    /// </summary>
    public override int GetHashCode()
    {
        return BuildText().GetHashCode();
    }

    /// <summary>
    /// The left-null case is handled here. A null on the right reaches Equals, which returns false.
    /// </summary>
    public static bool operator ==(ValueSet set1, ValueSet set2)
    {
        if (ReferenceEquals(set1, null))
        {
            return ReferenceEquals(set2, null);
        }

        return set1.Equals(set2);
    }

    public static bool operator !=(ValueSet set1, ValueSet set2)
    {
        return !(set1 == set2);
    }
}

public class ValueSetFetchTask : AsyncOperation
{
    public ValueSet Values
    {
        get { return values; }
    }

    protected override void AssignStatus()
    {
        Status = String.Format(StringTable.Get(101565), BucketName);
    }

    /// <summary>
    /// Starts as an empty set, and Parse always returns a new instance, so Values is never null.
    /// </summary>
    private ValueSet values = new ValueSet();

    public ValueSetFetchTask(String key)
    {
        BucketName = key;
        AddEmptyParameter(StringTable.Get(26847));
        AssignStatus();
    }

    public override bool Do()
    {
        if (!base.Do())
        {
            return false;
        }

        if (isCancelled)
        {
            return true;
        }

        // When ErrorCode equals this table entry the request is skipped, but the task still completes
        // with the empty set.
        if (StringTable.Get(101582) != ErrorCode)
        {
            LogStatus();
            using (var response = ProcessResponse(GetRequest("GET")))
            {
                using (var stream = response.GetResponseStream())
                {
                    var doc = new XmlDocument { XmlResolver = null };
                    doc.Load(stream);
                    values = ValueSet.Parse(doc.DocumentElement);
                    stream.Close();
                    stream.Dispose();
                }

                response.Close();
            }
        }

        // The message reports the item count, which is 0 when the request was skipped.
        SetStatusAndLogInfo(String.Format(StringTable.Get(102164), BucketName, values.Items.Length));
        return true;
    }
}
