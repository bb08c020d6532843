/// <summary>
/// Describes a file by its name, size, attributes, creation time or last-write time, and tests each
/// file path against a stored pattern through the derived filters' IsMatch. Each subclass keeps its
/// own pattern value and reports it in two forms: Pattern, a string that can be parsed back, and
/// HumanReadablePattern, which is only for display. ToXml writes the inclusive flag, the filter
/// kind, the comparison kind and Pattern. FromXml reads those values back and picks the subclass by
/// kind, passing the pattern string to that subclass's string-parsing constructor. Every instance
/// gets an Id from a shared counter when it is created.
/// </summary>
public abstract class FileFilter
{
    /// <summary>
    /// Shared by all subclasses and increased atomically in the constructor, so instances created
    /// in sequence get ids 1, 2, 3 and so on.
    /// </summary>
    private static int instanceCounter = 0;
    private int id = 0;

    /// <summary>
    /// Set only by the base constructor. It decides which subclass FromXml rebuilds, so a subclass
    /// must pass its own kind.
    /// </summary>
    protected s3browser_win32.FileFilterType Kind;

    /// <summary>
    /// Each getter builds a new array. Name and attribute filters list two comparisons, and the
    /// time filters list four.
    /// </summary>
    public abstract s3browser_win32.FileFilterComparisonType[] SupportedComparisonTypes { get; }

    public abstract string Pattern { get; }
    public abstract string HumanReadablePattern { get; }

    /// <summary>
    /// Gets a path, not file contents. Each subclass tests the name itself or asks FileSystemPaths
    /// for the attributes or a timestamp.
    /// </summary>
    public abstract bool IsMatch(string _file_path);

    public int Id
    {
        get { return id; }
    }

    /// <summary>
    /// Overwrites the counter-assigned id. Uniqueness afterwards depends on the caller.
    /// </summary>
    public void SetId(int newId)
    {
        id = newId;
    }

    public s3browser_win32.FileFilterType FilterType
    {
        get { return Kind; }
    }

    public string FilterTypeName
    {
        get
        {
            return GetFilterTypeName(Kind);
        }
    }

    /// <summary>
    /// Maps each of the five kinds to a display string. Any other value is logged as an error and
    /// gets a fallback string instead of an exception.
    /// </summary>
    public static string GetFilterTypeName(s3browser_win32.FileFilterType filterType)
    {
        switch (filterType)
        {
            case s3browser_win32.FileFilterType.Name:
                return StringTable.a(43492);
            case s3browser_win32.FileFilterType.Size:
                return StringTable.a(43506);
            case s3browser_win32.FileFilterType.Attributes:
                return StringTable.a(43272);
            case s3browser_win32.FileFilterType.CreationTime:
                return StringTable.a(43288);
            case s3browser_win32.FileFilterType.ModificationTime:
                return StringTable.a(43309);
        }

        Logger.Instance.Error(StringTable.a(43318));
        return StringTable.a(43386);
    }

    public s3browser_win32.FileFilterComparisonType ComparisonType
    {
        get { return ComparisonKind; }
    }

    public string ComparisonTypeName
    {
        get
        {
            return GetComparisonTypeName(ComparisonKind);
        }
    }

    /// <summary>
    /// Works like GetFilterTypeName for the four comparison kinds and uses the same error message
    /// and fallback string.
    /// </summary>
    public static string GetComparisonTypeName(s3browser_win32.FileFilterComparisonType comparisonType)
    {
        switch (comparisonType)
        {
            case s3browser_win32.FileFilterComparisonType.Equals:
                return StringTable.a(43378);
            case s3browser_win32.FileFilterComparisonType.GreaterThan:
                return StringTable.a(43147);
            case s3browser_win32.FileFilterComparisonType.LessThan:
                return StringTable.a(43142);
            case s3browser_win32.FileFilterComparisonType.NotEquals:
                return StringTable.a(43164);
        }

        Logger.Instance.Error(StringTable.a(43318));
        return StringTable.a(43386);
    }

