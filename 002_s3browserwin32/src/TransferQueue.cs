/*
 * Keeps a static registry of transfer operations keyed by TaskId and mirrors it into a list view,
 * with a context menu for starting, stopping, cancelling and selecting them. Initialize must run
 * first. It binds the view, starts a timer, hooks worker pools so queued operations flow through
 * OnTaskUpdated into AddTask, and enqueues a manifest load. Each timer tick may enqueue a refresh
 * batch on a single-worker pool, then rebuilds rows, counters and taskbar progress from the tasks
 * dictionary. The tasks and listItems dictionaries are locked separately, and bulk actions or
 * filter changes drop every row through ClearList and rebuild them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Properties = s3browser_win32.Properties;

static public class Flusher
{
	public delegate void ChangedHandler();

	private static BufferedListView listView = null;
	/// <summary>
	/// Every tracked operation, keyed by TaskId and locked on itself wherever it is read or
	/// changed; entries leave only through RemoveTask.
	/// </summary>
	private static Dictionary<int, AsyncOperation> tasks = new Dictionary<int, AsyncOperation>();
	/// <summary>
	/// Rows currently shown, keyed by TaskId: the subset of tasks passing filterMode, emptied by
	/// ClearList and refilled by UpdateList.
	/// </summary>
	private static Dictionary<int, TransferListItem> listItems = new Dictionary<int, TransferListItem>();
	private static WorkerPool controller = null;
	private static InfoBanner infoBanner = null;

	public static bool AutoRefresh = true;
	public static event ChangedHandler ListUpdated;
	public static event ChangedHandler ListCleared;

	private static Timer refreshTimer = new Timer();
	/// <summary>
	/// Start of the 10,000 ms throttle window used by RefreshIfDue; OnRefreshFinished also resets
	/// it.
	/// </summary>
	private static int lastRefreshTicks = Environment.TickCount;
	/// <summary>
	/// While either flag is set, RefreshTasks returns without queuing anything; OnManifestLoaded
	/// and OnRefreshFinished clear them.
	/// </summary>
	private static bool manifestLoading = false;
	private static bool refreshInProgress = false;
	private static ContextMenuStrip contextMenu = new ContextMenuStrip();
	private static ToolStripMenuItem startStopMenuItem = null;
	private static ToolStripMenuItem cancelMenuItem = null;
	private static ToolStripMenuItem openFolderMenuItem = null;
	private static ToolStripMenuItem selectAllMenuItem = null;
	private static ToolStripMenuItem invertSelectionMenuItem = null;
	private static ToolStripMenuItem startAllMenuItem = null;
	private static ToolStripMenuItem stopAllMenuItem = null;
	private static ToolStripMenuItem cancelAllMenuItem = null;
	public static ChangedHandler TransferFinished = null;

	/// <summary>
	/// Recomputed from scratch by every UpdateList; operations in state 5 or 7 are not counted.
	/// </summary>
	public static int CompletedCount = 0;
	public static int QueuedCount = 0;
	public static int FailedCount = 0;
	public static int CancelledCount = 0;
	public static int TotalCount = 0;
	public static long ReceivedBytes = 0;
	public static long SentBytes = 0;
	public static long RemainingBytes = 0;
	/// <summary>
	/// Values 0 to 3 each keep only rows in one state (0→2, 1→1, 2→4, 3→6); any other value hides
	/// nothing.
	/// </summary>
	private static int filterMode = 0;

	/// <summary>
	/// Single-worker pool created on first access; its ItemQueued is wired to OnTaskUpdated so
	/// anything it queues gets registered.
	/// </summary>
	private static WorkerPool Controller 
	{
		get
		{
			if (null == controller) 
			{
				controller = new WorkerPool(1);
				controller.ItemQueued += new WorkerPool.TaskCallback(OnTaskUpdated);
			}

			return controller;
		}
	}
	/// <summary>
	/// Copies the operations behind the shown rows under lock, so bulk actions can keep iterating
	/// after ClearList empties listItems.
	/// </summary>
	private static AsyncOperation[] DisplayedTasks
	{
		get 
		{
			AsyncOperation[] result;
			lock (listItems)
			{
				List<AsyncOperation> list = new List<AsyncOperation>(listItems.Values.Count);
				foreach (TransferListItem item in listItems.Values)
					list.Add(item.Info);
				result = list.ToArray();
			}
			return result;
		}
	}
	public static bool IsListViewReady
	{
		get { return (null != listView); }
	}

	/// <summary>
	/// Runs only once; later calls with another view are ignored. The interval setting is in
	/// seconds, so a value of 5 gives a 5000 ms tick. CreateContextMenu reads listView, so listView
	/// must be assigned before it runs.
	/// </summary>
	public static void Initialize(BufferedListView view)
	{
		if (null == listView) 
		{
			listView = view;

			infoBanner = new InfoBanner(view);
			listView.KeyUp += new KeyEventHandler(OnListViewKeyUp);

			refreshTimer.Interval = AppSettings.Instance.Channel.IntValue * 1000;
			refreshTimer.Enabled = true;
			refreshTimer.Tick += new EventHandler(OnTimerTick);
			AppSettings.Instance.Channel.Changed += new SettingEntry.ChangedHandler(OnRefreshIntervalChanged);

			ConnectionManager.TransferHubStore.ItemCreated += new ConnectionManager.ItemChangedHandler(OnControllerAdded);
			CreateContextMenu();
			LoadManifest();
		}
	}
	/// <summary>
	/// Lets at most one refresh through per 10,000 ms of TickCount; for example, a tick 4000 ms
	/// after the last refresh returns early.
	/// </summary>
	private static void RefreshIfDue()
	{
		if (Environment.TickCount - lastRefreshTicks < 10000)
			return;

		lastRefreshTicks = Environment.TickCount;
		RefreshTasks();
	}
	/// <summary>
	/// Stops whatever the single-worker pool is running, then queues one TransferBatch over a
	/// snapshot of all tasks. refreshInProgress stays set until that batch reports completion.
	/// </summary>
	public static void RefreshTasks()
	{
		if (manifestLoading)
			return;

		if (refreshInProgress)
			return;

		refreshInProgress = true;

		if (!Controller.IsIdle)
			Controller.StopAll();

		AsyncOperation[] snapshot;
		lock (tasks)
		{
			snapshot = new AsyncOperation[tasks.Count];
			tasks.Values.CopyTo(snapshot, 0);
		}
		TransferBatch batch = new TransferBatch(snapshot);
		batch.Completed += new AsyncOperation.OperationHandler(OnRefreshFinished);
		Controller.Enqueue(batch);
	}

	/// <summary>
	/// Operations the loader queues arrive through OnTaskUpdated like pool items, and RefreshTasks
	/// is blocked until OnManifestLoaded runs.
	/// </summary>
	private static void LoadManifest()
	{
		manifestLoading = true;

		ManifestLoader loader = new ManifestLoader();
		loader.ItemQueued += new AsyncOperation.OperationHandler(OnTaskUpdated);
		loader.Completed += new AsyncOperation.OperationHandler(OnManifestLoaded);

		Controller.Enqueue(loader);
	}
	/// <summary>
	/// Most items start disabled, and UpdateMenuItems sets their real state each time the menu
	/// opens.
	/// </summary>
	private static void CreateContextMenu()
	{
		startStopMenuItem = new ToolStripMenuItem(StringTable.a(30046));
		startStopMenuItem.ShortcutKeys = Keys.Control | Keys.S;
		startStopMenuItem.Image = Properties.Resources.Image164;
		startStopMenuItem.Enabled = false;
		startStopMenuItem.Click += new EventHandler(OnStartStopClick);

		cancelMenuItem = new ToolStripMenuItem(StringTable.a(30059));
		cancelMenuItem.ShortcutKeys = Keys.Control | Keys.Z;
		cancelMenuItem.Image = Properties.Resources.Image29;
		cancelMenuItem.Enabled = false;
		cancelMenuItem.Click += new EventHandler(OnCancelClick);

		ToolStripSeparator firstSeparator = new ToolStripSeparator();

		startAllMenuItem = new ToolStripMenuItem(StringTable.a(30055));
		startAllMenuItem.Click += new EventHandler(OnStartAllClick);
		startAllMenuItem.ShortcutKeys = Keys.Control | Keys.Shift | Keys.S;
		startAllMenuItem.Image = Properties.Resources.Image143;
		startAllMenuItem.Enabled = false;

		stopAllMenuItem = new ToolStripMenuItem(StringTable.a(29839));
		stopAllMenuItem.Image = Properties.Resources.Image165;
		stopAllMenuItem.Click += new EventHandler(OnStopAllClick);
		stopAllMenuItem.ShortcutKeys = Keys.Control | Keys.Shift | Keys.T;
		stopAllMenuItem.Enabled = false;

		cancelAllMenuItem = new ToolStripMenuItem(StringTable.a(29840));
		cancelAllMenuItem.Image = Properties.Resources.Image28;
		cancelAllMenuItem.Enabled = false;
		cancelAllMenuItem.Click += new EventHandler(OnCancelAllClick);
		cancelAllMenuItem.ShortcutKeys = Keys.Control | Keys.Shift | Keys.Z;

		ToolStripSeparator secondSeparator = new ToolStripSeparator();

		openFolderMenuItem = new ToolStripMenuItem(StringTable.a(29887));
		openFolderMenuItem.ShortcutKeys = Keys.Control | Keys.O;
		openFolderMenuItem.Image = Properties.Resources.Image109;
		openFolderMenuItem.Enabled = false;
		openFolderMenuItem.Click += new EventHandler(OnOpenFolderClick);

		ToolStripSeparator thirdSeparator = new ToolStripSeparator();

		selectAllMenuItem = new ToolStripMenuItem(StringTable.a(29894));
		selectAllMenuItem.ShortcutKeys = Keys.Control | Keys.A;
		selectAllMenuItem.Image = Properties.Resources.Image160;
		selectAllMenuItem.Click += new EventHandler(OnSelectAllClick);

		invertSelectionMenuItem = new ToolStripMenuItem(StringTable.a(29909));
		invertSelectionMenuItem.ShortcutKeys = Keys.Control | Keys.I;
		invertSelectionMenuItem.Image = Properties.Resources.Image161;
		invertSelectionMenuItem.Click += new EventHandler(OnInvertSelectionClick);

		contextMenu.Items.AddRange(new ToolStripItem[] { startStopMenuItem, cancelMenuItem, firstSeparator, startAllMenuItem, stopAllMenuItem, cancelAllMenuItem, secondSeparator, openFolderMenuItem, thirdSeparator, selectAllMenuItem, invertSelectionMenuItem });
		contextMenu.Opened += new EventHandler(OnContextMenuOpened);

		listView.ContextMenuStrip = contextMenu;
	}

	/// <summary>
	/// These four checks yield true for an empty selection, so callers that need a selection test
	/// for one first.
	/// </summary>
	private static bool AllSelectedRunning
	{
		get
		{
			foreach (TransferListItem item in listView.SelectedItems)
				if (2 != item.Info.State)
					return false;

			return true;
		}
	}
	private static bool AllSelectedPaused
	{
		get
		{
			foreach (TransferListItem item in listView.SelectedItems)
				if (3 != item.Info.State)
					return false;

			return true;
		}
	}
	private static bool AllSelectedFailed
	{
		get
		{
			foreach (TransferListItem item in listView.SelectedItems)
				if (4 != item.Info.State)
					return false;

			return true;
		}
	}
	private static bool AllSelectedCancelled
	{
		get
		{
			foreach (TransferListItem item in listView.SelectedItems)
				if (6 != item.Info.State)
					return false;

			return true;
		}
	}

	/// <summary>
	/// The order of checks decides the start/stop label. Running is tested first, then failed or
	/// paused, then cancelled. For example, a selection mixing states 2 and 4 matches none of them
	/// and leaves start/stop disabled.
	/// </summary>
	private static void UpdateMenuItems()
	{
		bool hasItems = listView.Items.Count > 0;
		System.Windows.Forms.ListView.SelectedListViewItemCollection selection = listView.SelectedItems;
		bool hasSelection = (null != selection && listView.SelectedItems.Count > 0);

		selectAllMenuItem.Enabled = hasItems;
		invertSelectionMenuItem.Enabled = hasSelection;
		startAllMenuItem.Enabled = hasItems;
		stopAllMenuItem.Enabled = hasItems;
		cancelAllMenuItem.Enabled = hasItems;

		if (!hasSelection)
		{
			startStopMenuItem.Enabled = false;
			cancelMenuItem.Enabled = false;
			openFolderMenuItem.Enabled = false;
			return;
		}

		cancelMenuItem.Enabled = hasSelection;
		openFolderMenuItem.Enabled = hasSelection;
		startStopMenuItem.Enabled = false;

		if (AllSelectedRunning)
		{
			startStopMenuItem.Enabled = true;
			startStopMenuItem.Text = StringTable.a(29924);
			startStopMenuItem.Image = Properties.Resources.Image164;
			return;
		}

		if (AllSelectedFailed || AllSelectedPaused)
		{
			startStopMenuItem.Enabled = true;
			startStopMenuItem.Image = Properties.Resources.Image141;
			startStopMenuItem.Text = StringTable.a(29938);
			return;
		}

		if (AllSelectedCancelled)
		{
			startStopMenuItem.Enabled = true;
			startStopMenuItem.Text = StringTable.a(29711);
			startStopMenuItem.Image = Properties.Resources.Image145;
		}
	}
	/// <summary>
	/// Uses the same state rules as the menu. A mixed selection changes no operation, but the list
	/// is still rebuilt.
	/// </summary>
	private static void StartStopSelected()
	{
		if (AllSelectedRunning)
		{
			foreach (TransferListItem item in listView.SelectedItems)
				StopTask(item.Info);
		}
		else if (AllSelectedFailed || AllSelectedPaused || AllSelectedCancelled)
		{
			foreach (TransferListItem item in listView.SelectedItems)
				StartTask(item.Info);
		}

		ClearList(true);
	}
	/// <summary>
	/// Cancelling may hand back a FileUploadTask, which is queued on the primary pool. The rows are
	/// then rebuilt and a refresh is requested.
	/// </summary>
	private static void CancelSelected()
	{
		foreach (TransferListItem item in listView.SelectedItems)
		{
			AsyncOperation task = item.Info;

			FileUploadTask job = null;
			CancelTask(task, out job);

			if (null != job)
				ConnectionManager.TransferHubStore.Primary.Enqueue(job);
		}

		ClearList(true);
		RefreshTasks();
	}
	/// <summary>
	/// Takes the snapshot before ClearList(false) empties listItems. It acts only on shown rows,
	/// whereas StartAllTasks acts on every tracked operation.
	/// </summary>
	private static void StartAll()
	{
		AsyncOperation.accessKeysDecryptFailed = false;
		AsyncOperation[] snapshot = DisplayedTasks;

		ClearList(false);

		for (int index = 0; index < snapshot.Length; ++index)
		{
			StartTask(snapshot[index]);
		}

		ClearList(true);
	}
	private static void StopAll()
	{
		AsyncOperation[] snapshot = DisplayedTasks;

		ClearList(false);

		for (int index = 0; index < snapshot.Length; ++index)
		{
			StopTask(snapshot[index]);
		}

		ClearList(true);
	}
	private static void CancelAllDisplayed()
	{
		AsyncOperation[] snapshot = DisplayedTasks;

		ClearList(false);

		for (int index = 0; index < snapshot.Length; ++index)
		{
			AsyncOperation task = snapshot[index];

			FileUploadTask job = null;
			CancelTask(task, out job);

			if (null == job)
				continue;

			ConnectionManager.TransferHubStore.Primary.Enqueue(job);
		}

		ClearList(true);
		RefreshTasks();
	}
	private static void OpenSelectedLocation()
	{
		if (null == listView.SelectedItems || 0 == listView.SelectedItems.Count)
		{
			Logger.Instance.LogError(StringTable.a(29700));
			return;
		}

		string fileName = ((TransferListItem)listView.SelectedItems[0]).InfoKey;

		System.Diagnostics.Process.Start(StringTable.a(29768), StringTable.a(29787) + fileName);
	}
	private static void SelectAll()
	{
		foreach (System.Windows.Forms.ListViewItem item in listView.Items)
			item.Selected = true;
	}
	private static void InvertSelection()
	{
		foreach (System.Windows.Forms.ListViewItem item in listView.Items)
			item.Selected = !item.Selected;
	}

	/// <summary>
	/// Ignored before Initialize and for refresh batches. For a duplicate TaskId the first entry is
	/// kept, though the taskbar registration still runs. No row is created here; the next
	/// UpdateList adds it.
	/// </summary>
	public static void AddTask(AsyncOperation task)
	{
		if (!IsListViewReady)
			return;

		if (null != task as TransferBatch)
			return;

		lock (tasks)
		{
			if (!tasks.ContainsKey(task.TaskId))
				tasks.Add(task.TaskId, task);
		}

		if (null != task as ZipJobBase)
			infoBanner.ShowMessage(StringTable.a(29778));

		TaskbarProgress.RegisterTransfer(task);
	}

	/// <summary>
	/// Repeating the current mode is a no-op; any change rebuilds all rows.
	/// </summary>
	public static void SetFilter(int mode)
    {
		if (filterMode == mode)
			return;

		filterMode = mode;
		ClearList(true);
    }
	public static void StartAllTasks()
	{
		AsyncOperation.accessKeysDecryptFailed = false;

		ClearList(false);

		AsyncOperation[] snapshot = null;
		lock (tasks)
		{
			snapshot = new AsyncOperation[tasks.Count];
			tasks.Values.CopyTo(snapshot, 0);
		}

		AsyncOperation[] pending = snapshot;
		for (int index = 0; index < pending.Length; ++index)
		{
			StartTask(pending[index]);
		}
	}
	/// <summary>
	/// Suspends each operation not already in state 3, while holding the tasks lock.
	/// </summary>
	public static void SuspendAllTasks()
	{
		ClearList(false);

		lock(tasks)
		{
			foreach (int taskId in tasks.Keys)
			{
				if (3 == tasks[taskId].State)
					continue;

				tasks[taskId].Suspend();
			}
		}
	}
	/// <summary>
	/// Skips operations in state 5. Upload jobs are collected during the loop and enqueued
	/// afterwards. Finished work is purged from the three pools before the rows are rebuilt and a
	/// refresh is requested.
	/// </summary>
	public static void CancelAllTasks()
	{
		ClearList(false);

		AsyncOperation[] snapshot = null;
		lock (tasks)
		{
			snapshot = new AsyncOperation[tasks.Count];
			tasks.Values.CopyTo(snapshot, 0);
		}

		List<FileUploadTask> jobs = new List<FileUploadTask>();

		AsyncOperation task = null;
		AsyncOperation[] pending = snapshot;
		for (int index = 0; index < pending.Length; ++index)
		{
			task = pending[index];

			if( 5 == task.State)
				continue;

			FileUploadTask job = null;
			CancelTask(task, out job);

			if(null != job)
				jobs.Add(job);
		}

		foreach (FileUploadTask job in jobs)
			ConnectionManager.TransferHubStore.Primary.Enqueue(job);

		ConnectionManager.TransferHubStore.Primary.PurgeFinished();
		ConnectionManager.TransferHubStore.Remote.PurgeFinished();
		ConnectionManager.TransferHubStore.Backup.PurgeFinished();
		UpdateList();
		RefreshTasks();
	}

	/// <summary>
	/// Pool callbacks may come from worker threads. In that case the call re-enters itself on the
	/// UI thread through BeginInvoke before touching the list.
	/// </summary>
	private static void OnTaskUpdated(AsyncOperation task)
	{
		if (null != listView && listView.InvokeRequired)
		{
			listView.BeginInvoke(new AsyncOperation.OperationHandler(OnTaskUpdated), task);
			return;
		}
		AddTask(task);
	}

	/// <summary>
	/// Stops the timer so ticks cannot overlap the rebuild and restarts it at the end. The three
	/// tick fields of every operation, finished ones included, are summed into the byte totals.
	/// Operations in state 5 or 7 are removed from both dictionaries. The rest are counted,
	/// filtered, and either refreshed in place or collected as new rows, which are added in a
	/// single batch.
	/// </summary>
	private static void UpdateList()
	{
		refreshTimer.Stop();

		List<TransferListItem> newItems = new List<TransferListItem>();
		ResetCounters();
		lock(tasks)
		{
			List<AsyncOperation> finished = new List<AsyncOperation>();

			foreach(int taskId in tasks.Keys)
			{
				AsyncOperation task = tasks[taskId];

				ReceivedBytes += task.TimeoutTicks;
				RemainingBytes += task.EndTicks;
				SentBytes += task.StartTicks;

				if(7 == task.State)
				{
					finished.Add(task);
					continue;
				}
				if( 5 == task.State )
				{
					finished.Add(task);
					continue;
				}

				CountTask(task);
				// For example, with filterMode 2 an operation in state 4 keeps its row, while one
				// in state 1 loses its row but stays in tasks.
				if ((0 == filterMode && 2 != task.State) ||
					(1 == filterMode && 1 != task.State) ||
					(2 == filterMode && 4 != task.State) ||
					(3 == filterMode && 6 != task.State))
				{
					RemoveListItem(task);
					continue;
				}
				TransferListItem newItem = null;

				lock (listItems)
				{
					if (listItems.ContainsKey(task.TaskId))
					{
						// Existing rows are refreshed with UpdateDisplay in mode 0 and with
						// UpdateDetails in the other modes.
						if(0 == filterMode)
							listItems[task.TaskId].UpdateDisplay();
						else
							listItems[task.TaskId].UpdateDetails();

						continue;
					}

					TransferListItem item = new TransferListItem(task);
					listItems.Add(task.TaskId, item);
					newItem = item;
				}
				newItems.Add(newItem);
			}
			// Raised while the tasks lock is still held, after the counters are final.
			if(null != ListUpdated)
				ListUpdated();

			if (finished.Count > 0)
			{
				listView.BeginUpdate();

				foreach (AsyncOperation finishedTask in finished)
					RemoveTask(finishedTask);

				listView.EndUpdate();
			}

			if (newItems.Count > 0)
			{
				listView.BeginUpdate();
				listView.Items.AddRange(newItems.ToArray());
				listView.EndUpdate();
			}

			refreshTimer.Start();
		}
	}
	/// <summary>
	/// Records the end for operations in state 7 and pushes byte progress for those in state 2.
	/// When none are in state 2, taskbar progress is cleared.
	/// </summary>
	private static void UpdateStatistics()
	{
		refreshTimer.Stop();

		long runningCount = 0;
		lock(tasks)
		{
			foreach (int taskId in tasks.Keys)
			{
				if (7 == tasks[taskId].State)
				{
					TaskbarProgress.RecordTransferEnd(tasks[taskId]);
					continue;
				}

				if (2 == tasks[taskId].State)
				{
					runningCount++;
					TaskbarProgress.UpdateTransferredBytes(tasks[taskId]);
					continue;
				}
			}
		}

		if(runningCount < 1)
			TaskbarProgress.ClearTransfers();

		refreshTimer.Start();
	}

	/// <summary>
	/// Clears taskbar progress once the last tracked operation is removed.
	/// </summary>
	private static void RemoveTask(AsyncOperation task)
	{
		lock (tasks)
		{
			if (tasks.ContainsKey(task.TaskId))
				tasks.Remove(task.TaskId);

			TaskbarProgress.RecordTransferEnd(task);

			if (tasks.Count < 1)
				TaskbarProgress.ClearTransfers();
		}

		RemoveListItem(task);
	}
	/// <summary>
	/// Does nothing for an operation without a row; otherwise it drops the dictionary entry under
	/// lock and then removes the row from the view outside the lock.
	/// </summary>
	private static void RemoveListItem(AsyncOperation task)
	{
		TransferListItem item = null;
		lock (listItems)
		{
			if (!listItems.TryGetValue(task.TaskId, out item))
				return;

			listItems.Remove(item.Info.TaskId);
		}
		item.Remove();
		item = null;
	}
	/// <summary>
	/// Progress bars hosted as child controls of the list are gathered first and then removed and
	/// disposed, so Controls is not altered while it is being enumerated. ListCleared fires after
	/// any repopulation.
	/// </summary>
	private static void ClearList(bool repopulate)
	{
		lock (listView)
		{
			listView.Items.Clear();

			List<Control> progressBars = new List<Control>();
			foreach (Control control in listView.Controls)
			{
				if (null == control as ProgressBar)
					continue;

				progressBars.Add(control);
			}

			for (int index = 0; index < progressBars.Count; ++index)
			{
				listView.Controls.Remove(progressBars[index]);
				progressBars[index].Dispose();
				progressBars[index] = null;
			}
		}

		lock (listItems)
			listItems.Clear();

		if (repopulate)
			UpdateList();

		if (null != ListCleared)
			ListCleared();
	}
	private static void ResetCounters()
	{
		CompletedCount = 0;
		QueuedCount = 0;
		FailedCount = 0;
		CancelledCount = 0;
		TotalCount = 0;
		ReceivedBytes = 0;
		SentBytes = 0;
		RemainingBytes = 0;
	}

	/// <summary>
	/// TotalCount also includes states outside the switch, such as 3, which are not given a counter
	/// of their own.
	/// </summary>
	private static void CountTask(AsyncOperation task)
	{
		TotalCount++;

		switch (task.State)
		{
			case 1: QueuedCount++; return;
			case 2: CompletedCount++; return;
			case 4: FailedCount++; return;
			case 6: CancelledCount++; return;
		}
	}
	/// <summary>
	/// The list of jobs is handed back instead of being queued, so callers can choose when to
	/// enqueue it.
	/// </summary>
	private static void CancelTask(AsyncOperation task, out FileUploadTask job)
	{
		job = null;

		task.Cancel();

		if (task is UploadTask || task is RangedTransferTask)
		{
			ZipJobBase transfer = task as ZipJobBase;
			transfer.Options.ReleaseSubscriptions();

			// The URL is turned into a FileUploadTask and then cleared, so cancelling the same
			// operation again yields no second job.
			if (!string.IsNullOrEmpty(transfer.Options.UploadUrl))
			{
				job = new FileUploadTask(transfer.BucketName, transfer.ObjectKey, transfer.Options.UploadUrl);
				transfer.Options.UploadUrl = null;
			}
		}

		// A parent of type PageDownloadTask is cancelled along with its child.
		if (null != task.parentTask)
		{
			if (task.parentTask is PageDownloadTask)
				(task.parentTask as PageDownloadTask).Cancel();
		}
	}

	/// <summary>
	/// A parent operation, if present, is stopped as well.
	/// </summary>
	private static void StopTask(AsyncOperation task)
	{
		task.Stop();

		if (null != task.parentTask)
			task.parentTask.Stop();
	}
	/// <summary>
	/// Operations in states 2 and 1 are left alone and state 3 is resumed; every other state is
	/// reset.
	/// </summary>
	private static void StartTask(AsyncOperation task)
	{
		if (2 == task.State)
			return;
		if (1 == task.State)
			return;
		if (3 == task.State)
			task.Resume();
		else
			task.Reset();
	}

	private static void OnListViewKeyUp(object sender, KeyEventArgs e)
	{
		if (Keys.Delete == e.KeyCode)
			CancelSelected();
	}
	/// <summary>
	/// Refresh errors are logged so that the list and statistics updates still run on this tick.
	/// Rows are rebuilt only when AutoRefresh is set.
	/// </summary>
	private static void OnTimerTick(object sender, EventArgs e)
	{
		try
		{
			RefreshIfDue();
		}
		catch(Exception ex)
		{
			Logger.Instance.LogError(StringTable.a(31639) + ex.ToString());
		}

		if(AutoRefresh)
			UpdateList();

		UpdateStatistics();
	}
	/// <summary>
	/// Applies a changed interval setting to the running timer, converted from seconds to
	/// milliseconds.
	/// </summary>
	private static void OnRefreshIntervalChanged()
	{
		refreshTimer.Interval = AppSettings.Instance.Channel.IntValue * 1000;
	}
	/// <summary>
	/// Each pool the store creates feeds its queued operations into the registry.
	/// </summary>
	private static void OnControllerAdded(WorkerPool account)
	{
		account.ItemQueued += new WorkerPool.TaskCallback(OnTaskUpdated);
	}

	/// <summary>
	/// Releases the refreshInProgress guard and restarts the throttle window from the moment the
	/// refresh completed.
	/// </summary>
	private static void OnRefreshFinished(AsyncOperation task)
	{
		lastRefreshTicks = Environment.TickCount;
		refreshInProgress = false;

		if (null != TransferFinished)
			TransferFinished();
	}
	private static void OnManifestLoaded(AsyncOperation task)
	{
		manifestLoading = false;
	}
	private static void OnStartStopClick(object sender, EventArgs e)
	{
		StartStopSelected();
	}
	private static void OnCancelClick(object sender, EventArgs e)
	{
		CancelSelected();
	}
	private static void OnStartAllClick(object sender, EventArgs e)
	{
		StartAll();
	}
	private static void OnStopAllClick(object sender, EventArgs e)
	{
		StopAll();
	}
	private static void OnCancelAllClick(object sender, EventArgs e)
	{
		CancelAllDisplayed();
	}
	private static void OnOpenFolderClick(object sender, EventArgs e)
	{
		OpenSelectedLocation();
	}
	private static void OnSelectAllClick(object sender, EventArgs e)
	{
		SelectAll();
	}
	private static void OnInvertSelectionClick(object sender, EventArgs e)
	{
		InvertSelection();
	}
	private static void OnContextMenuOpened(object sender, EventArgs e)
	{
		UpdateMenuItems();
	}
}
