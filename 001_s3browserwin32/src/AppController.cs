/*
 * Central static controller for a file-browser UI, turning dialog choices and selected items into
 * asynchronous operations queued on the hubs of ConnectionManager.TransferHubStore, and reporting
 * back through static events. Folder items (HasSuffix) are expanded by XmlPageCrawler instances
 * whose PageFetched handlers queue one operation per listed child. Most batches share one
 * FilterContext whose PendingCount is raised under its SyncRoot for each tracked operation and
 * lowered by a completion handler. The handler that brings it to zero refreshes the task list with
 * Flusher.RefreshTasks and raises a follow-up event. The saved* fields hold a selection between
 * EnableOption or DisableOption and a later SaveSettings call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;

public static class AppController
{
	/// <summary>
	/// Raised by RaiseChanged, and so also by NotifyChanged when credentials can be decrypted, and
	/// by OnOpenRequested when its operation ends in state 7.
	/// </summary>
	public static event SimpleHandler Changed;

	/// <summary>
	/// Raised by RaiseMessage; ClearMessage raises it with a null message, which several completion
	/// handlers do once their batch reaches zero pending operations.
	/// </summary>
	public static event MessageHandler MessageRaised;

	/// <summary>
	/// Raised by EditItems with the accepted file count and total size after the bulk edit dialog
	/// returns OK.
	/// </summary>
	public static event ProgressHandler ProgressChanged;

	/// <summary>
	/// Raised by OnCompletion and OnChunkFinished for each operation that ends in state 6, before
	/// the pending count is updated.
	/// </summary>
	public static event TaskHandler TaskStarted;

	/// <summary>
	/// Receives the shared context's Result when every policy update queued by RegisterItems has
	/// finished: an item name for one item, a count for several, or null once any update ended in
	/// state 6.
	/// </summary>
	public static event FilesHandler FilesChosen;

	/// <summary>
	/// Same contract as FilesChosen, but for the entry steps queued by StartUploadItems and
	/// finished in OnUploadFinished.
	/// </summary>
	public static event FilesHandler FilesOpened;

	/// <summary>
	/// Plain public delegate rather than an event, so any caller can replace it; OnStatusRead
	/// invokes it when the status line it read differs from AppStrings.ProductVersion.
	/// </summary>
	public static SimpleHandler taskDoneHandler;

	/// <summary>
	/// Endpoint captured by SaveSelection; while it is null, SaveSettings does nothing.
	/// </summary>
	private static string savedEndpointUrl;

	private static string savedApiKey;

	/// <summary>
	/// Starts as an empty array so SaveSettings would iterate nothing; SaveSelection replaces it
	/// with the current selection.
	/// </summary>
	private static FileItem[] savedItems = new FileItem[0];

	/// <summary>
	/// Passed as the last HostRoute argument by SaveSettings; set to true by EnableOption and false
	/// by DisableOption.
	/// </summary>
	private static bool savedOptionFlag;

	/// <summary>
	/// The null check keeps a raise with no subscribers from throwing.
	/// </summary>
	public static void RaiseMessage(string message)
	{
		if (AppController.MessageRaised != null)
		{
			AppController.MessageRaised(message);
		}
	}

	public static void ClearMessage()
	{
		AppController.RaiseMessage(null);
	}

	public static void RaiseChanged()
	{
		if (AppController.Changed != null)
		{
			AppController.Changed();
		}
	}

	/// <summary>
	/// Suppresses the Changed event while AccountManager reports that stored credentials cannot be
	/// decrypted.
	/// </summary>
	public static void NotifyChanged()
	{
		if (AccountManager.CanDecryptCredentials())
		{
			AppController.RaiseChanged();
		}
	}

	/// <summary>
	/// Trial builds with two or more accounts already configured get a Yes/No prompt instead of the
	/// settings dialog, may open a help topic, and always return Cancel. Otherwise a new profile
	/// from a dialog that returns OK is added, and the dialog's result is returned.
	/// </summary>
	public static DialogResult ShowOptionsDialog()
	{
		if (LicenseActivator.IsTrial && AccountManager.Accounts.Length >= 2)
		{
			DialogResult dialogResult = MessageBox.Show(s3browser_win32.Properties.Resources.Text46 + StringTable.a(36193) + s3browser_win32.Properties.Resources.Text44, AppStrings.DetailsText, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
			if (DialogResult.Yes == dialogResult)
			{
				HelpLauncher.ShowHelpTopic(AppStrings.BuildLink(StringTable.a(24705)));
			}
			return DialogResult.Cancel;
		}
		S3SettingsDialog dialog = new S3SettingsDialog(null);
		if (DialogResult.OK == dialog.ShowDialog())
		{
			AccountManager.AddAccount(dialog.Profile);
		}
		return dialog.DialogResult;
	}

	/// <summary>
	/// Runs the status check at most once per day: RetryCount stores the day of the month of the
	/// last run, and only the day of the month is stored and compared. If the last run was on the
	/// 14th and today's day is also 14, it returns without queueing.
	/// </summary>
	public static void CheckDayChanged()
	{
		if (!AppSettings.Instance.Notify.BoolValue)
		{
			return;
		}
		if (AppSettings.Instance.RetryCount.IntValue == DateTime.Now.Day)
		{
			return;
		}
		StatusReader reader = new StatusReader();
		((AsyncOperation)reader).Completed += new AsyncOperation.OperationHandler(AppController.OnStatusRead);
		// The day is stored before the reader is queued, so the check is marked as done even if
		// the read fails later.
		AppSettings.Instance.RetryCount.IntValue = DateTime.Now.Day;
		ConnectionManager.TransferHubStore.Backup.Enqueue(reader);
	}

	/// <summary>
	/// Acts only when the reader ends in state 7; any other state is ignored without a message.
	/// </summary>
	private static void OnStatusRead(AsyncOperation operation)
	{
		if (7 != operation.State)
		{
			return;
		}
		// A plain string inequality: any status line that differs from the product version,
		// including null, counts.
		bool newer = (operation as StatusReader).StatusLine != AppStrings.ProductVersion;
		if (newer && AppController.taskDoneHandler != null)
		{
			AppController.taskDoneHandler();
		}
	}

	/// <summary>
	/// Captures the current endpoint, key and selected items so that a later SaveSettings can build
	/// a route from this snapshot to whatever the endpoint and key are then.
	/// </summary>
	private static void SaveSelection()
	{
		AppController.savedEndpointUrl = ApiContext.EndpointUrl;
		AppController.savedApiKey = ApiContext.ApiKey;
		AppController.savedItems = ApiContext.SelectedServers;
	}

	public static void EnableOption()
	{
		AppController.SaveSelection();
		AppController.savedOptionFlag = true;
	}

	public static void DisableOption()
	{
		AppController.SaveSelection();
		AppController.savedOptionFlag = false;
	}

	/// <summary>
	/// Requires a prior EnableOption or DisableOption; otherwise savedEndpointUrl is still null and
	/// nothing is queued. The route goes from the saved endpoint and key to the current ones, and
	/// is applied to the items saved with them.
	/// </summary>
	public static void SaveSettings()
	{
		if (AppController.savedEndpointUrl == null)
		{
			return;
		}
		AppController.ApplyToItems(AppController.savedItems, new HostRoute(AppController.savedEndpointUrl, AppController.savedApiKey, ApiContext.EndpointUrl, ApiContext.ApiKey, AppController.savedOptionFlag));
	}

	/// <summary>
	/// Starts in the folder stored in the Language setting and writes the chosen folder back to it
	/// before queueing the selected items into that folder through QueueDeleteItems.
	/// </summary>
	public static void BrowseFolder()
	{
		FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
		folderBrowserDialog.SelectedPath = AppSettings.Instance.Language.Value;
		if (DialogResult.OK == folderBrowserDialog.ShowDialog())
		{
			AppSettings.Instance.Language.Value = folderBrowserDialog.SelectedPath;
			AppController.QueueDeleteItems(ApiContext.Config, ApiContext.SelectedServers, folderBrowserDialog.SelectedPath);
		}
	}

	public static void EditItems(FileItem[] items)
	{
		BulkEditDialog dialog = new BulkEditDialog(ApiContext.EndpointUrl, items);
		// ProgressChanged is raised only on OK and only when it has subscribers; cancelling the
		// dialog raises nothing.
		if (DialogResult.OK == dialog.ShowDialog() && AppController.ProgressChanged != null)
		{
			AppController.ProgressChanged(dialog.AcceptedFiles.Length, dialog.TotalSize);
		}
	}

	public static void BrowseFiles()
	{
		OpenFileDialog openFileDialog = new OpenFileDialog();
		openFileDialog.Multiselect = true;
		if (DialogResult.OK == openFileDialog.ShowDialog())
		{
			AppController.StartCopyItems(ApiContext.EndpointUrl, ApiContext.ApiKey, openFileDialog.FileNames);
		}
	}

	/// <summary>
	/// Stores the chosen folder in the Theme setting and passes it as a one-element path array, so
	/// the resolver expands the whole folder.
	/// </summary>
	public static void BrowseAndSaveFolder()
	{
		FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
		folderBrowserDialog.SelectedPath = AppSettings.Instance.Theme.Value;
		if (DialogResult.OK != folderBrowserDialog.ShowDialog())
		{
			return;
		}
		AppSettings.Instance.Theme.Value = folderBrowserDialog.SelectedPath;
		string[] array = new string[1];
		array[0] = folderBrowserDialog.SelectedPath;
		AppController.StartCopyItems(ApiContext.EndpointUrl, ApiContext.ApiKey, array);
	}

	/// <summary>
	/// The prompt text and caption differ for one item (which shows its name) versus several (which
	/// shows the count). On Yes, the whole selection goes to StartBatchTransfer.
	/// </summary>
	public static void ConfirmDelete()
	{
		FileItem[] items = ApiContext.SelectedServers;
		string text;
		if (items.Length == 1)
		{
			text = string.Format(StringTable.a(24773), items[0].Name);
		}
		else
		{
			text = string.Format(StringTable.a(24714), items.Length);
		}
		string caption = items.Length == 1 ? StringTable.a(25345) : StringTable.a(24802);
		if (DialogResult.Yes == MessageBox.Show(text, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
		{
			AppController.StartBatchTransfer(ApiContext.EndpointUrl, items);
		}
	}

	public static void ShowDialogAndRefresh()
	{
		if (DialogResult.OK == new ShareDialog(ApiContext.Config).ShowDialog())
		{
			AppController.ClearMessage();
		}
	}

	/// <summary>
	/// SaveFileDialog.FilterIndex is one-based: index 1 selects the primary format, index 2 the
	/// secondary format, and any other index falls through to the default format.
	/// </summary>
	public static void ExportItems(FileItem[] items)
	{
		SaveFileDialog saveFileDialog = new SaveFileDialog();
		saveFileDialog.Filter = StringTable.a(25405);
		if (DialogResult.OK != saveFileDialog.ShowDialog())
		{
			return;
		}
		switch (saveFileDialog.FilterIndex)
		{
		case 1:
			AppController.ExportPrimaryFormat(items, saveFileDialog.FileName);
			return;
		case 2:
			AppController.ExportSecondaryFormat(items, saveFileDialog.FileName);
			return;
		default:
			AppController.ExportDefaultFormat(items, saveFileDialog.FileName);
			return;
		}
	}

	/// <summary>
	/// Writes a fixed opening, the FormatFull text of each item in order and a fixed closing, then
	/// overwrites the chosen file in one write.
	/// </summary>
	private static void ExportDefaultFormat(FileItem[] items, string _file_name)
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append(StringTable.a(25479));
		stringBuilder.Append(StringTable.a(25490));
		for (int i = 0; i < items.Length; i++)
		{
			FileItem item = items[i];
			stringBuilder.Append(item.FormatFull());
		}
		stringBuilder.Append(StringTable.a(25516));
		File.WriteAllText(_file_name, stringBuilder.ToString());
	}

	/// <summary>
	/// Writes one header line and then one formatted record per item; Detail may be null, in which
	/// case its type and identifier columns receive null.
	/// </summary>
	private static void ExportPrimaryFormat(FileItem[] items, string _file_name)
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendLine(StringTable.a(25552));
		for (int i = 0; i < items.Length; i++)
		{
			FileItem item = items[i];
			stringBuilder.AppendFormat(StringTable.a(25107), new object[]
			{
				item.Name,
				item.Modified,
				item.Code,
				item.Size,
				StatusCodes.GetStatusName(item.Kind),
				(item.Detail == null) ? null : item.Detail.XsiType,
				(item.Detail == null) ? null : item.Detail.Identifier
			});
		}
		File.WriteAllText(_file_name, stringBuilder.ToString());
	}

	/// <summary>
	/// Same seven fields as the primary format but with its own header and record format string.
	/// </summary>
	private static void ExportSecondaryFormat(FileItem[] items, string _file_name)
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendLine(StringTable.a(25137));
		for (int i = 0; i < items.Length; i++)
		{
			FileItem item = items[i];
			stringBuilder.AppendFormat(StringTable.a(25200), new object[]
			{
				item.Name,
				item.Modified,
				item.Code,
				item.Size,
				StatusCodes.GetStatusName(item.Kind),
				(item.Detail == null) ? null : item.Detail.XsiType,
				(item.Detail == null) ? null : item.Detail.Identifier
			});
		}
		File.WriteAllText(_file_name, stringBuilder.ToString());
	}

	/// <summary>
	/// Null or empty items apply the policy to the whole bucket. Otherwise one policy update is
	/// queued per item, and each folder is also crawled when the Hidden setting is on. Result is
	/// seeded with the name for a single item or the count for several, and FilesChosen later
	/// reports it.
	/// </summary>
	public static void RegisterItems(AccessControlPolicy policy, string bucket, FileItem[] items)
	{
		FilterContext context = new FilterContext();
		if (items == null || items.Length == 0)
		{
			AppController.ApplyPolicyToBucket(bucket, policy, context);
			return;
		}
		if (1 == items.Length)
		{
			context.Result = items[0].Name;
		}
		else
		{
			context.Result = items.Length;
		}
		foreach (FileItem item in items)
		{
			AppController.QueuePolicyUpdate(bucket, item, policy, null, context);
			// Crawling into folders depends on the Hidden setting; with it off, only the folder
			// entry itself is updated.
			if (!item.HasSuffix || !AppSettings.Instance.Hidden.BoolValue)
			{
				continue;
			}
			XmlPageCrawler crawler = new XmlPageCrawler(bucket, item.Name, null, 0, 0, null);
			crawler.Context = context;
			crawler.UserState = policy;
			crawler.PageFetched += new XmlPageCrawler.PageFetchedHandler(AppController.ApplyPolicyToPage);
			((AsyncOperation)crawler).Completed += operation => Flusher.RefreshTasks();
			ConnectionManager.TransferHubStore.Backup.Enqueue(crawler);
		}
		Flusher.RefreshTasks();
	}

	/// <summary>
	/// A null item targets the bucket itself; the whole bucket is listed only when the Hidden
	/// setting is on.
	/// </summary>
	private static void ApplyPolicyToBucket(string bucket, AccessControlPolicy policy, FilterContext context)
	{
		AppController.QueuePolicyUpdate(bucket, null, policy, null, context);
		if (!AppSettings.Instance.Hidden.BoolValue)
		{
			return;
		}
		XmlPageCrawler crawler = new XmlPageCrawler(bucket, null, null, 0, 0, null);
		crawler.Context = context;
		crawler.UserState = policy;
		crawler.PageFetched += new XmlPageCrawler.PageFetchedHandler(AppController.ApplyPolicyToPage);
		((AsyncOperation)crawler).Completed += operation => Flusher.RefreshTasks();
		ConnectionManager.TransferHubStore.Backup.Enqueue(crawler);
	}

	/// <summary>
	/// The crawler carries the policy in UserState and the shared context, so each child's update
	/// joins the same pending count as the top-level items.
	/// </summary>
	private static void ApplyPolicyToPage(XmlPageCrawler crawler, ItemRecord record)
	{
		FileItem[] children = record.Children;
		for (int i = 0; i < children.Length; i++)
		{
			AppController.QueuePolicyUpdate(crawler.BucketName, children[i], crawler.UserState as AccessControlPolicy, crawler.ClientConfig, crawler.Context);
		}
	}

	/// <summary>
	/// Only updates with a context are counted and get OnQueueItemFinished; with a null context the
	/// task is queued without completion tracking.
	/// </summary>
	private static void QueuePolicyUpdate(string bucket, FileItem item, AccessControlPolicy policy, StorageProvider provider, FilterContext context)
	{
		ResultUploadTask task = new ResultUploadTask(bucket, item, policy);
		task.ClientConfig = provider;
		task.Context = context;
		if (task.Context != null)
		{
			lock (task.Context.SyncRoot)
			{
				// The increment happens before the task is queued, so the count cannot reach zero
				// before this task finishes.
				task.Context.PendingCount++;
			}
			((AsyncOperation)task).Completed += new AsyncOperation.OperationHandler(AppController.OnQueueItemFinished);
		}
		ConnectionManager.TransferHubStore.Backup.Enqueue(task);
	}

	/// <summary>
	/// Clears Result for any operation in state 6 even when it is not the last one, so the final
	/// FilesChosen receives null. The guard against a count already at zero keeps extra completions
	/// from driving it negative, and only the call that brings it to zero refreshes and raises the
	/// event.
	/// </summary>
	public static void OnQueueItemFinished(AsyncOperation operation)
	{
		lock (operation.Context.SyncRoot)
		{
			if (6 == operation.State)
			{
				operation.Context.Result = null;
			}
			if (operation.Context.PendingCount <= 0L)
			{
				return;
			}
			operation.Context.PendingCount--;
			if (operation.Context.PendingCount > 0L)
			{
				return;
			}
			Flusher.RefreshTasks();
			if (AppController.FilesChosen != null)
			{
				AppController.FilesChosen(operation.Context.Result);
			}
		}
	}

	/// <summary>
	/// Trial builds may not act on a null item list, which stands for the whole bucket: they get a
	/// prompt and nothing is queued. An empty array is not blocked and still takes the whole-bucket
	/// path. Each folder item is crawled unconditionally, unlike RegisterItems.
	/// </summary>
	public static void QueueItemsWithPrompt(string bucket, FileItem[] items, bool enabled)
	{
		if (items == null && LicenseActivator.IsTrial)
		{
			DialogResult dialogResult = MessageBox.Show(s3browser_win32.Properties.Resources.Text51 + StringTable.a(36193) + s3browser_win32.Properties.Resources.Text44, AppStrings.DetailsText, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
			if (DialogResult.Yes == dialogResult)
			{
				HelpLauncher.ShowHelpTopic(AppStrings.BuildLink(StringTable.a(25238)));
			}
			return;
		}
		FileFilter2 context = new FileFilter2();
		// Both this method and StartMoveItems set ResultCode to 3 on the shared filter before
		// queueing anything.
		context.ResultCode = 3;
		if (items == null || items.Length == 0)
		{
			AppController.QueueBucketToggle(bucket, enabled, context);
			return;
		}
		foreach (FileItem item in items)
		{
			AppController.QueueItemToggle(bucket, item, enabled, null, context);
			if (!item.HasSuffix)
			{
				continue;
			}
			XmlPageCrawler crawler = new XmlPageCrawler(bucket, item.Name, null, 0, 0, null);
			crawler.Context = context;
			crawler.UserState = enabled;
			crawler.PageFetched += new XmlPageCrawler.PageFetchedHandler(AppController.ToggleItemsOnPage);
			((AsyncOperation)crawler).Completed += operation => Flusher.RefreshTasks();
			ConnectionManager.TransferHubStore.Backup.Enqueue(crawler);
		}
		Flusher.RefreshTasks();
	}

	/// <summary>
	/// Records the flag for the bucket in SecondaryStore before crawling the whole bucket and
	/// toggling every listed child.
	/// </summary>
	private static void QueueBucketToggle(string bucket, bool enabled, FilterContext context)
	{
		SecondaryStore.SecondaryInstance.UpdateEntry(bucket, enabled);
		XmlPageCrawler crawler = new XmlPageCrawler(bucket, null, null, 0, 0, null);
		crawler.Context = context;
		crawler.UserState = enabled;
		crawler.PageFetched += new XmlPageCrawler.PageFetchedHandler(AppController.ToggleItemsOnPage);
		((AsyncOperation)crawler).Completed += operation => Flusher.RefreshTasks();
		ConnectionManager.TransferHubStore.Backup.Enqueue(crawler);
	}

	private static void ToggleItemsOnPage(XmlPageCrawler crawler, ItemRecord record)
	{
		FileItem[] children = record.Children;
		for (int i = 0; i < children.Length; i++)
		{
			// UserState is unboxed back to the bool stored by the caller, so it must have been set
			// as a bool.
			AppController.QueueItemToggle(crawler.BucketName, children[i], (bool)crawler.UserState, crawler.ClientConfig, crawler.Context as FileFilter2);
		}
	}

	/// <summary>
	/// Counted and linked to OnCopyItemFinished only when a context is present.
	/// </summary>
	private static void QueueItemToggle(string bucket, FileItem item, bool enabled, StorageProvider provider, FileFilter2 context)
	{
		ToggleStep step = new ToggleStep(bucket, item, enabled);
		step.ClientConfig = provider;
		step.Context = context;
		if (step.Context != null)
		{
			lock (step.Context.SyncRoot)
			{
				step.Context.PendingCount++;
			}
			((AsyncOperation)step).Completed += new AsyncOperation.OperationHandler(AppController.OnCopyItemFinished);
		}
		ConnectionManager.TransferHubStore.Backup.Enqueue(step);
	}

	/// <summary>
	/// Same decrement rule as the other completion handlers, but reaching zero only refreshes the
	/// task list and raises no event.
	/// </summary>
	public static void OnCopyItemFinished(AsyncOperation operation)
	{
		lock (operation.Context.SyncRoot)
		{
			if (operation.Context.PendingCount <= 0L)
			{
				return;
			}
			operation.Context.PendingCount--;
			if (operation.Context.PendingCount > 0L)
			{
				return;
			}
			Flusher.RefreshTasks();
		}
	}

	/// <summary>
	/// Mirrors QueueItemsWithPrompt for labels: a trial with a null list gets the prompt, a null or
	/// empty list labels the whole bucket, and folders are crawled for their children.
	/// </summary>
	public static void StartMoveItems(string bucket, FileItem[] items, int label)
	{
		if (items == null && LicenseActivator.IsTrial)
		{
			DialogResult dialogResult = MessageBox.Show(s3browser_win32.Properties.Resources.Text51 + StringTable.a(36193) + s3browser_win32.Properties.Resources.Text44, AppStrings.DetailsText, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
			if (DialogResult.Yes == dialogResult)
			{
				HelpLauncher.ShowHelpTopic(AppStrings.BuildLink(StringTable.a(25234)));
			}
			return;
		}
		FileFilter2 context = new FileFilter2();
		context.ResultCode = 3;
		if (items == null || items.Length == 0)
		{
			AppController.QueueBucketLabel(bucket, label, context);
			return;
		}
		foreach (FileItem item in items)
		{
			AppController.QueueItemLabel(bucket, item, label, null, context);
			if (!item.HasSuffix)
			{
				continue;
			}
			XmlPageCrawler crawler = new XmlPageCrawler(bucket, item.Name, null, 0, 0, null);
			crawler.Context = context;
			crawler.UserState = label;
			crawler.PageFetched += new XmlPageCrawler.PageFetchedHandler(AppController.LabelItemsOnPage);
			((AsyncOperation)crawler).Completed += operation => Flusher.RefreshTasks();
			ConnectionManager.TransferHubStore.Backup.Enqueue(crawler);
		}
		Flusher.RefreshTasks();
	}

	private static void QueueBucketLabel(string bucket, int label, FilterContext context)
	{
		// The bucket entry in PrimaryStore is set to true only when the label is 1, and false for
		// any other value.
		PrimaryStore.PrimaryInstance.UpdateEntry(bucket, 1 == label);
		XmlPageCrawler crawler = new XmlPageCrawler(bucket, null, null, 0, 0, null);
		crawler.Context = context;
		crawler.UserState = label;
		crawler.PageFetched += new XmlPageCrawler.PageFetchedHandler(AppController.LabelItemsOnPage);
		((AsyncOperation)crawler).Completed += operation => Flusher.RefreshTasks();
		ConnectionManager.TransferHubStore.Backup.Enqueue(crawler);
	}

	private static void LabelItemsOnPage(XmlPageCrawler crawler, ItemRecord record)
	{
		FileItem[] children = record.Children;
		for (int i = 0; i < children.Length; i++)
		{
			// UserState must hold a boxed int here, as set by StartMoveItems and QueueBucketLabel.
			AppController.QueueItemLabel(crawler.BucketName, children[i], (int)crawler.UserState, crawler.ClientConfig, crawler.Context as FileFilter2);
		}
	}

	private static void QueueItemLabel(string bucket, FileItem item, int label, StorageProvider provider, FileFilter2 context)
	{
		// Items that already have the requested Kind are skipped before the pending count is
		// raised, so they neither create a step nor delay completion.
		if (item.Kind == label)
		{
			return;
		}
		LabelStep step = new LabelStep(bucket, item, label);
		step.ClientConfig = provider;
		step.Context = context;
		if (step.Context != null)
		{
			lock (step.Context.SyncRoot)
			{
				step.Context.PendingCount++;
			}
			((AsyncOperation)step).Completed += new AsyncOperation.OperationHandler(AppController.OnMoveItemFinished);
		}
		ConnectionManager.TransferHubStore.Backup.Enqueue(step);
	}

	/// <summary>
	/// When the last counted label step finishes, it refreshes the task list and clears the message
	/// bar.
	/// </summary>
	public static void OnMoveItemFinished(AsyncOperation operation)
	{
		lock (operation.Context.SyncRoot)
		{
			if (operation.Context.PendingCount <= 0L)
			{
				return;
			}
			operation.Context.PendingCount--;
			if (operation.Context.PendingCount > 0L)
			{
				return;
			}
			Flusher.RefreshTasks();
			AppController.ClearMessage();
		}
	}

	/// <summary>
	/// Lists the whole bucket and sends each fetched page as its own BatchSubmitCommand tagged by
	/// the ChunkedItemSet; no context or pending count is used.
	/// </summary>
	public static void StartRename(string target, string bucket)
	{
		XmlPageCrawler crawler = new XmlPageCrawler(bucket, null, null, 0, 0, null);
		crawler.UserState = new ChunkedItemSet(bucket, target);
		crawler.PageFetched += new XmlPageCrawler.PageFetchedHandler(AppController.SubmitPageItems);
		ConnectionManager.TransferHubStore.Backup.Enqueue(crawler);
	}

	/// <summary>
	/// Plain files go straight into the shared ChunkedItemSet, while each folder is crawled and its
	/// children are added as pages arrive. The batches are submitted once, when the last crawl
	/// finishes. When no folder is present, including an empty item array, submission happens
	/// immediately.
	/// </summary>
	public static void StartBatchOperation(string target, string bucket, FileItem[] items)
	{
		bool noFolders = true;
		FilterContext context = new FilterContext();
		context.Result = new ChunkedItemSet(bucket, target);
		foreach (FileItem item in items)
		{
			if (item.HasSuffix)
			{
				noFolders = false;
				XmlPageCrawler crawler = new XmlPageCrawler(bucket, item.Name, null, 0, 0, null);
				crawler.Context = context;
				crawler.PageFetched += new XmlPageCrawler.PageFetchedHandler(AppController.CollectPageItems);
				((AsyncOperation)crawler).Completed += new AsyncOperation.OperationHandler(AppController.OnBatchCrawlFinished);
				// Each crawler is counted before it is queued, so an early-finishing crawl cannot
				// bring the count to zero while others are still being added.
				lock (crawler.Context.SyncRoot)
				{
					crawler.Context.PendingCount++;
				}
				ConnectionManager.TransferHubStore.Backup.Enqueue(crawler);
			}
			else
			{
				(context.Result as ChunkedItemSet).Add(item);
			}
		}
		if (noFolders)
		{
			AppController.SubmitBatches(context.Result as ChunkedItemSet, null);
		}
	}

	/// <summary>
	/// The crawler that brings the count to zero submits the collected set using its own
	/// ClientConfig.
	/// </summary>
	private static void OnBatchCrawlFinished(AsyncOperation operation)
	{
		lock (operation.Context.SyncRoot)
		{
			if (operation.Context.PendingCount <= 0L)
			{
				return;
			}
			operation.Context.PendingCount--;
			if (operation.Context.PendingCount > 0L)
			{
				return;
			}
			AppController.SubmitBatches(operation.Context.Result as ChunkedItemSet, operation.ClientConfig);
		}
	}

	/// <summary>
	/// One BatchSubmitCommand is queued per batch produced by ChunkedItemSet.Batches, all sharing
	/// the set's Tag.
	/// </summary>
	private static void SubmitBatches(ChunkedItemSet itemSet, StorageProvider provider)
	{
		FileItem[][] batches = itemSet.Batches;
		for (int i = 0; i < batches.Length; i++)
		{
			BatchSubmitCommand command = new BatchSubmitCommand(itemSet.Tag, batches[i]);
			command.ClientConfig = provider;
			ConnectionManager.TransferHubStore.Backup.Enqueue(command);
		}
	}

	/// <summary>
	/// Folders are expanded by a crawl that applies the route to each listed child; files get a
	/// transfer queued directly. All of them share one context for pending counting.
	/// </summary>
	public static void ApplyToItems(FileItem[] items, HostRoute route)
	{
		FileFilter2 context = new FileFilter2();
		for (int i = 0; i < items.Length; i++)
		{
			FileItem item = items[i];
			if (item.HasSuffix)
			{
				AppController.QueueRouteCrawl(item.Name, context, route);
			}
			else
			{
				AppController.StartTransfer(item, route, null, context);
			}
		}
		Flusher.RefreshTasks();
	}

	/// <summary>
	/// Blocked for trial builds with the usual prompt. Otherwise it crawls the whole bucket into
	/// the credential's UserName and Password, with the option flag false.
	/// </summary>
	public static void ConfirmAndRun(string bucket, Credential credential)
	{
		if (LicenseActivator.IsTrial)
		{
			DialogResult dialogResult = MessageBox.Show(s3browser_win32.Properties.Resources.Text51 + StringTable.a(36193) + s3browser_win32.Properties.Resources.Text44, AppStrings.DetailsText, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
			if (DialogResult.Yes == dialogResult)
			{
				HelpLauncher.ShowHelpTopic(AppStrings.BuildLink(StringTable.a(25242)));
			}
			return;
		}
		AppController.QueueRouteCrawl(null, new FileFilter2(), new HostRoute(bucket, null, credential.UserName, credential.Password, false));
	}

	/// <summary>
	/// Copies the current selection to the location chosen in a BrowserForm. A folder's route keeps
	/// the folder name as source and appends its key, minus the current ApiKey prefix, to the
	/// destination prefix, so the folder's relative layout is kept.
	/// </summary>
	public static void ShowTransferDialog(bool option)
	{
		BrowserForm form = new BrowserForm(null, true);
		if (DialogResult.OK != form.ShowDialog())
		{
			return;
		}
		FileFilter2 context = new FileFilter2();
		Credential destination = new Credential(form.SelectedPath);
		FileItem[] items = ApiContext.SelectedServers;
		for (int i = 0; i < items.Length; i++)
		{
			FileItem item = items[i];
			if (item.HasSuffix)
			{
				AppController.QueueRouteCrawl(item.Name, context, new HostRoute(ApiContext.EndpointUrl, item.Name, destination.UserName, destination.Password + item.StripPrefix(ApiContext.ApiKey), option));
			}
			else
			{
				AppController.StartTransfer(item, new HostRoute(ApiContext.EndpointUrl, ApiContext.ApiKey, destination.UserName, destination.Password, option), null, context);
			}
		}
	}

	/// <summary>
	/// Builds a route within the same bucket from the item's name to the destination, with the
	/// option flag true, and either crawls the item as a folder or transfers it directly.
	/// </summary>
	public static void StartSingleTransfer(string bucket, FileItem item, string destination)
	{
		FileFilter2 context = new FileFilter2();
		HostRoute route = new HostRoute(bucket, item.Name, bucket, destination, true);
		if (item.HasSuffix)
		{
			AppController.QueueRouteCrawl(item.Name, context, route);
		}
		else
		{
			AppController.StartTransfer(item, route, null, context);
		}
		Flusher.RefreshTasks();
	}

	/// <summary>
	/// The crawl starts at the route's Origin under the given prefix, or the whole origin when the
	/// prefix is null; the route travels in UserState to TransferPageItems.
	/// </summary>
	private static void QueueRouteCrawl(string prefix, FilterContext context, HostRoute route)
	{
		XmlPageCrawler crawler = new XmlPageCrawler(route.Origin, prefix, null, 0, 0, null);
		crawler.UserState = route;
		crawler.Context = context;
		crawler.PageFetched += new XmlPageCrawler.PageFetchedHandler(AppController.TransferPageItems);
		((AsyncOperation)crawler).Completed += operation => Flusher.RefreshTasks();
		ConnectionManager.TransferHubStore.Backup.Enqueue(crawler);
	}

	/// <summary>
	/// Items for which route.Matches is true are skipped before being counted. IsActive selects
	/// SignedRequest over SequenceStep; both get their target name from route.Resolve. A non-null
	/// context is required, since its SyncRoot is locked unconditionally.
	/// </summary>
	public static void StartTransfer(FileItem item, HostRoute route, StorageProvider provider, FileFilter2 context)
	{
		if (route.Matches)
		{
			return;
		}
		ExtendedNode node;
		if (route.IsActive)
		{
			node = new SignedRequest(route.Origin, item, route.Target, route.Resolve(item));
		}
		else
		{
			node = new SequenceStep(route.Origin, item, route.Target, route.Resolve(item));
		}
		node.Completed += new AsyncOperation.OperationHandler(AppController.OnTransferFinished);
		node.ClientConfig = provider;
		node.Context = context;
		lock (node.Context.SyncRoot)
		{
			node.Context.PendingCount++;
		}
		ConnectionManager.TransferHubStore.Backup.Enqueue(node);
	}

	/// <summary>
	/// The final counted transfer refreshes the task list and clears the message bar.
	/// </summary>
	public static void OnTransferFinished(AsyncOperation operation)
	{
		lock (operation.Context.SyncRoot)
		{
			if (operation.Context.PendingCount <= 0L)
			{
				return;
			}
			operation.Context.PendingCount--;
			if (operation.Context.PendingCount > 0L)
			{
				return;
			}
			Flusher.RefreshTasks();
			AppController.ClearMessage();
		}
	}

	/// <summary>
	/// Each folder gets a crawler whose pages become bulk tasks attached to the shared context,
	/// plus a separate untracked head task for the folder entry itself. Plain files are then
	/// grouped in order into batches of at most 1000.
	/// </summary>
	public static void StartBatchTransfer(string bucket, FileItem[] items)
	{
		FilterContext context = new FilterContext();
		for (int i = 0; i < items.Length; i++)
		{
			if (!items[i].HasSuffix)
			{
				continue;
			}
			XmlPageCrawler crawler = new XmlPageCrawler(bucket, items[i].Name, null, 0, 0, null);
			crawler.PageFetched += (page, record) =>
			{
				BulkUploadTask bulkTask = new BulkUploadTask(page.BucketName, record.Children);
				bulkTask.ClientConfig = page.ClientConfig;
				AppController.AttachToContext(bulkTask, context);
			};
			((AsyncOperation)crawler).Completed += operation => Flusher.RefreshTasks();
			ConnectionManager.TransferHubStore.Backup.Enqueue(crawler);
			HeadRequestTask folderTask = new HeadRequestTask(bucket, items[i]);
			ConnectionManager.TransferHubStore.Backup.Enqueue(folderTask);
		}
		List<FileItem> batch = new List<FileItem>();
		for (int i = 0; i < items.Length; i++)
		{
			if (!items[i].HasSuffix)
			{
				batch.Add(items[i]);
			}
			// A batch is flushed when it reaches 1000 or at the last index, whichever comes first.
			// For example, 2500 plain files give batches of 1000, 1000 and 500. A trailing folder
			// still triggers the flush of a partial batch.
			if (batch.Count > 0 && (batch.Count == 1000 || i == items.Length - 1))
			{
				AsyncOperation batchOperation = null;
				// A batch of exactly one file uses a HeadRequestTask instead of a BulkUploadTask.
				if (1 == batch.Count)
				{
					batchOperation = new HeadRequestTask(bucket, batch[0]);
				}
				else
				{
					batchOperation = new BulkUploadTask(bucket, batch.ToArray());
				}
				AppController.AttachToContext(batchOperation, context);
				batch.Clear();
			}
		}
		Flusher.RefreshTasks();
	}

	/// <summary>
	/// Counts the operation before it is queued and routes its completion to OnAttachFinished, so
	/// page batches added later by crawlers join the same count.
	/// </summary>
	private static void AttachToContext(AsyncOperation operation, FilterContext context)
	{
		operation.Context = context;
		lock (operation.Context.SyncRoot)
		{
			operation.Context.PendingCount++;
		}
		operation.Completed += new AsyncOperation.OperationHandler(AppController.OnAttachFinished);
		ConnectionManager.TransferHubStore.Backup.Enqueue(operation);
	}

	public static void OnAttachFinished(AsyncOperation operation)
	{
		lock (operation.Context.SyncRoot)
		{
			if (operation.Context.PendingCount <= 0L)
			{
				return;
			}
			operation.Context.PendingCount--;
			if (operation.Context.PendingCount > 0L)
			{
				return;
			}
			Flusher.RefreshTasks();
			AppController.ClearMessage();
		}
	}

	/// <summary>
	/// Nothing is queued unless the user confirms. The VersionTask completion goes to
	/// OnOpenRequested, which may replace it with a FileProcessor.
	/// </summary>
	public static void ConfirmAndOpen(string bucket)
	{
		if (!AppController.ConfirmVersioning(bucket))
		{
			return;
		}
		VersionTask task = new VersionTask(bucket);
		task.Completed += new AsyncOperation.OperationHandler(AppController.OnOpenRequested);
		ConnectionManager.TransferHubStore.Backup.Enqueue(task);
		Flusher.RefreshTasks();
	}

	/// <summary>
	/// Buckets for which the selected account reports ContainsHeader get a Yes/No warning; the
	/// others get a ConfirmDialog that must return OK.
	/// </summary>
	private static bool ConfirmVersioning(string bucket)
	{
		if (AccountManager.SelectedAccount.ContainsHeader(bucket))
		{
			string text = string.Format(StringTable.a(25219), bucket);
			return DialogResult.Yes == MessageBox.Show(text, StringTable.a(25307), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
		}
		ConfirmDialog dialog = new ConfirmDialog(bucket);
		return DialogResult.OK == dialog.ShowDialog();
	}

	/// <summary>
	/// State 7 refreshes and raises Changed. A VersionTask ending in any other state is cancelled
	/// and replaced with a FileProcessor for the same bucket that reports back here. A
	/// non-VersionTask, such as that FileProcessor, ending in another state shows an error report.
	/// </summary>
	public static void OnOpenRequested(AsyncOperation operation)
	{
		if (7 == operation.State)
		{
			Flusher.RefreshTasks();
			AppController.RaiseChanged();
			return;
		}
		VersionTask versionTask = operation as VersionTask;
		if (versionTask == null)
		{
			ErrorReporter.ShowErrorReport(operation);
			return;
		}
		operation.Cancel();
		FileProcessor processor = new FileProcessor(operation.BucketName);
		processor.Completed += new AsyncOperation.OperationHandler(AppController.OnOpenRequested);
		ConnectionManager.TransferHubStore.Backup.Enqueue(processor);
		Flusher.RefreshTasks();
	}

	/// <summary>
	/// Credential UserName is passed as the bucket and Password as the prefix stripped from keys.
	/// Folders are crawled into the local path and files are queued directly, all sharing one
	/// CallbackFileFilter and the selected account.
	/// </summary>
	public static void QueueDeleteItems(Credential credential, FileItem[] items, string localPath)
	{
		CallbackFileFilter filter = new CallbackFileFilter();
		StorageProvider provider = AccountManager.SelectedAccount;
		for (int i = 0; i < items.Length; i++)
		{
			FileItem item = items[i];
			if (item.HasSuffix)
			{
				AppController.QueueFolderDownload(credential, item.Name, localPath, filter, provider);
			}
			else
			{
				string relativePath = item.StripPrefix(credential.Password);
				// Keys whose relative part would escape the local folder are logged and skipped
				// rather than written.
				if (!AppController.StaysInFolder(relativePath))
				{
					Logger.Instance.LogWarning("Skipping object outside the download folder: " + item.Name);
					continue;
				}
				AppController.QueueTransfer(credential.UserName, item, LongPathFileSystem.ResolveRelativePath(localPath, relativePath), filter, AccountManager.SelectedAccount);
			}
		}
		Flusher.RefreshTasks();
	}

	/// <summary>
	/// Blocked for trial builds. Otherwise it creates a local subfolder named after the
	/// credential's UserName and crawls the whole bucket into it.
	/// </summary>
	public static void ConfirmDeleteItem(Credential credential, string localPath)
	{
		if (LicenseActivator.IsTrial)
		{
			DialogResult dialogResult = MessageBox.Show(s3browser_win32.Properties.Resources.Text51 + StringTable.a(36193) + s3browser_win32.Properties.Resources.Text44, AppStrings.DetailsText, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
			if (DialogResult.Yes == dialogResult)
			{
				HelpLauncher.ShowHelpTopic(AppStrings.BuildLink(StringTable.a(25316)));
			}
			return;
		}
		string targetPath = LongPathFileSystem.ResolveRelativePath(localPath, credential.UserName);
		LongPathFileSystem.EnsureDirectoryExists(targetPath);
		AppController.QueueFolderDownload(credential, null, targetPath, new CallbackFileFilter(), AccountManager.SelectedAccount);
	}

	private static void QueueFolderDownload(Credential credential, string prefix, string localPath, CallbackFileFilter filter, StorageProvider provider)
	{
		XmlPageCrawler crawler = new XmlPageCrawler(credential.UserName, prefix, null, 0, 0, null);
		// Runs once per fetched page, using the page's AuxiliaryText as the local root, so the
		// localPath assigned below is what is used. Child folders only get a local directory, and
		// a failure there is logged without stopping the page; child files are queued as
		// transfers.
		crawler.PageFetched += (page, record) =>
		{
			FileItem[] children = record.Children;
			for (int i = 0; i < children.Length; i++)
			{
				FileItem child = children[i];
				string relativePath = child.StripPrefix(credential.Password);
				if (!AppController.StaysInFolder(relativePath))
				{
					Logger.Instance.LogWarning("Skipping object outside the download folder: " + child.Name);
					continue;
				}
				string targetPath = LongPathFileSystem.ResolveRelativePath(page.AuxiliaryText, relativePath);
				if (child.HasSuffix)
				{
					try
					{
						LongPathFileSystem.EnsureDirectoryExists(targetPath);
					}
					catch (Exception ex)
					{
						Logger.Instance.LogWarning(string.Format(StringTable.a(26046), targetPath, ex));
					}
				}
				else
				{
					AppController.QueueTransfer(page.BucketName, child, targetPath, page.Context as CallbackFileFilter, page.ClientConfig);
				}
			}
		};
		((AsyncOperation)crawler).Completed += operation => Flusher.RefreshTasks();
		// These are set after the handlers are attached but before the crawler is queued, which is
		// the point where fetching can start.
		crawler.AuxiliaryText = localPath;
		crawler.Context = filter;
		crawler.ClientConfig = provider;
		ConnectionManager.TransferHubStore.Backup.Enqueue(crawler);
	}

	/// <summary>
	/// Rejects relative paths that are rooted with a leading slash or backslash or that have a
	/// drive letter, and rejects any segment made only of spaces and dots that contains "..".
	/// "a/../b" and "C:x" fail, while "a/b" passes. A null or empty path passes.
	/// </summary>
	private static bool StaysInFolder(string relativePath)
	{
		if (string.IsNullOrEmpty(relativePath))
		{
			return true;
		}
		if (relativePath[0] == '/' || relativePath[0] == '\\' || (relativePath.Length > 1 && relativePath[1] == ':'))
		{
			return false;
		}
		foreach (string segment in relativePath.Split('/', '\\'))
		{
			if (segment.Trim(' ', '.').Length == 0 && segment.IndexOf("..", StringComparison.Ordinal) >= 0)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Files larger than MaxFileSize are fetched by PageDownloadTask from offset 0, but only when
	/// the Overwrite setting is on; all other files use one FullFileTransfer.
	/// </summary>
	public static void QueueTransfer(string bucket, FileItem item, string localPath, FilterContext context, StorageProvider provider)
	{
		bool partial;
		if (AppSettings.Instance.Overwrite.BoolValue)
		{
			partial = item.Size > AppSettings.Instance.MaxFileSize.LongValue;
		}
		else
		{
			partial = false;
		}
		AsyncOperation operation;
		if (partial)
		{
			operation = new PageDownloadTask(bucket, item, localPath, 0L);
		}
		else
		{
			operation = new FullFileTransfer(bucket, item, localPath);
		}
		operation.ClientConfig = provider;
		operation.Context = context;
		AppController.QueueDownload(operation);
	}

	/// <summary>
	/// Counts the operation and links OnCompletion either way; the cast only selects the Completed
	/// member that PageDownloadTask exposes. These transfers go to the Remote hub, not Backup.
	/// </summary>
	private static void QueueDownload(AsyncOperation operation)
	{
		lock (operation.Context.SyncRoot)
		{
			operation.Context.PendingCount++;
		}
		PageDownloadTask download = operation as PageDownloadTask;
		if (download != null)
		{
			download.Completed += new AsyncOperation.OperationHandler(AppController.OnCompletion);
		}
		else
		{
			operation.Completed += new AsyncOperation.OperationHandler(AppController.OnCompletion);
		}
		ConnectionManager.TransferHubStore.Remote.Enqueue(operation);
	}

	/// <summary>
	/// TaskStarted is raised for a state 6 result before the lock is taken, so subscribers run
	/// outside the context's lock.
	/// </summary>
	public static void OnCompletion(AsyncOperation operation)
	{
		if (6 == operation.State && AppController.TaskStarted != null)
		{
			AppController.TaskStarted(operation);
		}
		lock (operation.Context.SyncRoot)
		{
			if (operation.Context.PendingCount <= 0L)
			{
				return;
			}
			operation.Context.PendingCount--;
			if (operation.Context.PendingCount > 0L)
			{
				return;
			}
			Flusher.RefreshTasks();
		}
	}

	/// <summary>
	/// Requires a non-empty items array, since its Length is read without a null check. The
	/// multiple flag is true when more than one item is given and always true for children found by
	/// crawling. Folders are crawled only when the Locked setting is on.
	/// </summary>
	public static void StartUploadItems(string bucket, FileItem[] items, BucketItem[] rules)
	{
		FileFilter2 settings = new FileFilter2();
		settings.ResultCode = 3;
		if (1 == items.Length)
		{
			settings.Result = items[0].Name;
		}
		else
		{
			settings.Result = items.Length;
		}
		for (int i = 0; i < items.Length; i++)
		{
			FileItem item = items[i];
			AppController.QueueEntryStep(bucket, item, rules, items.Length > 1, null, settings);
			if (!item.HasSuffix || !AppSettings.Instance.Locked.BoolValue)
			{
				continue;
			}
			XmlPageCrawler crawler = new XmlPageCrawler(bucket, item.Name, null, 0, 0, null);
			crawler.PageFetched += (page, record) =>
			{
				FileItem[] children = record.Children;
				for (int j = 0; j < children.Length; j++)
				{
					AppController.QueueEntryStep(page.BucketName, children[j], rules, true, page.ClientConfig, settings);
				}
			};
			((AsyncOperation)crawler).Completed += operation => Flusher.RefreshTasks();
			ConnectionManager.TransferHubStore.Backup.Enqueue(crawler);
		}
		Flusher.RefreshTasks();
	}

	/// <summary>
	/// Counted and linked to OnUploadFinished only when a context is present.
	/// </summary>
	private static void QueueEntryStep(string bucket, FileItem item, BucketItem[] rules, bool multiple, StorageProvider provider, FilterContext context)
	{
		EntryStep step = new EntryStep(bucket, item, rules, multiple);
		step.ClientConfig = provider;
		step.Context = context;
		if (step.Context != null)
		{
			lock (step.Context.SyncRoot)
			{
				step.Context.PendingCount++;
			}
			((AsyncOperation)step).Completed += new AsyncOperation.OperationHandler(AppController.OnUploadFinished);
		}
		ConnectionManager.TransferHubStore.Backup.Enqueue(step);
	}

	/// <summary>
	/// Same rules as OnQueueItemFinished, but reports the context's Result through FilesOpened.
	/// </summary>
	public static void OnUploadFinished(AsyncOperation operation)
	{
		lock (operation.Context.SyncRoot)
		{
			if (6 == operation.State)
			{
				operation.Context.Result = null;
			}
			if (operation.Context.PendingCount <= 0L)
			{
				return;
			}
			operation.Context.PendingCount--;
			if (operation.Context.PendingCount > 0L)
			{
				return;
			}
			Flusher.RefreshTasks();
			if (AppController.FilesOpened != null)
			{
				AppController.FilesOpened(operation.Context.Result);
			}
		}
	}

	/// <summary>
	/// The resolver runs on the Primary hub and reports each file through Target and each directory
	/// through DirectoryFound, sharing one FileFilter2 across everything it produces.
	/// </summary>
	public static void StartCopyItems(string bucket, string prefix, string[] paths)
	{
		PathResolver resolver = new PathResolver(bucket, prefix, paths);
		resolver.Context = new FileFilter2();
		resolver.Target += new AsyncOperation.OperationHandler(AppController.OnFileResolved);
		resolver.DirectoryFound += new AsyncOperation.OperationHandler(AppController.OnFolderResolved);
		((AsyncOperation)resolver).Completed += operation => Flusher.RefreshTasks();
		ConnectionManager.TransferHubStore.Primary.Enqueue(resolver);
	}

	/// <summary>
	/// Resolved files are processed with no upload URL and with enqueue set to true.
	/// </summary>
	private static void OnFileResolved(AsyncOperation operation)
	{
		PathResolver resolver = (PathResolver)operation;
		AppController.ProcessFileTransfer(resolver.BucketName, resolver.Label, resolver.Item, null, operation.parentAcl, operation.ClientConfig, operation.Context as FileFilter2, true);
	}

	/// <summary>
	/// Directories rejected by AppRuleStore are logged and skipped. Accepted ones get a counted
	/// SimpleRequestTask for their key that inherits the resolver's ACL, configuration and context.
	/// </summary>
	private static void OnFolderResolved(AsyncOperation operation)
	{
		string localPath = (operation as PathResolver).Item;
		string key = (operation as PathResolver).Label;
		if (!AppRuleStore.Instance.Matches(localPath))
		{
			Logger.Instance.LogInfo(StringTable.a(25325) + localPath);
			return;
		}
		SimpleRequestTask task = new SimpleRequestTask(operation.BucketName, key);
		task.parentAcl = operation.parentAcl;
		task.ClientConfig = operation.ClientConfig;
		task.Context = operation.Context;
		lock (task.Context.SyncRoot)
		{
			task.Context.PendingCount++;
		}
		task.Completed += new AsyncOperation.OperationHandler(AppController.OnChunkFinished);
		ConnectionManager.TransferHubStore.Primary.Enqueue(task);
	}

	/// <summary>
	/// Files rejected by AppRuleStore are logged and not counted. Accepted files are counted once.
	/// Above BufferSize, when UseCustomBufferSize is on, the file goes either through an archive
	/// step when DriverCollector.IsMatch2 matches, or straight into chunked parts; smaller files
	/// use one ZipSaveJob.
	/// </summary>
	public static void ProcessFileTransfer(string bucket, string key, string localPath, string uploadUrl, AccessControlPolicy policy, StorageProvider provider, FileFilter2 context, bool enqueue)
	{
		try
		{
			if (!AppRuleStore.Instance.Matches(localPath))
			{
				Logger.Instance.LogInfo(StringTable.a(25325) + localPath);
				return;
			}
			lock (((FilterContext)context).SyncRoot)
			{
				((FilterContext)context).PendingCount++;
			}
			// Because of short-circuit evaluation, the file size is read only when the custom
			// buffer setting is on.
			bool multipart = AppSettings.Instance.UseCustomBufferSize.BoolValue && LongPathFileSystem.GetFileSize(localPath) > AppSettings.Instance.BufferSize.LongValue;
			if (multipart)
			{
				if (DriverCollector.IsMatch2(bucket, key))
				{
					AppController.QueueArchive(bucket, key, localPath, policy, provider, context, enqueue);
				}
				else
				{
					AppController.QueueChunkedTransfer(bucket, key, localPath, policy, provider, context, uploadUrl, false, localPath, null, false, false, enqueue);
				}
				return;
			}
			ZipSaveJob job = new ZipSaveJob(bucket, key, localPath);
			job.parentAcl = policy;
			job.ClientConfig = provider;
			job.Context = context;
			job.Completed += new AsyncOperation.OperationHandler(AppController.OnChunkFinished);
			if (enqueue)
			{
				ConnectionManager.TransferHubStore.Primary.Enqueue(job);
			}
			else
			{
				// When not enqueued, the job is marked with state 4 and its hub and passed to
				// Flusher.AddTask instead of the hub's queue.
				job.taskQueue = ConnectionManager.TransferHubStore.Primary;
				job.State = 4;
				Flusher.AddTask(job);
			}
		}
		catch (FileNotFoundException)
		{
			// A file that has disappeared is logged and skipped instead of failing the whole
			// resolve.
			Logger.Instance.LogWarning(StringTable.a(25863) + localPath);
		}
	}

	/// <summary>
	/// The archive task runs on the Local hub; when it finishes, OnArchiveFinished queues the
	/// chunked parts on the Primary hub.
	/// </summary>
	private static void QueueArchive(string bucket, string key, string localPath, AccessControlPolicy policy, StorageProvider provider, FileFilter2 context, bool enqueue)
	{
		ZipArchiveTask task = new ZipArchiveTask(bucket, key, localPath);
		task.ClientConfig = provider;
		task.Context = context;
		task.parentAcl = policy;
		task.Completed += new AsyncOperation.OperationHandler(AppController.OnArchiveFinished);
		if (enqueue)
		{
			ConnectionManager.TransferHubStore.Local.Enqueue(task);
			return;
		}
		task.taskQueue = ConnectionManager.TransferHubStore.Local;
		task.State = 4;
		Flusher.AddTask(task);
	}

	/// <summary>
	/// Only an archive ending in state 7 continues. Its key, auxiliary path, flags, file path and
	/// source name are passed to the chunked transfer with enqueue always true.
	/// </summary>
	private static void OnArchiveFinished(AsyncOperation operation)
	{
		ZipArchiveTask task = operation as ZipArchiveTask;
		if (7 != operation.State)
		{
			return;
		}
		AppController.QueueChunkedTransfer(operation.BucketName, operation.ObjectKey, operation.AuxiliaryText, operation.parentAcl, operation.ClientConfig, task.Context as FileFilter2, null, task.NeedsRefresh, task.FilePath, task.SourceName, task.IsEncrypted, task.IsSigned, true);
	}

	/// <summary>
	/// The file is split into parts of the computed chunk size, with part numbers starting at 1.
	/// For example, 25 MiB with 10 MiB chunks gives parts at offsets 0, 10 and 20 MiB, the last 5
	/// MiB long. All parts share one UploadSession holding them and the total size.
	/// </summary>
	public static void QueueChunkedTransfer(string bucket, string key, string localPath, AccessControlPolicy policy, StorageProvider provider, FileFilter2 context, string uploadUrl, bool resume, string archivePath, string sourceName, bool isEncrypted, bool isSigned, bool enqueue)
	{
		long fileSize = LongPathFileSystem.GetFileSize(localPath);
		long chunkSize = AppController.ComputeChunkSize(fileSize);
		long partCount = fileSize / chunkSize;
		if (fileSize % chunkSize > 0L)
		{
			partCount += 1L;
		}
		List<UploadTask> parts = new List<UploadTask>();
		for (int part = 1; part <= partCount; part++)
		{
			long offset = (part - 1) * chunkSize;
			long length = (part == partCount) ? (fileSize - (part - 1) * chunkSize) : chunkSize;
			UploadTask task = new UploadTask(bucket, key, localPath, offset, length, part, partCount, chunkSize);
			task.FilePath = archivePath;
			// The archive details are copied only when resume is true; the direct path from
			// ProcessFileTransfer passes false.
			if (resume)
			{
				task.SourceName = sourceName;
				task.IsEncrypted = isEncrypted;
				task.IsSigned = isSigned;
				task.NeedsRefresh = resume;
			}
			task.parentAcl = policy;
			task.ClientConfig = provider;
			task.Context = context;
			task.Completed += new AsyncOperation.OperationHandler(AppController.OnChunkFinished);
			parts.Add(task);
		}
		UploadSession session = new UploadSession(parts.ToArray(), fileSize);
		session.UploadUrl = uploadUrl;
		foreach (UploadTask task in parts)
		{
			task.Options = session;
		}
		// Either all parts go to the Primary hub, or each is marked state 4 with that hub as its
		// queue and handed to Flusher.AddTask.
		if (enqueue)
		{
			foreach (UploadTask task in parts)
			{
				ConnectionManager.TransferHubStore.Primary.Enqueue(task);
			}
		}
		else
		{
			foreach (UploadTask task in parts)
			{
				task.taskQueue = ConnectionManager.TransferHubStore.Primary;
				task.State = 4;
				Flusher.AddTask(task);
			}
		}
	}

	/// <summary>
	/// Begins at BufferSize and doubles while the file would need more than 10000 parts and the
	/// chunk is below 5368709120 bytes. For example, 100 GiB with an 8 MiB buffer gives 12800
	/// parts, so the chunk becomes 16 MiB and the count 6400. Log lines are written only when an
	/// adjustment was needed.
	/// </summary>
	public static long ComputeChunkSize(long fileSize)
	{
		long chunkSize = AppSettings.Instance.BufferSize.LongValue;
		long partCount = fileSize / chunkSize;
		bool adjusted = false;
		if (partCount > 10000L)
		{
			Logger.Instance.LogInfo(StringTable.a(25941));
			adjusted = true;
		}
		while (partCount > 10000L && chunkSize < 5368709120L)
		{
			chunkSize *= 2L;
			partCount = fileSize / chunkSize;
		}
		if (adjusted)
		{
			Logger.Instance.LogInfo(string.Format(StringTable.a(26010), ByteSizeFormatter.FormatByteSize(chunkSize, false)));
		}
		return chunkSize;
	}

	/// <summary>
	/// Shared by single-job, archive-free and chunked uploads and by folder requests. It raises
	/// TaskStarted for state 6, then on the last counted completion refreshes the task list and
	/// clears the message bar.
	/// </summary>
	public static void OnChunkFinished(AsyncOperation operation)
	{
		if (6 == operation.State && AppController.TaskStarted != null)
		{
			AppController.TaskStarted(operation);
		}
		lock (operation.Context.SyncRoot)
		{
			if (operation.Context.PendingCount <= 0L)
			{
				return;
			}
			operation.Context.PendingCount--;
			if (operation.Context.PendingCount > 0L)
			{
				return;
			}
			Flusher.RefreshTasks();
			AppController.ClearMessage();
		}
	}

	private static void SubmitPageItems(XmlPageCrawler crawler, ItemRecord record)
	{
		BatchSubmitCommand command = new BatchSubmitCommand((crawler.UserState as ChunkedItemSet).Tag, record.Children);
		command.ClientConfig = crawler.ClientConfig;
		ConnectionManager.TransferHubStore.Backup.Enqueue(command);
	}

	/// <summary>
	/// Appends each fetched page to the shared set; submission waits for OnBatchCrawlFinished.
	/// </summary>
	private static void CollectPageItems(XmlPageCrawler crawler, ItemRecord record)
	{
		(crawler.Context.Result as ChunkedItemSet).AddRange(record.Children);
	}

	/// <summary>
	/// Each listed child gets a transfer built from the route carried in UserState and counted in
	/// the crawler's context.
	/// </summary>
	private static void TransferPageItems(XmlPageCrawler crawler, ItemRecord record)
	{
		FileItem[] children = record.Children;
		for (int i = 0; i < children.Length; i++)
		{
			AppController.StartTransfer(children[i], crawler.UserState as HostRoute, crawler.ClientConfig, crawler.Context as FileFilter2);
		}
	}

	public delegate void SimpleHandler();

	public delegate void MessageHandler(string _marker);

	public delegate void FilesHandler(object file_or_files_count);

	public delegate void ProgressHandler(int _files, long _bytes);

	public delegate void TaskHandler(AsyncOperation _task);
}