    /// <summary>
    /// Defaults to Equals. The only constructor overwrites it with its comparisonKind argument.
    /// </summary>
    protected s3browser_win32.FileFilterComparisonType ComparisonKind = s3browser_win32.FileFilterComparisonType.Equals;

    /// <summary>
    /// Stored and serialized here. IsMatch does not read it, so how an inclusive or exclusive
    /// result is applied is left to the caller.
    /// </summary>
    public bool IsInclusive = true;

    public FileFilter(bool isInclusive, s3browser_win32.FileFilterType kind, s3browser_win32.FileFilterComparisonType comparisonKind)
    {
        IsInclusive = isInclusive;
        // Interlocked makes the read and the increment one atomic step, so filters built on
        // different threads still get distinct ids.
        id = System.Threading.Interlocked.Increment(ref instanceCounter);
        ComparisonKind = comparisonKind;
        Kind = kind;
    }

    /// <summary>
    /// Enums are written as their integer values so FromXml can int.Parse them. The pattern is
    /// XML-escaped because name patterns are free text.
    /// </summary>
    public string ToXml()
    {
        return string.Format(StringTable.a(43177), IsInclusive, (int)Kind, (int)ComparisonKind, System.Security.SecurityElement.Escape(Pattern));
    }

    /// <summary>
    /// Throws if an expected attribute is absent or its text does not parse as a bool or an int. An
    /// unknown kind is logged and returns null rather than throwing.
    /// </summary>
    public static FileFilter FromXml(System.Xml.XmlNode node)
    {
        var isInclusive = bool.Parse(node.Attributes[StringTable.a(36468)].InnerText);
        s3browser_win32.FileFilterType kind;
        s3browser_win32.FileFilterComparisonType comparison;
        string pattern;

        // Casting the parsed int to the enum does not check the range, so an unknown number
        // reaches the switch below and goes to the default branch.
        kind = (s3browser_win32.FileFilterType)int.Parse(node.Attributes[StringTable.a(43201)].InnerText);
        comparison = (s3browser_win32.FileFilterComparisonType)int.Parse(node.Attributes[StringTable.a(36236)].InnerText);
        pattern = node.Attributes[StringTable.a(43203)].InnerText;

        // Each case calls the constructor that takes a string pattern, so that constructor must
        // accept exactly what the subclass's Pattern getter produced.
        switch (kind)
        {
            case s3browser_win32.FileFilterType.Name:
                return new NameFilter(isInclusive, comparison, pattern);
            case s3browser_win32.FileFilterType.Size:
                return new SizeFileFilter(isInclusive, comparison, pattern);
            case s3browser_win32.FileFilterType.Attributes:
                return new AttributesFilter(isInclusive, comparison, pattern);
            case s3browser_win32.FileFilterType.CreationTime:
                return new CreationTimeFilter(isInclusive, comparison, pattern);
            case s3browser_win32.FileFilterType.ModificationTime:
                return new ModificationTimeFilter(isInclusive, comparison, pattern);
            default:
                Logger.Instance.Error(StringTable.a(43207) + (int)(kind));
                break;
        }

        return null;
    }
}

/// <summary>
/// Matches paths against a wildcard pattern. Case is ignored because both the pattern and the
/// tested path are lowercased.
/// </summary>
public class NameFilter : FileFilter
{
    public override s3browser_win32.FileFilterComparisonType[] SupportedComparisonTypes
    {
        get
        {
            return new s3browser_win32.FileFilterComparisonType[] { s3browser_win32.FileFilterComparisonType.Equals, s3browser_win32.FileFilterComparisonType.NotEquals };
        }
    }

    /// <summary>
    /// These initializers run first but are always replaced in the constructor body, so the initial
    /// StringTable value is only seen before construction finishes.
    /// </summary>
    private string pattern = StringTable.a(36361);
    private WildcardRegex matcher = new WildcardRegex(StringTable.a(36361));

