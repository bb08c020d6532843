using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using s3browser_win32;
using Xunit;

public class MainWindowTests
{
    // The number of Click handlers of a menu item (Mono keeps them under ToolStripItem.ClickEvent).
    private static int Handlers(ToolStripItem item)
    {
        var events = (System.ComponentModel.EventHandlerList)typeof(System.ComponentModel.Component).GetProperty("Events", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(item);
        Delegate click = events[typeof(ToolStripItem).GetField("ClickEvent", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)];
        return click == null ? 0 : click.GetInvocationList().Length;
    }

    private static ToolStripMenuItem[] Leaves(ToolStripItemCollection items) =>
        items.OfType<ToolStripMenuItem>().SelectMany(i => i.DropDownItems.Count > 0 ? Leaves(i.DropDownItems) : new[] { i }).ToArray();

    [Fact]
    public void TheMainWindowBuildsItsTabsAndWiredMenusWithTheSavedAccount()
    {
        StorageProvider account = StorageProvider.Create(StorageType.AmazonS3);
        account.Name = account.AccountLabel = "main-window-test";
        account.AccessKey = "AKIDEXAMPLE";
        account.SecretKey = "secret-key";
        AccountManager.SaveAccounts(new[] { account });
        AccountManager.SelectedAccount = account;

        // As Gui/Start.cs does, without running the message loop.
        BootstrapHelper.Initialize();
        using (MainForm3 window = new MainForm3())
        {
            TabControl tabs = window.Controls.OfType<SplitContainer>().Single().Panel2.Controls.OfType<TabControl>().Single();
            Assert.Equal(new[] { typeof(TransferListTab), typeof(FileBrowserTab), typeof(FavoritesTab), typeof(InfoTabPage), typeof(PreviewTab), typeof(ObjectListTab), typeof(ResultsTabPage) },
                tabs.TabPages.Cast<TabPage>().Select(page => page.GetType()));

            ToolStripMenuItem accounts = (ToolStripMenuItem)window.MainMenuStrip.Items[0];
            Assert.Equal("main-window-test", accounts.DropDownItems[0].Text);
            Assert.True(((ToolStripMenuItem)accounts.DropDownItems[0]).Checked);
            Assert.EndsWith("main-window-test", window.Text);

            // Every item of the main menu and of the tree and file list menus runs a handler.
            ToolStripMenuItem[] items = Leaves(window.MainMenuStrip.Items)
                .Concat(Leaves(FindMenu(window, typeof(FileTreeView)).Items))
                .Concat(Leaves(FindMenu(window, typeof(FileListView)).Items)).ToArray();
            Assert.Equal(new string[0], items.Where(i => Handlers(i) == 0).Select(i => i.Text));
            Unsubscribe(window);
        }
    }

    // The program has one main window for its whole run, but the tests go on in the same process: the handlers that the
    // window and its controls put on the static events of the controller, the filters, the tasks, the log and the pool are taken off.
    internal static void Unsubscribe(Control window)
    {
        HashSet<object> targets = new HashSet<object>(Controls(window));
        foreach (object holder in new object[] { typeof(AppController), typeof(FileFilter2), typeof(CallbackFileFilter), typeof(AsyncOperation), typeof(Flusher), Logger.Instance, ConnectionManager.TransferHubStore.Backup })
        {
            object instance = holder is Type ? null : holder;
            foreach (FieldInfo field in (holder as Type ?? holder.GetType()).GetFields(BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (field.IsStatic == (instance == null) && field.GetValue(instance) is Delegate handlers)
                    field.SetValue(instance, Delegate.Combine(handlers.GetInvocationList().Where(h => !targets.Contains(h.Target)).ToArray()));
        }
    }

    private static IEnumerable<object> Controls(Control control) => new[] { control }.Concat(control.Controls.Cast<Control>().SelectMany(Controls));

    private static ContextMenuStrip FindMenu(Control parent, Type type) =>
        parent.GetType() == type ? parent.ContextMenuStrip : parent.Controls.Cast<Control>().Select(c => FindMenu(c, type)).FirstOrDefault(m => m != null);
}
