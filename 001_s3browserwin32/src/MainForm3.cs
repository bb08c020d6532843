/*
 * Builds and wires the main window. The constructor restores the saved size and position, then
 * builds the menu bar, file list, navigation bar, footer, folder tree, toolbar and a tab control
 * holding seven tab pages. It then subscribes form methods to static events on AppController,
 * FileFilter2, CallbackFileFilter and AsyncOperation, so work elsewhere in the program can update
 * the view, report status and ask the user for input. WndProc brings the window forward when a
 * custom message arrives. The tray icon is created lazily, the first time TrayIcon is read.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Imaging;


public partial class MainForm3 : LayoutForm
{
  private TabControl tabControl;
  private TransferListTab generalTab;
  private FileBrowserTab connectionManager;
  private FavoritesTab editOps;
  private InfoTabPage advancedTab;
  private PreviewTab historyTab;
  private ObjectListTab activityTracker;
  private ResultsTabPage aboutTab;
  private StatusTipPanel viewController;
  private FileListView contentPanel;
  private NavigationToolStrip statusPanel;
  private FooterPanel footerPanel;
  private FileTreeView logView;
  private MainToolStrip alertPresenter;
  /// <summary>
  /// Backing field for TrayIcon. It stays null until that property is first read, and
  /// CreateTabsStructure reads it only when the persist setting is on.
  /// </summary>
  private NotifyIcon trayIcon;
  /// <summary>
  /// Created when the form is constructed, unlike most items below, so it is never null even before
  /// the menus are built.
  /// </summary>
  private ToolStripMenuItem RecentItemsMenu = new ToolStripMenuItem();
  private ToolStripMenuItem NewWindowItem;
  private ToolStripMenuItem OpenFileItem;
  private ToolStripMenuItem SaveFileItem;
  private ToolStripMenuItem menuItem1;
  private ToolStripMenuItem tsmFile;
  private ToolStripMenuItem tsmRefreshListing;
  private ToolStripMenuItem tsmUpload;
  private ToolStripMenuItem tsmNew;
  private ToolStripMenuItem tsmPermissions;
  private ToolStripMenuItem tsmDelete;
  private ToolStripMenuItem tsmRename;
  private ToolStripMenuItem tsmCopyLink;
  private ToolStripMenuItem tsmCreateFolder;
  private ToolStripMenuItem tsmRefreshObj;
  private ToolStripMenuItem tsmViewFile;
  private ToolStripMenuItem tsmEditWith;
  private ToolStripMenuItem tsmCopyObject;
  private ToolStripMenuItem tsmShareWithFriends;
  private ToolStripMenuItem tsmShowObjectHistory;
  private ToolStripMenuItem tsmPreSignedUrlDownload;
  private ToolStripMenuItem tsmGetMetadata;
  private ToolStripMenuItem tsmSetMetadata;
  private ToolStripMenuItem tsmSortByName;
  private ToolStripMenuItem tsmSortByModifyDate;
  private ToolStripMenuItem tsmSortObjects;
  private ToolStripMenuItem tsmViewThumbnails;
  private ToolStripMenuItem tsmViewDetailed;
  private ToolStripMenuItem tsmViewObjects;
  private ToolStripMenuItem tsmTreeAddFavorite;
  private ToolStripMenuItem runMenu;
  private ToolStripMenuItem openMenu;
  private ToolStripMenuItem tsmTreeExpandAll;
  private ToolStripMenuItem tsmTree;
  private ToolStripMenuItem tsmTreeRefreshLevel;
  private ToolStripMenuItem tsmObjects;
  private ToolStripMenuItem tsmInfoDetailObjectMetadataValue;
  private ToolStripMenuItem tsmInfoObjectPermmissions;
  private ToolStripMenuItem tsmInfoCopyToClipboard;
  private ToolStripMenuItem tsmInfoOption1;
  private ToolStripMenuItem tsmInfoOption2;
  private ToolStripMenuItem startMenu;
  private ToolStripMenuItem tsmInfoObjectPermmissionsResultId;
  private ToolStripMenuItem tsmInfoObjectPermissionsResultAwta;
  private ToolStripMenuItem tsmInfoObjectPermissionsResultAwtg;
  private ToolStripMenuItem tsmInfoObjectPermissionsResultS3;
  private ToolStripMenuItem tsmInfoObjectPermissionsResultHttp;
  private ToolStripMenuItem tsmInfoObjectPermissionsResultBittorrent;
  private ToolStripMenuItem toolsMenu;
  private ToolStripSeparator toolsSeparator = new ToolStripSeparator();
  private ToolStripMenuItem tsmInfoRefreshObjectDetail;
  private ToolStripMenuItem tsmInfoClearObjectDetail;
  private ToolStripMenuItem tsmInfoDetailOpenObjectWith;
  private ToolStripMenuItem tsmInfoDetailShare;
  private ToolStripMenuItem tsmInfoObjectHistory;
  private ToolStripMenuItem tsmInfoSortByName;
  private ToolStripMenuItem tsmInfoSortByModifyDate;
  private ToolStripMenuItem tsmInfoSortObjects;
  private ToolStripMenuItem tsmInfoViewThumbnails;
  private ToolStripMenuItem tsmInfoViewDetails;
  private ToolStripMenuItem tsmInfoViewObjects;
  private ToolStripMenuItem tsmViewAdd;
  private ToolStripMenuItem tsmViewDelete;
  private ToolStripMenuItem viewMenu;
  private ToolStripSeparator viewSeparator = new ToolStripSeparator();
  private ToolStripMenuItem tsmInfoHelpAudit;
  private ToolStripMenuItem tsmInfoHelp;
  private ToolStripMenuItem tsmInfoRefreshLevel;
  private ToolStripMenuItem tsmInfo;
  private ToolStripMenuItem tsmInfoDetailCopyMetadataTitle;
  private ToolStripMenuItem tsmInfoDetailCopyMetadataValue;
  private ToolStripMenuItem tsmInfoDetailCopyMetadataPresentedNeat;
  private ToolStripMenuItem tsmInfoDetailCopyMetadataFormPostUploadHtml;
  private ToolStripMenuItem tsmInfoCopyListeningUrl;
  private ToolStripMenuItem tsmInfoCopyMetadataJson;
  private ToolStripMenuItem tsmInfoMetadataCopyToClipboardPresentedNeatText;
  private ToolStripMenuItem tsmInfoMetadataCopyToClipboardFormButtonHtml;
  private ToolStripMenuItem tsmInfoMetadataCopyToClipboardJsonText;
  private ToolStripMenuItem tsmInfoMetadataJsonValueEditor;
  private ToolStripMenuItem tsmInfoCopyMetadata;
  private ToolStripMenuItem tsmAccountLimits;
  private ToolStripMenuItem tsmBillingActivityDailyUsage;
  private ToolStripMenuItem tsmBillingActivityMonthlyUsage;
  private ToolStripMenuItem tsmBucketPolicyEditor;
  private ToolStripMenuItem tsmFileValidator;
  private ToolStripMenuItem tsmDownloadPayer;
  private ToolStripMenuItem tsmOnlineMonitoring;
  private ToolStripMenuItem tsmAbout;
  private ToolStripMenuItem viewMenuItem;
  private ToolStripMenuItem tsmAwtAdministration;
  private ToolStripMenuItem ContextCopyItem;
  private ToolStripMenuItem ContextDeleteItem;
  private ToolStripMenuItem ContextRefreshItem;
  private ToolStripMenuItem ContextSaveItem;
  private ToolStripMenuItem ContextPrintItem;
  private ToolStripMenuItem ContextFindItem;
  private ToolStripMenuItem ContextSelectAllItem;
  private ToolStripMenuItem ContextReplaceItem;
  private ToolStripMenuItem ContextPropertiesItem;
  private ToolStripMenuItem ContextZoomInItem;
  private ToolStripMenuItem ContextZoomOutItem;
  private ToolStripMenuItem ContextResetZoomItem;
  private ToolStripMenuItem ContextPasteItem;
  private ToolStripMenuItem ContextRotateItem;
  private ToolStripMenuItem ContextInspectItem;
  private ToolStripMenuItem ContextReloadItem;
  private ToolStripMenuItem ContextStopItem;
  private ToolStripMenuItem ContextHomeItem;
  private ToolStripMenuItem ContextBookmarkAddItem;
  private ToolStripMenuItem ContextBookmarkRemoveItem;
  private ToolStripMenuItem ContextBookmarksMenu;
  private ToolStripMenuItem ContextHistoryBackItem;
  private ToolStripMenuItem ContextHistoryForwardItem;
  private ToolStripMenuItem ContextNavigateMenu;
  private ToolStripMenuItem ContextLinkOpenItem;
  private ToolStripMenuItem ContextLinkCopyItem;
  private ToolStripMenuItem ContextLinkSaveItem;
  private ToolStripMenuItem ContextLinkPropertiesItem;
  private ToolStripMenuItem ContextLinkMenu;
  private ToolStripMenuItem ContextSourceItem;
  private ToolStripMenuItem menuItem78;
  private ToolStripMenuItem menuItem79;
  private ToolStripMenuItem menuItem80;
  private ToolStripMenuItem menuItem81;
  private ToolStripMenuItem menuItem82;
  private ToolStripMenuItem stopMenu;
  private ToolStripMenuItem menuItem83;
  private ToolStripMenuItem menuItem84;
  private ToolStripMenuItem menuItem85;
  private ToolStripMenuItem menuItem86;
  private ToolStripMenuItem menuItem87;
  private ToolStripMenuItem menuItem88;
  private ToolStripMenuItem syncMenu;
  private ToolStripSeparator syncSeparator = new ToolStripSeparator();
  private ToolStripMenuItem menuItem89;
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
  private ToolStripMenuItem helpMenu;
  private ToolStripSeparator helpSeparator = new ToolStripSeparator();
  private ToolStripMenuItem menuItem102;
  private ToolStripMenuItem menuItem103;
  private ToolStripMenuItem menuItem104;
  private XmlPageCrawler clientState;
  /// <summary>
  /// Starts empty when the form is constructed, so code that reads it never sees null.
  /// </summary>
  private List<FileItem> plugins = new List<FileItem>();
  private System.ComponentModel.IContainer components;
  /// <summary>
  /// CreateTabsStructure adds the tab control to this splitter's second panel, so the splitter must
  /// exist before that method runs.
  /// </summary>
  private SplitContainer mainSplitter;
  /// <summary>
  /// The folder tree and toolbar go into the first panel of this splitter; the file list,
  /// navigation bar and footer go into the second.
  /// </summary>
  private SplitContainer innerSplitter;

  /// <summary>
  /// Creates the notification-area icon and its menu on first access and returns the same instance
  /// on every later read.
  /// </summary>
  private NotifyIcon TrayIcon
  {
    get
    {
      // The null check guards the whole setup block, including the FormClosing subscription, so
      // repeated reads never attach duplicate handlers.
      if (trayIcon == null)
      {
        trayIcon = new NotifyIcon();
        // Copies the form's icon as it is at first access; changing the form's Icon later does not
        // update the tray icon.
        trayIcon.Icon = Icon;
        trayIcon.Text = AppStrings.ProductName;

        ToolStripMenuItem openItem = new ToolStripMenuItem(StringTable.a(16198));
        openItem.Image = s3browser_win32.Properties.Resources.Image115;
        openItem.Click += OnSyncClicked;

        ToolStripMenuItem exitItem = new ToolStripMenuItem();
        exitItem.Text = StringTable.a(16200);
        exitItem.Image = s3browser_win32.Properties.Resources.Image87;
        exitItem.Click += OnExitClicked;

        ContextMenuStrip trayMenu = new ContextMenuStrip();
        // The tray menu has three entries in this order: the open item, a separator, then the exit
        // item.
        trayMenu.Items.AddRange(new ToolStripItem[] { openItem, new ToolStripSeparator(), exitItem });
        trayIcon.ContextMenuStrip = trayMenu;
        // Mouse clicks on the icon itself go to OnTrayMouseUp, separately from the context menu
        // items.
        trayIcon.MouseClick += OnTrayMouseUp;
        // The closing handler is attached only when the tray icon is created, so forms that never
        // read TrayIcon do not run OnFormClosing.
        FormClosing += OnFormClosing;
      }
      return trayIcon;
    }
  }

  /// <summary>
  /// The base class receives a default client size of 1024 by 768.
  /// </summary>
  public MainForm3() : base(new Size(1024, 768))
  {
    // InitializeComponent must run first, because the steps below add controls into the splitters
    // and restore bounds on the form.
    InitializeComponent();
    RestoreSizeAndPosition();
    CreateTabsStructure();
    // These are static events, so each handler runs whenever the event is raised anywhere in the
    // program, from any part that raises it.
    AppController.Changed += new AppController.SimpleHandler(RefreshView);
    AppController.MessageRaised += new AppController.MessageHandler(ShowStatusMessage);
    AppController.taskDoneHandler += new AppController.SimpleHandler(AddRightAlignedMenu);
    AppController.ProgressChanged += new AppController.ProgressHandler(ShowNotification);
    // The filter and operation events let background work ask the user for a path, a per-file
    // decision, an all-files decision or error text through dialogs owned by this form.
    FileFilter2.Resolving += new FileFilter2.PathResolver(ShowInputDialog);
    CallbackFileFilter.Resolving += new CallbackFileFilter.FileDecisionHandler(ShowEditDialog);
    CallbackFileFilter.AllDecision += new CallbackFileFilter.FileDecisionHandler(ShowFilterDialog);
    AsyncOperation.ErrorTextRequested += new AsyncOperation.ErrorTextHandler(PromptForText);
    WireFormEvents();

    // Shown is raised once, when the form is first displayed, so OnRefreshAll runs only after the
    // controls are built and visible.
    this.Shown += new EventHandler(OnRefreshAll);
  }

  protected override void WndProc(ref Message message)
  {
    // A custom message asks an already running window to show itself: it is shown, brought to the
    // foreground and restored from a minimized or maximized state.
    if (message.Msg == WindowMessages.ShowInstance)
    {
      base.Show();

      NativeFileApi.SetForegroundWindow(this.Handle);

      WindowState = FormWindowState.Normal;
    }

    // The base handler still runs for every message, including ShowInstance, so default processing
    // is not skipped.
    base.WndProc(ref message);
  }

  private void CreateTabsStructure()
  {
    // The strip is assigned as MainMenuStrip and also added to Controls; both are needed for it to
    // appear and to act as the form's menu.
    this.MainMenuStrip = CreateMainMenu();
    this.Controls.Add(MainMenuStrip);
    // Sets the window title. It builds no menu items, whatever its name suggests.
    CreateMainTopMenu();
    // 
    // File list
    // 
    contentPanel = new FileListView();
    // Each view gets its own context menu, built fresh by its factory method.
    contentPanel.ContextMenuStrip = CreateContextMenu();
    // The file list raises events when its items change, when it scrolls and when the selection
    // changes; the selection handler updates menu state to match the selection.
    contentPanel.ItemsChanged += new FileListView.DirectoryChangedHandler(RunScript);
    contentPanel.Scrolled += new FileListView.NotifyHandler(OnReloadClicked);
    contentPanel.SelectionChanged += new FileListView.NotifyHandler(ApplyMenuState);
    innerSplitter.Panel2.Controls.Add(contentPanel);
    // 
    // Navigation bar
    // 
    statusPanel = new NavigationToolStrip();
    // Path and filter requests from the navigation bar go to form handlers rather than straight to
    // the file list.
    statusPanel.PathCallback += new NavigationToolStrip.PathInvokedHandler(RunForProfile);
    statusPanel.FilterCallback += new NavigationToolStrip.FilterInvokedHandler(SetStatusText);
    innerSplitter.Panel2.Controls.Add(statusPanel);
    // 
    // Footer
    // 
    footerPanel = new FooterPanel();
    innerSplitter.Panel2.Controls.Add(footerPanel);
    // 
    // Folder tree
    // 
    logView = new FileTreeView();
    logView.ContextMenuStrip = CreateTreeContextMenu();
    // Selecting a tree node and activating a node go to two separate handlers.
    logView.SelectionChanged += new FileTreeView.NodeHandler(RunDefault);
    logView.NodeActivated += new FileTreeView.NodeHandler(EnableSyncMenus);
    innerSplitter.Panel1.Controls.Add(logView);
    // 
    // Toolbar
    // 
    alertPresenter = new MainToolStrip();
    innerSplitter.Panel1.Controls.Add(alertPresenter);
    // Receives the already-created file list, so contentPanel must be built before this line.
    viewController = new StatusTipPanel(contentPanel);
    // 
    // TabControl
    // 
    tabControl = new TabControl();
    tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
    mainSplitter.Panel2.Controls.Add(tabControl);
    // Suspending layout while the seven pages are added avoids repeated layout passes;
    // ResumeLayout below does one layout pass for all of them.
    tabControl.SuspendLayout();

    generalTab = new TransferListTab();
    tabControl.TabPages.Add(generalTab);

    // These pages receive the tab control itself, so they can work with their sibling pages.
    connectionManager = new FileBrowserTab(tabControl);
    tabControl.TabPages.Add(connectionManager);

    editOps = new FavoritesTab(tabControl);
    tabControl.TabPages.Add(editOps);

    advancedTab = new InfoTabPage(tabControl);
    tabControl.TabPages.Add(advancedTab);

    historyTab = new PreviewTab(tabControl);
    tabControl.TabPages.Add(historyTab);

    // This page takes references to four earlier pages, so those four must be constructed before
    // it. Tab order on screen matches the order of the Add calls.
    activityTracker = new ObjectListTab(tabControl, advancedTab, connectionManager, editOps, historyTab);
    tabControl.TabPages.Add(activityTracker);

    aboutTab = new ResultsTabPage();
    tabControl.TabPages.Add(aboutTab);

    tabControl.ResumeLayout();

    // Reading TrayIcon creates the icon, so the icon and its closing handler exist only when this
    // setting is true.
    if (AppSettings.Instance.Persist.BoolValue)
    {
      TrayIcon.Visible = true;
    }
  }

  /// <summary>
  /// Composes the window title from up to three parts. For example, with base text T, administrator
  /// suffix A, separator S and account label L, an elevated process with an account selected gets
  /// the title T+A+S+L, and a non-elevated process with no account gets just T.
  /// </summary>
  private void CreateMainTopMenu()
  {
    this.Text = AppStrings.DetailsText;
    // The suffix is appended only when the process runs with administrator rights.
    if (ElevationHelper.IsAdministrator)
    {
      this.Text += StringTable.a(16247);
    }

    // The account part is added only when an account is selected; otherwise the title stays as the
    // base text plus any administrator suffix.
    if (AccountManager.HasSelectedAccount)
    {
      this.Text = this.Text + StringTable.a(16230) + AccountManager.SelectedAccount.AccountLabel;
    }
  }
}
