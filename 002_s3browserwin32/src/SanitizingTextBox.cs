/*
 * Cleans up the text of a Windows Forms text box: after a paste it finds the slash-terminated
 * segment that follows a fixed prefix and replaces it, then runs the same line cleanup that
 * SetSanitizedText uses. CleanLines applies a fixed series of replacements, shifts line starts by
 * tracking bracket lines, and rebuilds the text.
 */
using System;
using System.Text;
using System.Windows.Forms;

#pragma warning disable 1591

public class SanitizingTextBox : TextBox
{
	/// <summary>
	/// Substitutes for the found segment on paste; the constructor sets it empty, so by default the
	/// segment is deleted.
	/// </summary>
	public string ReplacementText; 

	public SanitizingTextBox()
	{
		ReplacementText = string.Empty;
	}

	[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
	protected override void WndProc(ref Message m)
    {
        // The base handler runs first, so the pasted text is already in Text when the cleanup
        // reads it.
        base.WndProc(ref m);
        // 0x302 is the Win32 WM_PASTE message.
        if (m.Msg == 0x302)
        {
            Text = ReplaceWordInText(Text, ReplacementText);
            Text = CleanLines(Text);
        }
    }

    public void SetSanitizedText(string a)
    {
        Text = CleanLines(a);
    }

    private static string ReplaceWordInText(string text, string word)
    {
        if (string.IsNullOrEmpty(text))
            return text;

        int start = text.IndexOf (tagPrefix);

        if (start < 0)
            return text;

        start += tagPrefix.Length;

        int end = text.IndexOf('/', start);

        if (end < 0)
            return text;

        string tag = text.Substring(start, end - start);

        // string.Replace throws on an empty search string, which is why an empty segment returns
        // the text unchanged.
        if (string.IsNullOrEmpty(tag))
            return text;

        // Every occurrence in the text is replaced, not only the one after the prefix: with tag
        // "ab" and word "Z", each "ab" anywhere becomes "Z".
        return text.Replace(tag, word);
    }

    public static string CleanLines(string text) 
    {
        // Null becomes empty, and any other input comes back with a line break after every line.
        if (string.IsNullOrEmpty(text))
            return string.Empty;

        text = text.Replace(StringTable.a(59245), "");
        text = text.Replace(StringTable.a(59224), "");
        text = text.Replace(StringTable.a(59262), "");
        text = text.Replace(StringTable.a(39072), "");
        text = text.Replace(StringTable.a(59242), StringTable.a(59240));
        text = text.Replace(StringTable.a(59235), StringTable.a(59233));
        text = text.Replace(StringTable.a(39061), StringTable.a(59257));
        text = text.Replace(StringTable.a(59223), StringTable.a(59221));
        text = text.Replace(StringTable.a(59238), StringTable.a(59236));
        text = text.Replace(StringTable.a(59230), StringTable.a(59219));
     
        const int NotFound = -1;

        string[] lines = text.Split('\n');

        int i = 0, nIndent;

        for (; i < lines.Length; i++) 
        {
            
            // A line containing '{' or '[' adds the prefix to every later line, so nested openings
            // add up.
            if (NotFound != lines[i].IndexOfAny(new[] {'{', '['})) 
            {
                // opening brace/bracket found: indent all subsequent lines
                for (nIndent = i + 1; nIndent < lines.Length; nIndent++) 
                {
                    lines[nIndent] = lines[nIndent].Insert(0, StringTable.a(59260));
                }
            }
            
            // A closing line strips two characters from itself and every later line, but only from
            // lines longer than two characters.
            if (NotFound != lines[i].IndexOfAny(new[] {'}', ']'})) 
            {
                // end line found, let's clear indentation!
                
                for (nIndent = i; nIndent < lines.Length; nIndent++) 
                {
                    if (lines[nIndent].Length > 2) 
                    {
                        lines[nIndent] = lines[nIndent].Remove(0, 2);
                    }
                }
            }
        }
    	
    	var preparedLines = new StringBuilder();
        foreach (var s in lines)
            preparedLines.AppendLine(s);
    
        return preparedLines.ToString();
    }

    private static readonly string tagPrefix = StringTable.a(59249);
}
