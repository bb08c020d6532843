/*
 * Defines per-file filter criteria that test a file path against its name, size, attributes,
 * creation time or last-write time, each held by one subclass of an abstract base. A caller builds
 * a filter with a comparison type and a value, or rebuilds it from an XML node through FromXml,
 * then calls IsMatch for each file path. ToXml writes the include flag, numeric type, numeric
 * comparison and the subclass's Pattern string, and FromXml reads those four attributes back and
 * picks the subclass by type. Each subclass must therefore accept its own Pattern text in its
 * string-taking constructor for a save and load to give back the same filter.
 */
using System;
using System.Drawing;
using System.Text;
using System.IO;
using System.Xml;
using System.Threading;
using System.Security;
using s3browser_win32;

// This class encapsulates a single filter criterion that is applied per-file against
// a file's properties. This is an abstract base class
public abstract class FileFilter
{
    /// <summary>
    /// Shared counter across all FileFilter instances, bumped atomically in the constructor so each
    /// new filter gets a distinct InstanceId starting at 1.
    /// </summary>
    private static int static_id;
    private int m_id;
    protected FileFilterType filterType;

    // Thsis array enumerates the legal set of comparison types that can be applied to a type of filter.
    // For example, you cannot apply "<" to a string...
    public abstract FileFilterComparisonType[] SupportedComparisonTypes
    {
        get;
    }

    /// <summary>
    /// Text form of the filter value that ToXml writes and FromXml passes back to the subclass's
    /// string constructor, so every subclass must be able to parse what it returns here.
    /// </summary>
    public abstract string Pattern
    {
        get;
    }

    /// <summary>
    /// Display text only, never parsed back; for size and attribute filters it differs from
    /// Pattern.
    /// </summary>
    public abstract string HumanReadablePattern
    {
        get;
    }

    /// <summary>
    /// Subclasses other than NameFilter read the property they test from the file system on every
    /// call, so each call costs a disk lookup for that path.
    /// </summary>
    public abstract bool IsMatch(string _file_path);

    public int InstanceId
    {
        get
        {
            return m_id;
        }
    }

    /// <summary>
    /// Replaces the id handed out by the constructor; nothing here stops two filters from ending up
    /// with the same id.
    /// </summary>
    public void SetInstanceId(int _id)
    {
        m_id = _id;
    }

    public FileFilterType FilterType
    {
        get
        {
            return filterType;
        }
    }

    public string FilterTypeName
    {
        get
        {
            return GetFilterTypeName(filterType);
        }
    }

    /// <summary>
    /// Maps the five known filter types to display names; any other value, such as an integer cast
    /// into the enum, logs a warning and returns a fallback string instead of throwing.
    /// </summary>
    public static string GetFilterTypeName(FileFilterType _type)
    {

        switch(_type)
        {
            case FileFilterType.Name:
                return StringTable.Get(41895);
            case FileFilterType.Size:
                return StringTable.Get(41897);
            case FileFilterType.Attributes:
                return StringTable.Get(41939);
            case FileFilterType.CreationTime:
                return StringTable.Get(41923);
            case FileFilterType.ModificationTime:
                return StringTable.Get(41980);
        }

        Logger.Instance.LogWarning(StringTable.Get(41493));
        return StringTable.Get(41505);
    }

    public FileFilterComparisonType ComparisonType
    {
        get
        {
            return comparisonType;
        }
    }

    public string ComparisonTypeName
    {
        get
        {
            return FileFilter.GetComparisonTypeName(comparisonType);
        }
    }

    /// <summary>
    /// Same pattern as GetFilterTypeName: four known comparison types get a name, anything else
    /// logs and returns the fallback string.
    /// </summary>
    public static string GetComparisonTypeName(FileFilterComparisonType _type)
    {

        switch(_type)
        {
            case FileFilterComparisonType.Equals:
                return StringTable.Get(41513);
            case FileFilterComparisonType.GreaterThan:
                return StringTable.Get(41558);
            case FileFilterComparisonType.LessThan:
                return StringTable.Get(41541);
            case FileFilterComparisonType.NotEquals:
                return StringTable.Get(41551);
        }

        Logger.Instance.LogWarning(StringTable.Get(41493));
        return StringTable.Get(41505);
    }

