/*
 * Rewrites the control's text after it handles message 770, and on demand. The first segment after
 * a marker is replaced everywhere by Replacement, then CleanText applies fixed substitutions and
 * re-indents lines by bracket nesting. SetCleanText runs only the cleaning step.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Security.Permissions;

public class SanitizingTextBox : TextBox
{

    /// <summary>
    /// Text put in place of the marked segment; left empty, the segment is deleted.
    /// </summary>
    public string Replacement = string.Empty;

    [
    SecurityPermission(
    SecurityAction.LinkDemand,
    Flags = SecurityPermissionFlag.UnmanagedCode)
    ]
    protected override void WndProc(ref Message m)
    {
        // Base handling runs first, so the new text is already in Text when it is rewritten.
        base.WndProc(ref m);

        if (770 == m.Msg)
        {
            Text = ReplaceMarkedSegment(Text, Replacement);
            Text = CleanText(Text);
        }
    }

    private static readonly string Marker = StringTable.a(60456);

    public void SetCleanText(string text)
    {
        Text = CleanText(text);
    }

    static string ReplaceMarkedSegment(string text, string replacement)
    {
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }

        int start = text.IndexOf(Marker);
        if (start < 0)
        {
            return text;
        }

        start += Marker.Length;
        int end = text.IndexOf('/', start);
        // Rejects an empty segment, since string.Replace throws on an empty search value.
        if (end <= start)
        {
            return text;
        }

        string segment = text.Substring(start, end - start);
        // Replaces every occurrence, not only the marked one: with marker M, "xMab/ ab" becomes
        // "xM/ " when Replacement is empty.
        return text.Replace(segment, replacement);
    }

    public static string CleanText(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return string.Empty;
        }

        string result = text;
        result = result.Replace(StringTable.a(60461), "");
        result = result.Replace(StringTable.a(60476), "");
        result = result.Replace(StringTable.a(60419), "");
        result = result.Replace(StringTable.a(37499), "");
        result = result.Replace(StringTable.a(60429), StringTable.a(60431));
        result = result.Replace(StringTable.a(60454), StringTable.a(60448));
        result = result.Replace(StringTable.a(37492), StringTable.a(60453));
        result = result.Replace(StringTable.a(60424), StringTable.a(60426));
        result = result.Replace(StringTable.a(60478), StringTable.a(60472));
        result = result.Replace(StringTable.a(60471), StringTable.a(60464));
        string[] lines = result.Split('\n');

        for (int index = 0; index < lines.Length; index++)
        {
            // An opening bracket prefixes all later lines. A closing bracket trims two characters
            // from this and every later line longer than two, so a line with both adds and then
            // removes a level.
            if (lines[index].IndexOfAny(new char[] { '{', '[' }) != -1)
            {
                for (int next = index + 1; next < lines.Length; next++)
                {
                    lines[next] = lines[next].Insert(0, StringTable.a(60463));
                }
            }

            if (lines[index].IndexOfAny(new char[] { '}', ']' }) != -1)
            {
                for (int next = index; next < lines.Length; next++)
                {
                    if (lines[next].Length > 2)
                    {
                        lines[next] = lines[next].Remove(0, 2);
                    }
                }
            }
        }

        StringBuilder builder = new StringBuilder();
        foreach (string line in lines)
        {
            // AppendLine ends every line with Environment.NewLine, including the last.
            builder.AppendLine(line);
        }

        return builder.ToString();
    }
}
