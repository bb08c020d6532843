/*
 * Runs a listing request and keeps the toolbar and menus in step with it. StartTransfer cancels
 * the previous task, clears the view and status, and builds a DownloadTask. It hooks the task's
 * progress and completion events, stores the task in hh2 and queues it. Both handlers move to the
 * UI thread with BeginInvoke and drop events from any task other than hh2, so an older listing
 * cannot overwrite a newer one. ResetState clears the views and disables every menu group; when a
 * provider is selected it also queues a ChangeNotification whose completion calls RefreshBrowser.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

public partial class MainForm2 : BaseForm {
    /// <summary>
    /// The add button is shown when there is history or a title, but is enabled only with a title.
    /// The remove button is enabled only with at least one link.
    /// </summary>
    void UpdateHistory(string title) {
        bool hasHistory = LinkHelper.Links.Count >= 1;
        bool hasTitle = !string.IsNullOrEmpty(title);
        ave.AddButtonVisible = hasHistory || hasTitle;
        ave.RemoveButtonVisible = hasHistory || hasTitle;
        ave.AddButtonEnabled = hasTitle;
        ave.RemoveButtonEnabled = hasHistory;
        // LastUrl is the second-to-last link. With three links it is Links[1]; with fewer than two
        // it is null.
        if (LinkHelper.Links.Count >= 2) {
            LinkHelper.LastUrl = LinkHelper.Links[LinkHelper.Links.Count - 2];
        } else {
            LinkHelper.LastUrl = null;
        };
        LinkHelper.Title = title;
    }
    void OpenItem2(string bucketName, string filter, string path) {
        StartTransfer(bucketName, filter, path, LinkHelper.Delimiter);
    }
    void StartTransfer(string bucketName, string filter, string path, string delimiter) {
        // Stops the old task first. Any events it still raises are ignored anyway once hh2 points
        // at the new task.
        CancelPending();
        ave.FourthButtonEnabled = false;
        cacheController.c();
        ave.StatusText = null;
        cacheController.f(0);
        // An empty path starts from the top, so the history is wiped and its buttons are hidden.
        if (string.IsNullOrEmpty(path)) {
            LinkHelper.Links.Clear();
            ave.AddButtonVisible = false;
            ave.RemoveButtonVisible = false;
        };
        // The fifth argument is 1 or 0 from the same setting that decides whether
        // OnTransferCompleted records history.
        DownloadTask task = new DownloadTask(bucketName, filter, path, 0, AppSettings.hc_.ax.hb_ ? 1 : 0, delimiter);
        task.a += new DownloadTask.TaskProgressHandler(OnTransferCompleted);
        ((AsyncOperation)task).a += new AsyncOperation.OperationHandler(ShowSummary);
        // hh2 must be set before the task is queued, because both handlers compare against it and
        // would otherwise discard its first events.
        hh2 = task;
        // ShowSummary refills gf from the finished task, so it starts empty here.
        gf.Clear();
        ItemRegistry.Instance.QuinaryItem.h(task);
    }
    void CancelPending() {
        DownloadTask current = hh2;
        if (current != null && 7 != hh2.State)
            hh2.Cancel();
    }
    void OnTransferCompleted(DownloadTask task, Candidate candidate) {
        // BeginInvoke posts the same call to the UI thread without waiting, and the return keeps
        // the worker thread from touching controls.
        if (this.InvokeRequired) {
            DownloadTask.TaskProgressHandler handler = new DownloadTask.TaskProgressHandler(OnTransferCompleted);
            object[] args = new object[2];
            args[0] = task;
            args[1] = candidate;
            this.BeginInvoke(handler, args);
            return;
        };
        if (task != hh2)
            return;
        // The key is saved in LinkHelper.ClientKey, and ShowSummary later passes it to avd.a.
        string key = candidate.b;
        if (AppSettings.hc_.ax.hb_)
            UpdateHistory(task.cbe);
        LinkHelper.ClientKey = key;
        cacheController.a(task, candidate);
        SetFileMenuEnabled(true);
    }
    void ShowSummary(AsyncOperation finished) {
        if (this.InvokeRequired) {
            AsyncOperation.OperationHandler handler = new AsyncOperation.OperationHandler(ShowSummary);
            object[] args = new object[1];
            args[0] = finished;
            this.BeginInvoke(handler, args);
            return;
        };
        DownloadTask task = finished as DownloadTask;
        if (task != hh2)
            return;
        ave.FourthButtonEnabled = true;
        cacheController.g();
        long fileCount = 0L;
        long totalSize = 0L;
        long folderCount = 0L;
        Candidate[] candidates = task.a;
        // Every entry goes into gf, but an entry whose Name equals the candidate's b is left out
        // of the counts. For example, with b "photos/" and entries "photos/", "photos/a.jpg" (100
        // bytes) and "photos/sub/" (HasSuffix, size 0), the counts are one file, one folder and
        // 100 bytes.
        for (int i = 0; i < candidates.Length; i++) {
            Candidate candidate = candidates[i];
            DocumentEntry[] entries = candidate.g;
            for (int j = 0; j < entries.Length; j++) {
                DocumentEntry entry = entries[j];
                gf.Add(entry);
                if (candidate.b != entry.Name) {
                    if (entry.HasSuffix)
                        folderCount++;
                    else
                        fileCount++;
                    totalSize += entry.Size;
                }
            }
        };
        // The logged total is files plus folders.
        Logger.Instance.Info(string.Format(StringTable.a(16281), fileCount + folderCount, fileCount, folderCount, SizeFormatter.e(totalSize, true)));
        // Status text appears only when there is at least one file, so a listing of folders alone
        // leaves it null. The second format argument is empty when the count is exactly 1.
        ave.StatusText = (fileCount > 0L ? string.Format(StringTable.a(16334), fileCount, (1L == fileCount ? "" : StringTable.a(16348)), SizeFormatter.e(totalSize, false)) : null);
        // This case is an empty result in state 6. For one particular error code on a bucket not
        // yet in SyncStringList, the user is asked instead of shown the error.
        if (6 == finished.State && task.a.Length == 0) {
            if (StringTable.a(64101) == finished.ErrorCode && !SyncStringList.Contains(finished.BucketName)) {
                string message = StringTable.a(16338);
                DialogResult result = MessageBox.Show(message, Endpoints.ReportUrl, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (DialogResult.Yes == result) {
                    // The bucket is added before the restart, so a repeat of the same failure goes
                    // to ShowTransferError instead of asking again. On either answer the return
                    // skips the rest of the summary.
                    SyncStringList.Add(finished.BucketName);
                    StartTransfer(task.BucketName, task.d, task.cbe, task.e);
                };
                return;
            };
            TransferErrorReporter.ShowTransferError(finished);
        };
        avd.a(LinkHelper.ClientKey);
        {
            // downloadController.a runs only while its tab is selected and the list's info has not
            // been dismissed.
            if (downloadController == mainTabs.SelectedTab && !((FileListView)cacheController).InfoDismissed)
                downloadController.a();
        };
        SetFileMenuEnabled(true);
    }
    void SetToolbarEnabled(bool enabled) {
        messageNotifier.b(enabled);
        RootItem.Enabled = enabled;
        CutItem.Enabled = enabled;
        avn.Enabled = enabled;
        avt.Enabled = enabled;
    }
    void SetEditMenuEnabled(bool enabled) {
        // Items that need the provider's extended bucket features stay disabled without them, even
        // when enabled is true.
        bool extended = AccountStore.HasSelectedProvider && AccountStore.SelectedProvider.ExtendedBucketFeatures;
        messageNotifier.c(enabled);
        DeleteItem.Enabled = enabled;
        CopyItem.Enabled = enabled;
        RenameItem.Enabled = enabled;
        PropertiesItem.Enabled = enabled;
        PasteItem.Enabled = enabled;
        AboutItem.Enabled = enabled;
        OpenFileItem.Enabled = enabled;
        SortMenu.Enabled = enabled;
        ToolsMenu.Enabled = enabled;
        SaveItem.Enabled = enabled;
        CloseItem.Enabled = enabled;
        PrintItem.Enabled = enabled;
        ReloadItem.Enabled = enabled;
        InfoItem.Enabled = enabled;
        TabItem.Enabled = enabled;
        RefreshViewItem.Enabled = enabled;
        UploadItem.Enabled = enabled;
        EditMenu.Enabled = enabled && extended;
        avo.Enabled = enabled;
        avs.Enabled = enabled;
        avq.Enabled = enabled;
        avr.Enabled = enabled;
        avu.Enabled = enabled;
        awq.Enabled = enabled;
        avw.Enabled = enabled;
        awh.Enabled = enabled;
        awk.Enabled = enabled;
        avx.Enabled = enabled;
        avy.Enabled = enabled;
        avz.Enabled = enabled;
        awa.Enabled = enabled;
        awb.Enabled = enabled;
        awc.Enabled = enabled;
        awd.Enabled = enabled;
        awe.Enabled = enabled;
        awp.Enabled = enabled && extended;
        ayd.Enabled = enabled && extended;
        avv.Enabled = enabled && extended;
        SelectAllItem.Enabled = enabled && extended;
    }
    void SetFileMenuEnabled(bool enabled) {
        ave.SetMenuAndThirdButtonsEnabled(enabled);
        azy.Enabled = enabled;
        azz.Enabled = enabled;
        bah.Enabled = enabled;
        bai.Enabled = enabled;
        bbb.Enabled = enabled;
        awt.Enabled = enabled;
        awu.Enabled = enabled;
        axc.Enabled = enabled;
        axd.Enabled = enabled;
        axw.Enabled = enabled;
        // bao and axj ignore the enabled argument and follow only whether the list has items, so
        // they can stay enabled while the rest are switched off.
        bool hasItems = cacheController.Items.Count > 0;
        bao.Enabled = hasItems;
        axj.Enabled = hasItems;
    }
    void SetViewMenuEnabled(bool enabled) {
        bool extended = AccountStore.HasSelectedProvider && AccountStore.SelectedProvider.ExtendedBucketFeatures;
        ave.SetPrimaryButtonsEnabled(enabled);
        azx.Enabled = enabled;
        bag.Enabled = enabled;
        bal.Enabled = enabled;
        bam.Enabled = enabled;
        ban.Enabled = enabled;
        baa.Enabled = enabled;
        bab.Enabled = enabled;
        bad.Enabled = enabled;
        bae.Enabled = enabled;
        // baf, like axa below, is also disabled while LinkHelper.HasMultiple is true.
        baf.Enabled = enabled && !LinkHelper.HasMultiple;
        bap.Enabled = enabled;
        bas.Enabled = enabled;
        bav.Enabled = enabled;
        exportMenuItem.Enabled = enabled && extended;
        bbc.Enabled = enabled;
        aws.Enabled = enabled;
        axb.Enabled = enabled;
        axg.Enabled = enabled;
        axh.Enabled = enabled;
        axi.Enabled = enabled;
        awv.Enabled = enabled;
        aww.Enabled = enabled;
        awy.Enabled = enabled;
        awz.Enabled = enabled;
        axa.Enabled = enabled && !LinkHelper.HasMultiple;
        axk.Enabled = enabled;
        axn.Enabled = enabled;
        axq.Enabled = enabled;
        importMenuItem.Enabled = enabled && extended;
        axx.Enabled = enabled;
        // Menu visibility follows the same flag as enablement.
        SetMenuVisibility(enabled);
    }
    void ResetState() {
        // The list views and pending links are cleared before the menus are disabled.
        objectListView.c();
        cacheController.c();
        LinkHelper.pendingLinks.Clear();
        bool enabled = false;
        SetToolbarEnabled(enabled);
        SetFileMenuEnabled(false);
        SetEditMenuEnabled(false);
        SetViewMenuEnabled(false);
        // With no provider selected, nothing is refreshed and every menu stays disabled.
        if (!AccountStore.HasSelectedProvider)
            return;
        ChangeNotification notification = new ChangeNotification();
        ((AsyncOperation)notification).a += new AsyncOperation.OperationHandler(RefreshBrowser);
        ItemRegistry.Instance.QuinaryItem.h(notification);
    }
}
