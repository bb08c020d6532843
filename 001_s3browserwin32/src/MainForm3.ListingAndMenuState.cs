/*
 * Runs the object-listing workflow and keeps the form's menus, context items and footer buttons in
 * step with it. StartDownload cancels any running crawler, clears the list, builds an
 * XmlPageCrawler, stores it in clientState and queues it on the shared transfer hub. The crawler's
 * page and completion events come back through OnTaskUpdated and OnTransferCompleted, which move
 * onto the UI thread and ignore any crawler that is no longer clientState. Completion counts
 * files, folders and bytes for the log and status bar, and may offer one retry. ApiContext holds
 * the shared navigation state: message history, session key, page token and current key.
 */
using System;
using System.Windows.Forms;

public partial class MainForm3 : LayoutForm
{
    /// <summary>
    /// Sets the footer's add/remove buttons from the message history and the given path, then
    /// derives the session key and page token. For example, with three messages SessionKey becomes
    /// Messages[1], the second-to-last; with one message or none it becomes null.
    /// </summary>
    private void NavigateTo(string path)
    {
        bool hasHistory = ApiContext.Messages.Count >= 1;
        bool hasPath = !string.IsNullOrEmpty(path);

        // A button is shown when either a history or a path exists, but each is enabled only by
        // its own condition. With an empty history and a non-empty path, Remove is visible but
        // greyed out.
        footerPanel.AddButtonVisible = hasHistory || hasPath;
        footerPanel.RemoveButtonVisible = hasHistory || hasPath;
        footerPanel.AddButtonEnabled = hasPath;
        footerPanel.RemoveButtonEnabled = hasHistory;

        // With fewer than two messages there is no entry before the last one to use as the session
        // key.
        if (ApiContext.Messages.Count < 2)
        {
            ApiContext.SessionKey = null;
        }
        else
        {
            ApiContext.SessionKey = ApiContext.Messages[ApiContext.Messages.Count - 2];
        }

        ApiContext.PageToken = path;
    }

    /// <summary>
    /// Passes ApiContext.ApiSuffix as the selector. The retry in OnTransferCompleted instead reuses
    /// the crawler's own selector.
    /// </summary>
    private void OpenDownload(string bucketName, string baseUrl, string nextUrl)
    {
        this.StartDownload(bucketName, baseUrl, nextUrl, ApiContext.ApiSuffix);
    }

    private void StartDownload(string bucketName, string baseUrl, string nextUrl, string selector)
    {
        // Any earlier crawler is cancelled first. Events it still raises are dropped by the
        // reference checks in the handlers.
        this.CancelDownload();

        footerPanel.FourthButtonEnabled = false;
        contentPanel.ClearItems();
        footerPanel.StatusText = null;
        contentPanel.ShowItemCount(0);

        // An empty nextUrl starts a fresh listing rather than a follow-on page. The message
        // history is reset and the add/remove buttons stay hidden until NavigateTo shows them
        // again.
        if (string.IsNullOrEmpty(nextUrl))
        {
            ApiContext.Messages.Clear();
            footerPanel.AddButtonVisible = false;
            footerPanel.RemoveButtonVisible = false;
        }

        // The fifth argument is 1 or 0 from the Encrypted setting. The same setting decides in
        // OnTaskUpdated whether NavigateTo runs for each page.
        XmlPageCrawler crawler = new XmlPageCrawler(bucketName, baseUrl, nextUrl, 0, AppSettings.Instance.Encrypted.BoolValue ? 1 : 0, selector);
        crawler.PageFetched += new XmlPageCrawler.PageFetchedHandler(this.OnTaskUpdated);
        crawler.Completed += new AsyncOperation.OperationHandler(this.OnTransferCompleted);
        // clientState marks the current crawler; both event handlers compare the sender against
        // it. plugins is emptied so that completion can refill it from this crawler's pages.
        clientState = crawler;
        plugins.Clear();
        ConnectionManager.TransferHubStore.Instance.Enqueue(crawler);
    }

    /// <summary>
    /// Does nothing when no crawler has been started yet.
    /// </summary>
    private void CancelDownload()
    {
        if (clientState != null && clientState.State != 7)
        {
            clientState.Cancel();
        }
    }

    private void OnTaskUpdated(XmlPageCrawler crawler, ItemRecord record)
    {
        // Crawler events can arrive off the UI thread. The handler re-posts itself with
        // BeginInvoke and returns, so the control updates below always run on the UI thread.
        if (this.InvokeRequired)
        {
            this.BeginInvoke(new XmlPageCrawler.PageFetchedHandler(this.OnTaskUpdated), new object[] { crawler, record });
            return;
        }

        // Pages from a crawler that a newer StartDownload has replaced are discarded.
        if (!object.ReferenceEquals(crawler, clientState))
        {
            return;
        }

        // The page's path becomes ApiContext.ApiKey. OnTransferCompleted later shows it in
        // statusPanel.
        ApiContext.ApiKey = record.Path;

        if (AppSettings.Instance.Encrypted.BoolValue)
        {
            this.NavigateTo(crawler.nextUrl);
        }

        contentPanel.PopulateItems(crawler, record);
        this.SetViewEnabled(true);
    }

