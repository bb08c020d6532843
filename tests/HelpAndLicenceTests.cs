using System;
using System.IO;
using System.Linq;
using System.Reflection;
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
    public void ActivationWithAKeyOfTheRightFormIsRefusedAndTheTrialStays()
    {
        // As the Help menu opens it (MainForm3.UpdateTrayVisibility): a key of the right form is typed and Register
        // pressed; the refusal's error report is closed, and the window is still open after it.
        bool reported = false, openAfterReport = false;
        using (ActivationForm form = new ActivationForm())
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += delegate {
                Form report = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                if (report != null) { reported = true; report.Close(); return; }
                TextBox key = (TextBox)typeof(ActivationForm).GetField("keyTextBox", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                if (key.Text.Length == 0)
                {
                    key.Text = StringTable.Get(50363).PadRight(24, 'A');
                    ((Button)typeof(ActivationForm).GetField("registerButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form)).PerformClick();
                    return;
                }
                if (!reported) return;
                timer.Stop();
                openAfterReport = form.Visible;
                form.Close();
            };
            timer.Start();
            Assert.Equal(DialogResult.Cancel, form.ShowDialog());
        }
        Assert.True(reported);
        Assert.True(openAfterReport);
        Assert.True(LicenseActivator.IsTrial);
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