    public override string Pattern
    {
        get { return pattern; }
    }

    public override string HumanReadablePattern
    {
        get { return Pattern; }
    }

    public NameFilter(s3browser_win32.FileFilterComparisonType comparisonKind, string namePattern) : base(true, s3browser_win32.FileFilterType.Name, comparisonKind)
    {
        // The pattern is stored lowercased, so Pattern and the serialized form return the
        // lowercased text, not the text as typed.
        this.pattern = namePattern.ToLower();
        this.matcher = new WildcardRegex(this.pattern);
    }

    public NameFilter(bool isInclusive, s3browser_win32.FileFilterComparisonType comparisonKind, string namePattern) : base(isInclusive, s3browser_win32.FileFilterType.Name, comparisonKind)
    {
        this.pattern = namePattern.ToLower();
        this.matcher = new WildcardRegex(this.pattern);
    }

    /// <summary>
    /// Equals returns the matcher result and NotEquals returns its negation. Any other comparison
    /// is logged, and the method falls through to return true, so the filter matches everything.
    /// </summary>
    public override bool IsMatch(string _file_path)
    {
        if (s3browser_win32.FileFilterComparisonType.Equals == ComparisonKind)
        {
            return this.matcher.IsMatch(_file_path.ToLower());
        }
        else if (s3browser_win32.FileFilterComparisonType.NotEquals == ComparisonKind)
        {
            return !this.matcher.IsMatch(_file_path.ToLower());
        }
        else
        {
            Logger.Instance.Error(StringTable.a(43253) + ((int)ComparisonKind));
        }

        return true;
    }
}

/// <summary>
/// Requires a file to have every chosen attribute bit. Bits the filter does not select are ignored
/// in the file.
/// </summary>
public class AttributesFilter : FileFilter
{
    public override s3browser_win32.FileFilterComparisonType[] SupportedComparisonTypes
    {
        get
        {
            return new s3browser_win32.FileFilterComparisonType[] { s3browser_win32.FileFilterComparisonType.Equals, s3browser_win32.FileFilterComparisonType.NotEquals };
        }
    }

    /// <summary>
    /// Stays Normal only until a constructor runs. Both constructors assign it.
    /// </summary>
    private System.IO.FileAttributes attributes = System.IO.FileAttributes.Normal;

    public override string Pattern
    {
        // Written as an unsigned decimal, so a value of 0x21 is stored as "33". The string
        // constructor reads it back with uint.Parse.
        get { return ((uint)attributes).ToString(); }
    }

    /// <summary>
    /// Tests the same eight bits as MatchesAttributes, in the same order, and appends one display
    /// string for each bit that is set.
    /// </summary>
    public override string HumanReadablePattern
    {
        get
        {
            var builder = new System.Text.StringBuilder();

            if ((0x80 & (int)attributes) > 0)
                builder.Append(StringTable.a(43115));
            if ((0x10 & (int)attributes) > 0)
                builder.Append(StringTable.a(43116));
            if ((0x1 & (int)attributes) > 0)
                builder.Append(StringTable.a(43131));
            if ((0x2 & (int)attributes) > 0)
                builder.Append(StringTable.a(43120));
            if ((0x4 & (int)attributes) > 0)
                builder.Append(StringTable.a(44943));
            if ((0x20 & (int)attributes) > 0)
                builder.Append(StringTable.a(44934));
            if ((0x800 & (int)attributes) > 0)
                builder.Append(StringTable.a(44956));
            if ((0x4000 & (int)attributes) > 0)
                builder.Append(StringTable.a(44975));

            // Trims whitespace and then commas from both ends of the joined text. If no bit is
            // set, the result is an empty string.
            return builder.ToString().Trim().Trim(',');
        }
    }

    public AttributesFilter(s3browser_win32.FileFilterComparisonType comparisonKind, System.IO.FileAttributes fileAttributes)
        : base(true, s3browser_win32.FileFilterType.Attributes, comparisonKind)
    {
        attributes = fileAttributes;
    }

