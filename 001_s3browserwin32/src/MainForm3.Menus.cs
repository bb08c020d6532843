/*
 * Builds the window's WinForms menus: a main MenuStrip with six top-level entries, an accounts
 * drop-down rebuilt from AccountManager.Accounts, and two ContextMenuStrips whose items repeat the
 * text ids, images and layout of two main-menu drop-downs. CreateMainMenu calls PrepareMenu first,
 * so the accounts drop-down is already filled when it joins the strip. Clicking an account runs
 * OnAccountItemClicked, which moves the check mark and writes AccountManager.SelectedAccount
 * before calling AppController.NotifyChanged. Every named item is stored in a form field and wired
 * to a handler of the partial class, and each builder call overwrites the fields set by an earlier
 * call.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

public partial class MainForm3 : LayoutForm
{
	/// <summary>
	/// Returns a new MenuStrip on each call; nothing here adds it to the form's controls, so the
	/// caller must attach it.
	/// </summary>
	private MenuStrip CreateMainMenu()
	{
		// PrepareMenu sets RecentItemsMenu's text and drop-down, and RecentItemsMenu is the first
		// top-level entry added at the end of this method. RecentItemsMenu itself is never created
		// in this file, so the field must already hold an item before this runs.
		PrepareMenu();
		// The items from tsmFile to tsmSetMetadata form tsmObjects' flat list, and most start with
		// Enabled = false. ShortcutKeyDisplayString only paints hint text beside an item and binds
		// no key; only ShortcutKeys does that, so the hints in this block trigger nothing through
		// this menu.
		tsmFile = new ToolStripMenuItem();
		tsmFile.Enabled = false;
		tsmFile.Image = s3browser_win32.Properties.Resources.Image6;
		// Display id 16226 is also the hint on tsmInfoObjectPermissionsResultHttp. In
		// CreateTreeContextMenu, the item with tsmFile's text id and image, ContextCopyItem, holds
		// the real key Ctrl+N.
		tsmFile.ShortcutKeyDisplayString = StringTable.a(16226);
		tsmFile.Text = StringTable.a(16235);
		tsmFile.Click += OnShowAbout;
		tsmRefreshListing = new ToolStripMenuItem();
		tsmRefreshListing.Enabled = false;
		tsmRefreshListing.Image = s3browser_win32.Properties.Resources.Image76;
		tsmRefreshListing.ShortcutKeyDisplayString = StringTable.a(16263);
		tsmRefreshListing.Text = StringTable.a(6101);
		tsmRefreshListing.Click += OnRunProfile;
		// tsmUpload has no Enabled line, so it keeps the default true, unlike its disabled
		// neighbours in this drop-down.
		tsmUpload = new ToolStripMenuItem();
		tsmUpload.Image = s3browser_win32.Properties.Resources.Image146;
		tsmUpload.ShortcutKeyDisplayString = StringTable.a(16259);
		tsmUpload.Text = StringTable.a(16268);
		tsmUpload.Click += OnStopAll;
		tsmNew = new ToolStripMenuItem();
		tsmNew.Enabled = false;
		tsmNew.Image = s3browser_win32.Properties.Resources.Image65;
		tsmNew.Text = StringTable.a(16315);
		tsmNew.Click += OnCreateProfileClicked;
		tsmPermissions = new ToolStripMenuItem();
		tsmPermissions.Enabled = false;
		tsmPermissions.Image = s3browser_win32.Properties.Resources.Image84;
		tsmPermissions.Text = StringTable.a(16343);
		tsmPermissions.Click += OnChooseFolderClicked;
		tsmDelete = new ToolStripMenuItem();
		tsmDelete.Enabled = false;
		tsmDelete.Image = s3browser_win32.Properties.Resources.Image114;
		tsmDelete.ShortcutKeyDisplayString = StringTable.a(16335);
		tsmDelete.Text = StringTable.a(16372);
		tsmDelete.Click += OnPauseClicked;
		tsmRename = new ToolStripMenuItem();
		tsmRename.Enabled = false;
		tsmRename.Image = s3browser_win32.Properties.Resources.Image7;
		tsmRename.ShortcutKeyDisplayString = StringTable.a(16365);
		tsmRename.Text = StringTable.a(16362);
		tsmRename.Click += OnChangeFolderClicked;
		tsmCopyLink = new ToolStripMenuItem();
		tsmCopyLink.Enabled = false;
		tsmCopyLink.Image = s3browser_win32.Properties.Resources.Image172;
		tsmCopyLink.ShortcutKeyDisplayString = StringTable.a(15872);
		tsmCopyLink.Text = StringTable.a(15881);
		tsmCopyLink.Click += OnOpenFolderClicked;
		tsmCreateFolder = new ToolStripMenuItem();
		tsmCreateFolder.Enabled = false;
		tsmCreateFolder.Image = s3browser_win32.Properties.Resources.Image26;
		tsmCreateFolder.Text = StringTable.a(15904);
		tsmCreateFolder.Click += OnCheckUpdates;
		tsmRefreshObj = new ToolStripMenuItem();
		tsmRefreshObj.Enabled = false;
		tsmRefreshObj.Image = s3browser_win32.Properties.Resources.Image24;
		tsmRefreshObj.ShortcutKeyDisplayString = StringTable.a(15960);
		tsmRefreshObj.Text = StringTable.a(15937);
		tsmRefreshObj.Click += OnBackupClicked;
		tsmViewFile = new ToolStripMenuItem();
		tsmViewFile.Enabled = false;
		tsmViewFile.Image = s3browser_win32.Properties.Resources.Image125;
		tsmViewFile.ShortcutKeyDisplayString = StringTable.a(15996);
		tsmViewFile.Text = StringTable.a(15973);
		tsmViewFile.Click += OnOptionsClicked;
		tsmEditWith = new ToolStripMenuItem();
		tsmEditWith.Enabled = false;
		tsmEditWith.Image = s3browser_win32.Properties.Resources.Image80;
		tsmEditWith.ShortcutKeyDisplayString = StringTable.a(16029);
		tsmEditWith.Text = StringTable.a(16026);
		tsmEditWith.Click += OnScheduleClicked;
		tsmCopyObject = new ToolStripMenuItem();
		tsmCopyObject.Enabled = false;
		tsmCopyObject.Image = s3browser_win32.Properties.Resources.Image187;
		tsmCopyObject.ShortcutKeyDisplayString = StringTable.a(16057);
		tsmCopyObject.Text = StringTable.a(16044);
		tsmCopyObject.Click += OnHistoryClicked;
		tsmShareWithFriends = new ToolStripMenuItem();
		tsmShareWithFriends.Enabled = false;
		tsmShareWithFriends.Image = s3browser_win32.Properties.Resources.Image72;
		tsmShareWithFriends.ShortcutKeyDisplayString = StringTable.a(16065);
		tsmShareWithFriends.Text = StringTable.a(16116);
		tsmShareWithFriends.Click += OnSupportClicked;
		tsmShowObjectHistory = new ToolStripMenuItem();
		tsmShowObjectHistory.Enabled = false;
		tsmShowObjectHistory.Image = s3browser_win32.Properties.Resources.Image133;
		tsmShowObjectHistory.ShortcutKeyDisplayString = StringTable.a(16105);
		tsmShowObjectHistory.Text = StringTable.a(12566);
		tsmShowObjectHistory.Click += ShowBrowserDialog;
		tsmPreSignedUrlDownload = new ToolStripMenuItem();
		tsmPreSignedUrlDownload.Enabled = false;
		tsmPreSignedUrlDownload.Image = s3browser_win32.Properties.Resources.Image68;
		tsmPreSignedUrlDownload.ShortcutKeyDisplayString = StringTable.a(12552);
		tsmPreSignedUrlDownload.Text = StringTable.a(12593);
		tsmPreSignedUrlDownload.Click += ShowViewerDialog;
		tsmGetMetadata = new ToolStripMenuItem();
		tsmGetMetadata.Enabled = false;
		tsmGetMetadata.Image = s3browser_win32.Properties.Resources.Image20;
		tsmGetMetadata.ShortcutKeyDisplayString = StringTable.a(12590);
		tsmGetMetadata.Text = StringTable.a(12631);
		tsmGetMetadata.Click += ShowAboutDialog;
		tsmSetMetadata = new ToolStripMenuItem();
		tsmSetMetadata.Enabled = false;
		tsmSetMetadata.Image = s3browser_win32.Properties.Resources.Image193;
		tsmSetMetadata.ShortcutKeyDisplayString = StringTable.a(12610);
		tsmSetMetadata.Text = StringTable.a(12619);
		tsmSetMetadata.Click += RunSession;
		// The two sort children get no image and no Enabled line, so they stay enabled. They are
		// reachable only through tsmSortObjects, which starts disabled, and a disabled parent does
		// not open its drop-down.
		tsmSortByName = new ToolStripMenuItem();
		tsmSortByName.Text = StringTable.a(35919);
		tsmSortByName.Click += MoveAllItems;
		tsmSortByModifyDate = new ToolStripMenuItem();
		tsmSortByModifyDate.Text = StringTable.a(35958);
		tsmSortByModifyDate.Click += OpenCurrentFileAlt;
		tsmSortObjects = new ToolStripMenuItem();
		// Only the leaf items have Click handlers; the parent tsmSortObjects has none and only
		// opens the submenu. The same holds for tsmViewObjects below.
		tsmSortObjects.DropDownItems.AddRange(new ToolStripItem[] {
			tsmSortByName,
			tsmSortByModifyDate
		});
		tsmSortObjects.Enabled = false;
		tsmSortObjects.Image = s3browser_win32.Properties.Resources.Image74;
		tsmSortObjects.Text = StringTable.a(12641);
		tsmViewThumbnails = new ToolStripMenuItem();
		tsmViewThumbnails.Text = StringTable.a(12698);
		// The view pair repeats the sort pair's pattern, with SetFlagTrue and SetFlagFalse on the
		// two leaves.
		tsmViewThumbnails.Click += SetFlagTrue;
		tsmViewDetailed = new ToolStripMenuItem();
		tsmViewDetailed.Text = StringTable.a(12674);
		tsmViewDetailed.Click += SetFlagFalse;
		tsmViewObjects = new ToolStripMenuItem();
		tsmViewObjects.DropDownItems.AddRange(new ToolStripItem[] {
			tsmViewThumbnails,
			tsmViewDetailed
		});
		tsmViewObjects.Enabled = false;
		tsmViewObjects.Image = s3browser_win32.Properties.Resources.Image196;
		tsmViewObjects.Text = StringTable.a(12682);
		tsmTreeAddFavorite = new ToolStripMenuItem();
		tsmTreeAddFavorite.Image = s3browser_win32.Properties.Resources.Image31;
		tsmTreeAddFavorite.Text = StringTable.a(12716);
		tsmTreeAddFavorite.Click += OpenSettings;
		// runMenu and openMenu are field names used as they stand; both go into tsmTree's
		// drop-down and, unlike tsmTree, start enabled.
		runMenu = new ToolStripMenuItem();
		runMenu.Image = s3browser_win32.Properties.Resources.Image37;
		runMenu.Text = StringTable.a(12772);
		runMenu.Click += OnOptionsClick;
		openMenu = new ToolStripMenuItem();
		openMenu.Image = s3browser_win32.Properties.Resources.Image40;
		openMenu.Text = StringTable.a(12336);
		openMenu.Click += RunOnAllProfiles;
		tsmTreeExpandAll = new ToolStripMenuItem();
		tsmTreeExpandAll.Image = s3browser_win32.Properties.Resources.Image44;
		tsmTreeExpandAll.Text = StringTable.a(12304);
		tsmTreeExpandAll.Click += OnOpenProfileClick;
		tsmTree = new ToolStripMenuItem();
		tsmTree.Enabled = false;
		tsmTree.Image = s3browser_win32.Properties.Resources.Image30;
		tsmTree.Text = StringTable.a(12303);
		// The two separators split tsmTree's drop-down into three groups: tsmTreeAddFavorite with
		// runMenu, then openMenu, then tsmTreeExpandAll.
		tsmTree.DropDownItems.AddRange(new ToolStripItem[] {
			tsmTreeAddFavorite,
			runMenu,
			new ToolStripSeparator(),
			openMenu,
			new ToolStripSeparator(),
			tsmTreeExpandAll
		});
		// DropDownOpening fires each time the drop-down is about to show, before its children are
		// drawn, so OnSaveClick runs on every open and not only once.
		tsmTree.DropDownOpening += OnSaveClick;
		tsmTreeRefreshLevel = new ToolStripMenuItem();
		tsmTreeRefreshLevel.Enabled = false;
		tsmTreeRefreshLevel.Image = s3browser_win32.Properties.Resources.Image163;
		// This is the only item of tsmObjects with a real ShortcutKeys value, Ctrl+P.
		// ContextSourceItem in the tree menu gets the same text id, image and key.
		tsmTreeRefreshLevel.ShortcutKeys = Keys.P | Keys.Control;
		tsmTreeRefreshLevel.Text = StringTable.a(12738);
		tsmTreeRefreshLevel.Click += DeactivateAdvancedTab;
		tsmObjects = new ToolStripMenuItem();
		tsmObjects.Text = StringTable.a(12796);
		// The array order is the display order. CreateTreeContextMenu lays out its own items in
		// this same order, with separators at the same positions. Each separator is a fresh
		// instance here, because a ToolStripItem can sit in only one strip at a time.
		tsmObjects.DropDownItems.AddRange(new ToolStripItem[] {
			tsmFile,
			tsmRefreshListing,
			tsmUpload,
			new ToolStripSeparator(),
			tsmNew,
			tsmPermissions,
			new ToolStripSeparator(),
			tsmDelete,
			tsmRename,
			tsmCopyLink,
			new ToolStripSeparator(),
			tsmCreateFolder,
			new ToolStripSeparator(),
			tsmRefreshObj,
			tsmViewFile,
			tsmEditWith,
			tsmCopyObject,
			new ToolStripSeparator(),
			tsmShareWithFriends,
			tsmShowObjectHistory,
			tsmPreSignedUrlDownload,
			tsmGetMetadata,
			new ToolStripSeparator(),
			tsmSetMetadata,
			new ToolStripSeparator(),
			tsmSortObjects,
			new ToolStripSeparator(),
			tsmViewObjects,
			new ToolStripSeparator(),
			tsmTree,
			new ToolStripSeparator(),
			tsmTreeRefreshLevel
		});
		// tsmInfo's items start here. CreateContextMenu repeats them, from menuItem78 on, with the
		// same text ids and images.
		tsmInfoDetailObjectMetadataValue = new ToolStripMenuItem();
		tsmInfoDetailObjectMetadataValue.Enabled = false;
		tsmInfoDetailObjectMetadataValue.Image = s3browser_win32.Properties.Resources.Image82;
		tsmInfoDetailObjectMetadataValue.ShortcutKeyDisplayString = StringTable.a(12791);
		tsmInfoDetailObjectMetadataValue.Text = StringTable.a(42986);
		tsmInfoDetailObjectMetadataValue.Click += ResetOnLoad;
		tsmInfoObjectPermmissions = new ToolStripMenuItem();
		tsmInfoObjectPermmissions.Enabled = false;
		tsmInfoObjectPermmissions.Image = s3browser_win32.Properties.Resources.Image174;
		// Display id 12610 is tsmSetMetadata's hint. The tree menu gives Ctrl+U to
		// ContextHomeItem, tsmSetMetadata's twin, and menuItem79, this item's twin in the
		// file-list menu, gets Ctrl+U as well.
		tsmInfoObjectPermmissions.ShortcutKeyDisplayString = StringTable.a(12610);
		tsmInfoObjectPermmissions.Text = StringTable.a(12373);
		tsmInfoObjectPermmissions.Click += ShowHelp;
		tsmInfoCopyToClipboard = new ToolStripMenuItem();
		tsmInfoCopyToClipboard.Enabled = false;
		tsmInfoCopyToClipboard.Image = s3browser_win32.Properties.Resources.Image105;
		tsmInfoCopyToClipboard.ShortcutKeyDisplayString = StringTable.a(12378);
		tsmInfoCopyToClipboard.Text = StringTable.a(12361);
		tsmInfoCopyToClipboard.Click += ShowLicense;
		tsmInfoOption1 = new ToolStripMenuItem();
		tsmInfoOption1.Enabled = false;
		tsmInfoOption1.Image = s3browser_win32.Properties.Resources.Image70;
		tsmInfoOption1.ShortcutKeyDisplayString = StringTable.a(12415);
		tsmInfoOption1.Text = StringTable.a(12388);
		tsmInfoOption1.Click += OnEnableEditMenus;
		tsmInfoOption2 = new ToolStripMenuItem();
		tsmInfoOption2.Enabled = false;
		tsmInfoOption2.Image = s3browser_win32.Properties.Resources.Image64;
		tsmInfoOption2.ShortcutKeyDisplayString = StringTable.a(53425);
		tsmInfoOption2.Text = StringTable.a(52619);
		tsmInfoOption2.Click += OnEnableViewMenus;
		startMenu = new ToolStripMenuItem();
		startMenu.Enabled = false;
		startMenu.Image = s3browser_win32.Properties.Resources.Image139;
		startMenu.ShortcutKeyDisplayString = StringTable.a(12384);
		startMenu.Text = StringTable.a(12393);
		startMenu.Click += OnSaveSettings;
		tsmInfoObjectPermmissionsResultId = new ToolStripMenuItem();
		tsmInfoObjectPermmissionsResultId.Enabled = false;
		// Image65 is also tsmNew's image, but the text ids differ.
		tsmInfoObjectPermmissionsResultId.Image = s3browser_win32.Properties.Resources.Image65;
		tsmInfoObjectPermmissionsResultId.ShortcutKeyDisplayString = StringTable.a(12439);
		tsmInfoObjectPermmissionsResultId.Text = StringTable.a(12442);
		tsmInfoObjectPermmissionsResultId.Click += SetFalseFlag;
		tsmInfoObjectPermissionsResultAwta = new ToolStripMenuItem();
		tsmInfoObjectPermissionsResultAwta.Enabled = false;
		tsmInfoObjectPermissionsResultAwta.Image = s3browser_win32.Properties.Resources.Image131;
		tsmInfoObjectPermissionsResultAwta.ShortcutKeyDisplayString = StringTable.a(12428);
		tsmInfoObjectPermissionsResultAwta.Text = StringTable.a(12467);
		tsmInfoObjectPermissionsResultAwta.Click += SetTrueFlag;
		tsmInfoObjectPermissionsResultAwtg = new ToolStripMenuItem();
		tsmInfoObjectPermissionsResultAwtg.Enabled = false;
		tsmInfoObjectPermissionsResultAwtg.Image = s3browser_win32.Properties.Resources.Image85;
		tsmInfoObjectPermissionsResultAwtg.ShortcutKeyDisplayString = StringTable.a(12453);
		tsmInfoObjectPermissionsResultAwtg.Text = StringTable.a(12454);
		tsmInfoObjectPermissionsResultAwtg.Click += ShowShortcutsDialog;
		tsmInfoObjectPermissionsResultS3 = new ToolStripMenuItem();
		tsmInfoObjectPermissionsResultS3.Enabled = false;
		tsmInfoObjectPermissionsResultS3.Image = s3browser_win32.Properties.Resources.Image76;
		// This item reuses tsmRefreshListing's image and display id 16263. Tracing the keys:
		// tsmRefreshListing's tree twin, ContextDeleteItem, has Keys.Delete, so menuItem86, this
		// item's file-list twin, gets Keys.Delete too.
		tsmInfoObjectPermissionsResultS3.ShortcutKeyDisplayString = StringTable.a(16263);
		tsmInfoObjectPermissionsResultS3.Text = StringTable.a(62371);
		tsmInfoObjectPermissionsResultS3.Click += ToggleFirst;
		tsmInfoObjectPermissionsResultHttp = new ToolStripMenuItem();
		tsmInfoObjectPermissionsResultHttp.Enabled = false;
		tsmInfoObjectPermissionsResultHttp.Image = s3browser_win32.Properties.Resources.Image98;
		// The same trace applies: 16226 is tsmFile's hint, whose tree twin ContextCopyItem has
		// Ctrl+N, so menuItem87 gets Ctrl+N.
		tsmInfoObjectPermissionsResultHttp.ShortcutKeyDisplayString = StringTable.a(16226);
		tsmInfoObjectPermissionsResultHttp.Text = StringTable.a(12457);
		tsmInfoObjectPermissionsResultHttp.Click += ToggleSecond;
		tsmInfoObjectPermissionsResultBittorrent = new ToolStripMenuItem();
		tsmInfoObjectPermissionsResultBittorrent.Enabled = false;
		tsmInfoObjectPermissionsResultBittorrent.Image = s3browser_win32.Properties.Resources.Image146;
		// 16259 is tsmUpload's hint; its tree twin ContextRefreshItem has F5, which menuItem88
		// receives.
		tsmInfoObjectPermissionsResultBittorrent.ShortcutKeyDisplayString = StringTable.a(16259);
		tsmInfoObjectPermissionsResultBittorrent.Text = StringTable.a(51911);
		tsmInfoObjectPermissionsResultBittorrent.Click += ToggleThird;
		// toolsMenu starts enabled, unlike the items around it. It is followed in tsmInfo by the
		// toolsSeparator field rather than an inline separator, so that separator instance can be
		// reached by name.
		toolsMenu = new ToolStripMenuItem();
		toolsMenu.Image = s3browser_win32.Properties.Resources.Image111;
		toolsMenu.Text = StringTable.a(12485);
		toolsMenu.Click += EditSelectedItems;
		tsmInfoRefreshObjectDetail = new ToolStripMenuItem();
		tsmInfoRefreshObjectDetail.Enabled = false;
		tsmInfoRefreshObjectDetail.Image = s3browser_win32.Properties.Resources.Image114;
		// tsmInfoRefreshObjectDetail copies tsmDelete's image, text id 16372 and display id 16335.
		// tsmDelete's tree twin, ContextFindItem, holds Ctrl+L, and menuItem89 gets Ctrl+L.
		tsmInfoRefreshObjectDetail.ShortcutKeyDisplayString = StringTable.a(16335);
		tsmInfoRefreshObjectDetail.Text = StringTable.a(16372);
		tsmInfoRefreshObjectDetail.Click += FileOpsRun;
		tsmInfoClearObjectDetail = new ToolStripMenuItem();
		tsmInfoClearObjectDetail.Enabled = false;
		tsmInfoClearObjectDetail.Image = s3browser_win32.Properties.Resources.Image62;
		tsmInfoClearObjectDetail.ShortcutKeyDisplayString = StringTable.a(12530);
		tsmInfoClearObjectDetail.Text = StringTable.a(12539);
		tsmInfoClearObjectDetail.Click += EditOpsRun;
		tsmInfoDetailOpenObjectWith = new ToolStripMenuItem();
		tsmInfoDetailOpenObjectWith.Enabled = false;
		tsmInfoDetailOpenObjectWith.Image = s3browser_win32.Properties.Resources.Image193;
		// Display id 16029 is tsmEditWith's hint; its tree twin ContextResetZoomItem has Ctrl+W,
		// which also goes to menuItem91.
		tsmInfoDetailOpenObjectWith.ShortcutKeyDisplayString = StringTable.a(16029);
		tsmInfoDetailOpenObjectWith.Text = StringTable.a(12619);
		tsmInfoDetailOpenObjectWith.Click += RunSelectedSession;
		tsmInfoDetailShare = new ToolStripMenuItem();
		tsmInfoDetailShare.Enabled = false;
		tsmInfoDetailShare.Image = s3browser_win32.Properties.Resources.Image160;
		// Display id 13077 appears on no item of tsmObjects, so menuItem92, this item's file-list
		// twin, gets no key.
		tsmInfoDetailShare.ShortcutKeyDisplayString = StringTable.a(13077);
		tsmInfoDetailShare.Text = StringTable.a(13074);
		tsmInfoDetailShare.Click += ZoomIn;
		tsmInfoObjectHistory = new ToolStripMenuItem();
		tsmInfoObjectHistory.Enabled = false;
		tsmInfoObjectHistory.Image = s3browser_win32.Properties.Resources.Image161;
		// Display id 16105 is tsmShowObjectHistory's hint; its tree twin ContextInspectItem has
		// Ctrl+I, and menuItem93 gets the same.
		tsmInfoObjectHistory.ShortcutKeyDisplayString = StringTable.a(16105);
		tsmInfoObjectHistory.Text = StringTable.a(13063);
		tsmInfoObjectHistory.Click += ZoomOut;
		tsmInfoSortByName = new ToolStripMenuItem();
		tsmInfoSortByName.Text = StringTable.a(35919);
		tsmInfoSortByName.Click += OpenBothNormal;
		tsmInfoSortByModifyDate = new ToolStripMenuItem();
		tsmInfoSortByModifyDate.Text = StringTable.a(35958);
		tsmInfoSortByModifyDate.Click += OpenBothAlt;
		tsmInfoSortObjects = new ToolStripMenuItem();
		tsmInfoSortObjects.Enabled = false;
		tsmInfoSortObjects.Image = s3browser_win32.Properties.Resources.Image74;
		tsmInfoSortObjects.Text = StringTable.a(12641);
		tsmInfoSortObjects.DropDownItems.AddRange(new ToolStripItem[] {
			tsmInfoSortByName,
			tsmInfoSortByModifyDate
		});
		tsmInfoViewThumbnails = new ToolStripMenuItem();
		tsmInfoViewThumbnails.Text = StringTable.a(12698);
		tsmInfoViewThumbnails.Click += SetBothTrue;
		tsmInfoViewDetails = new ToolStripMenuItem();
		tsmInfoViewDetails.Text = StringTable.a(12674);
		tsmInfoViewDetails.Click += SetBothFalse;
		tsmInfoViewObjects = new ToolStripMenuItem();
		tsmInfoViewObjects.Enabled = false;
		tsmInfoViewObjects.Image = s3browser_win32.Properties.Resources.Image196;
		tsmInfoViewObjects.Text = StringTable.a(12682);
		tsmInfoViewObjects.DropDownItems.AddRange(new ToolStripItem[] {
			tsmInfoViewThumbnails,
			tsmInfoViewDetails
		});
		// viewMenu reuses tsmTree's image and text id 12303. Its second child has
		// tsmTreeExpandAll's image and text id, and its first child has openMenu's image with its
		// own text id, 13134.
		viewMenu = new ToolStripMenuItem();
		viewMenu.Enabled = false;
		viewMenu.Image = s3browser_win32.Properties.Resources.Image30;
		viewMenu.Text = StringTable.a(12303);
		tsmViewAdd = new ToolStripMenuItem();
		tsmViewAdd.Image = s3browser_win32.Properties.Resources.Image40;
		tsmViewAdd.Text = StringTable.a(13134);
		tsmViewAdd.Click += OpenSelectedBrowse;
		tsmViewDelete = new ToolStripMenuItem();
		tsmViewDelete.Image = s3browser_win32.Properties.Resources.Image44;
		tsmViewDelete.Text = StringTable.a(12304);
		tsmViewDelete.Click += OnCloseClickAgain;
		viewMenu.DropDownItems.AddRange(new ToolStripItem[] {
			tsmViewAdd,
			new ToolStripSeparator(),
			tsmViewDelete
		});
		// OnExitClick runs each time viewMenu's drop-down is about to open.
		viewMenu.DropDownOpening += OnExitClick;
		tsmInfoHelpAudit = new ToolStripMenuItem();
		tsmInfoHelpAudit.Image = s3browser_win32.Properties.Resources.Image197;
		tsmInfoHelpAudit.Text = StringTable.a(13116);
		tsmInfoHelpAudit.Click += ExportSelected;
		// tsmInfoHelp starts disabled, but its only child, tsmInfoHelpAudit, has no Enabled line
		// and so stays enabled.
		tsmInfoHelp = new ToolStripMenuItem();
		tsmInfoHelp.Enabled = false;
		tsmInfoHelp.Image = s3browser_win32.Properties.Resources.Image8;
		tsmInfoHelp.Text = StringTable.a(56666);
		tsmInfoHelp.DropDownItems.Add(tsmInfoHelpAudit);
		tsmInfoRefreshLevel = new ToolStripMenuItem();
		tsmInfoRefreshLevel.Enabled = false;
		tsmInfoRefreshLevel.Image = s3browser_win32.Properties.Resources.Image163;
		// Display id 13096 appears on no item of tsmObjects, so menuItem104, this item's twin,
		// gets no real key.
		tsmInfoRefreshLevel.ShortcutKeyDisplayString = StringTable.a(13096);
		tsmInfoRefreshLevel.Text = StringTable.a(12738);
		tsmInfoRefreshLevel.Click += ViewOpsRunAgain;
		tsmInfo = new ToolStripMenuItem();
		tsmInfo.Text = StringTable.a(13110);
		// SetSelectionEnabled is subscribed here, and OnExitClickAgain2 after the items are added.
		// Event handlers run in subscription order, so on each opening SetSelectionEnabled runs
		// first and OnExitClickAgain2 second. Moving either subscription changes that order.
		tsmInfo.DropDownOpening += SetSelectionEnabled;
		// toolsSeparator and viewSeparator are not created in this method; whatever instances
		// those fields hold go into the drop-down at these positions.
		tsmInfo.DropDownItems.AddRange(new ToolStripItem[] {
			tsmInfoDetailObjectMetadataValue,
			tsmInfoObjectPermmissions,
			tsmInfoCopyToClipboard,
			new ToolStripSeparator(),
			tsmInfoOption1,
			tsmInfoOption2,
			startMenu,
			new ToolStripSeparator(),
			tsmInfoObjectPermmissionsResultId,
			tsmInfoObjectPermissionsResultAwta,
			new ToolStripSeparator(),
			tsmInfoObjectPermissionsResultAwtg,
			tsmInfoObjectPermissionsResultS3,
			new ToolStripSeparator(),
			tsmInfoObjectPermissionsResultHttp,
			tsmInfoObjectPermissionsResultBittorrent,
			new ToolStripSeparator(),
			toolsMenu,
			toolsSeparator,
			tsmInfoRefreshObjectDetail,
			tsmInfoClearObjectDetail,
			new ToolStripSeparator(),
			tsmInfoDetailOpenObjectWith,
			new ToolStripSeparator(),
			tsmInfoDetailShare,
			tsmInfoObjectHistory,
			new ToolStripSeparator(),
			tsmInfoSortObjects,
			new ToolStripSeparator(),
			tsmInfoViewObjects,
			new ToolStripSeparator(),
			viewMenu,
			viewSeparator,
			tsmInfoHelp,
			new ToolStripSeparator(),
			tsmInfoRefreshLevel
		});
		tsmInfo.DropDownOpening += OnExitClickAgain2;
		// In tsmInfoCopyMetadata's drop-down, only tsmInfoCopyListeningUrl is created disabled;
		// the other children and the parent keep the default enabled state.
		tsmInfoDetailCopyMetadataTitle = new ToolStripMenuItem();
		tsmInfoDetailCopyMetadataTitle.Image = s3browser_win32.Properties.Resources.Image116;
		tsmInfoDetailCopyMetadataTitle.Text = StringTable.a(13137);
		tsmInfoDetailCopyMetadataTitle.Click += RunFirstTool;
		tsmInfoDetailCopyMetadataValue = new ToolStripMenuItem();
		tsmInfoDetailCopyMetadataValue.Image = s3browser_win32.Properties.Resources.Image94;
		tsmInfoDetailCopyMetadataValue.Text = StringTable.a(13152);
		tsmInfoDetailCopyMetadataValue.Click += RunSecondTool;
		tsmInfoDetailCopyMetadataPresentedNeat = new ToolStripMenuItem();
		tsmInfoDetailCopyMetadataPresentedNeat.Image = s3browser_win32.Properties.Resources.Image56;
		tsmInfoDetailCopyMetadataPresentedNeat.Text = StringTable.a(13212);
		tsmInfoDetailCopyMetadataPresentedNeat.Click += RunThirdTool;
		tsmInfoDetailCopyMetadataFormPostUploadHtml = new ToolStripMenuItem();
		tsmInfoDetailCopyMetadataFormPostUploadHtml.Image = s3browser_win32.Properties.Resources.Image185;
		tsmInfoDetailCopyMetadataFormPostUploadHtml.Text = StringTable.a(13235);
		tsmInfoDetailCopyMetadataFormPostUploadHtml.Click += RunSizedTool800;
		// tsmInfoCopyListeningUrl repeats tsmCreateFolder's image and text id 15904.
		tsmInfoCopyListeningUrl = new ToolStripMenuItem();
		tsmInfoCopyListeningUrl.Enabled = false;
		tsmInfoCopyListeningUrl.Image = s3browser_win32.Properties.Resources.Image26;
		tsmInfoCopyListeningUrl.Text = StringTable.a(15904);
		tsmInfoCopyListeningUrl.Click += RunFourthTool;
		// tsmInfoCopyMetadataJson repeats tsmTreeExpandAll's image and text id 12304, as
		// tsmViewDelete does.
		tsmInfoCopyMetadataJson = new ToolStripMenuItem();
		tsmInfoCopyMetadataJson.Image = s3browser_win32.Properties.Resources.Image44;
		tsmInfoCopyMetadataJson.Text = StringTable.a(12304);
		tsmInfoCopyMetadataJson.Click += OnCheckedClose;
		tsmInfoMetadataCopyToClipboardPresentedNeatText = new ToolStripMenuItem();
		tsmInfoMetadataCopyToClipboardPresentedNeatText.Image = s3browser_win32.Properties.Resources.Image175;
		tsmInfoMetadataCopyToClipboardPresentedNeatText.Text = StringTable.a(13224);
		tsmInfoMetadataCopyToClipboardPresentedNeatText.Click += RunSizedTool640;
		tsmInfoMetadataCopyToClipboardFormButtonHtml = new ToolStripMenuItem();
		tsmInfoMetadataCopyToClipboardFormButtonHtml.Image = s3browser_win32.Properties.Resources.Image157;
		tsmInfoMetadataCopyToClipboardFormButtonHtml.Text = StringTable.a(13256);
		tsmInfoMetadataCopyToClipboardFormButtonHtml.Click += RunSizedTool640Alt;
		tsmInfoMetadataCopyToClipboardJsonText = new ToolStripMenuItem();
		tsmInfoMetadataCopyToClipboardJsonText.Image = s3browser_win32.Properties.Resources.Image77;
		tsmInfoMetadataCopyToClipboardJsonText.Text = StringTable.a(13304);
		tsmInfoMetadataCopyToClipboardJsonText.Click += RunFifthTool;
		tsmInfoMetadataJsonValueEditor = new ToolStripMenuItem();
		tsmInfoMetadataJsonValueEditor.Image = s3browser_win32.Properties.Resources.Image10;
		// Alt+O is a real ShortcutKeys binding and the only key of any kind in this drop-down.
		tsmInfoMetadataJsonValueEditor.ShortcutKeys = Keys.O | Keys.Alt;
		tsmInfoMetadataJsonValueEditor.Text = StringTable.a(13294);
		tsmInfoMetadataJsonValueEditor.Click += RefreshVisibility;
		tsmInfoCopyMetadata = new ToolStripMenuItem();
		tsmInfoCopyMetadata.Text = StringTable.a(12816);
		tsmInfoCopyMetadata.DropDownItems.AddRange(new ToolStripItem[] {
			tsmInfoDetailCopyMetadataTitle,
			tsmInfoDetailCopyMetadataValue,
			tsmInfoDetailCopyMetadataPresentedNeat,
			new ToolStripSeparator(),
			tsmInfoDetailCopyMetadataFormPostUploadHtml,
			tsmInfoCopyListeningUrl,
			new ToolStripSeparator(),
			tsmInfoCopyMetadataJson,
			new ToolStripSeparator(),
			tsmInfoMetadataCopyToClipboardPresentedNeatText,
			tsmInfoMetadataCopyToClipboardFormButtonHtml,
			new ToolStripSeparator(),
			tsmInfoMetadataCopyToClipboardJsonText,
			tsmInfoMetadataJsonValueEditor
		});
		// None of tsmAwtAdministration's children starts disabled. Only tsmAccountLimits has a
		// key, and it is a real one, F1, so it works without the menu being opened.
		tsmAccountLimits = new ToolStripMenuItem();
		tsmAccountLimits.Image = s3browser_win32.Properties.Resources.Image137;
		tsmAccountLimits.ShortcutKeys = Keys.F1;
		tsmAccountLimits.Text = StringTable.a(12830);
		tsmAccountLimits.Click += ApplyDefaultMode;
		tsmBillingActivityDailyUsage = new ToolStripMenuItem();
		tsmBillingActivityDailyUsage.Image = s3browser_win32.Properties.Resources.Image63;
		tsmBillingActivityDailyUsage.Text = StringTable.a(12802);
		tsmBillingActivityDailyUsage.Click += ApplyAverageMode;
		tsmBillingActivityMonthlyUsage = new ToolStripMenuItem();
		tsmBillingActivityMonthlyUsage.Image = s3browser_win32.Properties.Resources.Image132;
		tsmBillingActivityMonthlyUsage.Text = StringTable.a(12855);
		tsmBillingActivityMonthlyUsage.Click += ApplyHelpMode;
		tsmBucketPolicyEditor = new ToolStripMenuItem();
		tsmBucketPolicyEditor.Image = s3browser_win32.Properties.Resources.Image122;
		tsmBucketPolicyEditor.Text = StringTable.a(12833);
		tsmBucketPolicyEditor.Click += ApplyBoundMode;
		tsmFileValidator = new ToolStripMenuItem();
		tsmFileValidator.Image = s3browser_win32.Properties.Resources.Image4;
		tsmFileValidator.Text = StringTable.a(12881);
		tsmFileValidator.Click += UpdateTrayVisibility;
		tsmDownloadPayer = new ToolStripMenuItem();
		tsmDownloadPayer.Image = s3browser_win32.Properties.Resources.Image162;
		tsmDownloadPayer.Text = StringTable.a(12876);
		tsmDownloadPayer.Click += ApplyStandardMode;
		tsmOnlineMonitoring = new ToolStripMenuItem();
		tsmOnlineMonitoring.Image = s3browser_win32.Properties.Resources.Image168;
		tsmOnlineMonitoring.Text = StringTable.a(12922);
		tsmOnlineMonitoring.Click += ApplyAltMode;
		tsmAbout = new ToolStripMenuItem();
		tsmAbout.Image = s3browser_win32.Properties.Resources.Image1;
		tsmAbout.Text = StringTable.a(12950);
		tsmAbout.Click += OpenRecentItem;
		tsmAwtAdministration = new ToolStripMenuItem();
		tsmAwtAdministration.Text = StringTable.a(57693);
		tsmAwtAdministration.DropDownItems.AddRange(new ToolStripItem[] {
			tsmAccountLimits,
			tsmBillingActivityDailyUsage,
			tsmBillingActivityMonthlyUsage,
			new ToolStripSeparator(),
			tsmBucketPolicyEditor,
			tsmFileValidator,
			new ToolStripSeparator(),
			tsmDownloadPayer,
			tsmOnlineMonitoring,
			new ToolStripSeparator(),
			tsmAbout
		});
		// Visible reads LicenseActivator.IsTrial once, when the strip is built. Nothing in this
		// file updates it later, so a licence change after this point leaves the item as it is
		// until the menu is built again.
		viewMenuItem = new ToolStripMenuItem();
		viewMenuItem.Text = StringTable.a(12953);
		viewMenuItem.Visible = LicenseActivator.IsTrial;
		viewMenuItem.Click += ApplyMenuMode;
		// The top-level order is accounts, tsmObjects, tsmInfo, tsmInfoCopyMetadata, viewMenuItem,
		// tsmAwtAdministration. The Padding is 3 on the left and top and 1 on the right and
		// bottom.
		var res = new MenuStrip();
		res.Items.AddRange(new ToolStripItem[] {
			RecentItemsMenu,
			tsmObjects,
			tsmInfo,
			tsmInfoCopyMetadata,
			viewMenuItem,
			tsmAwtAdministration
		});
		res.Padding = new Padding(3, 3, 1, 1);
		return res;
	}

	/// <summary>
	/// Refills the accounts menu (RecentItemsMenu): one item per account, Ctrl+Shift+1..9 then A..,
	/// then add, manage and exit. Runs again whenever the account list changes. The string ids here
	/// are those of the 002 twin (BuildRecentFilesMenu).
	/// </summary>
	private void PrepareMenu()
	{
		// The whole new drop-down is collected first so it can replace the old contents in a
		// single AddRange after Clear.
		List<ToolStripItem> items = new List<ToolStripItem>();
		// index counts account items only, so it equals each account's position in
		// AccountManager.Accounts and drives that item's shortcut.
		int index = 0;
		foreach (StorageProvider account in AccountManager.Accounts)
		{
			ToolStripMenuItem item = new ToolStripMenuItem();
			// Accounts are matched by Name, not by reference, so two accounts with the same Name
			// would both be checked. SelectedAccount is dereferenced for every account, so it must
			// be non-null whenever the list has entries; an empty list skips the loop and never
			// reads it.
			item.Checked = account.Name == AccountManager.SelectedAccount.Name;
			item.Text = account.AccountLabel;
			item.Image = s3browser_win32.Properties.Resources.Image11;
			// Keys.D1 to D9 and Keys.A to Z are runs of consecutive enum values, so adding an
			// offset steps through them. For example, index 0 gives Ctrl+Shift+1, index 8 gives
			// Ctrl+Shift+9, index 9 gives Keys.A + 0 (Ctrl+Shift+A) and index 11 gives
			// Ctrl+Shift+C.
			item.ShortcutKeys = Keys.Shift | Keys.Control | (index >= 9 ? Keys.A + (index - 9) : Keys.D1 + index);
			items.Add(item);
			item.Click += OnAccountItemClicked;
			++index;
			// Tag carries the StorageProvider that OnAccountItemClicked reads back. Setting it
			// after the Click subscription is fine, because the handler runs only on a later
			// click, after this method has returned.
			item.Tag = account;
		}
		// The separator is added only when at least one account item exists, so with no accounts
		// the drop-down begins directly with NewWindowItem instead of a leading separator.
		if (items.Count > 0)
			items.Add(new ToolStripSeparator());
		// NewWindowItem, OpenFileItem and SaveFileItem are created anew on every call, so the
		// fields always point at the instances in the current drop-down.
		NewWindowItem = new ToolStripMenuItem();
		NewWindowItem.Image = s3browser_win32.Properties.Resources.Image12;
		NewWindowItem.ShortcutKeys = Keys.N | Keys.Shift | Keys.Control;
		NewWindowItem.Text = StringTable.a(14560);
		NewWindowItem.Click += RefreshStateFlow;
		items.Add(NewWindowItem);
		OpenFileItem = new ToolStripMenuItem();
		OpenFileItem.Image = s3browser_win32.Properties.Resources.Image16;
		OpenFileItem.ShortcutKeys = Keys.M | Keys.Shift | Keys.Control;
		OpenFileItem.Text = StringTable.a(14546);
		OpenFileItem.Click += ApplyCloseFlow;
		items.Add(OpenFileItem);
		SaveFileItem = new ToolStripMenuItem();
		SaveFileItem.Image = s3browser_win32.Properties.Resources.Image87;
		SaveFileItem.ShortcutKeys = Keys.Q | Keys.Control;
		SaveFileItem.Text = StringTable.a(13713);
		SaveFileItem.Click += CloseWindow;
		items.Add(SaveFileItem);
		RecentItemsMenu.Text = StringTable.a(14582);
		// Without Clear, each rebuild would append a second copy of every account and fixed item.
		RecentItemsMenu.DropDownItems.Clear();
		RecentItemsMenu.DropDownItems.AddRange(items.ToArray());
	}

	/// <summary>
	/// A trial with more than two accounts gets an upgrade offer, but the switch happens anyway.
	/// </summary>
	private void OnAccountItemClicked(object sender, EventArgs e)
	{
		// The condition short-circuits, so the MessageBox shows only for a trial with three or
		// more accounts (Length > 2). Yes opens the help topic and No skips it; either way
		// execution falls through to the switch below.
		if (LicenseActivator.IsTrial && AccountManager.Accounts.Length > 2 && DialogResult.Yes == MessageBox.Show(s3browser_win32.Properties.Resources.Text46 + StringTable.a(34746) + s3browser_win32.Properties.Resources.Text44, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk))
			HelpLauncher.ShowHelpTopic(AppStrings.BuildLink(StringTable.a(14349)));
		// This unchecks every ToolStripMenuItem in the drop-down, including the three fixed items
		// at the end. The type test skips the separator, which has no Checked property.
		foreach (ToolStripItem item in RecentItemsMenu.DropDownItems)
		{
			if (item is ToolStripMenuItem)
				((ToolStripMenuItem)item).Checked = false;
		}
		// The direct cast requires sender to be a ToolStripMenuItem, as it is for every item
		// PrepareMenu wires to this handler; any other sender throws InvalidCastException.
		ToolStripMenuItem clicked = (ToolStripMenuItem)sender;
		clicked.Checked = true;
		// The as cast yields null when Tag is not a StorageProvider, and that null becomes the
		// selection. The selection is written before NotifyChanged, so code run by that call sees
		// the new account.
		AccountManager.SelectedAccount = clicked.Tag as StorageProvider;
		AppController.NotifyChanged();
	}

	/// <summary>
	/// Folder tree menu: the buckets menu again, with its own items and the handlers of the tree
	/// block in MainForm3.MenuHandlers. Here the keys are real ShortcutKeys, which work while the tree has focus.
	/// </summary>
	private ContextMenuStrip CreateTreeContextMenu()
	{
		// These items repeat tsmObjects' text ids and images but are separate instances, because a
		// ToolStripItem belongs to one strip at a time, and adding the main-menu items here would
		// pull them out of the main menu.
		ContextCopyItem = new ToolStripMenuItem();
		ContextCopyItem.Enabled = false;
		ContextCopyItem.Image = s3browser_win32.Properties.Resources.Image6;
		ContextCopyItem.ShortcutKeys = Keys.N | Keys.Control;
		ContextCopyItem.Text = StringTable.a(16235);
		ContextCopyItem.Click += ShowInfoDialog;
		ContextDeleteItem = new ToolStripMenuItem();
		ContextDeleteItem.Enabled = false;
		ContextDeleteItem.Image = s3browser_win32.Properties.Resources.Image76;
		// ContextDeleteItem and ContextRefreshItem bind Delete and F5 with no modifier, so those
		// keys act through this strip whenever its shortcuts are processed.
		ContextDeleteItem.ShortcutKeys = Keys.Delete;
		ContextDeleteItem.Text = StringTable.a(6101);
		ContextDeleteItem.Click += ApplyDisplayOption;
		ContextRefreshItem = new ToolStripMenuItem();
		ContextRefreshItem.Image = s3browser_win32.Properties.Resources.Image146;
		ContextRefreshItem.ShortcutKeys = Keys.F5;
		ContextRefreshItem.Text = StringTable.a(16268);
		ContextRefreshItem.Click += ResetDisplay;
		ContextSaveItem = new ToolStripMenuItem();
		ContextSaveItem.Enabled = false;
		ContextSaveItem.Image = s3browser_win32.Properties.Resources.Image65;
		ContextSaveItem.Text = StringTable.a(16315);
		ContextSaveItem.Click += RunStartup;
		ContextPrintItem = new ToolStripMenuItem();
		ContextPrintItem.Enabled = false;
		ContextPrintItem.Image = s3browser_win32.Properties.Resources.Image84;
		ContextPrintItem.Text = StringTable.a(16343);
		ContextPrintItem.Click += OnChooseFolder;
		ContextFindItem = new ToolStripMenuItem();
		ContextFindItem.Enabled = false;
		ContextFindItem.Image = s3browser_win32.Properties.Resources.Image114;
		ContextFindItem.ShortcutKeys = Keys.L | Keys.Control;
		ContextFindItem.Text = StringTable.a(16372);
		ContextFindItem.Click += DeactivateConnections;
		ContextSelectAllItem = new ToolStripMenuItem();
		ContextSelectAllItem.Enabled = false;
		ContextSelectAllItem.Image = s3browser_win32.Properties.Resources.Image7;
		ContextSelectAllItem.ShortcutKeys = Keys.E | Keys.Control;
		ContextSelectAllItem.Text = StringTable.a(16362);
		ContextSelectAllItem.Click += OnFirstAction;
		ContextReplaceItem = new ToolStripMenuItem();
		ContextReplaceItem.Enabled = false;
		ContextReplaceItem.Image = s3browser_win32.Properties.Resources.Image172;
		ContextReplaceItem.ShortcutKeys = Keys.M | Keys.Control;
		ContextReplaceItem.Text = StringTable.a(15881);
		ContextReplaceItem.Click += OnHelpAction;
		ContextPropertiesItem = new ToolStripMenuItem();
		ContextPropertiesItem.Enabled = false;
		ContextPropertiesItem.Image = s3browser_win32.Properties.Resources.Image26;
		ContextPropertiesItem.Text = StringTable.a(15904);
		ContextPropertiesItem.Click += RunSixthTool;
		ContextZoomInItem = new ToolStripMenuItem();
		ContextZoomInItem.Enabled = false;
		ContextZoomInItem.Image = s3browser_win32.Properties.Resources.Image24;
		ContextZoomInItem.ShortcutKeys = Keys.O | Keys.Control;
		ContextZoomInItem.Text = StringTable.a(15937);
		ContextZoomInItem.Click += OpenPageEditor;
		ContextZoomOutItem = new ToolStripMenuItem();
		ContextZoomOutItem.Enabled = false;
		ContextZoomOutItem.Image = s3browser_win32.Properties.Resources.Image125;
		ContextZoomOutItem.ShortcutKeys = Keys.G | Keys.Control;
		ContextZoomOutItem.Text = StringTable.a(15973);
		ContextZoomOutItem.Click += ShowFirstDialog;
		ContextResetZoomItem = new ToolStripMenuItem();
		ContextResetZoomItem.Enabled = false;
		ContextResetZoomItem.Image = s3browser_win32.Properties.Resources.Image80;
		ContextResetZoomItem.ShortcutKeys = Keys.W | Keys.Control;
		ContextResetZoomItem.Text = StringTable.a(16026);
		ContextResetZoomItem.Click += ShowSecondDialog;
		ContextPasteItem = new ToolStripMenuItem();
		ContextPasteItem.Enabled = false;
		ContextPasteItem.Image = s3browser_win32.Properties.Resources.Image187;
		ContextPasteItem.ShortcutKeys = Keys.V | Keys.Shift | Keys.Control;
		ContextPasteItem.Text = StringTable.a(16044);
		ContextPasteItem.Click += ShowThirdDialog;
		ContextRotateItem = new ToolStripMenuItem();
		ContextRotateItem.Enabled = false;
		ContextRotateItem.Image = s3browser_win32.Properties.Resources.Image72;
		ContextRotateItem.ShortcutKeys = Keys.R | Keys.Shift | Keys.Control;
		ContextRotateItem.Text = StringTable.a(16116);
		ContextRotateItem.Click += ShowFourthDialog;
		ContextInspectItem = new ToolStripMenuItem();
		ContextInspectItem.Enabled = false;
		ContextInspectItem.Image = s3browser_win32.Properties.Resources.Image133;
		ContextInspectItem.ShortcutKeys = Keys.I | Keys.Control;
		ContextInspectItem.Text = StringTable.a(12566);
		ContextInspectItem.Click += ShowFifthDialog;
		ContextReloadItem = new ToolStripMenuItem();
		ContextReloadItem.Enabled = false;
		ContextReloadItem.Image = s3browser_win32.Properties.Resources.Image68;
		ContextReloadItem.ShortcutKeys = Keys.T | Keys.Control;
		ContextReloadItem.Text = StringTable.a(12593);
		ContextReloadItem.Click += ShowSixthDialog;
		ContextStopItem = new ToolStripMenuItem();
		ContextStopItem.Enabled = false;
		ContextStopItem.Image = s3browser_win32.Properties.Resources.Image20;
		ContextStopItem.ShortcutKeys = Keys.R | Keys.Control;
		ContextStopItem.Text = StringTable.a(12631);
		ContextStopItem.Click += ShowSeventhDialog;
		ContextHomeItem = new ToolStripMenuItem();
		ContextHomeItem.Enabled = false;
		ContextHomeItem.Image = s3browser_win32.Properties.Resources.Image193;
		ContextHomeItem.ShortcutKeys = Keys.U | Keys.Control;
		ContextHomeItem.Text = StringTable.a(12619);
		ContextHomeItem.Click += RunSessionAgain;
		// The bookmark pair reuses the sort children's text ids 35919 and 35958. It has no image
		// or Enabled line and is reachable only once ContextBookmarksMenu is enabled.
		ContextBookmarkAddItem = new ToolStripMenuItem();
		ContextBookmarkAddItem.Text = StringTable.a(35919);
		ContextBookmarkAddItem.Click += OpenCurrentFileAgain;
		ContextBookmarkRemoveItem = new ToolStripMenuItem();
		ContextBookmarkRemoveItem.Text = StringTable.a(35958);
		ContextBookmarkRemoveItem.Click += OpenCurrentFileAltAgain;
		ContextBookmarksMenu = new ToolStripMenuItem();
		ContextBookmarksMenu.Enabled = false;
		ContextBookmarksMenu.Image = s3browser_win32.Properties.Resources.Image74;
		ContextBookmarksMenu.Text = StringTable.a(12641);
		ContextBookmarksMenu.DropDownItems.AddRange(new ToolStripItem[] {
			ContextBookmarkAddItem,
			ContextBookmarkRemoveItem
		});
		// The two history items reuse the view children's text ids 12698 and 12674 and, like them,
		// stay enabled under a disabled parent.
		ContextHistoryBackItem = new ToolStripMenuItem();
		ContextHistoryBackItem.Text = StringTable.a(12698);
		ContextHistoryBackItem.Click += SetFlagTrueAgain;
		ContextHistoryForwardItem = new ToolStripMenuItem();
		ContextHistoryForwardItem.Text = StringTable.a(12674);
		ContextHistoryForwardItem.Click += SetFlagFalseAgain;
		ContextNavigateMenu = new ToolStripMenuItem();
		ContextNavigateMenu.Enabled = false;
		ContextNavigateMenu.Image = s3browser_win32.Properties.Resources.Image196;
		ContextNavigateMenu.Text = StringTable.a(12682);
		ContextNavigateMenu.DropDownItems.AddRange(new ToolStripItem[] {
			ContextHistoryBackItem,
			ContextHistoryForwardItem
		});
		// The four link items repeat tsmTree's children in text id, image and separator layout,
		// with handlers of their own.
		ContextLinkOpenItem = new ToolStripMenuItem();
		ContextLinkOpenItem.Image = s3browser_win32.Properties.Resources.Image31;
		ContextLinkOpenItem.Text = StringTable.a(12716);
		ContextLinkOpenItem.Click += ResetAllAgain;
		ContextLinkCopyItem = new ToolStripMenuItem();
		ContextLinkCopyItem.Image = s3browser_win32.Properties.Resources.Image37;
		ContextLinkCopyItem.Text = StringTable.a(12772);
		ContextLinkCopyItem.Click += OnOptionsClickAgain;
		ContextLinkSaveItem = new ToolStripMenuItem();
		ContextLinkSaveItem.Image = s3browser_win32.Properties.Resources.Image40;
		ContextLinkSaveItem.Text = StringTable.a(12336);
		ContextLinkSaveItem.Click += OpenBrowseAgain;
		ContextLinkPropertiesItem = new ToolStripMenuItem();
		ContextLinkPropertiesItem.Image = s3browser_win32.Properties.Resources.Image44;
		ContextLinkPropertiesItem.Text = StringTable.a(12304);
		ContextLinkPropertiesItem.Click += OnCloseAgain;
		ContextLinkMenu = new ToolStripMenuItem();
		ContextLinkMenu.Enabled = false;
		ContextLinkMenu.Image = s3browser_win32.Properties.Resources.Image30;
		ContextLinkMenu.Text = StringTable.a(12303);
		ContextLinkMenu.DropDownItems.AddRange(new ToolStripItem[] {
			ContextLinkOpenItem,
			ContextLinkCopyItem,
			new ToolStripSeparator(),
			ContextLinkSaveItem,
			new ToolStripSeparator(),
			ContextLinkPropertiesItem
		});
		// OnSaveAgain runs on every opening of ContextLinkMenu's drop-down, in the same place
		// tsmTree uses OnSaveClick.
		ContextLinkMenu.DropDownOpening += OnSaveAgain;
		ContextSourceItem = new ToolStripMenuItem();
		ContextSourceItem.Enabled = false;
		ContextSourceItem.Image = s3browser_win32.Properties.Resources.Image163;
		ContextSourceItem.ShortcutKeys = Keys.P | Keys.Control;
		ContextSourceItem.Text = StringTable.a(12738);
		ContextSourceItem.Click += ViewOpsRunThird;
		ContextMenuStrip res = new ContextMenuStrip();
		// Opening fires before the strip is shown, with CancelEventArgs, so a handler can set
		// Cancel to keep the menu closed. OnFormClosing is the handler attached under that name.
		res.Opening += OnFormClosing;
		res.Items.AddRange(new ToolStripItem[] {
			ContextCopyItem,
			ContextDeleteItem,
			ContextRefreshItem,
			new ToolStripSeparator(),
			ContextSaveItem,
			ContextPrintItem,
			new ToolStripSeparator(),
			ContextFindItem,
			ContextSelectAllItem,
			ContextReplaceItem,
			new ToolStripSeparator(),
			ContextPropertiesItem,
			new ToolStripSeparator(),
			ContextZoomInItem,
			ContextZoomOutItem,
			ContextResetZoomItem,
			ContextPasteItem,
			new ToolStripSeparator(),
			ContextRotateItem,
			ContextInspectItem,
			ContextReloadItem,
			ContextStopItem,
			new ToolStripSeparator(),
			ContextHomeItem,
			new ToolStripSeparator(),
			ContextBookmarksMenu,
			new ToolStripSeparator(),
			ContextNavigateMenu,
			new ToolStripSeparator(),
			ContextLinkMenu,
			new ToolStripSeparator(),
			ContextSourceItem
		});
		return res;
	}

	/// <summary>
	/// File list menu: the objects menu again, with its own items and the "Again" handlers of
	/// MainForm3.MenuHandlers. Real keys are set only where the objects item shows the hint of a buckets item
	/// whose key the tree menu gives.
	/// </summary>
	private ContextMenuStrip CreateContextMenu()
	{
		// menuItem78 gets no key: its main-menu twin shows display id 12791, which no item of
		// tsmObjects uses, so no tree-menu key exists to copy.
		menuItem78 = new ToolStripMenuItem();
		menuItem78.Enabled = false;
		menuItem78.Image = s3browser_win32.Properties.Resources.Image82;
		menuItem78.Text = StringTable.a(42986);
		menuItem78.Click += ToggleFirstAgain;
		menuItem79 = new ToolStripMenuItem();
		menuItem79.Enabled = false;
		menuItem79.Image = s3browser_win32.Properties.Resources.Image174;
		menuItem79.ShortcutKeys = Keys.U | Keys.Control;
		menuItem79.Text = StringTable.a(12373);
		menuItem79.Click += ToggleSecondAgain;
		menuItem80 = new ToolStripMenuItem();
		menuItem80.Enabled = false;
		menuItem80.Image = s3browser_win32.Properties.Resources.Image105;
		menuItem80.Text = StringTable.a(12361);
		menuItem80.Click += ToggleThirdAgain;
		menuItem81 = new ToolStripMenuItem();
		menuItem81.Enabled = false;
		menuItem81.Image = s3browser_win32.Properties.Resources.Image70;
		menuItem81.Text = StringTable.a(12388);
		menuItem81.Click += OnFirstMenuAction;
		menuItem82 = new ToolStripMenuItem();
		menuItem82.Enabled = false;
		menuItem82.Image = s3browser_win32.Properties.Resources.Image64;
		menuItem82.Text = StringTable.a(52619);
		menuItem82.Click += OnSecondMenuAction;
		stopMenu = new ToolStripMenuItem();
		stopMenu.Enabled = false;
		stopMenu.Image = s3browser_win32.Properties.Resources.Image139;
		stopMenu.Text = StringTable.a(12393);
		stopMenu.Click += ResetDisplayAgain;
		menuItem83 = new ToolStripMenuItem();
		menuItem83.Enabled = false;
		menuItem83.Image = s3browser_win32.Properties.Resources.Image65;
		menuItem83.Text = StringTable.a(12442);
		menuItem83.Click += SetFlagFalseThird;
		menuItem84 = new ToolStripMenuItem();
		menuItem84.Enabled = false;
		menuItem84.Image = s3browser_win32.Properties.Resources.Image131;
		menuItem84.Text = StringTable.a(12467);
		menuItem84.Click += SetFlagTrueThird;
		menuItem85 = new ToolStripMenuItem();
		menuItem85.Enabled = false;
		menuItem85.Image = s3browser_win32.Properties.Resources.Image85;
		menuItem85.Text = StringTable.a(12454);
		menuItem85.Click += ShowFifthDialogAgain;
		menuItem86 = new ToolStripMenuItem();
		menuItem86.Enabled = false;
		menuItem86.Image = s3browser_win32.Properties.Resources.Image76;
		// Delete, Ctrl+N and F5 here match ContextDeleteItem, ContextCopyItem and
		// ContextRefreshItem in the tree menu, following the hint-id trace noted at the matching
		// tsmInfo items.
		menuItem86.ShortcutKeys = Keys.Delete;
		menuItem86.Text = StringTable.a(62371);
		menuItem86.Click += ToggleFourth;
		menuItem87 = new ToolStripMenuItem();
		menuItem87.Enabled = false;
		menuItem87.Image = s3browser_win32.Properties.Resources.Image98;
		menuItem87.ShortcutKeys = Keys.N | Keys.Control;
		menuItem87.Text = StringTable.a(12457);
		menuItem87.Click += ToggleFifth;
		menuItem88 = new ToolStripMenuItem();
		menuItem88.Enabled = false;
		menuItem88.Image = s3browser_win32.Properties.Resources.Image146;
		menuItem88.ShortcutKeys = Keys.F5;
		menuItem88.Text = StringTable.a(51911);
		menuItem88.Click += ToggleSixth;
		// syncMenu starts enabled, like its twin toolsMenu, and is followed by the syncSeparator
		// field at the position of toolsSeparator.
		syncMenu = new ToolStripMenuItem();
		syncMenu.Image = s3browser_win32.Properties.Resources.Image111;
		syncMenu.Text = StringTable.a(12485);
		syncMenu.Click += AppState;
		menuItem89 = new ToolStripMenuItem();
		menuItem89.Enabled = false;
		menuItem89.Image = s3browser_win32.Properties.Resources.Image114;
		menuItem89.ShortcutKeys = Keys.L | Keys.Control;
		menuItem89.Text = StringTable.a(16372);
		menuItem89.Click += FileOpsRunFourth;
		menuItem90 = new ToolStripMenuItem();
		menuItem90.Enabled = false;
		menuItem90.Image = s3browser_win32.Properties.Resources.Image62;
		menuItem90.Text = StringTable.a(12539);
		menuItem90.Click += EditOpsRunAgain;
		menuItem91 = new ToolStripMenuItem();
		menuItem91.Enabled = false;
		menuItem91.Image = s3browser_win32.Properties.Resources.Image193;
		menuItem91.ShortcutKeys = Keys.W | Keys.Control;
		menuItem91.Text = StringTable.a(12619);
		menuItem91.Click += RunSelectedAgain;
		menuItem92 = new ToolStripMenuItem();
		menuItem92.Enabled = false;
		menuItem92.Image = s3browser_win32.Properties.Resources.Image160;
		menuItem92.Text = StringTable.a(13074);
		menuItem92.Click += ZoomInAgain;
		menuItem93 = new ToolStripMenuItem();
		menuItem93.Enabled = false;
		menuItem93.Image = s3browser_win32.Properties.Resources.Image161;
		menuItem93.ShortcutKeys = Keys.I | Keys.Control;
		menuItem93.Text = StringTable.a(13063);
		menuItem93.Click += ZoomOutAgain;
		menuItem94 = new ToolStripMenuItem();
		menuItem94.Text = StringTable.a(35919);
		menuItem94.Click += OpenBothNormalAgain;
		menuItem95 = new ToolStripMenuItem();
		menuItem95.Text = StringTable.a(35958);
		menuItem95.Click += OpenBothAltAgain;
		menuItem96 = new ToolStripMenuItem();
		menuItem96.Enabled = false;
		menuItem96.Image = s3browser_win32.Properties.Resources.Image74;
		menuItem96.Text = StringTable.a(12641);
		menuItem96.DropDownItems.AddRange(new ToolStripItem[] {
			menuItem94,
			menuItem95
		});
		menuItem97 = new ToolStripMenuItem();
		menuItem97.Text = StringTable.a(12698);
		menuItem97.Click += SetBothTrueAgain;
		menuItem98 = new ToolStripMenuItem();
		menuItem98.Text = StringTable.a(12674);
		menuItem98.Click += SetBothFalseAgain;
		menuItem99 = new ToolStripMenuItem();
		menuItem99.Enabled = false;
		menuItem99.Image = s3browser_win32.Properties.Resources.Image196;
		menuItem99.Text = StringTable.a(12682);
		menuItem99.DropDownItems.AddRange(new ToolStripItem[] {
			menuItem97,
			menuItem98
		});
		// menuItem100 and menuItem101 repeat tsmViewAdd and tsmViewDelete in text id and image,
		// under helpMenu, which repeats viewMenu.
		menuItem100 = new ToolStripMenuItem();
		menuItem100.Image = s3browser_win32.Properties.Resources.Image40;
		menuItem100.Text = StringTable.a(13134);
		menuItem100.Click += OpenSelectedBrowseAgain;
		menuItem101 = new ToolStripMenuItem();
		menuItem101.Image = s3browser_win32.Properties.Resources.Image44;
		menuItem101.Text = StringTable.a(12304);
		menuItem101.Click += OnCloseFinal;
		// No DropDownOpening handler is attached to helpMenu here, whereas viewMenu gets
		// OnExitClick.
		helpMenu = new ToolStripMenuItem();
		helpMenu.Enabled = false;
		helpMenu.Image = s3browser_win32.Properties.Resources.Image30;
		helpMenu.Text = StringTable.a(12303);
		helpMenu.DropDownItems.AddRange(new ToolStripItem[] {
			menuItem100,
			new ToolStripSeparator(),
			menuItem101
		});
		menuItem102 = new ToolStripMenuItem();
		menuItem102.Image = s3browser_win32.Properties.Resources.Image197;
		menuItem102.Text = StringTable.a(13116);
		menuItem102.Click += ExportSelectedAgain;
		// menuItem103 repeats tsmInfoHelp: disabled itself, with one enabled child, menuItem102,
		// the twin of tsmInfoHelpAudit.
		menuItem103 = new ToolStripMenuItem();
		menuItem103.Enabled = false;
		menuItem103.Image = s3browser_win32.Properties.Resources.Image8;
		menuItem103.Text = StringTable.a(56666);
		menuItem103.DropDownItems.AddRange(new ToolStripItem[] {
			menuItem102
		});
		menuItem104 = new ToolStripMenuItem();
		menuItem104.Enabled = false;
		menuItem104.Image = s3browser_win32.Properties.Resources.Image163;
		menuItem104.Text = StringTable.a(12738);
		menuItem104.Click += ViewOpsRunFinal;
		ContextMenuStrip res = new ContextMenuStrip();
		// OnExitFinal runs on each Opening of this strip and receives CancelEventArgs like the
		// tree menu's handler.
		res.Opening += OnExitFinal;
		// The layout matches tsmInfo item for item, with syncSeparator and helpSeparator standing
		// where toolsSeparator and viewSeparator stand in the main menu.
		res.Items.AddRange(new ToolStripItem[] {
			menuItem78,
			menuItem79,
			menuItem80,
			new ToolStripSeparator(),
			menuItem81,
			menuItem82,
			stopMenu,
			new ToolStripSeparator(),
			menuItem83,
			menuItem84,
			new ToolStripSeparator(),
			menuItem85,
			menuItem86,
			new ToolStripSeparator(),
			menuItem87,
			menuItem88,
			new ToolStripSeparator(),
			syncMenu,
			syncSeparator,
			menuItem89,
			menuItem90,
			new ToolStripSeparator(),
			menuItem91,
			new ToolStripSeparator(),
			menuItem92,
			menuItem93,
			new ToolStripSeparator(),
			menuItem96,
			new ToolStripSeparator(),
			menuItem99,
			new ToolStripSeparator(),
			helpMenu,
			helpSeparator,
			menuItem103,
			new ToolStripSeparator(),
			menuItem104
		});
		// Returns a fresh ContextMenuStrip; attaching it to a control is left to the caller.
		return res;
	}
}