    protected FileFilterComparisonType comparisonType = FileFilterComparisonType.Equals;
    /// <summary>
    /// Holds the include flag passed to the constructor and is what ToXml writes as its first
    /// value.
    /// </summary>
    public bool IsActive = true;

    ////////////////////////////////////////////////////////////////////////
    #region Constructors

    public FileFilter(bool _is_include, FileFilterType _type, FileFilterComparisonType _comparison_type)
    {
        IsActive = _is_include;

        // Interlocked keeps ids distinct even when filters are built on several threads at once.
        m_id = Interlocked.Increment(ref static_id);
        filterType = _type;
        comparisonType = _comparison_type;
    }

    #endregion

    ////////////////////////////////////////////////////////////////////////
    #region to/from disk

    public string ToXml()
    {
        // Arguments fill the format string in the order include flag, filter type as int,
        // comparison type as int, escaped pattern; SecurityElement.Escape replaces XML special
        // characters so a pattern like a&b stays valid inside the markup.
        return string.Format(StringTable.Get(41584),
           IsActive,
           ((int)filterType),
           ((int)comparisonType),
           SecurityElement.Escape(this.Pattern));
    }

    /// <summary>
    /// Reverses ToXml; a missing attribute makes InnerText fail on a null node, and text that
    /// bool.Parse or int.Parse cannot read throws a FormatException to the caller.
    /// </summary>
    public static FileFilter FromXml(XmlNode _node)
    {
        bool is_include = bool.Parse(_node.Attributes[StringTable.Get(34647)].InnerText);
        // Casting an int to the enum does not check that it is a defined value, so an unknown
        // number reaches the switch and drops through to the warning below.
        FileFilterType type = (FileFilterType)int.Parse(_node.Attributes[StringTable.Get(41630)].InnerText);
        FileFilterComparisonType comparison = (FileFilterComparisonType)int.Parse(_node.Attributes[StringTable.Get(34653)].InnerText);
        string pattern = _node.Attributes[StringTable.Get(41624)].InnerText;

        switch(type)
        {
            case FileFilterType.Name:
                return new NameFilter(is_include, comparison, pattern);
            case FileFilterType.Size:
                return new SizeFilter(is_include, comparison, pattern);
            case FileFilterType.Attributes:
                return new AttributesFilter(is_include, comparison, pattern);
            case FileFilterType.CreationTime:
                return new CreationTimeFilter(is_include, comparison, pattern);
            case FileFilterType.ModificationTime:
                return new ModificationTimeFilter(is_include, comparison, pattern);
        }

        Logger.Instance.LogWarning(StringTable.Get(41626) + ((int)type));

        // Callers must handle null here, which is returned only when the stored type is none of
        // the five known kinds.
        return null;
    }

    #endregion

} // class FileFilter

/////////////////////////////////////////////////////////////////////////
public class NameFilter : FileFilter
{
    public override FileFilterComparisonType[] SupportedComparisonTypes
    {
        get
        {
            // A new array is built on every read, so a caller may change the returned array
            // without affecting other callers.
            FileFilterComparisonType[] r = new FileFilterComparisonType[2];

            r[0] = FileFilterComparisonType.Equals;
            r[1] = FileFilterComparisonType.NotEquals;

            return r;
        }
    }

    public override string Pattern
    {
        get
        {
            return m_pattern;
        }
    }

    public override string HumanReadablePattern
    {
        get
        {
            return Pattern;
        }
    }

    /// <summary>
    /// Defaults used only until a constructor body runs, because both constructors replace the
    /// pattern and the regex.
    /// </summary>
    private string m_pattern = StringTable.Get(34000);
    private WildcardRegex m_regex = new WildcardRegex(StringTable.Get(34000));

    ////////////////////////////////////////////////////////////////////////
    #region Constructors

    public NameFilter(FileFilterComparisonType _comparison_type, string _pattern)
        : base(true, FileFilterType.Name, _comparison_type)
    {
        // The pattern is lowercased here and the path is lowercased in IsMatch, so matching
        // ignores case; Pattern and the saved XML keep the lowercased text.
        m_pattern = _pattern.ToLower();
        m_regex = new WildcardRegex(m_pattern);
    }
    public NameFilter(bool _is_include, FileFilterComparisonType _comparison_type, string _pattern)
        : base(_is_include, FileFilterType.Name, _comparison_type)
    {

        m_pattern = _pattern.ToLower();
        m_regex = new WildcardRegex(m_pattern);
    }

