/*
 * Tools-menu windows and dialogs are driven through reflection on their private controls and
 * handlers, with the main window's static handlers used as entry points. Modal dialogs are served
 * by OnDialog, which arms a UI timer before the call that opens the dialog. The timer fires inside
 * that dialog's own message loop, runs the checks and closes the dialog. The tests then read what
 * was saved through each store's own Load, or through a new AppSettings instance made by its
 * non-public constructor. The last ones check that failed requests report their errors on the UI
 * thread and that the task wizard refuses an empty server.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

public class ToolsMenuTests
{
    private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

    private static T Field<T>(object owner, string name) => (T)owner.GetType().GetField(name, Any).GetValue(owner);

    /// <summary>
    /// A Type argument selects a static method and is invoked with a null target; any other object
    /// selects an instance method on it.
    /// </summary>
    private static object Call(object owner, string name, params object[] args) =>
        (owner as Type ?? owner.GetType()).GetMethod(name, Any).Invoke(owner is Type ? null : owner, args);

    /// <summary>Opens a tool through the main window's Tools-menu handler.</summary>
    private static T OpenTool<T>(string handler) where T : Form
    {
        Call(typeof(MainForm3), handler, null, EventArgs.Empty);
        // The handler shows the tool without blocking, so the form is already open when the call
        // returns; Last picks the newest one if an earlier test left one open.
        return Application.OpenForms.OfType<T>().Last();
    }

    /// <summary>Runs act on the modal dialog T once it is open, and closes it if act left it open.</summary>
    private static void OnDialog<T>(Action<T> act) where T : Form
    {
        // The timer must be started before the call that opens the dialog, because that call
        // blocks in the dialog's modal loop, where the timer then ticks.
        Timer timer = new Timer { Interval = 50 };
        timer.Tick += (s, e) =>
        {
            T dialog = Application.OpenForms.OfType<T>().FirstOrDefault();
            if (dialog == null) return;
            // The timer is disposed on the first tick that finds the dialog, so act runs only
            // once; the finally block closes a dialog left open by a failed assertion, which would
            // otherwise block the modal call forever.
            timer.Dispose();
            try { act(dialog); } finally { if (dialog.Visible) dialog.Close(); }
        };
        timer.Start();
    }

    [Fact]
    public void ConnectionListAddsAndRemovesEntriesAndSavesThemOnOk()
    {
        // The stored list starts empty, so the final assertion can compare it with exactly the
        // remaining entry.
        ItemStore.Save(new AuthEntry[0]);
        ItemListForm2 list = OpenTool<ItemListForm2>("RunFirstTool");
        bool refusedEmpty = false;
        foreach (string host in new[] { "bucket-a", "bucket-b" })
        {
            OnDialog<ConnectionDialog2>(d =>
            {
                // The OK button's state is read with the field empty, before the real value is
                // typed in.
                Field<TextBox>(d, "projectIdTextBox").Text = "";
                refusedEmpty = !Field<Button>(d, "okButton").Enabled;
                Field<TextBox>(d, "projectIdTextBox").Text = host;
                Field<TextBox>(d, "jsonKeyTextBox").Text = "key";
                Field<Button>(d, "okButton").PerformClick();
            });
            Call(list, "AddNew");
        }
        ListView rows = Field<ListView>(list, "itemsListView");
        // The first of the two added rows is removed, so only "bucket-b" should be saved.
        rows.Items[0].Selected = true;
        Call(list, "RemoveSelected");
        Field<Button>(list, "okButton").PerformClick();

        Assert.True(refusedEmpty, "OK was enabled without a bucket");
        Assert.Equal(new[] { "bucket-b" }, ItemStore.Load().Select(e => e.Host));
    }

    [Fact]
    public void ProjectListAddsAndEditsTasksAndSavesThem()
    {
        // The stored projects start empty, so exactly one project is expected after the add and
        // the edit.
        DriverCollector.Save(new ArchiveSettings[0]);
        ItemListForm list = OpenTool<ItemListForm>("RunThirdTool");
        bool refusedEmpty = false;
        OnDialog<ArchiveForm>(d =>
        {
            Field<TextBox>(d, "bucketTextBox").Text = "bucket";
            // At this point a bucket is filled in but compression is still off, so OK must be
            // disabled.
            refusedEmpty = !Field<Button>(d, "okButton").Enabled;
            Field<CheckBox>(d, "compressCheckBox").Checked = true;
            Field<Button>(d, "okButton").PerformClick();
        });
        Call(list, "AddProject");
        Field<ListView>(list, "projectListView").Items[0].Selected = true;
        OnDialog<ArchiveForm>(d =>
        {
            Field<TextBox>(d, "bucketTextBox").Text = "other";
            Field<Button>(d, "okButton").PerformClick();
        });
        // The edit replaces the selected project rather than adding a second one; the saved list
        // holds only "other".
        Call(list, "EditSelectedProject");
        Call(list, "OnSaveClick", null, EventArgs.Empty);

        Assert.True(refusedEmpty, "OK was enabled with neither compression nor encryption");
        Assert.Equal(new[] { "other" }, DriverCollector.Load().Select(r => r.Pattern));
    }

    [Fact]
    public void SettingsWrittenAfterTheProjectListSavedItsLayoutAreReadBack()
    {
        AppSettings.Instance.ProxyHost.Value = "proxy.example";
        // Opening and closing the project list writes its layout into the settings; the proxy host
        // set before it must survive that write.
        OpenTool<ItemListForm>("RunThirdTool").Close();
        AppSettings.Instance.WriteToDisk();
        // The non-public constructor gives a fresh instance, which reads its values from disk
        // rather than from the shared AppSettings.Instance.
        AppSettings next = (AppSettings)Activator.CreateInstance(typeof(AppSettings), true);
        Assert.Equal("proxy.example", next.ProxyHost.Value);
    }

    [Fact]
    public void OptionsSaveTheProxyWhichTheNextStartReadsAndRequestsUse()
    {
        AppSettings.Instance.Directory = Path.GetTempPath();
        SettingsForm2 options = new SettingsForm2();
        Field<CheckBox>(options, "connectionCheckBox").Checked = true;
        Field<TextBox>(options, "serverTextBox").Text = "proxy.example";
        Field<NumericUpDown>(options, "portUpDown").Value = 3128;
        try
        {
            // Apply both saves the options and changes the shared settings, so the next instance
            // and the proxy helper see the new host.
            Call(options, "OnApplyClick", null, EventArgs.Empty);
            AppSettings next = (AppSettings)Activator.CreateInstance(typeof(AppSettings), true);
            Assert.Equal("proxy.example", next.ProxyHost.Value);
            WebRequest request = WebRequest.Create("http://example.invalid/");
            ProxyHelper.ApplyProxy(request);
            // The proxy address is rebuilt from the saved host and port, so 3128 must appear in
            // the address.
            Assert.Equal(new Uri("http://proxy.example:3128/"), ((WebProxy)request.Proxy).Address);
        }
        finally
        {
            AppSettings.Instance.Sandboxed.BoolValue = false;
            AppSettings.Instance.WriteToDisk();
        }
    }

    [Fact]
    public void NewEntryDialogOfTheObjectBrowserRefusesAnEmptyName()
    {
        // As ObjectBrowserForm2.CreateEntry makes it; the dialog fills a default name.
        using (CredentialsDialog4 dialog = new CredentialsDialog4(false, null, null, new System.Drawing.Size(585, 335)))
        {
            // The dialog fills in a default name, so the action button starts enabled before the
            // name is cleared.
            Assert.True(Field<Button>(dialog, "actionButton").Enabled);
            Field<TextBox>(dialog, "nameTextBox").Text = "";
            Assert.False(Field<Button>(dialog, "actionButton").Enabled);
        }
    }

    [Fact]
    public void TheFirstRequestsErrorReportOfTheToolsMenuWindowOpensOnTheUiThreadOnceItIsShown()
    {
        // As Tools>6 (MainForm3.OpenProfile) makes it with no cached items; its first request fails at once.
        AccountManager.SelectedAccount = TestAccounts.SaveWithClosedEndpoint("tools-menu-test");
        Form OpenReport() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
        using (S3BrowserForm2 form = new S3BrowserForm2(null))
        {
            // The pause gives the first request time to fail before the window is shown.
            System.Threading.Thread.Sleep(2000);
            // Mono's driver freezes when a worker thread pumps a message box beside the UI thread.
            Form early = OpenReport();
            // A report already open at this point would belong to a worker thread; it is closed
            // through BeginInvoke on its own thread, so no box stays open after the assertion
            // fails.
            early?.BeginInvoke(new Action(early.Close));
            Assert.Null(early);
            bool shown = false;
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form report = OpenReport();
                if (report == null) return;
                // InvokeRequired is false only when the report's handle was made on the thread
                // that runs this timer, which is the UI thread.
                shown = !report.InvokeRequired;
                report.Close();
                timer.Dispose();
            };
            timer.Start();
            form.Show();
            DateTime deadline = DateTime.Now.AddSeconds(20);
            // Events are pumped by hand, because no message loop runs here to fire the timer.
            while (!shown && DateTime.Now < deadline) { Application.DoEvents(); System.Threading.Thread.Sleep(10); }
            Assert.True(shown, "no error report opened on the UI thread");
        }
    }

    [Fact]
    public void EnablingAnEntryWhoseDetailFailsToLoadQueuesNoSaveAndLeavesTheProgramRunning()
    {
        // Tools>6's enable command on one disabled entry: its detail is fetched first, and the closed endpoint refuses it on a worker thread.
        AccountManager.SelectedAccount = TestAccounts.SaveWithClosedEndpoint("tools-menu-toggle");
        using (S3BrowserForm2 form = new S3BrowserForm2(null))
        {
            // Workers is not public, so it is read through reflection to watch the tasks this
            // window queues.
            WorkerPool workers = (WorkerPool)form.GetType().GetProperty("Workers", Any).GetValue(form);
            System.Collections.Generic.List<AsyncOperation> queued = new System.Collections.Generic.List<AsyncOperation>();
            workers.ItemQueued += t => { lock (queued) queued.Add(t); };
            // A single disabled entry is enabled, which first queues a fetch of its detail.
            Call(form, "SetEntriesEnabled", new[] { new CacheItem2 { IsEnabled = false } }, true);
            // The error reports of the window's first request and of the refresh open as the events are pumped; a timer closes them.
            int reports = 0;
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form report = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                if (report != null) { report.Close(); reports++; }
            };
            timer.Start();
            DateTime deadline = DateTime.Now.AddSeconds(30);
            // The detail fetch fails, and the list's refresh that follows the batch ends in its error path too.
            bool Done() { lock (queued) return queued.Count >= 2 && workers.IsIdle && queued.All(t => t.State >= 6) && reports >= 2; }
            do { Application.DoEvents(); System.Threading.Thread.Sleep(20); } while (!Done() && DateTime.Now < deadline);
            timer.Dispose();
            Assert.True(Done());
            // Because the detail fetch failed, no ProfileUpdateCommand may have been queued.
            Assert.DoesNotContain(queued, t => t is ProfileUpdateCommand);
            form.Close(); // as the user closes it: the pool's retries stop
        }
    }

    /// <summary>
    /// The search goes depth first through nested controls and returns the first
    /// ServerSelectionForm it finds, or null if there is none.
    /// </summary>
    private static ServerSelectionForm FindPage(Control parent)
    {
        foreach (Control child in parent.Controls)
        {
            ServerSelectionForm page = child as ServerSelectionForm ?? FindPage(child);
            if (page != null) return page;
        }
        return null;
    }

    [Fact]
    public void TaskWizardRefusesToGoOnWithoutAServer()
    {
        bool refused = false;
        OnDialog<WizardForm>(w =>
        {
            // Next moves the wizard from its first page to the server page.
            Field<Button>(w, "nextButton").PerformClick();
            // The server page starts from the selected bucket: the test clears it.
            ServerSelectionForm page = FindPage(w);
            Field<ComboBox>(page, "bucketComboBox").Text = "";
            refused = !Field<Button>(w, "nextButton").Enabled;
            Field<Button>(w, "cancelButton").PerformClick();
        });
        // ShowSettings blocks in the wizard's modal loop, where the OnDialog timer runs the checks
        // and presses Cancel, so Cancel is the result.
        Assert.Equal(DialogResult.Cancel, S3BrowserForm2.ShowSettings());
        Assert.True(refused, "Next was enabled on the server page with no server chosen");
    }
}
