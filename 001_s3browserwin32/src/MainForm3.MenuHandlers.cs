/*
 * Wires the main form's menu, toolbar and tray events to actions. Nearly every handler is one line
 * that forwards to AppController, opens a dialog or tool window, or calls a helper of this form.
 * Most handlers read ApiContext.EndpointUrl or ApiContext.SelectedServers when clicked, so they
 * act on the current endpoint and selection. Many actions come in pairs: one passes null and the
 * other passes the selected servers. A few handlers check AccountManager.CanDecryptCredentials
 * first, or act only when a modal dialog returns OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Ionic.Zip;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

/* ReSharper disable StringLiteralTypo */
/* ReSharper disable IdentifierTypo */
/* ReSharper disable UseNegatedPatternMatching */
public partial class MainForm3 : LayoutForm
{
    /// <summary>
    /// ApiContext.EndpointUrl is read on every click and not cached, so these dialogs always get
    /// the current endpoint. ShowDialog is modal and blocks the form until the dialog closes.
    /// </summary>
    private static void ShowBrowserDialog(object a, EventArgs on) => new BrowserForm2(ApiContext.EndpointUrl).ShowDialog();
    private static void ShowViewerDialog(object a, EventArgs on) => new ItemListDialog(ApiContext.EndpointUrl).ShowDialog();
    private static void ShowAboutDialog(object a, EventArgs on) => new AuthenticationDialog(ApiContext.EndpointUrl).ShowDialog();
    private static void RunSession(object a, EventArgs on) => new ApplyExtendedMode(ApiContext.EndpointUrl, null).ShowOrFocus();
    /// <summary>
    /// These pass null where OpenBothNormal and OpenBothAlt pass ApiContext.SelectedServers. Within
    /// each pair, the only difference is the final integer, 0 or 1.
    /// </summary>
    private static void MoveAllItems(object a, EventArgs on) => AppController.StartMoveItems(ApiContext.EndpointUrl, null, 0);
    private static void OpenCurrentFileAlt(object a, EventArgs on) => AppController.StartMoveItems(ApiContext.EndpointUrl, null, 1);
    /// <summary>
    /// The boolean is the only difference between this call and the one below. The paired versions
    /// further down pass ApiContext.SelectedServers instead of null.
    /// </summary>
    private static void SetFlagTrue(object a, EventArgs on) => AppController.QueueItemsWithPrompt(ApiContext.EndpointUrl, null, true);
    private static void SetFlagFalse(object a, EventArgs on) => AppController.QueueItemsWithPrompt(ApiContext.EndpointUrl, null, false);
    private static void OpenSettings(object a, EventArgs on) => S3BrowserForm2.ShowSettings();
    private void OnOptionsClick(object a, EventArgs on) => EditProfile();
    /// <summary>
    /// This is an instance handler because RunOnProfiles belongs to this form. Passing null here
    /// matches the null-versus-selection pairing used by the static handlers.
    /// </summary>
    private void RunOnAllProfiles(object a, EventArgs on) => RunOnProfiles(ApiContext.EndpointUrl, null);
    private void OnOpenProfileClick(object a, EventArgs on) => OpenProfile();
    private void OnSaveClick(object a, EventArgs on) => UpdateProfileMenus();
    private void DeactivateAdvancedTab(object a, EventArgs on) => advancedTab.Deactivate();
    private static void ResetOnLoad(object a, EventArgs on) => AppController.BrowseFolder();
    private static void ShowHelp(object a, EventArgs on) => AppController.BrowseFiles();
    private static void ShowLicense(object a, EventArgs on) => AppController.BrowseAndSaveFolder();
    private void OnEnableEditMenus(object a, EventArgs on) => EnableEditMenus();
    private void OnEnableViewMenus(object a, EventArgs on) => EnableViewMenus();
    private static void OnSaveSettings(object a, EventArgs on) => AppController.SaveSettings();
    private static void SetFalseFlag(object a, EventArgs on) => AppController.ShowTransferDialog(false);
    private static void SetTrueFlag(object a, EventArgs on) => AppController.ShowTransferDialog(true);
    /// <summary>
    /// This dialog is built from ApiContext.FirstSelected rather than the endpoint URL, so it works
    /// on a single selected item.
    /// </summary>
    private static void ShowShortcutsDialog(object a, EventArgs on) => new TextPromptDialog(ApiContext.FirstSelected).ShowDialog();
    private static void ToggleFirst(object a, EventArgs on) => AppController.ConfirmDelete();
    private static void ToggleSecond(object a, EventArgs on) => AppController.ShowDialogAndRefresh();
    private static void ToggleThird(object a, EventArgs on) => AppController.ClearMessage();
    /// <summary>
    /// The current selection is read when the click happens, so the editor sees only the servers
    /// selected at that moment.
    /// </summary>
    private static void EditSelectedItems(object a, EventArgs on) => AppController.EditItems(ApiContext.SelectedServers);
    private void FileOpsRun(object a, EventArgs on) => connectionManager.ClearTab();
    private void EditOpsRun(object a, EventArgs on) => editOps.Deactivate();
    private static void RunSelectedSession(object a, EventArgs on) => new ApplyExtendedMode(ApiContext.EndpointUrl, ApiContext.SelectedServers).ShowOrFocus();
    /// <summary>
    /// These two act on the content panel's selection: one selects everything, the other toggles
    /// the current selection.
    /// </summary>
    private void ZoomIn(object a, EventArgs on) => contentPanel.SelectAll();
    private void ZoomOut(object a, EventArgs on) => contentPanel.ToggleSelection();
    private static void OpenBothNormal(object a, EventArgs on) => AppController.StartMoveItems(ApiContext.EndpointUrl, ApiContext.SelectedServers, 0);
    private static void OpenBothAlt(object a, EventArgs on) => AppController.StartMoveItems(ApiContext.EndpointUrl, ApiContext.SelectedServers, 1);
    private static void SetBothTrue(object a, EventArgs on) => AppController.QueueItemsWithPrompt(ApiContext.EndpointUrl, ApiContext.SelectedServers, true);
    private static void SetBothFalse(object a, EventArgs on) => AppController.QueueItemsWithPrompt(ApiContext.EndpointUrl, ApiContext.SelectedServers, false);
    private void OpenSelectedBrowse(object a, EventArgs on) => RunOnProfiles(ApiContext.EndpointUrl, ApiContext.SelectedServers);
    private void OnCloseClickAgain(object a, EventArgs on) => OpenProfile();
    private void OnExitClick(object a, EventArgs on) => UpdateSyncMenus();
    /// <summary>
    /// ToArray passes a new array, so later changes to plugins do not change what ExportItems
    /// received.
    /// </summary>
    private void ExportSelected(object a, EventArgs on) => AppController.ExportItems((plugins).ToArray());
    private void ViewOpsRunAgain(object a, EventArgs on) => advancedTab.Dismiss();
    /// <summary>
    /// Edit items are enabled only when at least one server is selected. For example, 2 selected
    /// servers gives true, and an empty array gives false.
    /// </summary>
    private void SetSelectionEnabled(object a, EventArgs on) => SetEditItemsEnabled(ApiContext.SelectedServers.Length > 0);
    private void OnExitClickAgain2(object a, EventArgs on) => UpdateSyncMenus();