    #endregion

    ////////////////////////////////////////////////////////////////////////
    #region Comparison

    public override bool IsMatch(string _file_path)
    {
        // The wildcard is tested against the whole lowercased path string passed in, not against a
        // name taken out of it.
        switch(comparisonType)
        {
            case FileFilterComparisonType.Equals:
                return m_regex.IsMatch(_file_path.ToLower());

            case FileFilterComparisonType.NotEquals:
                return !m_regex.IsMatch(_file_path.ToLower());

            default:
                Logger.Instance.LogWarning(StringTable.Get(41684) + (int)comparisonType);
                break;
        }
        // Reached only for a comparison type this filter does not list as supported; after the
        // warning the file counts as a match.
        return true;
    }

	#endregion

} // class NameFilter

/////////////////////////////////////////////////////////////////////////
public class SizeFilter : FileFilter
{
    /// <summary>
    /// Size in bytes that the file size is compared against; Pattern writes it as a plain decimal
    /// number.
    /// </summary>
    long m_size;

    public override FileFilterComparisonType[] SupportedComparisonTypes
    {
        get
        {
            FileFilterComparisonType[] r = new FileFilterComparisonType[4];

            r[0] = FileFilterComparisonType.Equals;
            r[1] = FileFilterComparisonType.NotEquals;
            r[2] = FileFilterComparisonType.GreaterThan;
            r[3] = FileFilterComparisonType.LessThan;

            return r;
        }
    }
    public override string Pattern
    {
        get
        {
            return m_size.ToString();
        }
    }
    public override string HumanReadablePattern
    {
        get
        {
            return ByteSizeFormatter.FormatByteSize(m_size, true);
        }
    }

    ////////////////////////////////////////////////////////////////////////
    #region Constructors

    public SizeFilter(FileFilterComparisonType _comparison_type, long _size)
        : base(true, FileFilterType.Size, _comparison_type)
    {

        m_size = _size;
    }
    public SizeFilter(bool _is_include, FileFilterComparisonType _comparison_type, string _pattern)
        : base(_is_include, FileFilterType.Size, _comparison_type)
    {

        // Reads back the decimal text from Pattern; text that is not a valid long throws a
        // FormatException.
        m_size = long.Parse(_pattern);
    }

#endregion

    ////////////////////////////////////////////////////////////////////////
    #region Comparison

    public override bool IsMatch(string _file_path)
    {
        // Example: with GreaterThan and m_size 1000, a 1500-byte file gives 1500 > 1000, so true.
        long val = LongPathFileSystem.GetFileSize(_file_path);

        switch(comparisonType)
        {
            case FileFilterComparisonType.GreaterThan:
                return val > m_size;

            case FileFilterComparisonType.LessThan:
                return val < m_size;

            case FileFilterComparisonType.Equals:
                return val == m_size;

            case FileFilterComparisonType.NotEquals:
                return val != m_size;

            default:
               Logger.Instance.LogWarning(StringTable.Get(41703) + (int)comparisonType);
                break;
        }

        return true;
    }

    #endregion
    
} // class SizeFilter

////////////////////////////////////////////////////////////////////////
public class AttributesFilter : FileFilter
{
	/// <summary>
	/// Attribute bits that must all be present on a file for Equals to match.
	/// </summary>
	FileAttributes m_attributes = FileAttributes.Normal;

    ////////////////////////////////////////////////////////////////////////
    #region Constructors
	public AttributesFilter(FileFilterComparisonType _comparison_type, FileAttributes _attributes)
		: base(true, FileFilterType.Attributes, _comparison_type)
	{
		m_attributes = _attributes;
	}

    public AttributesFilter(bool _is_include, FileFilterComparisonType _comparison_type, string _pattern)
        : base(_is_include, FileFilterType.Attributes, _comparison_type)
	{
		// Parses the unsigned decimal that Pattern writes, so the flags survive a save and load
		// unchanged.
		m_attributes = (FileAttributes)uint.Parse(_pattern);
	}

