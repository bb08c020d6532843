using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using s3browser_win32;
using Xunit;

// The Buckets menu's dialogs, opened through the main window's own handlers, against an account whose endpoint refuses connections.
public class BucketMenuTests : IDisposable
{
    // The selected bucket is program-wide: each test gives back the one it found (other tests expect none).
    private readonly Credential selectedBucket = ApiContext.Config;
    public void Dispose() => typeof(ApiContext).GetField("credential", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, selectedBucket);

    private static object Field(object o, string name) => o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);

    private static void SelectAccountWithClosedEndpoint()
    {
        AccountManager.SelectedAccount = TestAccounts.SaveWithClosedEndpoint("bucket-menu-test");
        ApiContext.EndpointUrl = "bucket-one";
    }

    // Runs a menu handler of MainForm3; while its dialog is open, closes each error message box and, once the dialog's
    // status bar shows text starting with `until`, runs atUntil on it, closes the dialog and returns that text.
    private static string RunHandler(string handler, string until, Action<Form> onOpen = null, Action<Form> atUntil = null)
    {
        SelectAccountWithClosedEndpoint();
        string seen = null;
        // Mono's Form finalizer lays out the controls again and fails, so each closed form is disposed here.
        System.Collections.Generic.List<Form> closed = new System.Collections.Generic.List<Form>();
        DateTime deadline = DateTime.Now.AddSeconds(60);
        Timer timer = new Timer { Interval = 200 };
        timer.Tick += delegate {
            foreach (Form f in Application.OpenForms.Cast<Form>().Reverse().ToArray())
            {
                // A task's error report may come from the worker thread that ran the task: it is closed on its own thread.
                if (f.GetType().Name == "MessageBoxForm") { seen = seen ?? (until == null ? f.Text : null); closed.Add(f); f.BeginInvoke(new Action(f.Close)); return; }
                if (onOpen != null && !closed.Contains(f)) { closed.Add(f); onOpen(f); return; }
                string status = f.Controls.OfType<StatusStrip>().SelectMany(s => s.Items.Cast<ToolStripItem>()).Select(i => i.Text).FirstOrDefault(t => t != null && until != null && t.StartsWith(until));
                if (status != null) atUntil?.Invoke(f);
                if (status != null || DateTime.Now > deadline) { seen = status; closed.Add(f); f.Close(); return; }
            }
        };
        timer.Start();
        typeof(MainForm3).GetMethod(handler, BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { null, EventArgs.Empty });
        // Waits for a form shown without ShowDialog, or for the report of a task that ends after the handler returned.
        while ((seen == null && DateTime.Now < deadline) || Application.OpenForms.Count > 0) { Application.DoEvents(); System.Threading.Thread.Sleep(10); }
        timer.Stop();
        closed.ForEach(f => f.Dispose());
        return seen;
    }

    [Fact]
    public void TheBucketPickerGivesThePathOfTheNodeChosenOnOk()
    {
        // Buckets>4 and copy or move to another bucket open the picker this way and read SelectedPath after OK.
        SelectAccountWithClosedEndpoint();
        using (BrowserForm picker = new BrowserForm(null, true))
        {
            string chosen = null;
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += delegate {
                // The bucket listing ends in its error path: its report is closed, then a bucket and its folder are chosen and OK is pressed.
                Form report = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                if (report != null) { report.Close(); return; }
                if (!((ToolStripStatusLabel)Field(picker, "lblStatus")).Text.StartsWith(StringTable.Get(35983))) return;
                timer.Stop();
                TreeView tree = (TreeView)Field(picker, "treeView1");
                tree.SelectedNode = tree.Nodes.Add("bucket-two").Nodes.Add("folder");
                chosen = tree.SelectedNode.FullPath;
                typeof(BrowserForm).GetMethod("btnOk_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(picker, new object[] { null, EventArgs.Empty });
            };
            timer.Start();
            Assert.Equal(DialogResult.OK, picker.ShowDialog());
            Assert.Equal(chosen, picker.SelectedPath);
        }
    }

    // Buckets>1 (new bucket) and Buckets>7 (add an external bucket) refuse an invalid bucket name in their own label.
    [Theory]
    [InlineData(typeof(UrlInputDialog), "localPath", "browse", "errorLable")]
    [InlineData(typeof(UrlEntryDialog), "urlTextBox", "okButton", "errorLabel")]
    public void BucketNameDialogRefusesAnInvalidName(Type type, string box, string button, string label)
    {
        SelectAccountWithClosedEndpoint();
        Form dialog = (Form)Activator.CreateInstance(type);
        dialog.Show();
        ((TextBox)Field(dialog, box)).Text = "Bad_Name!";
        ((Button)Field(dialog, button)).PerformClick();
        Assert.True(((Label)Field(dialog, label)).Visible);
        Assert.True(dialog.Visible); // no request was started and the dialog stays open
        dialog.Dispose();
    }

    [Fact]
    public void NewBucketRequestEndsInItsErrorPathAndTheDialogStaysOpen()
    {
        // Buckets>1: the suggested name is valid, Upload queues the create request, which the closed endpoint refuses.
        Assert.NotNull(RunHandler("OnShowAbout", StringTable.Get(35983), f => ((Button)Field(f, "browse")).PerformClick()));
    }

    [Fact]
    public void DeleteBucketRequestEndsInItsErrorReport()
    {
        // Buckets>2: once the confirmation is accepted, the delete request is queued and the closed endpoint refuses it.
        Assert.NotNull(RunHandler("OnRunProfile", null, f => f.DialogResult = DialogResult.OK));
    }

    // Each item loads the selected bucket's settings with its own task; the task ends in its error path and the dialog shows it.
    [Theory]
    [InlineData("OnOptionsClicked")]   // SelectionDialog
    [InlineData("OnScheduleClicked")]  // CredentialsDialog, web hosting
    [InlineData("OnHistoryClicked")]   // ConnectionDialog
    [InlineData("OnSupportClicked")]   // BookmarkEditorForm
    [InlineData("ShowAboutDialog")]    // AuthenticationDialog
    [InlineData("OnBackupClicked")]    // PageEditorForm
    public void BucketDialogShowsItsFailedTaskInTheStatusBar(string handler)
    {
        Assert.NotNull(RunHandler(handler, StringTable.Get(35983)));
    }

    // Once the dialog's settings failed to load, its OK (the tag list) or its auto-select box (replication) acts on nothing.
    [Theory]
    [InlineData("ShowViewerDialog", "okButton")]     // ItemListDialog
    [InlineData("OnSupportClicked", "ckAutoSelect")] // BookmarkEditorForm
    public void ADialogWhoseSettingsFailedToLoadTakesAClickWithoutFailing(string handler, string control)
    {
        Exception error = null;
        MethodInfo click = typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic);
        Assert.NotNull(RunHandler(handler, StringTable.Get(35983), null, f => error = Record.Exception(() => click.Invoke(Field(f, control), new object[] { EventArgs.Empty }))));
        Assert.Null(error);
    }

    [Fact]
    public void OpeningABucketOfAnAmazonS3AccountWithTheDefaultOptionsEndsInTheListingsErrorPath()
    {
        StorageProvider account = StorageProvider.Create(StorageType.AmazonS3);
        account.AccessKey = "AKIDEXAMPLE";
        account.SecretKey = "secret-key";
        AccountManager.SelectedAccount = account;
        // The options as they come, but for the proxy setting: every request goes to a closed port on this machine.
        AppSettings.Instance.Sandboxed.BoolValue = true;
        AppSettings.Instance.ProxyHost.Value = "127.0.0.1";
        AppSettings.Instance.ServerPort.IntValue = TestAccounts.ClosedPort();
        try
        {
            // The listing of the opened bucket, queued as MainForm3.StartDownload does; it fetches the bucket's ACL and region first.
            XmlPageCrawler listing = new XmlPageCrawler("amazon-bucket", null, null, 0, 0, ApiContext.ApiSuffix);
            ConnectionManager.TransferHubStore.Instance.Enqueue(listing);
            DateTime deadline = DateTime.Now.AddSeconds(60);
            while (6 != listing.State && DateTime.Now < deadline) System.Threading.Thread.Sleep(20);
            Assert.Equal(6, listing.State);
        }
        finally
        {
            AppSettings.Instance.Sandboxed.BoolValue = false;
        }
    }
}