    private void OnTransferCompleted(AsyncOperation operation)
    {
        if (this.InvokeRequired)
        {
            this.BeginInvoke(new AsyncOperation.OperationHandler(this.OnTransferCompleted), new object[] { operation });
            return;
        }

        XmlPageCrawler crawler = operation as XmlPageCrawler;

        if (!object.ReferenceEquals(crawler, clientState))
        {
            return;
        }

        footerPanel.FourthButtonEnabled = true;
        contentPanel.HideInfo();

        long fileCount = 0L;
        long totalSize = 0L;
        long folderCount = 0L;

        // Every child is added to plugins. A child whose Name equals its page's Path is not
        // counted or sized. Of the rest, HasSuffix items count as folders and the others as files,
        // and both add their Size. For example, children with the page's own path, one HasSuffix
        // item and one other item give folderCount 1 and fileCount 1.
        foreach (ItemRecord record in crawler.Pages)
        {
            foreach (FileItem item in record.Children)
            {
                plugins.Add(item);

                if (record.Path == item.Name)
                {
                    continue;
                }

                if (item.HasSuffix)
                {
                    folderCount++;
                }
                else
                {
                    fileCount++;
                }

                totalSize += item.Size;
            }
        }

        Logger.Instance.LogInfo(string.Format(StringTable.Get(13632), fileCount + folderCount, fileCount, folderCount, ByteSizeFormatter.FormatByteSize(totalSize, true)));

        // The status line appears only when at least one file was counted. Its second argument is
        // empty for exactly one file and StringTable entry 13711 otherwise.
        footerPanel.StatusText = fileCount > 0L
            ? string.Format(StringTable.Get(13725), fileCount, fileCount == 1L ? "" : StringTable.Get(13711), ByteSizeFormatter.FormatByteSize(totalSize, false))
            : null;

        // Error handling applies only when the operation ended in State 6 and fetched no pages.
        if (operation.State == 6 && crawler.Pages.Length == 0)
        {
            // If the error code matches StringTable entry 62244 and the bucket is not yet in
            // StringRegistry, the user is asked. On Yes the bucket is registered and the same
            // listing restarts with the crawler's original arguments. Because the bucket is
            // registered before the restart, a repeat of this failure goes to the error report
            // instead of asking again. Either answer returns early and skips the status-path and
            // view updates below.
            if (StringTable.Get(62244) == operation.ErrorCode && !StringRegistry.Contains(operation.BucketName))
            {
                string message = StringTable.Get(13705);
                DialogResult result = MessageBox.Show(message, AppStrings.DetailsText, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    StringRegistry.Add(operation.BucketName);
                    this.StartDownload(crawler.BucketName, crawler.baseUrl, crawler.nextUrl, crawler.selector);
                }
                return;
            }

            ErrorReporter.ShowErrorReport(operation);
        }

        statusPanel.SetPath(ApiContext.ApiKey);

        // The activity tab is activated only when it is the selected tab and nothing is selected
        // in the content panel.
        if (activityTracker == tabControl.SelectedTab && !contentPanel.HasSelected)
        {
            activityTracker.Activate();
        }

        this.SetViewEnabled(true);
    }

    private void SetMenuItemsEnabled(bool enabled)
    {
        alertPresenter.SetOptionsEnabled(enabled);
        ContextCopyItem.Enabled = enabled;
        ContextSelectAllItem.Enabled = enabled;
        tsmFile.Enabled = enabled;
        tsmRename.Enabled = enabled;
    }

    private void SetToolsEnabled(bool enabled)
    {
        // Items gated on extended stay disabled, whatever enabled is, unless an account is
        // selected and it has ExtendedBucketFeatures.
        bool extended = AccountManager.HasSelectedAccount && AccountManager.SelectedAccount.ExtendedBucketFeatures;

        alertPresenter.SetOpenEnabled(enabled);
        ContextDeleteItem.Enabled = enabled;
        ContextFindItem.Enabled = enabled;
        ContextSaveItem.Enabled = enabled;
        ContextPrintItem.Enabled = enabled;
        ContextReplaceItem.Enabled = enabled;
        ContextSourceItem.Enabled = enabled;
        ContextZoomInItem.Enabled = enabled;
        ContextBookmarksMenu.Enabled = enabled;
        ContextNavigateMenu.Enabled = enabled;
        ContextZoomOutItem.Enabled = enabled;
        ContextResetZoomItem.Enabled = enabled;
        ContextPasteItem.Enabled = enabled;
        ContextRotateItem.Enabled = enabled;
        ContextInspectItem.Enabled = enabled;
        ContextReloadItem.Enabled = enabled;
        ContextStopItem.Enabled = enabled;
        ContextHomeItem.Enabled = enabled;
        ContextLinkMenu.Enabled = enabled && extended;

        tsmRefreshListing.Enabled = enabled;
        tsmDelete.Enabled = enabled;
        tsmNew.Enabled = enabled;
        tsmPermissions.Enabled = enabled;
        tsmCopyLink.Enabled = enabled;
        tsmTreeRefreshLevel.Enabled = enabled;
        tsmRefreshObj.Enabled = enabled;
        tsmSortObjects.Enabled = enabled;
        tsmViewObjects.Enabled = enabled;
        tsmViewFile.Enabled = enabled;
        tsmEditWith.Enabled = enabled;
        tsmCopyObject.Enabled = enabled;
        tsmShareWithFriends.Enabled = enabled;
        tsmShowObjectHistory.Enabled = enabled;
        tsmPreSignedUrlDownload.Enabled = enabled;
        tsmGetMetadata.Enabled = enabled;
        tsmSetMetadata.Enabled = enabled;
        tsmTree.Enabled = enabled && extended;
        tsmInfoCopyListeningUrl.Enabled = enabled && extended;
        tsmCreateFolder.Enabled = enabled && extended;
        ContextPropertiesItem.Enabled = enabled && extended;
    }

