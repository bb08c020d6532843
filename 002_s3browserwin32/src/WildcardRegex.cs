/// <summary>
/// A Regex whose pattern is derived from the given text. ToPattern escapes every regex
/// metacharacter, swaps two fixed substrings of the escaped text for other strings, and wraps the
/// result in fixed leading and trailing strings.
/// </summary>
public class WildcardRegex : System.Text.RegularExpressions.Regex {
    public WildcardRegex(string pattern) : base(WildcardRegex.ToPattern(pattern)) {
    }
    public WildcardRegex(string pattern, System.Text.RegularExpressions.RegexOptions options) : base(WildcardRegex.ToPattern(pattern), options) {
    }
    public static string ToPattern(string pattern) {
        return StringTable.a(35548) + System.Text.RegularExpressions.Regex.Escape(pattern).Replace(StringTable.a(35538), StringTable.a(35543)).Replace(StringTable.a(35540), StringTable.a(35620)) + StringTable.a(35561);
    }
}