    public AttributesFilter(bool isInclusive, s3browser_win32.FileFilterComparisonType comparisonKind, string pattern)
        : base(isInclusive, s3browser_win32.FileFilterType.Attributes, comparisonKind)
    {
        // Throws on a pattern that is not an unsigned integer. No check is made that the bits are
        // among the eight tested ones.
        attributes = (System.IO.FileAttributes)uint.Parse(pattern);
    }

    public override bool IsMatch(string _file_path)
    {
        if (s3browser_win32.FileFilterComparisonType.Equals == ComparisonKind)
        {
            return MatchesAttributes(_file_path);
        }
        else if (s3browser_win32.FileFilterComparisonType.NotEquals == ComparisonKind)
        {
            return !MatchesAttributes(_file_path);
        }
        else
        {
            Logger.Instance.Error(StringTable.a(44987) + ((int)ComparisonKind));
        }

        // Reached only for a comparison kind other than Equals or NotEquals. Like NameFilter, it
        // logs the kind and counts the file as a match.
        return true;
    }

    /// <summary>
    /// Starts from true and ANDs in one test per selected bit. A filter with 0x3 needs both 0x1 and
    /// 0x2 on the file, so a file that has only 0x1 fails. A filter with none of the eight bits
    /// matches every file.
    /// </summary>
    private bool MatchesAttributes(string filePath)
    {
        var result = true;
        var fileAttributes = FileSystemPaths.GetFileAttributes(filePath);

        // Each block is skipped when the bit is not selected, so attributes the file has beyond
        // the filter's set never make a match fail.
        if ((0x80 & (int)attributes) > 0)
            result &= (0x80 & (int)fileAttributes) > 0;
        if ((0x10 & (int)attributes) > 0)
            result &= (0x10 & (int)fileAttributes) > 0;
        if ((0x1 & (int)attributes) > 0)
            result &= (0x1 & (int)fileAttributes) > 0;
        if ((0x2 & (int)attributes) > 0)
            result &= (0x2 & (int)fileAttributes) > 0;
        if ((0x4 & (int)attributes) > 0)
            result &= (0x4 & (int)fileAttributes) > 0;
        if ((0x20 & (int)attributes) > 0)
            result &= (0x20 & (int)fileAttributes) > 0;
        if ((0x800 & (int)attributes) > 0)
            result &= (0x800 & (int)fileAttributes) > 0;
        if ((0x4000 & (int)attributes) > 0)
            result &= (0x4000 & (int)fileAttributes) > 0;

        return result;
    }
}

/// <summary>
/// Compares a file's creation time with a fixed DateTime. It supports all four comparison kinds.
/// </summary>
public class CreationTimeFilter : FileFilter
{
    public override s3browser_win32.FileFilterComparisonType[] SupportedComparisonTypes
    {
        get
        {
            return new s3browser_win32.FileFilterComparisonType[] { s3browser_win32.FileFilterComparisonType.Equals, s3browser_win32.FileFilterComparisonType.NotEquals, s3browser_win32.FileFilterComparisonType.GreaterThan, s3browser_win32.FileFilterComparisonType.LessThan };
        }
    }

    private System.DateTime time = System.DateTime.MinValue;

    public override string Pattern
    {
        // ToBinary keeps the DateTime kind along with the ticks, and FromBinary in the string
        // constructor restores both, so a round trip through XML keeps the value.
        get { return time.ToBinary().ToString(); }
    }

    public override string HumanReadablePattern
    {
        get { return time.ToString(); }
    }

    public CreationTimeFilter(s3browser_win32.FileFilterComparisonType comparisonKind, System.DateTime filterTime) : base(true, s3browser_win32.FileFilterType.CreationTime, comparisonKind)
    {
        this.time = filterTime;
    }