    private void SetViewEnabled(bool enabled)
    {
        footerPanel.SetMenuAndThirdButtonsEnabled(enabled);
        menuItem79.Enabled = enabled;
        menuItem80.Enabled = enabled;
        menuItem87.Enabled = enabled;
        menuItem88.Enabled = enabled;
        menuItem103.Enabled = enabled;
        tsmInfoObjectPermmissions.Enabled = enabled;
        tsmInfoCopyToClipboard.Enabled = enabled;
        tsmInfoObjectPermissionsResultHttp.Enabled = enabled;
        tsmInfoObjectPermissionsResultBittorrent.Enabled = enabled;
        tsmInfoHelp.Enabled = enabled;

        // These two items follow whether the list has items, not the enabled argument.
        // SetViewEnabled(false) on a populated list therefore leaves them enabled.
        bool hasItems = contentPanel.Items.Count > 0;
        menuItem92.Enabled = hasItems;
        tsmInfoDetailShare.Enabled = hasItems;
    }

    private void SetEditItemsEnabled(bool enabled)
    {
        bool extended = AccountManager.HasSelectedAccount && AccountManager.SelectedAccount.ExtendedBucketFeatures;

        footerPanel.SetPrimaryButtonsEnabled(enabled);
        menuItem78.Enabled = enabled;
        menuItem86.Enabled = enabled;
        menuItem89.Enabled = enabled;
        menuItem90.Enabled = enabled;
        menuItem91.Enabled = enabled;
        menuItem81.Enabled = enabled;
        menuItem82.Enabled = enabled;
        menuItem83.Enabled = enabled;
        menuItem84.Enabled = enabled;
        // This item, like tsmInfoObjectPermissionsResultAwtg, also requires that ApiContext does
        // not report multiple selections.
        menuItem85.Enabled = enabled && !ApiContext.HasMultipleSelections;
        menuItem93.Enabled = enabled;
        menuItem96.Enabled = enabled;
        menuItem99.Enabled = enabled;
        helpMenu.Enabled = enabled && extended;

        menuItem104.Enabled = enabled;
        tsmInfoDetailObjectMetadataValue.Enabled = enabled;
        tsmInfoObjectPermissionsResultS3.Enabled = enabled;
        tsmInfoRefreshObjectDetail.Enabled = enabled;
        tsmInfoClearObjectDetail.Enabled = enabled;
        tsmInfoDetailOpenObjectWith.Enabled = enabled;
        tsmInfoOption1.Enabled = enabled;
        tsmInfoOption2.Enabled = enabled;
        tsmInfoObjectPermmissionsResultId.Enabled = enabled;
        tsmInfoObjectPermissionsResultAwta.Enabled = enabled;
        tsmInfoObjectPermissionsResultAwtg.Enabled = enabled && !ApiContext.HasMultipleSelections;
        tsmInfoObjectHistory.Enabled = enabled;
        tsmInfoSortObjects.Enabled = enabled;
        tsmInfoViewObjects.Enabled = enabled;
        viewMenu.Enabled = enabled && extended;
        tsmInfoRefreshLevel.Enabled = enabled;

        // Tool visibility follows the same flag as the edit items.
        this.SetToolsVisible(enabled);
    }

    /// <summary>
    /// Empties the log tree, the content list and the recent paths, and disables all four menu
    /// groups. If an account is selected, it then queues a FeedDownloadTask whose completion is
    /// handled by HandleMessage.
    /// </summary>
    private void ClearSession()
    {
        logView.ClearNodes();
        contentPanel.ClearItems();
        ApiContext.recentPaths.Clear();

        this.SetMenuItemsEnabled(false);
        this.SetViewEnabled(false);
        this.SetToolsEnabled(false);
        this.SetEditItemsEnabled(false);

        // With no account selected, the form stays cleared and disabled and no download is queued.
        if (!AccountManager.HasSelectedAccount)
        {
            return;
        }

        FeedDownloadTask task = new FeedDownloadTask();
        task.Completed += new AsyncOperation.OperationHandler(this.HandleMessage);
        ConnectionManager.TransferHubStore.Instance.Enqueue(task);
    }
}