    /// <summary>
    /// The tool windows open through ShowOrFocus with no endpoint or selection, so they do not
    /// depend on the current context.
    /// </summary>
    private static void RunFirstTool(object a, EventArgs on) => new ItemListForm2().ShowOrFocus();
    private static void RunSecondTool(object a, EventArgs on) => new MainForm2().ShowOrFocus();
    private static void RunThirdTool(object a, EventArgs on) => new ItemListForm().ShowOrFocus();
    /// <summary>
    /// If credentials cannot be decrypted, nothing opens and this handler shows no message.
    /// Otherwise the browser opens at 800 by 600.
    /// </summary>
    private static void RunSizedTool800(object a, EventArgs on)
    {
        if (AccountManager.CanDecryptCredentials())
            new ObjectBrowserForm2(new Size(800, 600)).ShowOrFocus();
    }

    private static void RunFourthTool(object a, EventArgs on) => new MainForm().ShowOrFocus();

    /// <summary>
    /// This does the same as OnOpenProfileClick, but it is gated by the same credential check as
    /// the sized tools.
    /// </summary>
    private void OnCheckedClose(object a, EventArgs on)
    {
        if (AccountManager.CanDecryptCredentials())
            OpenProfile();
    }

    /// <summary>
    /// This has the same gate as RunSizedTool800, but opens a different browser form at 640 by 480.
    /// </summary>
    private static void RunSizedTool640(object a, EventArgs on)
    {
        if (AccountManager.CanDecryptCredentials())
            new ObjectBrowserForm(new Size(640, 480)).ShowOrFocus();
    }

