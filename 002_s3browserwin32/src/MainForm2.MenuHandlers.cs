/*
 * Routes the main window's menu, context-menu, toolbar and form events to the dialogs, forms and
 * FileOperations calls that do the work. Most handlers read their target from LinkHelper, either
 * Endpoint alone or Endpoint plus SelectedArray, so one action can run against the whole endpoint
 * or only the selected items. Context-menu handlers make the same calls as their main-menu
 * counterparts. Several tools open only after AccountStore.TryDecryptSelectedKeys succeeds, and
 * the settings, options and account dialogs update tray, title or recent-files state only when
 * they return OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public partial class MainForm2 : BaseForm
{
    /// <summary>
    /// Static handlers use only shared static state such as LinkHelper, FileOperations,
    /// AccountStore and HelpLauncher. Handlers that need the form's own controls or helpers are
    /// instance methods.
    /// </summary>
    private static void OnMenuMaintenanceClick(object sender, EventArgs e)
    {
        // ShowDialog is modal, so this handler returns only after the dialog closes. The endpoint
        // is read at click time.
        new RunMaintenanceTask(LinkHelper.Endpoint).ShowDialog();
    }

    private static void OnMenuBucketListClick(object sender, EventArgs e)
    {
        new BucketListForm(LinkHelper.Endpoint).ShowDialog();
    }

    private static void OnMenuEditFileClick(object sender, EventArgs e)
    {
        new FileEditorDialog(LinkHelper.Endpoint).ShowDialog();
    }

    private static void OnMenuLinksClick(object sender, EventArgs e)
    {
        // Passing null instead of LinkHelper.SelectedArray makes this the endpoint-wide variant.
        // OnMenuSelectionLinksClick passes the selection instead.
        new MainForm3(LinkHelper.Endpoint, null).a();
    }

    private static void OnMenuAddPermissionClick(object sender, EventArgs e)
    {
        // Differs from OnMenuRemovePermissionsClick only in the BucketModifyType: add here,
        // removeAll there. Null again means no selection is passed.
        FileOperations.af(LinkHelper.Endpoint, null, BucketModifyType.add);
    }

    private static void OnMenuRemovePermissionsClick(object sender, EventArgs e)
    {
        FileOperations.af(LinkHelper.Endpoint, null, BucketModifyType.removeAll);
    }

    private static void OnMenuApplyRecursiveClick(object sender, EventArgs e)
    {
        // includeSubfolders is true here and false in OnMenuApplyClick; that is the only
        // difference between the two handlers.
        FileOperations.aa(LinkHelper.Endpoint, null, includeSubfolders: true);
    }

    private static void OnMenuApplyClick(object sender, EventArgs e)
    {
        FileOperations.aa(LinkHelper.Endpoint, null, includeSubfolders: false);
    }

    private static void OnMenuDeleteClick(object sender, EventArgs e)
    {
        // No endpoint or selection is passed from here.
        ObjectDeleter.ad();
    }

    private void OnMenuPropertiesClick(object sender, EventArgs e)
    {
        ShowObjectProperties();
    }

    private void OnMenuTransferClick(object sender, EventArgs e)
    {
        ConfirmTransfer(LinkHelper.Endpoint, null);
    }

    private void OnMenuOpenClick(object sender, EventArgs e)
    {
        OpenSelectedObject();
    }

    private void OnMenuEditOpening(object sender, EventArgs e)
    {
        // Recomputes the edit menu's enabled state each time the menu opens, so it matches the
        // state at that moment.
        UpdateEditMenuState();
    }

    private void OnMenuClearPagesClick(object sender, EventArgs e)
    {
        // Calls aux.ClearSelection, whereas OnMenuResetPagesClick calls aux.ClearSelectionState.
        // The two menu entries reach different members.
        aux.ClearSelection();
    }

    private static void OnMenuFileActionClick(object sender, EventArgs e)
    {
        FileOperations.l();
    }

    private static void OnMenuFolderActionClick(object sender, EventArgs e)
    {
        FileOperations.n();
    }

    private static void OnMenuObjectActionClick(object sender, EventArgs e)
    {
        FileOperations.o();
    }

    private void OnMenuNavigationClick(object sender, EventArgs e)
    {
        EnableNavigationMenu();
    }

    private void OnMenuRefreshStateClick(object sender, EventArgs e)
    {
        EnableRefreshMenu();
    }

    private static void OnMenuQueueActionClick(object sender, EventArgs e)
    {
        FileOperations.k();
    }

    private static void OnMenuToggleOffClick(object sender, EventArgs e)
    {
        // The flag argument is the only difference between the off and on handlers.
        FileOperations.aq(flag: false);
    }

    private static void OnMenuToggleOnClick(object sender, EventArgs e)
    {
        FileOperations.aq(flag: true);
    }

    private static void OnMenuOpenFirstClick(object sender, EventArgs e)
    {
        // Passes only the first selected item, not the whole selection.
        new OpenSplashScreen(LinkHelper.FirstSelected).ShowDialog();
    }

    private static void OnMenuListActionClick(object sender, EventArgs e)
    {
        FileOperations.p();
    }

    private static void OnMenuViewActionClick(object sender, EventArgs e)
    {
        FileOperations.q();
    }

    private static void OnMenuRefreshActionClick(object sender, EventArgs e)
    {
        FileOperations.b();
    }

    private static void OnMenuSelectionActionClick(object sender, EventArgs e)
    {
        // The selection array is read at click time and passed on to FileOperations.m.
        FileOperations.m(LinkHelper.SelectedArray);
    }

    private void OnMenuRestoreSelectionClick(object sender, EventArgs e)
    {
        auv.RestoreDefaultSelection();
    }

    private void OnMenuActivateItemsClick(object sender, EventArgs e)
    {
        auw.Activate();
    }

    private static void OnMenuSelectionLinksClick(object sender, EventArgs e)
    {
        // Selection variant of OnMenuLinksClick: it opens the same form but passes
        // LinkHelper.SelectedArray instead of null.
        new MainForm3(LinkHelper.Endpoint, LinkHelper.SelectedArray).a();
    }

    private void OnMenuSelectAllClick(object sender, EventArgs e)
    {
        avc.SelectAll();
    }

    private void OnMenuInvertSelectionClick(object sender, EventArgs e)
    {
        avc.InvertSelection();
    }

    private static void OnMenuAddSelectionPermissionClick(object sender, EventArgs e)
    {
        FileOperations.af(LinkHelper.Endpoint, LinkHelper.SelectedArray, BucketModifyType.add);
    }

    private static void OnMenuRemoveSelectionPermissionsClick(object sender, EventArgs e)
    {
        FileOperations.af(LinkHelper.Endpoint, LinkHelper.SelectedArray, BucketModifyType.removeAll);
    }

    private static void OnMenuApplySelectionRecursiveClick(object sender, EventArgs e)
    {
        FileOperations.aa(LinkHelper.Endpoint, LinkHelper.SelectedArray, includeSubfolders: true);
    }

    private static void OnMenuApplySelectionClick(object sender, EventArgs e)
    {
        FileOperations.aa(LinkHelper.Endpoint, LinkHelper.SelectedArray, includeSubfolders: false);
    }

    private void OnMenuTransferSelectionClick(object sender, EventArgs e)
    {
        ConfirmTransfer(LinkHelper.Endpoint, LinkHelper.SelectedArray);
    }

    private void OnMenuOpenSelectionClick(object sender, EventArgs e)
    {
        OpenSelectedObject();
    }

    private void OnMenuLayoutChanged(object sender, EventArgs e)
    {
        UpdateToolbarSeparators();
    }

    private void OnMenuDocumentsClick(object sender, EventArgs e)
    {
        FileOperations.r(bbe.ToArray());
    }

    private void OnMenuResetPagesClick(object sender, EventArgs e)
    {
        aux.ClearSelectionState();
    }

    private void OnSelectionChanged(object sender, EventArgs e)
    {
        // The view menu is enabled only while at least one item is selected. An empty
        // SelectedArray gives Length 0 and disables it; one or more items enable it.
        SetViewMenuEnabled(LinkHelper.SelectedArray.Length > 0);
    }

    private void OnToolbarLayoutChanged(object sender, EventArgs e)
    {
        UpdateToolbarSeparators();
    }

    private static void OnItemBrowserClick(object sender, EventArgs e)
    {
        BaseForm form = new ItemBrowserForm();
        form.a();
    }

    private static void OnExtraFormClick(object sender, EventArgs e)
    {
        BaseForm form = new dn();
        form.a();
    }

    private static void OnEntriesFormClick(object sender, EventArgs e)
    {
        BaseForm form = new MainForm();
        form.a();
    }

    private static void OnEntryManagerClick(object sender, EventArgs e)
    {
        // The entry manager opens only when TryDecryptSelectedKeys returns true. On false, this
        // handler does nothing further.
        if (AccountStore.TryDecryptSelectedKeys())
        {
            // The form is given an explicit 800 by 600 Size, unlike the 640 by 480 used by the
            // page browser and items list.
            BaseForm form = new EntryManagerForm(new Size(800, 600));
            form.a();
        }
    }

    private static void OnToolFormClick(object sender, EventArgs e)
    {
        BaseForm form = new ch();
        form.a();
    }

    private void OnOpenCheckedClick(object sender, EventArgs e)
    {
        // OpenSelectedObject runs only after the selected keys decrypt. OnMenuOpenClick calls the
        // same method without this check.
        if (AccountStore.TryDecryptSelectedKeys())
        {
            OpenSelectedObject();
        }
    }

    private static void OnPageBrowserClick(object sender, EventArgs e)
    {
        if (AccountStore.TryDecryptSelectedKeys())
        {
            // Uses the same decryption gate as the entry manager, with a 640 by 480 initial size.
            BaseForm form = new PageBrowserForm(new Size(640, 480));
            form.a();
        }
    }

    private static void OnItemsListClick(object sender, EventArgs e)
    {
        if (AccountStore.TryDecryptSelectedKeys())
        {
            BaseForm form = new ItemsListForm(new Size(640, 480));
            form.a();
        }
    }

    private static void OnAuxFormClick(object sender, EventArgs e)
    {
        BaseForm form = new da();
        form.a();
    }

    private void OnSettingsClick(object sender, EventArgs e)
    {
        // Only an OK result copies the setting to TrayIcon.Visible. Any other result leaves the
        // tray icon unchanged.
        if (DialogResult.OK == new SettingsForm2().ShowDialog())
        {
            TrayIcon.Visible = AppSettings.hc_.w.hb_;
        }
    }

    private static void OnHomePageClick(object sender, EventArgs e)
    {
        HelpLauncher.ShowHelp(Endpoints.HomeUrl);
    }

    private static void OnErrorContextClick(object sender, EventArgs e)
    {
        HelpLauncher.ShowHelp(Endpoints.ErrorContext);
    }

    private static void OnCdnClick(object sender, EventArgs e)
    {
        HelpLauncher.ShowHelp(Endpoints.CdnUrl);
    }

    private static void OnUpdateInfoClick(object sender, EventArgs e)
    {
        // The URL comes from Endpoints.ForUpdateUrl applied to a StringTable entry.
        // OnCheckUpdatesClick uses the same builder with a different entry.
        HelpLauncher.ShowHelp(Endpoints.ForUpdateUrl(StringTable.a(15792)));
    }

    private void OnOptionsClick(object sender, EventArgs e)
    {
        if (DialogResult.OK == new OpenOptionsDialog().ShowDialog())
        {
            // After OK, ays is visible only while LicenseActivator.IsTrial is true. The title is
            // then recomputed, so both follow the state after the dialog.
            ays.Visible = LicenseActivator.IsTrial;
            UpdateTitle();
        }
    }

    private static void OnHelpTopicClick(object sender, EventArgs e)
    {
        HelpLauncher.ShowHelpPage(StringTable.a(61577));
    }

    private static void OnHelpIndexClick(object sender, EventArgs e)
    {
        HelpLauncher.ShowHelpPage(StringTable.a(15819));
    }

    private void OnAboutClick(object sender, EventArgs e)
    {
        // Passes the main window's current caption text to the about dialog.
        new AboutDialog(Text).a();
    }

    private static void OnCheckUpdatesClick(object sender, EventArgs e)
    {
        HelpLauncher.ShowHelp(Endpoints.ForUpdateUrl(StringTable.a(15632)));
    }

    private void OnAddAccountClick(object sender, EventArgs e)
    {
        // The provider count is taken before FileOperations.e runs, so it reflects the state from
        // before the dialog.
        int count = AccountStore.Providers.Length;
        if (DialogResult.OK == FileOperations.e())
        {
            // ResetState runs only when there were no providers before the dialog. For example,
            // with 0 providers before and an OK result, the form resets and then rebuilds the
            // recent-files menu; with 2 providers before, it only rebuilds the menu.
            if (count == 0)
            {
                ResetState();
            }
            BuildRecentFilesMenu();
        }
    }

    private void OnManageEntriesClick(object sender, EventArgs e)
    {
        if (DialogResult.OK == new EntryListForm().ShowDialog())
        {
            // Unlike the add-account path, every OK result from the entry list resets state
            // unconditionally before rebuilding the recent-files menu.
            ResetState();
            BuildRecentFilesMenu();
        }
    }

    private void OnExitClick(object sender, EventArgs e)
    {
        // Close raises the form's closing events, which include OnFormClosingWarning when that
        // handler is attached.
        Close();
    }

    private static void OnServerAddressClick(object sender, EventArgs e)
    {
        new ServerAddressDialog().ShowDialog();
    }

    private static void OnEndpointActionClick(object sender, EventArgs e)
    {
        FileOperations.ay(LinkHelper.Endpoint);
    }

    private static void OnStoreActionClick(object sender, EventArgs e)
    {
        FileOperations.d();
    }

    private static void OnNewConnectionClick(object sender, EventArgs e)
    {
        ShowNewConnectionDialog();
    }

    private static void OnChooseDownloadFolderClick(object sender, EventArgs e)
    {
        ChooseDownloadFolder();
    }

    private void OnResetSelectionClick(object sender, EventArgs e)
    {
        // Calls auv.ResetSelection, which differs from auv.RestoreDefaultSelection used by the
        // restore-selection entries.
        auv.ResetSelection();
    }

    private void OnAddItemClick(object sender, EventArgs e)
    {
        AddItemFromDialog();
    }

    private void OnHelpClick(object sender, EventArgs e)
    {
        OpenHelp();
    }

    private static void OnContextToolFormClick(object sender, EventArgs e)
    {
        BaseForm form = new ch();
        form.a();
    }

    private static void OnSaveDocumentClick(object sender, EventArgs e)
    {
        new HandleSaveDocument(LinkHelper.Endpoint).a();
    }

    private static void OnAccountDialogClick(object sender, EventArgs e)
    {
        new AccountDialog(LinkHelper.Endpoint).ShowDialog();
    }

    private static void OnConnectionDialogClick(object sender, EventArgs e)
    {
        new ConnectionDialog2(LinkHelper.Endpoint).ShowDialog();
    }

    private static void OnSettingsDialogClick(object sender, EventArgs e)
    {
        new SettingsDialog(LinkHelper.Endpoint).ShowDialog();
    }

    private static void OnItemListClick(object sender, EventArgs e)
    {
        new ItemListForm(LinkHelper.Endpoint).ShowDialog();
    }

    private static void OnContextMaintenanceClick(object sender, EventArgs e)
    {
        // Makes the same call as OnMenuMaintenanceClick; the dialog gets LinkHelper.Endpoint as it
        // is at the moment of the click.
        new RunMaintenanceTask(LinkHelper.Endpoint).ShowDialog();
    }

    private static void OnContextBucketListClick(object sender, EventArgs e)
    {
        new BucketListForm(LinkHelper.Endpoint).ShowDialog();
    }

    private static void OnContextEditFileClick(object sender, EventArgs e)
    {
        new FileEditorDialog(LinkHelper.Endpoint).ShowDialog();
    }

    private static void OnContextLinksClick(object sender, EventArgs e)
    {
        new MainForm3(LinkHelper.Endpoint, null).a();
    }

    private static void OnContextAddPermissionClick(object sender, EventArgs e)
    {
        FileOperations.af(LinkHelper.Endpoint, null, BucketModifyType.add);
    }

    private static void OnContextRemovePermissionsClick(object sender, EventArgs e)
    {
        FileOperations.af(LinkHelper.Endpoint, null, BucketModifyType.removeAll);
    }

    private static void OnContextApplyRecursiveClick(object sender, EventArgs e)
    {
        FileOperations.aa(LinkHelper.Endpoint, null, includeSubfolders: true);
    }

    private static void OnContextApplyClick(object sender, EventArgs e)
    {
        FileOperations.aa(LinkHelper.Endpoint, null, includeSubfolders: false);
    }

    private static void OnContextDeleteClick(object sender, EventArgs e)
    {
        ObjectDeleter.ad();
    }

    private void OnContextPropertiesClick(object sender, EventArgs e)
    {
        ShowObjectProperties();
    }

    private void OnContextTransferClick(object sender, EventArgs e)
    {
        ConfirmTransfer(LinkHelper.Endpoint, null);
    }

    private void OnContextOpenClick(object sender, EventArgs e)
    {
        OpenSelectedObject();
    }

    private void OnContextEditOpening(object sender, EventArgs e)
    {
        UpdateEditMenuState();
    }

    private void OnContextClearPagesClick(object sender, EventArgs e)
    {
        aux.ClearSelection();
    }

    /// <summary>
    /// The tree's context menu enables edit items only when avf.HasNodes is true, so an empty tree
    /// opens with them disabled.
    /// </summary>
    private void OnTreeMenuOpening(object sender, CancelEventArgs e)
    {
        SetEditMenuEnabled(avf.HasNodes);
    }

    private static void OnContextFileActionClick(object sender, EventArgs e)
    {
        FileOperations.l();
    }

    private static void OnContextFolderActionClick(object sender, EventArgs e)
    {
        FileOperations.n();
    }

    private static void OnContextObjectActionClick(object sender, EventArgs e)
    {
        FileOperations.o();
    }

    private void OnContextNavigationClick(object sender, EventArgs e)
    {
        EnableNavigationMenu();
    }

    private void OnContextRefreshStateClick(object sender, EventArgs e)
    {
        EnableRefreshMenu();
    }

    private static void OnContextQueueActionClick(object sender, EventArgs e)
    {
        FileOperations.k();
    }

    private static void OnContextToggleOffClick(object sender, EventArgs e)
    {
        FileOperations.aq(flag: false);
    }

    private static void OnContextToggleOnClick(object sender, EventArgs e)
    {
        FileOperations.aq(flag: true);
    }

    private static void OnContextOpenFirstClick(object sender, EventArgs e)
    {
        new OpenSplashScreen(LinkHelper.FirstSelected).ShowDialog();
    }

    private static void OnContextListActionClick(object sender, EventArgs e)
    {
        FileOperations.p();
    }

    private static void OnContextViewActionClick(object sender, EventArgs e)
    {
        FileOperations.q();
    }

    private static void OnContextRefreshActionClick(object sender, EventArgs e)
    {
        FileOperations.b();
    }

    private static void OnContextSelectionActionClick(object sender, EventArgs e)
    {
        // Context-menu form of OnMenuSelectionActionClick, passing the current selection array.
        FileOperations.m(LinkHelper.SelectedArray);
    }

    private void OnContextRestoreSelectionClick(object sender, EventArgs e)
    {
        auv.RestoreDefaultSelection();
    }

    private void OnContextActivateItemsClick(object sender, EventArgs e)
    {
        auw.Activate();
    }

    private static void OnContextSelectionLinksClick(object sender, EventArgs e)
    {
        // Passes the selection, as opposed to the null passed by OnContextLinksClick.
        new MainForm3(LinkHelper.Endpoint, LinkHelper.SelectedArray).a();
    }

    private void OnContextSelectAllClick(object sender, EventArgs e)
    {
        avc.SelectAll();
    }

    private void OnContextInvertSelectionClick(object sender, EventArgs e)
    {
        avc.InvertSelection();
    }

    private static void OnContextAddSelectionPermissionClick(object sender, EventArgs e)
    {
        FileOperations.af(LinkHelper.Endpoint, LinkHelper.SelectedArray, BucketModifyType.add);
    }

    private static void OnContextRemoveSelectionPermissionsClick(object sender, EventArgs e)
    {
        FileOperations.af(LinkHelper.Endpoint, LinkHelper.SelectedArray, BucketModifyType.removeAll);
    }

    private static void OnContextApplySelectionRecursiveClick(object sender, EventArgs e)
    {
        FileOperations.aa(LinkHelper.Endpoint, LinkHelper.SelectedArray, includeSubfolders: true);
    }

    private static void OnContextApplySelectionClick(object sender, EventArgs e)
    {
        // Non-recursive selection variant: includeSubfolders is false, and SelectedArray is the
        // target instead of null.
        FileOperations.aa(LinkHelper.Endpoint, LinkHelper.SelectedArray, includeSubfolders: false);
    }

    private void OnContextTransferSelectionClick(object sender, EventArgs e)
    {
        ConfirmTransfer(LinkHelper.Endpoint, LinkHelper.SelectedArray);
    }

    private void OnContextOpenSelectionClick(object sender, EventArgs e)
    {
        OpenSelectedObject();
    }

    private void OnContextDocumentsClick(object sender, EventArgs e)
    {
        FileOperations.r(bbe.ToArray());
    }

    private void OnContextResetPagesClick(object sender, EventArgs e)
    {
        aux.ClearSelectionState();
    }

    /// <summary>
    /// Opening this context menu recomputes the toolbar separators, as the menu-layout and
    /// toolbar-layout handlers also do.
    /// </summary>
    private void OnContextMenuOpening(object sender, CancelEventArgs e)
    {
        UpdateToolbarSeparators();
    }

    private void OnFormResize(object sender, EventArgs e)
    {
        // Both conditions must hold: the setting must be on and the window must be minimized. The
        // tray icon is shown before Hide, so the application is still reachable once the window is
        // hidden.
        if (AppSettings.hc_.x.hb_ && FormWindowState.Minimized == WindowState)
        {
            TrayIcon.Visible = true;
            Hide();
        }
        // Runs on every resize, not only when hiding. SuppressConfirmation is false while
        // minimized and true in the normal or maximized state, whatever the tray setting is.
        auu.SuppressConfirmation = (FormWindowState.Minimized != WindowState);
    }

    private static void OnFormClosingWarning(object sender, FormClosingEventArgs e)
    {
        // The dialog receives the close reason. This handler never sets e.Cancel, so closing
        // continues once the dialog closes.
        new WarningDialog(e.CloseReason).ShowDialog();
    }

    private static void OnContextCdnClick(object sender, EventArgs e)
    {
        // Makes the same call as OnCdnClick, from the context menu.
        HelpLauncher.ShowHelp(Endpoints.CdnUrl);
    }
}
