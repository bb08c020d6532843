using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public partial class MainForm2 : BaseForm
{
    private void BuildRecentFilesMenu()
    {
        List<ToolStripItem> list = new List<ToolStripItem>();
        int index = 0;
        foreach (ClientConfig provider in AccountStore.Providers)
        {
            ToolStripMenuItem item = new ToolStripMenuItem();
            item.Checked = provider.px == AccountStore.SelectedProvider.px;
            item.Text = provider.py;
            item.Image = s3browser_win32.Properties.Resources.n;
            item.ShortcutKeys = Keys.Shift | Keys.Control | (index >= 9 ? Keys.A + (index - 9) : Keys.D1 + index);
            list.Add(item);
            item.Click += new EventHandler(this.OnAccountItemClicked);
            ++index;
            item.Tag = provider;
        }
        if (list.Count > 0)
            list.Add(new ToolStripSeparator());
        this.NewItem = new ToolStripMenuItem();
        this.NewItem.Image = s3browser_win32.Properties.Resources.o;
        this.NewItem.ShortcutKeys = Keys.N | Keys.Shift | Keys.Control;
        this.NewItem.Text = StringTable.a(14560);
        this.NewItem.Click += new EventHandler(this.ed);
        list.Add(this.NewItem);
        this.OpenItem = new ToolStripMenuItem();
        this.OpenItem.Image = s3browser_win32.Properties.Resources.s;
        this.OpenItem.ShortcutKeys = Keys.M | Keys.Shift | Keys.Control;
        this.OpenItem.Text = StringTable.a(14546);
        this.OpenItem.Click += new EventHandler(this.ee);
        list.Add(this.OpenItem);
        this.ExitItem = new ToolStripMenuItem();
        this.ExitItem.Image = s3browser_win32.Properties.Resources.cz;
        this.ExitItem.ShortcutKeys = Keys.Q | Keys.Control;
        this.ExitItem.Text = StringTable.a(13713);
        this.ExitItem.Click += new EventHandler(this.ef);
        list.Add(this.ExitItem);
        this.FileMenu.Text = StringTable.a(14582);
        this.FileMenu.DropDownItems.Clear();
        this.FileMenu.DropDownItems.AddRange(list.ToArray());
    }

    private void OnAccountItemClicked(object sender, EventArgs args)
    {
        if (LicenseActivator.IsTrial && AccountStore.Providers.Length > 2 && DialogResult.Yes == MessageBox.Show(s3browser_win32.Properties.Resources.fx + StringTable.a(34746) + s3browser_win32.Properties.Resources.fv, this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk))
            HelpLauncher.ShowHelp(Endpoints.ForUpdateUrl(StringTable.a(14349)));
        foreach (ToolStripItem toolStripItem in this.FileMenu.DropDownItems)
        {
            if (toolStripItem is ToolStripMenuItem)
                ((ToolStripMenuItem) toolStripItem).Checked = false;
        }
        ToolStripMenuItem toolStripMenuItem = (ToolStripMenuItem) sender;
        toolStripMenuItem.Checked = true;
        AccountStore.SelectedProvider = toolStripMenuItem.Tag as ClientConfig;
        FileOperations.d();
    }

    private ContextMenuStrip CreateContextMenu()
    {
        this.RootItem = new ToolStripMenuItem();
        this.RootItem.Enabled = false;
        this.RootItem.Image = s3browser_win32.Properties.Resources.h;
        this.RootItem.ShortcutKeys = Keys.N | Keys.Control;
        this.RootItem.Text = StringTable.a(13744);
        this.RootItem.Click += new EventHandler(eg);
        this.DeleteItem = new ToolStripMenuItem();
        this.DeleteItem.Enabled = false;
        this.DeleteItem.Image = s3browser_win32.Properties.Resources.co;
        this.DeleteItem.ShortcutKeys = Keys.Delete;
        this.DeleteItem.Text = StringTable.a(7542);
        this.DeleteItem.Click += new EventHandler(eh);
        this.RefreshItem = new ToolStripMenuItem();
        this.RefreshItem.Image = s3browser_win32.Properties.Resources.gs;
        this.RefreshItem.ShortcutKeys = Keys.F5;
        this.RefreshItem.Text = StringTable.a(13789);
        this.RefreshItem.Click += new EventHandler(ei);
        this.RenameItem = new ToolStripMenuItem();
        this.RenameItem.Enabled = false;
        this.RenameItem.Image = s3browser_win32.Properties.Resources.ca;
        this.RenameItem.Text = StringTable.a(13792);
        this.RenameItem.Click += new EventHandler(ej);
        this.PropertiesItem = new ToolStripMenuItem();
        this.PropertiesItem.Enabled = false;
        this.PropertiesItem.Image = s3browser_win32.Properties.Resources.cw;
        this.PropertiesItem.Text = StringTable.a(13812);
        this.PropertiesItem.Click += new EventHandler(ek);
        this.CopyItem = new ToolStripMenuItem();
        this.CopyItem.Enabled = false;
        this.CopyItem.Image = s3browser_win32.Properties.Resources.fd;
        this.CopyItem.ShortcutKeys = Keys.L | Keys.Control;
        this.CopyItem.Text = StringTable.a(13589);
        this.CopyItem.Click += new EventHandler(this.el);
        this.CutItem = new ToolStripMenuItem();
        this.CutItem.Enabled = false;
        this.CutItem.Image = s3browser_win32.Properties.Resources.i;
        this.CutItem.ShortcutKeys = Keys.E | Keys.Control;
        this.CutItem.Text = StringTable.a(13623);
        this.CutItem.Click += new EventHandler(this.em);
        this.PasteItem = new ToolStripMenuItem();
        this.PasteItem.Enabled = false;
        this.PasteItem.Image = s3browser_win32.Properties.Resources.ht;
        this.PasteItem.ShortcutKeys = Keys.M | Keys.Control;
        this.PasteItem.Text = StringTable.a(13650);
        this.PasteItem.Click += new EventHandler(this.en);
        this.SelectAllItem = new ToolStripMenuItem();
        this.SelectAllItem.Enabled = false;
        this.SelectAllItem.Image = s3browser_win32.Properties.Resources.ac;
        this.SelectAllItem.Text = StringTable.a(13689);
        this.SelectAllItem.Click += new EventHandler(eo);
        this.OpenFileItem = new ToolStripMenuItem();
        this.OpenFileItem.Enabled = false;
        this.OpenFileItem.Image = s3browser_win32.Properties.Resources.aa;
        this.OpenFileItem.ShortcutKeys = Keys.O | Keys.Control;
        this.OpenFileItem.Text = StringTable.a(13466);
        this.OpenFileItem.Click += new EventHandler(ep);
        this.SaveItem = new ToolStripMenuItem();
        this.SaveItem.Enabled = false;
        this.SaveItem.Image = s3browser_win32.Properties.Resources.fo;
        this.SaveItem.ShortcutKeys = Keys.G | Keys.Control;
        this.SaveItem.Text = StringTable.a(13478);
        this.SaveItem.Click += new EventHandler(eq);
        this.CloseItem = new ToolStripMenuItem();
        this.CloseItem.Enabled = false;
        this.CloseItem.Image = s3browser_win32.Properties.Resources.cs;
        this.CloseItem.ShortcutKeys = Keys.W | Keys.Control;
        this.CloseItem.Text = StringTable.a(13511);
        this.CloseItem.Click += new EventHandler(er);
        this.PrintItem = new ToolStripMenuItem();
        this.PrintItem.Enabled = false;
        this.PrintItem.Image = s3browser_win32.Properties.Resources.ii;
        this.PrintItem.ShortcutKeys = Keys.V | Keys.Shift | Keys.Control;
        this.PrintItem.Text = StringTable.a(13565);
        this.PrintItem.Click += new EventHandler(es);
        this.ReloadItem = new ToolStripMenuItem();
        this.ReloadItem.Enabled = false;
        this.ReloadItem.Image = s3browser_win32.Properties.Resources.ck;
        this.ReloadItem.ShortcutKeys = Keys.R | Keys.Shift | Keys.Control;
        this.ReloadItem.Text = StringTable.a(13333);
        this.ReloadItem.Click += new EventHandler(et);
        this.InfoItem = new ToolStripMenuItem();
        this.InfoItem.Enabled = false;
        this.InfoItem.Image = s3browser_win32.Properties.Resources.ge;
        this.InfoItem.ShortcutKeys = Keys.I | Keys.Control;
        this.InfoItem.Text = StringTable.a(13387);
        this.InfoItem.Click += new EventHandler(eu);
        this.TabItem = new ToolStripMenuItem();
        this.TabItem.Enabled = false;
        this.TabItem.Image = s3browser_win32.Properties.Resources.cd;
        this.TabItem.ShortcutKeys = Keys.T | Keys.Control;
        this.TabItem.Text = StringTable.a(13418);
        this.TabItem.Click += new EventHandler(ev);
        this.RefreshViewItem = new ToolStripMenuItem();
        this.RefreshViewItem.Enabled = false;
        this.RefreshViewItem.Image = s3browser_win32.Properties.Resources.w;
        this.RefreshViewItem.ShortcutKeys = Keys.R | Keys.Control;
        this.RefreshViewItem.Text = StringTable.a(13428);
        this.RefreshViewItem.Click += new EventHandler(ew);
        this.UploadItem = new ToolStripMenuItem();
        this.UploadItem.Enabled = false;
        this.UploadItem.Image = s3browser_win32.Properties.Resources.io;
        this.UploadItem.ShortcutKeys = Keys.U | Keys.Control;
        this.UploadItem.Text = StringTable.a(15248);
        this.UploadItem.Click += new EventHandler(ex);
        this.SortItem = new ToolStripMenuItem();
        this.SortItem.Text = StringTable.a(34770);
        this.SortItem.Click += new EventHandler(ey);
        this.SortByNameItem = new ToolStripMenuItem();
        this.SortByNameItem.Text = StringTable.a(34793);
        this.SortByNameItem.Click += new EventHandler(ez);
        this.SortMenu = new ToolStripMenuItem();
        this.SortMenu.DropDownItems.AddRange(new ToolStripItem[2]
        {
            this.SortItem,
            this.SortByNameItem
        });
        this.SortMenu.Enabled = false;
        this.SortMenu.Image = s3browser_win32.Properties.Resources.cm;
        this.SortMenu.Text = StringTable.a(15290);
        this.ViewItem = new ToolStripMenuItem();
        this.ViewItem.Text = StringTable.a(15303);
        this.ViewItem.Click += new EventHandler(fa);
        this.ViewDetailsItem = new ToolStripMenuItem();
        this.ViewDetailsItem.Text = StringTable.a(15327);
        this.ViewDetailsItem.Click += new EventHandler(fb);
        this.ToolsMenu = new ToolStripMenuItem();
        this.ToolsMenu.DropDownItems.AddRange(new ToolStripItem[2]
        {
            this.ViewItem,
            this.ViewDetailsItem
        });
        this.ToolsMenu.Enabled = false;
        this.ToolsMenu.Image = s3browser_win32.Properties.Resources.ir;
        this.ToolsMenu.Text = StringTable.a(15319);
        this.SettingsItem = new ToolStripMenuItem();
        this.SettingsItem.Image = s3browser_win32.Properties.Resources.aq;
        this.SettingsItem.Text = StringTable.a(15357);
        this.SettingsItem.Click += new EventHandler(fc);
        this.FolderItem = new ToolStripMenuItem();
        this.FolderItem.Image = s3browser_win32.Properties.Resources.ay;
        this.FolderItem.Text = StringTable.a(15176);
        this.FolderItem.Click += new EventHandler(this.fd);
        this.SearchItem = new ToolStripMenuItem();
        this.SearchItem.Image = s3browser_win32.Properties.Resources.bb;
        this.SearchItem.Text = StringTable.a(15196);
        this.SearchItem.Click += new EventHandler(this.fe);
        this.HelpItem = new ToolStripMenuItem();
        this.HelpItem.Image = s3browser_win32.Properties.Resources.bf;
        this.HelpItem.Text = StringTable.a(15141);
        this.HelpItem.Click += new EventHandler(this.ff);
        this.EditMenu = new ToolStripMenuItem();
        this.EditMenu.Enabled = false;
        this.EditMenu.Image = s3browser_win32.Properties.Resources.ap;
        this.EditMenu.Text = StringTable.a(15225);
        this.EditMenu.DropDownItems.AddRange(new ToolStripItem[6]
        {
            this.SettingsItem,
            this.FolderItem,
            new ToolStripSeparator(),
            this.SearchItem,
            new ToolStripSeparator(),
            this.HelpItem
        });
        this.EditMenu.DropDownOpening += new EventHandler(this.fg);
        this.AboutItem = new ToolStripMenuItem();
        this.AboutItem.Enabled = false;
        this.AboutItem.Image = s3browser_win32.Properties.Resources.hk;
        this.AboutItem.ShortcutKeys = Keys.P | Keys.Control;
        this.AboutItem.Text = StringTable.a(15135);
        this.AboutItem.Click += new EventHandler(this.fh);
        ContextMenuStrip contextMenuStrip = new ContextMenuStrip();
        contextMenuStrip.Opening += new CancelEventHandler(this.fi);
        contextMenuStrip.Items.AddRange(new ToolStripItem[32]
        {
            this.RootItem,
            this.DeleteItem,
            this.RefreshItem,
            new ToolStripSeparator(),
            this.RenameItem,
            this.PropertiesItem,
            new ToolStripSeparator(),
            this.CopyItem,
            this.CutItem,
            this.PasteItem,
            new ToolStripSeparator(),
            this.SelectAllItem,
            new ToolStripSeparator(),
            this.OpenFileItem,
            this.SaveItem,
            this.CloseItem,
            this.PrintItem,
            new ToolStripSeparator(),
            this.ReloadItem,
            this.InfoItem,
            this.TabItem,
            this.RefreshViewItem,
            new ToolStripSeparator(),
            this.UploadItem,
            new ToolStripSeparator(),
            this.SortMenu,
            new ToolStripSeparator(),
            this.ToolsMenu,
            new ToolStripSeparator(),
            this.EditMenu,
            new ToolStripSeparator(),
            this.AboutItem
        });
        return contextMenuStrip;
    }
}
