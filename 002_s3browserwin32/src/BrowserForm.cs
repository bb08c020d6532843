/*
 * Shows the options listed for one source key and, for the chosen option, the file names it
 * contains. The constructor starts an XmlItemFetcher; OnOptionsLoaded fills the upper list and
 * selects its first row, whose selection change calls LoadFiles, and OnFilesLoaded fills the lower
 * list from a PackageDownloader. Both jobs go through one lazily created AccountController, whose
 * events drive the status label and busy icon. Every job callback first re-posts itself to the UI
 * thread with BeginInvoke before touching controls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

public partial class BrowserForm : BaseForm
{
    /// <summary>
    /// Any task state other than this one is reported in the status label, and the list is left
    /// unchanged.
    /// </summary>
    private const int SucceededState = 7;

    private AccountController controller;
    /// <summary>
    /// Used for the path label and passed to both the fetcher and the downloader.
    /// </summary>
    private string sourceKey;

    public BrowserForm(string key) : base(new Size(730, 660))
    {
        InitializeComponent();
        SubscribeEvents();
        RestoreSizeAndPosition();
        // The key must be stored before LoadOptions, because the fetcher is built from it. The
        // designer text of the path label is used as a format pattern that the key fills.
        sourceKey = key;
        lblFullPath.Text = string.Format(lblFullPath.Text, sourceKey);
        LoadOptions();
        lvFile.SmallImageList = IconCache.Icons;
        CreateFileListContextMenu();
    }

    /// <summary>
    /// Built on first use, so the controller handlers and the FormClosing hook are attached only
    /// once. OnFormClosing reads the field directly and relies on this getter having run, which
    /// LoadOptions in the constructor ensures.
    /// </summary>
    private AccountController Controller
    {
        get
        {
            if (controller == null)
            {
                controller = new AccountController(1);
                controller.a += OnJobStarted;
                controller.c += OnClearBusy;
                FormClosing += OnFormClosing;
            }
            return controller;
        }
    }

    private bool HasSelectedOption
    {
        get
        {
            return lvFolder.SelectedItems != null && lvFolder.SelectedItems.Count > 0;
        }
    }

    /// <summary>
    /// MultiSelect is off, so index 0 is the only selected row; its first column holds the option's
    /// Tag, which selects the package to download.
    /// </summary>
    private string SelectedOptionTag
    {
        get
        {
            if (!HasSelectedOption)
            {
                return null;
            }
            return lvFolder.SelectedItems[0].SubItems[0].Text;
        }
    }

    private void OnJobStarted(AsyncOperation task)
    {
        if (InvokeRequired)
        {
            BeginInvoke(new AccountController.JobUpdateHandler(OnJobStarted), new object[1] { task });
            return;
        }
        // Attached per task, so the task's final status replaces the start message in the status
        // label.
        task.a += OnJobFinished;
        SetStatus(task.Status);
        SetBusy(true);
    }

    private void OnJobFinished(AsyncOperation task)
    {
        if (InvokeRequired)
        {
            BeginInvoke(new AccountController.JobUpdateHandler(OnJobFinished), new object[1] { task });
            return;
        }
        SetStatus(task.Status);
    }

    private void OnClearBusy()
    {
        if (InvokeRequired)
        {
            BeginInvoke(new AccountController.ClearBusyHandler(OnClearBusy));
            return;
        }
        SetBusy(false);
    }

    private void SubscribeEvents()
    {
        lvFolder.SelectedIndexChanged += lvFolder_SelectedIndexChanged;
        lvFolder.SizeChanged += lvFolder_SizeChanged;
        lvFile.SizeChanged += lvFile_SizeChanged;
        btnCancel.Click += btnCancel_Click;
        s3notasslinkLabel.Click += OnPrivacyLinkClick;
    }

    private void CreateFileListContextMenu()
    {
        ToolStripMenuItem copyItem = new ToolStripMenuItem(StringTable.a(56004));
        copyItem.Image = s3browser_win32.Properties.Resources.bz;
        copyItem.Enabled = true;
        copyItem.Click += OnCopyFileListClick;
        copyItem.ShortcutKeys = Keys.Control | Keys.C;
        ContextMenuStrip menu = new ContextMenuStrip();
        menu.Items.Add(copyItem);
        lvFile.ContextMenuStrip = menu;
    }

    private void LoadOptions()
    {
        XmlItemFetcher fetcher = new XmlItemFetcher(sourceKey);
        ((AsyncOperation)fetcher).a += OnOptionsLoaded;
        Controller.h(fetcher);
    }

    private void OnOptionsLoaded(AsyncOperation task)
    {
        if (InvokeRequired)
        {
            BeginInvoke(new AsyncOperation.OperationHandler(OnOptionsLoaded), new object[1] { task });
            return;
        }
        if (task.State != SucceededState)
        {
            TransferErrorReporter.ShowTransferErrorInLabel(task, lblStatus);
            return;
        }
        lvFolder.Items.Clear();
        // Only reached when the task succeeded; the upper list is rebuilt from scratch on each
        // load.
        Option[] options = ((object)task as XmlItemFetcher).Items;
        foreach (Option option in options)
        {
            AddOption(option);
        }
        // Selecting row 0 raises SelectedIndexChanged, which starts LoadFiles. This is skipped
        // when the list is empty or a row is already selected.
        if (lvFolder.Items.Count > 0 && lvFolder.SelectedItems.Count == 0)
        {
            lvFolder.Items[0].Selected = true;
        }
    }

    private void LoadFiles()
    {
        PackageDownloader downloader = new PackageDownloader(sourceKey, SelectedOptionTag);
        ((AsyncOperation)downloader).a += OnFilesLoaded;
        Controller.h(downloader);
        // Clearing at once keeps the previous option's files from showing while the new download
        // runs; OnFilesLoaded clears again before it fills the list.
        lvFile.Items.Clear();
    }

    private void OnFilesLoaded(AsyncOperation task)
    {
        if (InvokeRequired)
        {
            BeginInvoke(new AsyncOperation.OperationHandler(OnFilesLoaded), new object[1] { task });
            return;
        }
        if (task.State != SucceededState)
        {
            TransferErrorReporter.ShowTransferErrorInLabel(task, lblStatus);
            return;
        }
        lvFile.Items.Clear();
        List<ListViewItem> items = new List<ListViewItem>();
        string[] fileNames = ((object)task as PackageDownloader).Package.d.ik_;
        foreach (string fileName in fileNames)
        {
            items.Add(new ListViewItem(fileName, IconCache.GetIconIndex(fileName)));
        }
        // The update is wrapped so the list redraws once rather than once per item.
        lvFile.BeginUpdate();
        lvFile.Items.AddRange(items.ToArray());
        lvFile.EndUpdate();
    }

    private void SetStatus(string message)
    {
        lblStatus.Text = message;
    }

    private void SetBusy(bool busy)
    {
        pbAnimatedIcon.Visible = busy;
    }

    private void AddOption(Option option)
    {
        ListViewItem item = new ListViewItem(option.Tag);
        item.SubItems.Add(option.Kind);
        // The default option is drawn in blue; all others use the normal window text colour.
        item.ForeColor = option.IsDefault ? Color.Blue : SystemColors.WindowText;
        lvFolder.Items.Add(item);
    }

    private void OnFormClosing(object sender, FormClosingEventArgs e)
    {
        controller.g();
    }

    private void lvFolder_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (HasSelectedOption)
        {
            LoadFiles();
        }
    }

    private void lvFolder_SizeChanged(object sender, EventArgs e)
    {
        // Splits the usable width evenly between both columns, for example (679 - 17 - 10) / 2 =
        // 326 with a 17-pixel scroll bar.
        int width = (lvFolder.Width - SystemInformation.VerticalScrollBarWidth - 10) / 2;
        columnHeader1.Width = columnHeader3.Width = width;
    }

    private void lvFile_SizeChanged(object sender, EventArgs e)
    {
        columnHeader4.Width = lvFile.Width - SystemInformation.VerticalScrollBarWidth - 10;
    }

    private void btnCancel_Click(object sender, EventArgs e)
    {
        Close();
    }

    private static void OnPrivacyLinkClick(object sender, EventArgs e)
    {
        HelpLauncher.ShowHelp(Endpoints.PrivacyUrl);
    }

    private void OnCopyFileListClick(object sender, EventArgs e)
    {
        StringBuilder stringBuilder = new StringBuilder();
        // Writes one line per file name; an empty list puts an empty string on the clipboard.
        foreach (ListViewItem item in lvFile.Items)
        {
            stringBuilder.AppendLine(item.Text);
        }
        ClipboardHelper.CopyToClipboard(stringBuilder.ToString());
    }
}
