/*
 * The link generator window is opened for one or two files with a throwaway account selected. One
 * test checks that each chosen file gives one line of links. Another checks that options changed
 * in one session come back in the next.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using s3browser_win32;
using Xunit;

public class ToolWindowTests
{
    private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

    private static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, Private).GetValue(o);

    /// <summary>Runs the link generator (Buckets>18, Objects>14) for the given entries with its own account selected.</summary>
    private static void WithLinkGenerator(FileItem[] entries, Action<ApplyExtendedMode> act)
    {
        // The private field is set directly, and the previous account is put back in the finally
        // block, so other tests see their own selection again even when an assertion fails.
        FieldInfo selection = typeof(AccountManager).GetField("selectedAccount", BindingFlags.NonPublic | BindingFlags.Static);
        object previous = selection.GetValue(null);
        StorageProvider account = StorageProvider.Create(StorageType.S3Compatible);
        account.ApiEndpoint = "127.0.0.1:9";
        selection.SetValue(null, account);
        try
        {
            using (ApplyExtendedMode form = new ApplyExtendedMode("bucket", entries))
            {
                form.Show();
                Application.DoEvents();
                act(form);
                form.Close();
            }
        }
        finally
        {
            selection.SetValue(null, previous);
        }
    }

    [Fact]
    public void TheLinkGeneratorMakesOneLinkPerChosenFile()
    {
        // One of the names holds a space, and it still yields exactly one line.
        WithLinkGenerator(new[] { new FileItem("a.txt"), new FileItem("b c.txt") }, form =>
            Assert.Equal(2, Field<TextBox>(form, "linksTextBox").Lines.Length));
    }

    [Fact]
    public void TheLinkGeneratorKeepsItsOptionsForTheNextTime()
    {
        WithLinkGenerator(new[] { new FileItem("a.txt") }, form =>
        {
            Field<CheckBox>(form, "httpsCheckBox").Checked = false;
            Field<NumericUpDown>(form, "minutesUpDown").Value = 30;
        });
        Assert.False(AppSettings.Instance.LinkHttps.BoolValue);
        WithLinkGenerator(new[] { new FileItem("a.txt") }, form =>
        {
            Assert.False(Field<CheckBox>(form, "httpsCheckBox").Checked);
            Assert.Equal(30, (int)Field<NumericUpDown>(form, "minutesUpDown").Value);
            // The HTTPS option is turned back on before this window closes, so the stored setting
            // is left as it was before the test.
            Field<CheckBox>(form, "httpsCheckBox").Checked = true;
        });
    }
}