    #endregion

    public override FileFilterComparisonType[] SupportedComparisonTypes
    {
        get
        {
            FileFilterComparisonType[] r = new FileFilterComparisonType[2];

            r[0] = FileFilterComparisonType.Equals;
            r[1] = FileFilterComparisonType.NotEquals;

            return r;
        }
    }
	public override string Pattern
	{
		get
		{
			return ((uint)m_attributes).ToString();
		}
	}
	public override string HumanReadablePattern
	{
		get
		{
			StringBuilder b = new StringBuilder();

			// Appends one label from the string table for each of the eight flag bits set, in a
			// fixed order; bits outside those eight get no label.
			if ((128 & (int)m_attributes) > 0)
			{ b.Append(StringTable.Get(42294)); }
			if ((16 & (int)m_attributes) > 0)
			{ b.Append(StringTable.Get(42303)); }
			if ((1 & (int)m_attributes) > 0)
			{ b.Append(StringTable.Get(42278)); }
			if ((2 & (int)m_attributes) > 0)
			{ b.Append(StringTable.Get(42283)); }
			if ((4 & (int)m_attributes) > 0)
			{ b.Append(StringTable.Get(42322)); }
			if ((32 & (int)m_attributes) > 0)
			{ b.Append(StringTable.Get(42309)); }
			if ((2048 & (int)m_attributes) > 0)
			{ b.Append(StringTable.Get(42319)); }
			if ((16384 & (int)m_attributes) > 0)
			{ b.Append(StringTable.Get(42354)); }

			// Trims surrounding whitespace first, then commas at either end, so any separators on
			// the first or last label are removed.
			return b.ToString().Trim().Trim(',');
		}
	}

    ////////////////////////////////////////////////////////////////////////
    #region Comparison

    public override bool IsMatch(string _file_path)
    {

        // NotEquals negates the whole all-bits test, so it matches any file missing at least one
        // of the required bits.
        switch(comparisonType)
        {
            case FileFilterComparisonType.Equals:
                return TestFilter(_file_path);

            case FileFilterComparisonType.NotEquals:
                return !TestFilter(_file_path);

            default:
                Logger.Instance.LogWarning(StringTable.Get(42342) + (int)comparisonType);
                break;
        }
        return true;
    }

	private bool TestFilter(string _file_path)
	{
        // Starts true so that a filter with none of the eight bits set matches every file.
        bool val = true;

        FileAttributes real_attributes = LongPathFileSystem.GetFileAttributes(_file_path);

        // Plain assignment is fine only because val is still true at this point; every later check
        // ANDs into the running result.
        if ((128 & (int)m_attributes) > 0)
            val = ((128 & (int)real_attributes) > 0);

        if ((16 & (int)m_attributes) > 0)
            val &= ((16 & (int)real_attributes) > 0);

        if ((1 & (int)m_attributes) > 0)
            val &= ((1 & (int)real_attributes) > 0);

        if ((2 & (int)m_attributes) > 0)
            val &= ((2 & (int)real_attributes) > 0);

        if ((4 & (int)m_attributes) > 0)
            val &= ((4 & (int)real_attributes) > 0);

        if ((32 & (int)m_attributes) > 0)
            val &= ((32 & (int)real_attributes) > 0);

        if ((2048 & (int)m_attributes) > 0)
            val &= ((2048 & (int)real_attributes) > 0);

        if ((16384 & (int)m_attributes) > 0)
            val &= ((16384 & (int)real_attributes) > 0);

        // Example: m_attributes 3 and file attributes 1 gives true for bit 1, then false for bit
        // 2, so the file does not match.
        return val;
	}

    #endregion

} // class AttributesFilter

public class CreationTimeFilter : FileFilter
{
    /// <summary>
    /// Reference moment for creation-time comparisons, saved through ToBinary so its Kind is kept.
    /// </summary>
    DateTime m_date = DateTime.MinValue;

