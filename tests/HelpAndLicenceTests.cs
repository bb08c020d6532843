using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using s3browser_win32;
using Xunit;

public class HelpAndLicenceTests
{
    private static void SelectAccount()
    {
        AccountManager.SelectedAccount = TestAccounts.SaveWithClosedEndpoint("help-test");
    }

    [Fact]
    public void ActivationWithAKeyOfTheRightFormIsRefused()
    {
        // As ActivationForm.StartRegistration runs it: the typed key goes to LicenseActivator(1, key) on
        // a one-worker pool; any state but 7 sends the form to its error report and keeps it open.
        WorkerPool pool = new WorkerPool(1);
        LicenseActivator operation = new LicenseActivator(1, StringTable.Get(50363).PadRight(24, 'A'));
        ManualResetEventSlim done = new ManualResetEventSlim();
        operation.Completed += o => done.Set();
        pool.Enqueue(operation);
        Assert.True(done.Wait(TimeSpan.FromMinutes(1)));
        Assert.NotEqual(7, operation.State);
    }

    [Fact]
    public void DailyUpdateCheckEndsThroughItsErrorPath()
    {
        SelectAccount();
        AppSettings.Instance.Notify.BoolValue = true;
        AppSettings.Instance.RetryCount.IntValue = 0;
        AsyncOperation check = null;
        ManualResetEventSlim done = new ManualResetEventSlim();
        WorkerPool.TaskCallback started = o => { check = o; o.Completed += x => done.Set(); };
        ConnectionManager.TransferHubStore.Backup.ItemStarted += started;
        try
        {
            AppController.CheckDayChanged();
            Assert.True(done.Wait(TimeSpan.FromMinutes(2)));
        }
        finally
        {
            ConnectionManager.TransferHubStore.Backup.ItemStarted -= started;
        }
        Assert.IsType<StatusReader>(check);
        Assert.Equal(6, check.State);
        Assert.Equal(DateTime.Now.Day, AppSettings.Instance.RetryCount.IntValue);
    }

    [Fact]
    public void TheShutdownNoticeWaitsForTheTransferListFlushAndCloses()
    {
        // What the main window's FormClosing handler (MainForm3.WireFormEvents) shows. A MainForm3 is not
        // built here: it stays subscribed to static events and would act on the other tests' tasks.
        SelectAccount();
        int total = Flusher.TotalCount;
        bool flushed = false;
        Flusher.ChangedHandler seen = () => flushed = true;
        Flusher.TransferFinished += seen;
        // One transfer in the list: the notice waits for the list's flush instead of closing at once.
        Flusher.TotalCount = Math.Max(1, total);
        Thread ui = new Thread(() => new ShutdownNoticeForm(CloseReason.UserClosing).ShowDialog());
        ui.SetApartmentState(ApartmentState.STA);
        ui.IsBackground = true;
        ui.Start();
        bool closed = ui.Join(TimeSpan.FromMinutes(2));
        Flusher.TransferFinished -= seen;
        Flusher.TotalCount = total;
        Assert.True(closed, "the shutdown notice did not close");
        Assert.True(flushed);
    }

    [Fact]
    public void AnExceptionOnTheUiThreadWritesTheCrashReport()
    {
        CrashReporter.RegisterHandlers();
        string report = CrashReporter.LogFilePath;
        DateTime before = DateTime.UtcNow.AddSeconds(-1);
        // Application.ThreadException, as a handler that throws on the UI thread raises it. Mono's
        // Environment.UserInteractive is false, so the report dialog is skipped and no modal stays open.
        Application.OnThreadException(new InvalidOperationException("thrown on the UI thread"));
        Assert.True(File.Exists(report));
        Assert.True(File.GetLastWriteTimeUtc(report) >= before);
    }
}
