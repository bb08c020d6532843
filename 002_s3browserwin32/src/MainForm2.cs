/*
 * Builds the application's main window and connects it to the rest of the program. The constructor
 * first calls InitializeComponent and RestoreSizeAndPosition. It then fills the two split
 * containers with a main menu, a folder tree, an explorer list and two tool strips, and adds a
 * docked tab control holding seven pages. The form subscribes to static events on FileOperations,
 * ProcessingFilter, ConfigurableFilter and AsyncOperation, so those classes reach the UI only
 * through handlers on this form. A tray icon is created on first access to TrayIcon, and
 * InitializeTabs makes that first access only when the ShowTrayIcon setting is on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using s3browser_win32.Properties;

public partial class MainForm2 : BaseForm
{
    #region Fields
    /// <summary>
    /// Created in InitializeTabs and docked to fill mainSplitContainer.Panel2. Every tab controller
    /// below except ep and resultsTab receives this control in its constructor.
    /// </summary>
    private TabControl mainTabs;
    /// <summary>
    /// Added first, so it is the first page of mainTabs.
    /// </summary>
    private TransferTabPage ep;
    private ObjectBrowserTab objectListController;
    private ItemsTabPage transferController;
    private PageListTab uploadController;
    private FileViewTab statusController;
    private ItemsTab downloadController;
    private ResultsTabPage resultsTab;
    /// <summary>
    /// Built around cacheController, so it has to be constructed after that list view exists.
    /// </summary>
    private BalloonNotifier balloonNotifier;
    /// <summary>
    /// Explorer list placed in detailSplitContainer.Panel2. Its DirectoryOpened, InfoDismissed and
    /// SelectionChanged events drive navigation, refresh and menu updates on this form.
    /// </summary>
    private ExplorerListView cacheController;
    private PathToolStrip pathToolStrip;
    private ItemToolStrip itemToolStrip;
    /// <summary>
    /// Folder tree placed in detailSplitContainer.Panel1. Its NodeSelected and NodeInteracted
    /// events are routed to NavigateToHome and ResetConnections.
    /// </summary>
    private FolderTreeView objectListView;
    private MainToolStrip messageNotifier;
    /// <summary>
    /// Backing field for TrayIcon. It stays null until the property is first read.
    /// </summary>
    private NotifyIcon trayIcon;
    private ToolStripMenuItem FileMenu;
    private ToolStripMenuItem NewItem;
    private ToolStripMenuItem OpenItem;
    private ToolStripMenuItem ExitItem;
    private ToolStripMenuItem menuItem1;
    private ToolStripMenuItem menuItem2;
    private ToolStripMenuItem menuItem3;
    private ToolStripMenuItem menuItem4;
    private ToolStripMenuItem menuItem5;
    private ToolStripMenuItem menuItem6;
    private ToolStripMenuItem menuItem7;
    private ToolStripMenuItem menuItem8;
    private ToolStripMenuItem menuItem9;
    private ToolStripMenuItem menuItem10;
    private ToolStripMenuItem menuItem11;
    private ToolStripMenuItem menuItem12;
    private ToolStripMenuItem menuItem13;
    private ToolStripMenuItem menuItem14;
    private ToolStripMenuItem menuItem15;
    private ToolStripMenuItem menuItem16;
    private ToolStripMenuItem menuItem17;
    private ToolStripMenuItem menuItem18;
    private ToolStripMenuItem menuItem19;
    private ToolStripMenuItem menuItem20;
    private ToolStripMenuItem menuItem21;
    private ToolStripMenuItem menuItem22;
    private ToolStripMenuItem menuItem23;
    private ToolStripMenuItem menuItem24;
    private ToolStripMenuItem menuItem25;
    private ToolStripMenuItem menuItem26;
    private ToolStripMenuItem openMenuItem;
    private ToolStripMenuItem deleteMenuItem;
    private ToolStripMenuItem menuItem27;
    private ToolStripMenuItem menuItem28;
    private ToolStripMenuItem menuItem29;
    private ToolStripMenuItem menuItem30;
    private ToolStripMenuItem menuItem31;
    private ToolStripMenuItem menuItem32;
    private ToolStripMenuItem menuItem33;
    private ToolStripMenuItem menuItem34;
    private ToolStripMenuItem menuItem35;
    private ToolStripMenuItem refreshMenuItem;
    private ToolStripMenuItem menuItem36;
    private ToolStripMenuItem menuItem37;
    private ToolStripMenuItem menuItem38;
    private ToolStripMenuItem menuItem39;
    private ToolStripMenuItem menuItem40;
    private ToolStripMenuItem menuItem41;
    private ToolStripMenuItem trayShowMenuItem;
    private ToolStripSeparator traySeparator;
    private ToolStripMenuItem menuItem42;
    private ToolStripMenuItem menuItem43;
    private ToolStripMenuItem menuItem44;
    private ToolStripMenuItem menuItem45;
    private ToolStripMenuItem menuItem46;
    private ToolStripMenuItem menuItem47;
    private ToolStripMenuItem menuItem48;
    private ToolStripMenuItem menuItem49;
    private ToolStripMenuItem menuItem50;
    private ToolStripMenuItem menuItem51;
    private ToolStripMenuItem menuItem52;
    private ToolStripMenuItem menuItem53;
    private ToolStripMenuItem menuItem54;
    private ToolStripMenuItem importMenuItem;
    private ToolStripSeparator importSeparator;
    private ToolStripMenuItem menuItem55;
    private ToolStripMenuItem menuItem56;
    private ToolStripMenuItem menuItem57;
    private ToolStripMenuItem menuItem58;
    private ToolStripMenuItem menuItem59;
    private ToolStripMenuItem menuItem60;
    private ToolStripMenuItem menuItem61;
    private ToolStripMenuItem menuItem62;
    private ToolStripMenuItem menuItem63;
    private ToolStripMenuItem menuItem64;
    private ToolStripMenuItem menuItem65;
    private ToolStripMenuItem menuItem66;
    private ToolStripMenuItem menuItem67;
    private ToolStripMenuItem menuItem68;
    private ToolStripMenuItem menuItem69;
    private ToolStripMenuItem menuItem70;
    private ToolStripMenuItem menuItem71;
    private ToolStripMenuItem menuItem72;
    private ToolStripMenuItem menuItem73;
    private ToolStripMenuItem menuItem74;
    private ToolStripMenuItem menuItem75;
    private ToolStripMenuItem menuItem76;
    private ToolStripMenuItem menuItem77;
    private ToolStripMenuItem menuItem78;
    private ToolStripMenuItem RootItem;
    private ToolStripMenuItem DeleteItem;
    private ToolStripMenuItem RefreshItem;
    private ToolStripMenuItem RenameItem;
    private ToolStripMenuItem PropertiesItem;
    private ToolStripMenuItem CopyItem;
    private ToolStripMenuItem CutItem;
    private ToolStripMenuItem PasteItem;
    private ToolStripMenuItem SelectAllItem;
    private ToolStripMenuItem OpenFileItem;
    private ToolStripMenuItem SaveItem;
    private ToolStripMenuItem CloseItem;
    private ToolStripMenuItem PrintItem;
    private ToolStripMenuItem ReloadItem;
    private ToolStripMenuItem InfoItem;
    private ToolStripMenuItem TabItem;
    private ToolStripMenuItem RefreshViewItem;
    private ToolStripMenuItem UploadItem;
    private ToolStripMenuItem SortItem;
    private ToolStripMenuItem SortByNameItem;
    private ToolStripMenuItem SortMenu;
    private ToolStripMenuItem ViewItem;
    private ToolStripMenuItem ViewDetailsItem;
    private ToolStripMenuItem ToolsMenu;
    private ToolStripMenuItem SettingsItem;
    private ToolStripMenuItem FolderItem;
    private ToolStripMenuItem SearchItem;
    private ToolStripMenuItem HelpItem;
    private ToolStripMenuItem EditMenu;
    private ToolStripMenuItem AboutItem;
    private ToolStripMenuItem menuItem79;
    private ToolStripMenuItem menuItem80;
    private ToolStripMenuItem menuItem81;
    private ToolStripMenuItem menuItem82;
    private ToolStripMenuItem menuItem83;
    private ToolStripMenuItem enableMenuItem;
    private ToolStripMenuItem menuItem84;
    private ToolStripMenuItem menuItem85;
    private ToolStripMenuItem menuItem86;
    private ToolStripMenuItem menuItem87;
    private ToolStripMenuItem menuItem88;
    private ToolStripMenuItem menuItem89;
    private ToolStripMenuItem trayHideMenuItem;
    private ToolStripSeparator trayHideSeparator;
    private ToolStripMenuItem menuItem90;
    private ToolStripMenuItem menuItem91;
    private ToolStripMenuItem menuItem92;
    private ToolStripMenuItem menuItem93;
    private ToolStripMenuItem menuItem94;
    private ToolStripMenuItem menuItem95;
    private ToolStripMenuItem menuItem96;
    private ToolStripMenuItem menuItem97;
    private ToolStripMenuItem menuItem98;
    private ToolStripMenuItem menuItem99;
    private ToolStripMenuItem menuItem100;
    private ToolStripMenuItem menuItem101;
    private ToolStripMenuItem menuItem102;
    private ToolStripMenuItem exportMenuItem;
    private ToolStripSeparator exportSeparator;
    private ToolStripMenuItem menuItem103;
    private ToolStripMenuItem menuItem104;
    private ToolStripMenuItem menuItem105;
    private DownloadTask hh2;
    private List<DocumentEntry> gf;
    private IContainer components;
    /// <summary>
    /// InitializeTabs adds controls to the panels of both split containers, so both must already be
    /// assigned when it runs.
    /// </summary>
    private SplitContainer mainSplitContainer;
    private SplitContainer detailSplitContainer;
    #endregion
    #region Properties
    /// <summary>
    /// Lazily creates the NotifyIcon on first read and caches it in trayIcon, so every later read
    /// returns the same instance. Because of the null check, the menu building and the FormClosing
    /// subscription below happen at most once.
    /// </summary>
    private System.Windows.Forms.NotifyIcon TrayIcon
    {
        get
        {
            if (this.trayIcon != null)
            {
                return trayIcon;
            }
            // Tooltip text and icon are copied at first access. Replacing the form's Icon
            // afterwards does not change the tray icon.
            trayIcon = new System.Windows.Forms.NotifyIcon();
            trayIcon.Text = Endpoints.ProductName;
            trayIcon.Icon = this.Icon;
            // The braces that follow only limit the scope of showItem and exitItem.
            var trayMenu = new System.Windows.Forms.ContextMenuStrip();
            {
                var showItem = new System.Windows.Forms.ToolStripMenuItem("&Switch to s3browser");
                showItem.Image = Resources.fe;
                showItem.Click += new System.EventHandler(this.OnShowMainWindow);
                var exitItem = new System.Windows.Forms.ToolStripMenuItem("E&xit");
                exitItem.Image = Resources.cz;
                exitItem.Click += new System.EventHandler(this.OnExitClicked);
                // Menu order is the show item, then a separator, then the exit item.
                trayMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { showItem, new System.Windows.Forms.ToolStripSeparator(), exitItem });
            }
            trayIcon.ContextMenuStrip = trayMenu;
            // Any mouse button click on the icon goes to this handler. Right-clicks also open the
            // ContextMenuStrip assigned above.
            trayIcon.MouseClick += new System.Windows.Forms.MouseEventHandler(this.OnTrayIconMouseUp);
            // FormClosing is only hooked here, so OnFormClosing runs on close only if the tray
            // icon was created during this session.
            base.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
            return trayIcon;
        }
    }
    #endregion
    #region Constructor
    /// <summary>
    /// The base class receives a 1024 by 768 size. InitializeComponent must come before
    /// InitializeTabs, because InitializeTabs adds controls to the split containers.
    /// </summary>
    public MainForm2() : base(new Size(1024, 768))
    {
        this.InitializeComponent();
        RestoreSizeAndPosition();
        this.InitializeTabs();
        // These static events will now hold delegates to this form, which keeps the form reachable
        // for as long as the events hold them. Refresh, status text, new menu items and transfer
        // progress all arrive through these handlers.
        FileOperations.RefreshRequested += new FileOperations.RefreshCallback(this.RefreshOnUiThread);
        FileOperations.StatusTextChanged += new FileOperations.StringCallback(this.SetStatusText);
        FileOperations.MenuItemAdded += new FileOperations.RefreshCallback(this.AddMainMenuItem);
        FileOperations.ProgressChanged += new FileOperations.ProgressCallback(this.ShowTransferStatus);
        // The two filter classes and AsyncOperation get user decisions and text from this form
        // through these delegates. Until these lines run, those delegates have no handler from
        // this form.
        ProcessingFilter.KeyResolver += new ProcessingFilter.FileKeyResolver(this.ShowInputDialog);
        ConfigurableFilter.KeyResolver += new ConfigurableFilter.FileDecisionHandler(this.EditTextItem);
        ConfigurableFilter.SecondaryPrompt += new ConfigurableFilter.FileDecisionHandler(this.EditValueItem);
        AsyncOperation.Headers += new AsyncOperation.ErrorTextHandler(this.PromptForText);
        this.WireFormEvents();
        // Shown fires only the first time the form is displayed, so OnApplicationExit runs once at
        // that point.
        Shown += new EventHandler(OnApplicationExit);
    }
    #endregion
    #region Methods
    /// <summary>
    /// Handles the custom WindowMessages.ShowInstance message by showing the form, bringing it to
    /// the foreground and setting it to Normal. Setting Normal restores the window from either the
    /// minimized or the maximized state.
    /// </summary>
    protected override void WndProc(ref Message message)
    {
        if (message.Msg == WindowMessages.ShowInstance)
        {
            // Show runs first, so a hidden form is visible before SetForegroundWindow tries to
            // bring it forward.
            base.Show();
            NativeFileMethods.SetForegroundWindow(this.Handle);
            WindowState = FormWindowState.Normal;
        }
        // Every message, ShowInstance included, still goes on to base processing.
        base.WndProc(ref message);
    }
    /// <summary>
    /// Builds the menu, the explorer and tree panes, and the tab pages. Controls are created in
    /// dependency order, so each one exists before any later control that takes it as an argument.
    /// </summary>
    private void InitializeTabs()
    {
        // Assigning MainMenuStrip does not add the strip to the form, so the next line adds it to
        // Controls explicitly.
        base.MainMenuStrip = this.BuildMainMenu();
        this.Controls.Add(base.MainMenuStrip);
        this.UpdateTitle();
        // Must be created before the BalloonNotifier further down, which takes this instance.
        cacheController = new ExplorerListView();
        cacheController.ContextMenuStrip = this.CreateContextMenu2();
        this.cacheController.DirectoryOpened += new ExplorerListView.PathHandler(this.NavigateToPath);
        this.cacheController.InfoDismissed += new ExplorerListView.NotifyHandler(this.RefreshView);
        this.cacheController.SelectionChanged += new ExplorerListView.NotifyHandler(this.UpdateMenuItems);
        detailSplitContainer.Panel2.Controls.Add(cacheController);
        pathToolStrip = new PathToolStrip();
        pathToolStrip.PathChanged += new PathToolStrip.PathChangedHandler(this.NavigateTo);
        pathToolStrip.FilterChanged += new PathToolStrip.FilterChangedHandler(this.ShowStatusMessage);
        detailSplitContainer.Panel2.Controls.Add(pathToolStrip);
        itemToolStrip = new ItemToolStrip();
        detailSplitContainer.Panel2.Controls.Add(itemToolStrip);
        objectListView = new FolderTreeView();
        // Local alias only, used while attaching the tree's context menu.
        FolderTreeView treeView = this.objectListView;
        System.Windows.Forms.ContextMenuStrip treeMenu = this.CreateContextMenu();
        treeView.ContextMenuStrip = treeMenu;
        this.objectListView.NodeSelected += new FolderTreeView.NodeActionHandler(this.NavigateToHome);
        this.objectListView.NodeInteracted += new FolderTreeView.NodeActionHandler(this.ResetConnections);
        detailSplitContainer.Panel1.Controls.Add(objectListView);
        messageNotifier = new MainToolStrip();
        detailSplitContainer.Panel1.Controls.Add(messageNotifier);
        balloonNotifier = new BalloonNotifier(this.cacheController);
        mainTabs = new System.Windows.Forms.TabControl();
        mainTabs.Dock = System.Windows.Forms.DockStyle.Fill;
        mainSplitContainer.Panel2.Controls.Add(mainTabs);
        // SuspendLayout and ResumeLayout batch the seven page additions into a single layout pass.
        mainTabs.SuspendLayout();
        ep = new TransferTabPage();
        mainTabs.TabPages.Add(this.ep);
        objectListController = new ObjectBrowserTab(this.mainTabs);
        this.mainTabs.TabPages.Add(this.objectListController);
        transferController = new ItemsTabPage(this.mainTabs);
        mainTabs.TabPages.Add(transferController);
        uploadController = new PageListTab(this.mainTabs);
        mainTabs.TabPages.Add(this.uploadController);
        statusController = new FileViewTab(this.mainTabs);
        mainTabs.TabPages.Add(statusController);
        // Takes references to four pages created above, so those tabs must already be constructed.
        // Reordering these lines would pass null references.
        downloadController = new ItemsTab(this.mainTabs, this.uploadController, this.objectListController, transferController, statusController);
        this.mainTabs.TabPages.Add(this.downloadController);
        resultsTab = new ResultsTabPage();
        mainTabs.TabPages.Add(this.resultsTab);
        this.mainTabs.ResumeLayout();
        // When the setting is off, the method returns before touching TrayIcon. In that case no
        // NotifyIcon is created and no FormClosing handler is attached.
        if (!AppSettings.Current.ShowTrayIcon.BoolValue)
        {
            return;
        }
        this.TrayIcon.Visible = true;
    }
    /// <summary>
    /// Rebuilds the caption from scratch, because Text is overwritten with Endpoints.ReportUrl
    /// before anything is appended. Repeated calls therefore never stack suffixes. Example: an
    /// administrator with a selected provider named A gets the base text, then
    /// StringTable.Get(13716), then StringTable.Get(13755), then A.
    /// </summary>
    private void UpdateTitle()
    {
        var form = this;
        String title = Endpoints.ReportUrl;
        form.Text = title;
        if (ElevationHelper.IsAdministrator)
        {
            this.Text = this.Text + StringTable.Get(13716);
        }
        // SelectedProvider.Name is read only after HasSelectedProvider has been checked. Without a
        // selected provider, no provider suffix is appended.
        if (AccountStore.HasSelectedProvider)
        {
            this.Text = this.Text + StringTable.Get(13755) + AccountStore.SelectedProvider.Name;
        }
    }
    #endregion
}