    private static void RunSizedTool640Alt(object a, EventArgs on)
    {
        if (AccountManager.CanDecryptCredentials())
            new MainForm4(new Size(640, 480)).ShowOrFocus();
    }

    private static void RunFifthTool(object a, EventArgs on) => new ConnectionDialog3().ShowOrFocus();
    /// <summary>
    /// The tray icon follows the Persist setting only after the settings dialog returns OK. If the
    /// dialog is cancelled, the icon keeps its current visibility.
    /// </summary>
    private void RefreshVisibility(object a, EventArgs on)
    {
        if (DialogResult.OK == new SettingsForm2().ShowDialog())
        {
            TrayIcon.Visible = AppSettings.Instance.Persist.BoolValue;
            return;
        }
    }

    /// <summary>
    /// These handlers pass a fixed AppStrings message to the help launcher.
    /// </summary>
    private static void ApplyDefaultMode(object a, EventArgs on) => HelpLauncher.ShowHelpTopic(AppStrings.Message01);
    private static void ApplyAverageMode(object a, EventArgs on) => HelpLauncher.ShowHelpTopic(AppStrings.Message45);
    private static void ApplyHelpMode(object a, EventArgs on) => HelpLauncher.ShowHelpTopic(AppStrings.Message47);
    /// <summary>
    /// The topic is looked up in StringTable and passed through AppStrings.BuildLink before the
    /// help launcher receives it.
    /// </summary>
    private static void ApplyBoundMode(object a, EventArgs on) => HelpLauncher.ShowHelpTopic(AppStrings.BuildLink(StringTable.Get(14187)));
    /// <summary>
    /// The view menu item is shown only while LicenseActivator.IsTrial is true. Its visibility is
    /// set before CreateMainTopMenu rebuilds the top menu. A cancelled activation dialog changes
    /// nothing.
    /// </summary>
    private void UpdateTrayVisibility(object a, EventArgs on)
    {
        var result =
            new ActivationForm().ShowDialog();
        if (DialogResult.OK != result)
            return;
        viewMenuItem.Visible =
            LicenseActivator.IsTrial;
        CreateMainTopMenu();
    }

    /// <summary>
    /// Unlike ApplyBoundMode, the StringTable text goes straight to ShowEncodedHelpTopic, without
    /// BuildLink.
    /// </summary>
    private static void ApplyStandardMode(object a, EventArgs on) => HelpLauncher.ShowEncodedHelpTopic(StringTable.Get(64080));
    private static void ApplyAltMode(object a, EventArgs on) => HelpLauncher.ShowEncodedHelpTopic(StringTable.Get(14230));
    private void OpenRecentItem(object a, EventArgs on) => new AboutForm(Text).ShowOrFocus();
    private static void ApplyMenuMode(object a, EventArgs on) => HelpLauncher.ShowHelpTopic(AppStrings.BuildLink(StringTable.Get(14283)));

    /// <summary>
    /// The account count is taken before the options dialog opens, so the check reflects the state
    /// before any edits. For example, with 0 accounts beforehand and OK pressed, the session is
    /// cleared and the menu prepared. With 3 accounts beforehand, only PrepareMenu runs. Cancel
    /// does neither.
    /// </summary>
    private void RefreshStateFlow(object a, EventArgs on)
    {
        var accountCount =
            AccountManager.Accounts.Length;
        if (DialogResult.OK != AppController.ShowOptionsDialog())
            return;
        if (0 == accountCount)
            ClearSession();
        PrepareMenu();
    }

    /// <summary>
    /// Runs when the entry list dialog returns OK. The title is rebuilt, since the selected account
    /// may have been renamed, and the session is always cleared before it is reloaded, so the
    /// reload starts from an empty state. If the dialog is cancelled, the session
    /// is left as it is.
    /// </summary>
    private void ApplyCloseFlow(object a, EventArgs on)
    {
        var result =
            new EntryListForm().ShowDialog();
        if (DialogResult.OK != result)
            return;
        CreateMainTopMenu();
        ClearSession();
        PrepareMenu();
    }

