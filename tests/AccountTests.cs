/*
 * Drives the account manager and the main window through their private handlers by reflection,
 * with WithDialog filling each modal add-or-edit dialog from a timer while the handler waits in
 * its message loop. The saved accounts and the selected account are program-wide, so the first two
 * tests empty the list before they start. The last test points the proxy setting at a local
 * MetadataService and checks that an IAM-role account takes its keys from there.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using s3browser_win32;
using Xunit;

public class AccountTests
{
    private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

    /// <summary>
    /// GetField returns null for a misspelt name, so a wrong name ends in a NullReferenceException
    /// rather than in a failed assertion.
    /// </summary>
    private static object Field(object o, string name) => o.GetType().GetField(name, Private).GetValue(o);

    /// <summary>
    /// Invokes a private click handler the way a click would, with a null sender and empty event
    /// args.
    /// </summary>
    private static void Click(EntryListForm form, string handler) =>
        typeof(EntryListForm).GetMethod(handler, Private).Invoke(form, new object[] { null, EventArgs.Empty });

    private static void ClickWithDialog(EntryListForm form, string handler, Action<S3SettingsDialog> fill) => WithDialog(() => Click(form, handler), fill);

    /// <summary>Runs the call; a timer fills in the add-or-edit dialog it opens and saves it, and closes any other modal window.</summary>
    private static void WithDialog(Action call, Action<S3SettingsDialog> fill)
    {
        // Mono's Form finalizer fails on a closed modal form, so each one is disposed here.
        System.Collections.Generic.List<Form> closed = new System.Collections.Generic.List<Form>();
        // A Windows Forms timer ticks on this thread, so its Tick handler still runs while `call`
        // is blocked in a modal dialog's message loop.
        using (Timer timer = new Timer { Interval = 100 })
        {
            timer.Tick += (sender, e) =>
            {
                foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
                {
                    // Stopping at the first modal form means the dialog is filled only once; other
                    // modal forms already found in the same tick are still closed.
                    timer.Stop();
                    if (open is S3SettingsDialog dialog)
                    {
                        fill(dialog);
                        // Calls Save directly rather than pressing OK, so no button layout is
                        // needed.
                        typeof(S3SettingsDialog).GetMethod("Save", Private).Invoke(dialog, null);
                    }
                    // Save may already have closed the dialog, so Close is called only on a form
                    // that is still visible.
                    if (open.Visible) open.Close();
                    closed.Add(open);
                }
            };
            timer.Start();
            call();
        }
        closed.ForEach(f => f.Dispose());
    }

    private static void Fill(S3SettingsDialog dialog, StorageType type, string label, string endpoint = null)
    {
        ((ComboBox)Field(dialog, "typeComboBox")).SelectedItem = type;
        ((TextBox)Field(dialog, "nameTextBox")).Text = label;
        ((TextBox)Field(dialog, "accessKeyTextBox")).Text = "AKID" + label;
        ((TextBox)Field(dialog, "secretKeyTextBox")).Text = "secret" + label;
        ((TextBox)Field(dialog, "endpointTextBox")).Text = endpoint;
    }

    private static EntryListForm ShowManager(int selected)
    {
        EntryListForm form = new EntryListForm();
        form.Show();
        // Passing -1 leaves the list with nothing selected.
        if (selected >= 0) ((ListView)Field(form, "listViewAccounts")).Items[selected].Selected = true;
        return form;
    }

    [Fact]
    public void TheAccountManagerAddsEditsAndDeletesAccounts()
    {
        AccountManager.SaveAccounts(new StorageProvider[0]);
        EntryListForm form = ShowManager(-1);
        ClickWithDialog(form, "ButtonAdd_Click", d => Fill(d, StorageType.S3Compatible, "compatible", "127.0.0.1:9000"));
        ClickWithDialog(form, "ButtonAdd_Click", d => Fill(d, StorageType.AmazonS3, "amazon"));
        Click(form, "ButtonOk_Click");
        // The expected order is the order of adding, which holds only because the list was emptied
        // first.
        Assert.Equal(new[] { "compatible", "amazon" }, AccountManager.Accounts.Select(a => a.AccountLabel));

        form = ShowManager(0);
        // Edit acts on the item selected by ShowManager(0), which is "compatible".
        ClickWithDialog(form, "ButtonEdit_Click", d => ((TextBox)Field(d, "nameTextBox")).Text = "compatible 2");
        ((ListView)Field(form, "listViewAccounts")).Items[1].Selected = true;
        ((ListView)Field(form, "listViewAccounts")).Items[0].Selected = false;
        // The selection is moved to item 1, so Delete removes "amazon" and keeps the edited
        // account.
        Click(form, "ButtonDelete_Click");
        Click(form, "ButtonOk_Click");

        StorageProvider account = Assert.Single(AccountManager.Accounts);
        Assert.Equal("compatible 2", account.AccountLabel);
        Assert.Equal("127.0.0.1:9000", account.ApiEndpoint);
        Assert.Equal("AKIDcompatible", account.AccessKey);
        // The assertion expects the selected account's Name to stay "compatible" even though its
        // label was changed.
        Assert.Equal("compatible", AccountManager.SelectedAccount.Name);
    }

    [Fact]
    public void TheAccountAddedAtFirstStartIsInTheAccountsMenuAndTheTitle()
    {
        AccountManager.SaveAccounts(new StorageProvider[0]);
        // With no selected account, the window's Shown handler opens the add-account dialog.
        AccountManager.SelectedAccount = null;
        BootstrapHelper.Initialize();
        using (MainForm3 window = new MainForm3())
        {
            // Shown, the window has its handle: the end of its bucket listing is handled on this thread.
            IntPtr handle = window.Handle;
            AsyncOperation listing = null;
            // The `??` keeps only the first FeedDownloadTask queued, which is the new account's
            // bucket listing.
            ConnectionManager.TransferHubStore.Instance.ItemQueued += t => listing = listing ?? t as FeedDownloadTask;
            // The window's Shown handler: with no account, the add-account dialog opens on this thread.
            WithDialog(() => typeof(MainForm3).GetMethod("OnRefreshAll", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { window, EventArgs.Empty }),
                d => Fill(d, StorageType.S3Compatible, "first", "127.0.0.1:9"));
            ToolStripMenuItem accounts = (ToolStripMenuItem)window.MainMenuStrip.Items[0];
            Assert.Equal("first", accounts.DropDownItems[0].Text);
            Assert.EndsWith("first", window.Text);
            // The new account's bucket listing ends in its error path before the window goes; its report is closed.
            WithDialog(() =>
            {
                DateTime deadline = DateTime.Now.AddSeconds(30);
                // Pumps messages until the listing's State reaches 6 or the 30-second deadline
                // passes.
                while ((listing == null || listing.State < 6) && DateTime.Now < deadline) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
                // Further pumping gives the listing's error report time to open, so the WithDialog
                // timer can close it.
                for (int i = 0; i < 50; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(10); }
            }, d => { });
            // Unsubscribes the window's handlers before it is disposed.
            MainWindowTests.Unsubscribe(window);
        }
    }

    [Fact]
    public void AnIamRoleAccountGetsItsKeysFromTheMetadataServiceThroughTheProxySetting()
    {
        using (MetadataService metadata = new MetadataService())
        {
            AppSettings.Instance.Sandboxed.BoolValue = true;
            AppSettings.Instance.ProxyHost.Value = "127.0.0.1";
            AppSettings.Instance.ServerPort.IntValue = metadata.Port;
            try
            {
                StorageProvider account = StorageProvider.Create(StorageType.AmazonS3ViaIAMRole);
                // For an IAM-role account this call fetches the role name and then the role's keys
                // and token.
                Assert.True(account.TryToDecryptAccessKeys());
                Assert.Equal(new[] { metadata.AccessKeyId, metadata.SecretAccessKey, metadata.Token }, new[] { account.AccessKey, account.SecretKey, account.Token });
            }
            finally
            {
                // Only Sandboxed is reset here, because the other tests expect it to be false.
                AppSettings.Instance.Sandboxed.BoolValue = false;
            }
        }
    }
}