    public CreationTimeFilter(bool isInclusive, s3browser_win32.FileFilterComparisonType comparisonKind, string pattern) : base(isInclusive, s3browser_win32.FileFilterType.CreationTime, comparisonKind)
    {
        // long.Parse throws on non-numeric text before FromBinary is reached.
        this.time = System.DateTime.FromBinary(long.Parse(pattern));
    }

    /// <summary>
    /// The creation time is read before the comparison is chosen, so the lookup happens even for an
    /// unsupported comparison kind.
    /// </summary>
    public override bool IsMatch(string _file_path)
    {
        var fileTime = FileSystemPaths.GetCreationTime(_file_path);

        if (s3browser_win32.FileFilterComparisonType.GreaterThan == ComparisonKind)
        {
            return fileTime > this.time;
        }
        else if (s3browser_win32.FileFilterComparisonType.LessThan == ComparisonKind)
        {
            return fileTime < this.time;
        }
        else if (s3browser_win32.FileFilterComparisonType.Equals == ComparisonKind)
        {
            // DateTime equality compares ticks exactly. A file created a fraction of a second away
            // from the stored time does not match, so Equals is mostly useful for exact
            // timestamps.
            return fileTime == this.time;
        }
        else if (s3browser_win32.FileFilterComparisonType.NotEquals == ComparisonKind)
        {
            return fileTime != this.time;
        }
        else
        {
            Logger.Instance.Error(StringTable.a(45036) + ((int)ComparisonKind));
        }

        // An unknown comparison kind is logged, and the file is treated as matching.
        return true;
    }
}

/// <summary>
/// Works the same way as CreationTimeFilter, with the same ToBinary pattern and four comparisons,
/// but it tests the file's last-write time.
/// </summary>
public class ModificationTimeFilter : FileFilter
{
    public override s3browser_win32.FileFilterComparisonType[] SupportedComparisonTypes
    {
        get
        {
            return new s3browser_win32.FileFilterComparisonType[] { s3browser_win32.FileFilterComparisonType.Equals, s3browser_win32.FileFilterComparisonType.NotEquals, s3browser_win32.FileFilterComparisonType.GreaterThan, s3browser_win32.FileFilterComparisonType.LessThan };
        }
    }

    private System.DateTime time = System.DateTime.MinValue;

    public override string Pattern
    {
        get { return time.ToBinary().ToString(); }
    }

    public override string HumanReadablePattern
    {
        get { return time.ToString(); }
    }

    public ModificationTimeFilter(s3browser_win32.FileFilterComparisonType comparisonKind, System.DateTime filterTime)
        : base(true, s3browser_win32.FileFilterType.ModificationTime, comparisonKind)
    {
        this.time = filterTime;
    }

    public ModificationTimeFilter(bool isInclusive, s3browser_win32.FileFilterComparisonType comparisonKind, string pattern)
        : base(isInclusive, s3browser_win32.FileFilterType.ModificationTime, comparisonKind)
    {
        this.time = System.DateTime.FromBinary(long.Parse(pattern));
    }

    public override bool IsMatch(string _file_path)
    {
        // This is the only behavioural difference from CreationTimeFilter: the value comes from
        // GetLastWriteTime, not GetCreationTime.
        var fileTime = FileSystemPaths.GetLastWriteTime(_file_path);

        if (s3browser_win32.FileFilterComparisonType.GreaterThan == ComparisonKind)
        {
            return fileTime > this.time;
        }
        else if (s3browser_win32.FileFilterComparisonType.LessThan == ComparisonKind)
        {
            return fileTime < this.time;
        }
        else if (s3browser_win32.FileFilterComparisonType.Equals == ComparisonKind)
        {
            return fileTime == this.time;
        }
        else if (s3browser_win32.FileFilterComparisonType.NotEquals == ComparisonKind)
        {
            return fileTime != this.time;
        }
        else
        {
            Logger.Instance.Error(StringTable.a(44843) + ((int)ComparisonKind));
        }

        return true;
    }
}