    public override FileFilterComparisonType[] SupportedComparisonTypes
    {
        get
        {
            FileFilterComparisonType[] r = new FileFilterComparisonType[4];

            r[0] = FileFilterComparisonType.Equals;
            r[1] = FileFilterComparisonType.NotEquals;
            r[2] = FileFilterComparisonType.GreaterThan;
            r[3] = FileFilterComparisonType.LessThan;

            return r;
        }
    }
    public override string Pattern
    {
        get
        {
            // ToBinary packs ticks and Kind into one long, written as decimal text that the string
            // constructor hands to FromBinary.
            return m_date.ToBinary().ToString();
        }
    }
    public override string HumanReadablePattern
    {
        get
        {
            return m_date.ToString();
        }
    }

    ////////////////////////////////////////////////////////////////////////
    #region Constructors

    public CreationTimeFilter(FileFilterComparisonType _comparison_type, DateTime _date)
        : base(true, FileFilterType.CreationTime, _comparison_type)
	{
		m_date = _date;
    }

    public CreationTimeFilter(bool _is_include, FileFilterComparisonType _comparison_type, string _pattern)
        : base(_is_include, FileFilterType.CreationTime, _comparison_type)
	{
		// Undoes Pattern; text that is not a valid long throws a FormatException before FromBinary
		// runs.
		m_date = DateTime.FromBinary(long.Parse(_pattern));
	}

    #endregion
        
    ////////////////////////////////////////////////////////////////////////
    #region Comparison

    public override bool IsMatch(string _file_path)
    {
        // DateTime comparisons below use ticks only and ignore Kind, so Equals matches only when
        // the creation time has exactly the same tick count as m_date.
        DateTime val = LongPathFileSystem.GetCreationTime(_file_path);

        switch(comparisonType)
        {
            case FileFilterComparisonType.GreaterThan:
                return val > m_date;

            case FileFilterComparisonType.LessThan:
                return val < m_date;

            case FileFilterComparisonType.Equals:
                return val == m_date;

            case FileFilterComparisonType.NotEquals:
                return val != m_date;

            default:
               Logger.Instance.LogWarning(StringTable.Get(42431) + (int)comparisonType);
                break;
        }

        return true;
    }

	#endregion

} // class CreationTimeFilter

public class ModificationTimeFilter : FileFilter
{
    DateTime m_date = DateTime.MinValue;

    public override FileFilterComparisonType[] SupportedComparisonTypes
    {
        get
        {
            FileFilterComparisonType[] r = new FileFilterComparisonType[4];

            r[0] = FileFilterComparisonType.Equals;
            r[1] = FileFilterComparisonType.NotEquals;
            r[2] = FileFilterComparisonType.GreaterThan;
            r[3] = FileFilterComparisonType.LessThan;

            return r;
        }
    }
    public override string Pattern
    {
        get
        {
            return m_date.ToBinary().ToString();
        }
    }
    public override string HumanReadablePattern
    {
        get
        {
            return m_date.ToString();
        }
    }

    ////////////////////////////////////////////////////////////////////////
    #region Constructors

    public ModificationTimeFilter(FileFilterComparisonType _comparison_type, DateTime _date)
        : base(true, FileFilterType.ModificationTime, _comparison_type)
	{
		m_date = _date;
    }

    public ModificationTimeFilter(bool _is_include, FileFilterComparisonType _comparison_type, string _pattern)
        : base(_is_include, FileFilterType.ModificationTime, _comparison_type)
	{
		m_date = DateTime.FromBinary(long.Parse(_pattern));
	}

    #endregion
        
    ////////////////////////////////////////////////////////////////////////
    #region Comparison

    public override bool IsMatch(string _file_path)
    {
        // Works like CreationTimeFilter but reads the file's last write time, so GreaterThan
        // matches files written after m_date.
        DateTime val = LongPathFileSystem.GetLastWriteTime(_file_path);

        switch(comparisonType)
        {
            case FileFilterComparisonType.GreaterThan:
                return val > m_date;

            case FileFilterComparisonType.LessThan:
                return val < m_date;

            case FileFilterComparisonType.Equals:
                return val == m_date;

            case FileFilterComparisonType.NotEquals:
                return val != m_date;

            default:
               Logger.Instance.LogWarning(StringTable.Get(42486) + (int)comparisonType);
                break;
        }

        // As in the other filters, an unsupported comparison type is logged and the file is
        // treated as matching.
        return true;
    }

	#endregion

} // class ModificationTimeFilter
