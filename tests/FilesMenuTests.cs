using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using s3browser_win32;
using Xunit;

// The file side of the main window, against an account whose endpoint refuses connections.
public class FilesMenuTests
{
    private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;
    private static object Field(object o, string name) => o.GetType().GetField(name, Any).GetValue(o);
    private static object Call(object o, string name, params object[] args) => (o as Type ?? o.GetType()).GetMethod(name, Any).Invoke(o is Type ? null : o, args);

    private static void SelectBucket(string bucket)
    {
        AccountManager.SelectedAccount = TestAccounts.SaveWithClosedEndpoint("files-menu-test");
        ApiContext.EndpointUrl = bucket;
    }

    // The transfer list's tasks of one bucket.
    private static AsyncOperation[] Tasks(string bucket)
    {
        IDictionary tasks = (IDictionary)typeof(Flusher).GetField("tasks", Any).GetValue(null);
        lock (tasks) return tasks.Values.Cast<AsyncOperation>().Where(t => t.BucketName == bucket).ToArray();
    }

    private static void WaitFor(Func<bool> done)
    {
        DateTime deadline = DateTime.Now.AddSeconds(30);
        while (!done() && DateTime.Now < deadline) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
        Assert.True(done());
    }

    [Fact]
    public void UploadAndDownloadTasksFailInTheTransferListWhereRetryResumeAndClearActOnThem()
    {
        SelectBucket("files-menu-transfers");
        TransferListTab transfers = new TransferListTab(); // the main window's transfer tab; it shows the tasks of the hubs
        string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(dir);
        string[] files = { Path.Combine(dir, "one.txt"), Path.Combine(dir, "two.txt") };
        foreach (string file in files) File.WriteAllText(file, "x");
        // Two local files dropped on the file list are uploaded to the open bucket.
        Call(new FileListView(), "OnDragDrop", new DragEventArgs(new DataObject(DataFormats.FileDrop, files), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
        // Objects>1 downloads the selected files into the chosen folder (the body of its handler after the folder dialog).
        AppController.QueueDeleteItems(ApiContext.Config, new[] { new FileItem("remote.txt") }, dir);
        WaitFor(() => Tasks("files-menu-transfers").Length == 3 && Tasks("files-menu-transfers").All(t => 6 == t.State));
        // Start All retries them: each runs again and fails again.
        int ranAgain = 0;
        foreach (AsyncOperation task in Tasks("files-menu-transfers")) task.Completed += t => { if (6 == t.State) System.Threading.Interlocked.Increment(ref ranAgain); };
        Call(typeof(TransferListTab), "OnStartButton", null, EventArgs.Empty);
        WaitFor(() => ranAgain == 3);
        // Pause All pauses them; with only paused rows selected, the list's start item, enabled as its menu opens, resumes them.
        Call(typeof(TransferListTab), "OnStopButton", null, EventArgs.Empty);
        Flusher.SetFilter(4); // the tab's fifth filter button, which lists paused rows
        ListView rows = (ListView)typeof(Flusher).GetField("listView", Any).GetValue(null);
        IntPtr onScreen = rows.Handle; // Mono's ListView keeps a selection only once its handle exists, as it does on screen
        foreach (ListViewItem row in rows.Items) row.Selected = true;
        Call(typeof(Flusher), "OnContextMenuOpened", null, EventArgs.Empty);
        ((ToolStripMenuItem)typeof(Flusher).GetField("startStopMenuItem", Any).GetValue(null)).PerformClick();
        Assert.DoesNotContain(Tasks("files-menu-transfers"), t => 3 == t.State);
        // Clear All cancels them and the next update of the list drops them.
        Call(typeof(TransferListTab), "OnClearButton", null, EventArgs.Empty);
        Assert.Empty(Tasks("files-menu-transfers"));
        Directory.Delete(dir, true);
    }

    [Fact]
    public void NewFolderDialogRefusesAnEmptyNameAndShowsItsFailedRequest()
    {
        // Objects>10 (ToggleSecond): the new-folder dialog of the open bucket.
        SelectBucket("files-menu-folder");
        string status = null;
        bool refused = false;
        Form dialog = null;
        DateTime deadline = DateTime.Now.AddSeconds(60);
        Timer timer = new Timer { Interval = 200 };
        timer.Tick += delegate {
            // The error report's message box is closed; the dialog's status bar then shows the error.
            Form report = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
            if (report != null) { report.Close(); return; }
            dialog = dialog ?? Application.OpenForms.OfType<ShareDialog>().FirstOrDefault();
            if (dialog == null) return;
            Button ok = (Button)Field(dialog, "okButton");
            if (status == null)
            {
                TextBox name = (TextBox)Field(dialog, "inputTextBox");
                name.Text = "";
                refused = !ok.Enabled;
                name.Text = "folder";
                ok.PerformClick();
            }
            status = ((ToolStripStatusLabel)Field(dialog, "statusLabel")).Text ?? "";
            if (status.StartsWith(StringTable.Get(35983)) || DateTime.Now > deadline) { timer.Stop(); dialog.Close(); }
        };
        timer.Start();
        Call(typeof(MainForm3), "ToggleSecond", null, EventArgs.Empty);
        timer.Stop();
        dialog.Dispose();
        Assert.True(refused);
        Assert.StartsWith(StringTable.Get(35983), status);
    }

    [Fact]
    public void FileListKeepsFoldersUnderAFilterAndSortsBySizeWithFoldersFirst()
    {
        ApiContext.EndpointUrl = "files-menu-list";
        string folder = "dir" + ApiContext.ApiSuffix;
        FileListView list = new FileListView();
        list.CreateControl(); // Mono's ListView sorts only once its handle exists
        ItemRecord page = new ItemRecord { Path = "", Children = new[] { new FileItem("big.txt") { Size = 30 }, new FileItem(folder), new FileItem("small.txt") { Size = 10 } } };
        list.PopulateItems(new XmlPageCrawler("files-menu-list", null, null, 0, 0, null), page);
        // The navigation strip's pattern (MainForm3.SetStatusText) never hides a folder; an empty pattern shows every row.
        list.ApplyFilter("*.txt");
        Assert.Contains(folder, list.Items.Cast<ListViewItem>().Select(i => i.Text));
        list.ApplyFilter(null);
        // A click on the size column sorts by size, folders first.
        Call(list, "OnColumnClick", new ColumnClickEventArgs(1));
        Assert.Equal(new[] { folder, "small.txt", "big.txt" }, list.Items.Cast<ListViewItem>().Select(i => i.Text));
    }

    [Fact]
    public void ADoubleClickBelowTheFileListsRowsOpensNothing()
    {
        FileListView list = new FileListView();
        list.CreateControl();
        string opened = null;
        list.ItemsChanged += path => opened = path;
        Call(list, "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, 5, 200, 0));
        Assert.Null(opened);
    }

    [Fact]
    public void DeletingFilesWithAFolderSelectedLastQueuesTheFilesDeleteToo()
    {
        // Files>Delete once confirmed (the body of AppController.ConfirmDelete).
        SelectBucket("files-menu-delete");
        AsyncOperation delete = null;
        ConnectionManager.TransferHubStore.Backup.ItemQueued += t => delete = delete ?? (t.ObjectKey == "one.txt" ? t : null);
        AppController.StartBatchTransfer("files-menu-delete", new[] { new FileItem("one.txt"), new FileItem("dir" + ApiContext.ApiSuffix) });
        WaitFor(() => delete != null && 6 == delete.State);
    }

    [Fact]
    public void TheBatchCommandOfFilesItem23RunsItsRequestAndEndsInItsError()
    {
        // Files>23 with one file selected, once an entry is picked and confirmed (the body of RunOnProfiles after its dialogs).
        SelectBucket("files-menu-batch");
        AsyncOperation command = null;
        ConnectionManager.TransferHubStore.Backup.ItemQueued += t => command = command ?? t as BatchSubmitCommand;
        AppController.StartBatchOperation("entry", "files-menu-batch", new[] { new FileItem("one.txt") });
        WaitFor(() => command != null && 6 == command.State);
        Assert.False(string.IsNullOrEmpty(command.ErrorMessage));
    }
}