    /// <summary>
    /// Close raises the form's normal closing events, so any closing handlers still run.
    /// </summary>
    private void CloseWindow(object a, EventArgs on) => Close();
    private static void ShowInfoDialog(object a, EventArgs on) => new UrlInputDialog().ShowDialog();
    private static void ApplyDisplayOption(object a, EventArgs on) => AppController.ConfirmAndOpen(ApiContext.EndpointUrl);
    private static void ResetDisplay(object a, EventArgs on) => AppController.NotifyChanged();
    /// <summary>
    /// CreateProfile and ChooseFolder are static helpers, so these handlers need no form instance.
    /// </summary>
    private static void RunStartup(object a, EventArgs on) => CreateProfile();
    private static void OnChooseFolder(object a, EventArgs on) => ChooseFolder();
    private void DeactivateConnections(object a, EventArgs on) => connectionManager.DeactivateTab();
    private void OnFirstAction(object a, EventArgs on) => ChangeFolder();
    private void OnHelpAction(object a, EventArgs on) => ShowHelp();
    /// <summary>
    /// This opens the same form type as RunFourthTool.
    /// </summary>
    private static void RunSixthTool(object a, EventArgs on) => new MainForm().ShowOrFocus();
    private static void OpenPageEditor(object a, EventArgs on) => new PageEditorForm(ApiContext.EndpointUrl).ShowOrFocus();
    private static void ShowFirstDialog(object a, EventArgs on) => new SelectionDialog(ApiContext.EndpointUrl).ShowDialog();
    private static void ShowSecondDialog(object a, EventArgs on) => new CredentialsDialog(ApiContext.EndpointUrl).ShowDialog();
    private static void ShowThirdDialog(object a, EventArgs on) => new ConnectionDialog(ApiContext.EndpointUrl).ShowDialog();
    private static void ShowFourthDialog(object a, EventArgs on) => new BookmarkEditorForm(ApiContext.EndpointUrl).ShowDialog();
    /// <summary>
    /// From here the handlers repeat the earlier ones call for call. A change to one menu action's
    /// behaviour must therefore be made in both copies.
    /// </summary>
    private static void ShowFifthDialog(object a, EventArgs on) => new BrowserForm2(ApiContext.EndpointUrl).ShowDialog();
    private static void ShowSixthDialog(object a, EventArgs on) => new ItemListDialog(ApiContext.EndpointUrl).ShowDialog();
    private static void ShowSeventhDialog(object a, EventArgs on) => new AuthenticationDialog(ApiContext.EndpointUrl).ShowDialog();
    private static void RunSessionAgain(object a, EventArgs on) => new ApplyExtendedMode(ApiContext.EndpointUrl, null).ShowOrFocus();
    private static void OpenCurrentFileAgain(object a, EventArgs on) => AppController.StartMoveItems(ApiContext.EndpointUrl, null, 0);
    private static void OpenCurrentFileAltAgain(object a, EventArgs on) => AppController.StartMoveItems(ApiContext.EndpointUrl, null, 1);
    private static void SetFlagTrueAgain(object a, EventArgs on) => AppController.QueueItemsWithPrompt(ApiContext.EndpointUrl, null, true);
    private static void SetFlagFalseAgain(object a, EventArgs on) => AppController.QueueItemsWithPrompt(ApiContext.EndpointUrl, null, false);
    private static void ResetAllAgain(object a, EventArgs on) => S3BrowserForm2.ShowSettings();
    private void OnOptionsClickAgain(object a, EventArgs on) => EditProfile();
    private void OpenBrowseAgain(object a, EventArgs on) => RunOnProfiles(ApiContext.EndpointUrl, null);
    private void OnCloseAgain(object a, EventArgs on) => OpenProfile();
    private void OnSaveAgain(object a, EventArgs on) => UpdateProfileMenus();
    private void ViewOpsRunThird(object a, EventArgs on) => advancedTab.Deactivate();

    /// <summary>
    /// Cancel is never set, so the event always goes ahead. The tool items are enabled exactly when
    /// logView has nodes.
    /// </summary>
    private void OnFormClosing(object a, System.ComponentModel.CancelEventArgs on)
    {
        SetToolsEnabled(logView.HasNodes);
    }

