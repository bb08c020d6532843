/*
 * Opens help through Help.ShowHelp with no parent control. The target is built from string-table
 * patterns, using either a URL-encoded topic or the product name.
 */
using System;
using System.Web;
using System.Windows.Forms;

public static class HelpLauncher
{
    public static void ShowHelpTopic(string url)
    {
        Help.ShowHelp(null, url);
    }

    public static void ShowEncodedHelpTopic(string topic)
    {
        ShowHelpTopic(String.Format(StringTable.Get(33478), HttpUtility.UrlEncode(topic)));
    }

    public static void ShowDefaultHelp()
    {
        ShowHelpTopic(String.Format(StringTable.Get(34057), AppStrings.ProductName));
    }
}
