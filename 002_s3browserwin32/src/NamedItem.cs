/// <summary>
/// Pairs a name with a title and keeps shared name lists: the names counted as known, a list of
/// reserved words, three default strings, and a map from category names to arrays of values. The
/// static constructor fills the lists once. CategoryMap builds the map on its first read and
/// returns that same dictionary afterwards.
/// </summary>
public class BucketItem {
    public string Name;
    public string Title;
    /// <summary>
    /// IsKnown searches this list with List.Contains, which compares case-sensitively and scans the
    /// entries in order.
    /// </summary>
    private static readonly System.Collections.Generic.List<string> KnownNames;
    public static readonly string DefaultPrefix;
    public static readonly string DefaultSuffix;
    public static readonly string DefaultSeparator;
    /// <summary>
    /// Holds both DefaultPrefix and DefaultSuffix and every key that CategoryMap adds, alongside
    /// its other entries.
    /// </summary>
    public static readonly System.Collections.Generic.List<string> ReservedWords;
    /// <summary>
    /// Public and writable. CategoryMap returns whatever non-null dictionary this holds, so a
    /// dictionary assigned here replaces the built-in categories.
    /// </summary>
    public static System.Collections.Generic.Dictionary<string, string[]> Categories;
    /// <summary>
    /// A null Name does not throw, because List.Contains accepts null items.
    /// </summary>
    public bool IsKnown {
        get {
            return KnownNames.Contains(Name);
        }
    }
    public BucketItem(string name, string title) {
        Name = name;
        Title = title;
    }
    /// <summary>
    /// Compares ordinally and case-sensitively, and two null Names count as equal. The other item
    /// itself must not be null.
    /// </summary>
    public bool NameEquals(BucketItem other) {
        return string.Equals(Name, other.Name);
    }
    public static System.Collections.Generic.Dictionary<string, string[]> CategoryMap {
        get {
            if (Categories != null) {
                return Categories;
            }
            // Dictionary.Add throws on a repeated key, so each category key string below must be
            // distinct.
            Categories = new System.Collections.Generic.Dictionary<string, string[]>();
            Categories.Add(StringTable.a(34814), new string[] {
                StringTable.a(34568),
                StringTable.a(39041),
                StringTable.a(34561),
                StringTable.a(34584),
                StringTable.a(34583),
                StringTable.a(34594),
                StringTable.a(34610),
                StringTable.a(34625),
                StringTable.a(34653),
                StringTable.a(34664)
            });
            Categories.Add(StringTable.a(34680), new string[] {
                StringTable.a(34444),
                StringTable.a(34457)
            });
            // This category shares the MimeTypeMap.AllTypes array itself, not a copy, so
            // changes made through either one show in both.
            Categories.Add(StringTable.a(34739), MimeTypeMap.AllTypes);
            Categories.Add(StringTable.a(34766), new string[] {
                StringTable.a(34770),
                StringTable.a(34793)
            });
            Categories.Add(StringTable.a(34488), new string[] {
                StringTable.a(34523)
            });
            return Categories;
        }
    }
    /// <summary>
    /// In the format string, argument 0 is Name and argument 1 is Title.
    /// </summary>
    public override string ToString() {
        return string.Format(StringTable.a(34524), Name, Title);
    }
    /// <summary>
    /// Runs once, before the class is first used. It fills KnownNames first, then the defaults,
    /// then ReservedWords.
    /// </summary>
    static BucketItem() {
        KnownNames = new System.Collections.Generic.List<string>(new string[] {
            StringTable.a(34304),
            StringTable.a(34333),
            StringTable.a(34350),
            StringTable.a(34365),
            StringTable.a(34370),
            StringTable.a(34383),
            StringTable.a(34539),
            StringTable.a(34533),
            StringTable.a(34542),
            StringTable.a(33860),
            StringTable.a(33898),
            StringTable.a(33892),
            StringTable.a(33839),
            StringTable.a(33843),
            StringTable.a(33869),
            StringTable.a(34181),
            StringTable.a(34192),
            StringTable.a(34217),
            StringTable.a(33937),
            StringTable.a(33957),
            StringTable.a(33983),
            StringTable.a(35714),
            StringTable.a(35742),
            StringTable.a(35735),
            StringTable.a(34169),
            StringTable.a(34174),
            StringTable.a(34166),
            StringTable.a(34552),
            StringTable.a(34544),
            StringTable.a(34317),
            StringTable.a(33975),
            StringTable.a(33995),
            StringTable.a(33998),
            StringTable.a(34395),
            StringTable.a(34384),
            StringTable.a(34407),
            StringTable.a(34115),
            StringTable.a(34130)
        });
        // These three are assigned before ReservedWords is built because that list includes
        // DefaultPrefix and DefaultSuffix. If the list were built earlier, it would hold null in
        // those places.
        DefaultPrefix = StringTable.a(34061);
        DefaultSuffix = StringTable.a(34073);
        DefaultSeparator = StringTable.a(34093);
        ReservedWords = new System.Collections.Generic.List<string>(new string[] {
            StringTable.a(35800),
            StringTable.a(35793),
            StringTable.a(34045),
            StringTable.a(33805),
            StringTable.a(33821),
            StringTable.a(35760),
            StringTable.a(35764),
            StringTable.a(35790),
            StringTable.a(34814),
            StringTable.a(34680),
            StringTable.a(33907),
            StringTable.a(34422),
            DefaultPrefix,
            StringTable.a(34739),
            StringTable.a(35756),
            StringTable.a(35749),
            StringTable.a(35773),
            DefaultSuffix,
            StringTable.a(33924),
            StringTable.a(34766),
            StringTable.a(39051),
            StringTable.a(34285),
            StringTable.a(34303),
            StringTable.a(34238),
            StringTable.a(34246),
            StringTable.a(34488),
            StringTable.a(34013)
        });
    }
}