    private static void ToggleFirstAgain(object a, EventArgs on) => AppController.BrowseFolder();
    private static void ToggleSecondAgain(object a, EventArgs on) => AppController.BrowseFiles();
    private static void ToggleThirdAgain(object a, EventArgs on) => AppController.BrowseAndSaveFolder();
    private void OnFirstMenuAction(object a, EventArgs on) => EnableEditMenus();
    private void OnSecondMenuAction(object a, EventArgs on) => EnableViewMenus();
    private static void ResetDisplayAgain(object a, EventArgs on) => AppController.SaveSettings();
    private static void SetFlagFalseThird(object a, EventArgs on) => AppController.ShowTransferDialog(false);
    private static void SetFlagTrueThird(object a, EventArgs on) => AppController.ShowTransferDialog(true);
    private static void ShowFifthDialogAgain(object a, EventArgs on) => new TextPromptDialog(ApiContext.FirstSelected).ShowDialog();
    private static void ToggleFourth(object a, EventArgs on) => AppController.ConfirmDelete();
    private static void ToggleFifth(object a, EventArgs on) => AppController.ShowDialogAndRefresh();
    private static void ToggleSixth(object a, EventArgs on) => AppController.ClearMessage();
    /// <summary>
    /// Like EditSelectedItems, this passes the selection as it is at click time.
    /// </summary>
    private static void AppState(object a, EventArgs on) => AppController.EditItems(ApiContext.SelectedServers);
    private void FileOpsRunFourth(object a, EventArgs on) => connectionManager.ClearTab();
    private void EditOpsRunAgain(object a, EventArgs on) => editOps.Deactivate();
    private static void RunSelectedAgain(object a, EventArgs on) => new ApplyExtendedMode(ApiContext.EndpointUrl, ApiContext.SelectedServers).ShowOrFocus();
    private void ZoomInAgain(object a, EventArgs on) => contentPanel.SelectAll();
    private void ZoomOutAgain(object a, EventArgs on) => contentPanel.ToggleSelection();
    private static void OpenBothNormalAgain(object a, EventArgs on) => AppController.StartMoveItems(ApiContext.EndpointUrl, ApiContext.SelectedServers, 0);
    private static void OpenBothAltAgain(object a, EventArgs on) => AppController.StartMoveItems(ApiContext.EndpointUrl, ApiContext.SelectedServers, 1);

    private static void SetBothTrueAgain(object a, EventArgs on) => AppController.QueueItemsWithPrompt(ApiContext.EndpointUrl, ApiContext.SelectedServers, true);
    private static void SetBothFalseAgain(object a, EventArgs on) => AppController.QueueItemsWithPrompt(ApiContext.EndpointUrl, ApiContext.SelectedServers, false);
    private void OpenSelectedBrowseAgain(object a, EventArgs on) => RunOnProfiles(ApiContext.EndpointUrl, ApiContext.SelectedServers);
    private void OnCloseFinal(object a, EventArgs on) => OpenProfile();
    /// <summary>
    /// This is the same snapshot export as ExportSelected, made with a fresh array on each click.
    /// </summary>
    private void ExportSelectedAgain(object a, EventArgs on) => AppController.ExportItems((plugins).ToArray());
    private void ViewOpsRunFinal(object a, EventArgs on) => advancedTab.Dismiss();

    /// <summary>
    /// Cancel is left untouched, so the event always proceeds after the sync menus are updated.
    /// </summary>
    private void OnExitFinal(object a, System.ComponentModel.CancelEventArgs on)
    {
        UpdateSyncMenus();
    }

    /// <summary>
    /// The window hides to the tray only when the Legacy setting is on and the window is minimized.
    /// Detailed logging follows the window state on its own. For example, minimized with the
    /// setting off keeps the taskbar entry but sets DetailedLogging to false, and restoring sets it
    /// back to true.
    /// </summary>
    private void SyncTrayState(object a, EventArgs on)
    {
        var minimizeToTray =
            AppSettings.Instance.Legacy.BoolValue;
        if (minimizeToTray && FormWindowState.Minimized == WindowState)
        {
            TrayIcon.Visible = true;
            Hide();
        }
        generalTab.DetailedLogging = FormWindowState.Minimized != WindowState;
    }

    /// <summary>
    /// The notice is modal and receives the close reason, so closing waits until it is dismissed.
    /// The handler does not cancel the close.
    /// </summary>
    private static void OnTrayFormClosing(object a, FormClosingEventArgs on) => new ShutdownNoticeForm(on.CloseReason).ShowDialog();
    /// <summary>
    /// This opens the same help topic as ApplyHelpMode.
    /// </summary>
    private static void ApplyExtendedModeAgain(object a, EventArgs on) => HelpLauncher.ShowHelpTopic(AppStrings.Message47);
}
