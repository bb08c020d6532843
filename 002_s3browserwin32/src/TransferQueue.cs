using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Properties = s3browser_win32.Properties;

/// <summary>
/// Static holder of every known transfer task and the list view rows showing them. tasks holds all
/// tasks by TaskId; listItems holds only the rows that pass the current filter, so the two can
/// differ in size.
/// </summary>
static public class TransferQueue
{
	public delegate void ChangedHandler();

	private static FileListView listView = null;
	private static Dictionary<int, TransferTask> tasks = new Dictionary<int, TransferTask>();
	private static Dictionary<int, DownloadListItem> listItems = new Dictionary<int, DownloadListItem>();
	private static AccountController controller = null;
	private static InfoBanner infoBanner = null;

	public static bool AutoRefresh = true;
	public static event ChangedHandler ListUpdated;
	public static event ChangedHandler ListCleared;

	private static Timer refreshTimer = new Timer();
	private static int lastRefreshTicks = Environment.TickCount;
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

	public static int CompletedCount = 0;
	public static int QueuedCount = 0;
	public static int FailedCount = 0;
	public static int CancelledCount = 0;
	public static int TotalCount = 0;
	public static long ReceivedBytes = 0;
	public static long SentBytes = 0;
	public static long RemainingBytes = 0;
	private static int filterMode = 0;

	/// <summary>
	/// Created on first use with its update event wired to OnTaskUpdated, so tasks it reports get
	/// added to the queue.
	/// </summary>
	private static AccountController Controller 
	{
		get
		{
			if (null == controller) 
			{
				controller = new AccountController(1);
				controller.b += new AccountController.JobUpdateHandler(OnTaskUpdated);
			}

			return controller;
		}
	}
	/// <summary>
	/// Returns a copy of the tasks whose rows are visible right now, taken under the listItems
	/// lock, so callers can clear the list while they loop over it.
	/// </summary>
	private static TransferTask[] DisplayedTasks
	{
		get 
		{
			TransferTask[] result;
			lock (listItems)
			{
				List<TransferTask> list = new List<TransferTask>(listItems.Values.Count);
				foreach (DownloadListItem item in listItems.Values)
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
	/// Only the first call does anything; later calls with another view are ignored. The context
	/// menu must be built after listView is set, because CreateContextMenu attaches it to listView.
	/// </summary>
	public static void Initialize(FileListView view)
	{
		if (null == listView) 
		{
			listView = view;

			infoBanner = new InfoBanner(view);
			listView.KeyUp += new KeyEventHandler(OnListViewKeyUp);

			// The setting is in seconds; for example a value of 5 gives an interval of 5000 ms. A
			// value of 0 or less makes the Interval setter throw.
			refreshTimer.Interval = AppSettings.hc_.z.IntValue * 1000;
			refreshTimer.Enabled = true;
			refreshTimer.Tick += new EventHandler(OnTimerTick);
			AppSettings.hc_.z.a += new ConfigNode.ChangedHandler(OnRefreshIntervalChanged);

			ItemRegistry.Instance.a += new ItemRegistry.ItemChangedHandler(OnControllerAdded);
			CreateContextMenu();
			LoadManifest();
		}
	}
	private static void RefreshIfDue()
	{
		// Environment.TickCount is signed and wraps around after about 24.9 days. The subtraction
		// still gives the elapsed time across the wrap, so refreshes run at most once every 10000
		// ms no matter how often the timer ticks.
		if (Environment.TickCount - lastRefreshTicks < 10000)
			return;

		lastRefreshTicks = Environment.TickCount;
		RefreshTasks();
	}
	/// <summary>
	/// Skipped while the manifest is still loading or while a previous batch is running.
	/// refreshInProgress is cleared only by OnRefreshFinished, so if a batch never finishes, no
	/// further refresh is ever sent.
	/// </summary>
	public static void RefreshTasks()
	{
		if (manifestLoading)
			return;

		if (refreshInProgress)
			return;

		refreshInProgress = true;

		if (!Controller.c)
			Controller.g();

		// The tasks are copied under the lock, so the batch works on a fixed array while tasks can
		// keep changing.
		TransferTask[] snapshot;
		lock (tasks)
		{
			snapshot = new TransferTask[tasks.Count];
			tasks.Values.CopyTo(snapshot, 0);
		}
		TransferBatch batch = new TransferBatch(snapshot);
		batch.a += new TransferTask.FinishedHandler(OnRefreshFinished);
		Controller.h(batch);
	}

	/// <summary>
	/// Until OnManifestLoaded runs, RefreshTasks does nothing. Tasks the loader queues still reach
	/// AddTask through OnTaskUpdated.
	/// </summary>
	private static void LoadManifest()
	{
		manifestLoading = true;

		ManifestLoader loader = new ManifestLoader();
		loader.ItemQueued += new TransferTask.FinishedHandler(OnTaskUpdated);
		((TransferTask)loader).a += new TransferTask.FinishedHandler(OnManifestLoaded);

		Controller.h(loader);
	}
	private static void CreateContextMenu()
	{
		startStopMenuItem = new ToolStripMenuItem(StringTable.a(30046));
		startStopMenuItem.ShortcutKeys = Keys.Control | Keys.S;
		startStopMenuItem.Image = Properties.Resources.hl;
		startStopMenuItem.Enabled = false;
		startStopMenuItem.Click += new EventHandler(OnStartStopClick);

		cancelMenuItem = new ToolStripMenuItem(StringTable.a(30059));
		cancelMenuItem.ShortcutKeys = Keys.Control | Keys.Z;
		cancelMenuItem.Image = Properties.Resources.ao;
		cancelMenuItem.Enabled = false;
		cancelMenuItem.Click += new EventHandler(OnCancelClick);

		ToolStripSeparator firstSeparator = new ToolStripSeparator();

		startAllMenuItem = new ToolStripMenuItem(StringTable.a(30055));
		startAllMenuItem.Click += new EventHandler(OnStartAllClick);
		startAllMenuItem.ShortcutKeys = Keys.Control | Keys.Shift | Keys.S;
		startAllMenuItem.Image = Properties.Resources.go;
		startAllMenuItem.Enabled = false;

		stopAllMenuItem = new ToolStripMenuItem(StringTable.a(29839));
		stopAllMenuItem.Image = Properties.Resources.hm;
		stopAllMenuItem.Click += new EventHandler(OnStopAllClick);
		stopAllMenuItem.ShortcutKeys = Keys.Control | Keys.Shift | Keys.T;
		stopAllMenuItem.Enabled = false;

		cancelAllMenuItem = new ToolStripMenuItem(StringTable.a(29840));
		cancelAllMenuItem.Image = Properties.Resources.an;
		cancelAllMenuItem.Enabled = false;
		cancelAllMenuItem.Click += new EventHandler(OnCancelAllClick);
		cancelAllMenuItem.ShortcutKeys = Keys.Control | Keys.Shift | Keys.Z;

		ToolStripSeparator secondSeparator = new ToolStripSeparator();

		openFolderMenuItem = new ToolStripMenuItem(StringTable.a(29887));
		openFolderMenuItem.ShortcutKeys = Keys.Control | Keys.O;
		openFolderMenuItem.Image = Properties.Resources.dv;
		openFolderMenuItem.Enabled = false;
		openFolderMenuItem.Click += new EventHandler(OnOpenFolderClick);

		ToolStripSeparator thirdSeparator = new ToolStripSeparator();

		selectAllMenuItem = new ToolStripMenuItem(StringTable.a(29894));
		selectAllMenuItem.ShortcutKeys = Keys.Control | Keys.A;
		selectAllMenuItem.Image = Properties.Resources.hh;
		selectAllMenuItem.Click += new EventHandler(OnSelectAllClick);

		invertSelectionMenuItem = new ToolStripMenuItem(StringTable.a(29909));
		invertSelectionMenuItem.ShortcutKeys = Keys.Control | Keys.I;
		invertSelectionMenuItem.Image = Properties.Resources.hi;
		invertSelectionMenuItem.Click += new EventHandler(OnInvertSelectionClick);

		contextMenu.Items.AddRange(new ToolStripItem[] { startStopMenuItem, cancelMenuItem, firstSeparator, startAllMenuItem, stopAllMenuItem, cancelAllMenuItem, secondSeparator, openFolderMenuItem, thirdSeparator, selectAllMenuItem, invertSelectionMenuItem });
		contextMenu.Opened += new EventHandler(OnContextMenuOpened);

		listView.ContextMenuStrip = contextMenu;
	}

	private static bool AllSelectedRunning
	{
		get
		{
			foreach (DownloadListItem item in listView.SelectedItems)
				if (2 != item.Info.State)
					return false;

			return true;
		}
	}
	private static bool AllSelectedPaused
	{
		get
		{
			foreach (DownloadListItem item in listView.SelectedItems)
				if (3 != item.Info.State)
					return false;

			return true;
		}
	}
	private static bool AllSelectedFailed
	{
		get
		{
			foreach (DownloadListItem item in listView.SelectedItems)
				if (4 != item.Info.State)
					return false;

			return true;
		}
	}
	private static bool AllSelectedCancelled
	{
		get
		{
			foreach (DownloadListItem item in listView.SelectedItems)
				if (6 != item.Info.State)
					return false;

			return true;
		}
	}

	/// <summary>
	/// Runs each time the menu opens. Start/stop is enabled only when every selected row is in the
	/// same state, and its text and icon change with that state.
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
			startStopMenuItem.Image = Properties.Resources.hl;
			return;
		}

		if (AllSelectedFailed || AllSelectedPaused)
		{
			startStopMenuItem.Enabled = true;
			startStopMenuItem.Image = Properties.Resources.gm;
			startStopMenuItem.Text = StringTable.a(29938);
			return;
		}

		if (AllSelectedCancelled)
		{
			startStopMenuItem.Enabled = true;
			startStopMenuItem.Text = StringTable.a(29711);
			startStopMenuItem.Image = Properties.Resources.gr;
		}
	}
	/// <summary>
	/// Paused rows enable the menu item, but no branch here handles them, so clicking it with only
	/// paused rows just rebuilds the list.
	/// </summary>
	private static void StartStopSelected()
	{
		if (AllSelectedRunning)
		{
			foreach (DownloadListItem item in listView.SelectedItems)
				StopTask(item.Info);
		}
		else if (AllSelectedFailed || AllSelectedCancelled)
		{
			foreach (DownloadListItem item in listView.SelectedItems)
				StartTask(item.Info);
		}

		ClearList(true);
	}
	private static void CancelSelected()
	{
		foreach (DownloadListItem item in listView.SelectedItems)
		{
			TransferTask task = item.Info;

			SubmitJob job = null;
			CancelTask(task, out job);

			if (null != job)
				ItemRegistry.Instance.PrimaryItem.h(job);
		}

		ClearList(true);
		RefreshTasks();
	}
	/// <summary>
	/// Works on the snapshot taken before the list is cleared, so only the tasks that were visible
	/// are started.
	/// </summary>
	private static void StartAll()
	{
		// The flag is reset so that access keys are decrypted again on this start.
		TransferTask.accessKeysDecryptFailed = false;
		TransferTask[] snapshot = DisplayedTasks;

		ClearList(false);

		for (int index = 0; index < snapshot.Length; ++index)
		{
			TransferTask task = snapshot[index];
			StartTask(task);
		}

		ClearList(true);
	}
	private static void StopAll()
	{
		TransferTask[] snapshot = DisplayedTasks;

		ClearList(false);

		for (int index = 0; index < snapshot.Length; ++index)
		{
			TransferTask task = snapshot[index];
			StopTask(task);
		}

		ClearList(true);
	}
	private static void CancelAllDisplayed()
	{
		TransferTask[] snapshot = DisplayedTasks;

		ClearList(false);

		for (int index = 0; index < snapshot.Length; ++index)
		{
			TransferTask task = snapshot[index];

			SubmitJob job = null;
			CancelTask(task, out job);

			if (null == job)
				continue;

			ItemRegistry.Instance.PrimaryItem.h(job);
		}

		ClearList(true);
		RefreshTasks();
	}
	private static void OpenSelectedLocation()
	{
		if (null == listView.SelectedItems || 0 == listView.SelectedItems.Count)
		{
			Logger.Instance.Error(StringTable.a(29700));
			return;
		}

		// Only the first selected row is used; the string prefix is joined directly to the file
		// name.
		string fileName = ((DownloadListItem)listView.SelectedItems[0]).FileName;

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
	/// Does nothing until Initialize has set the list view. Batches are never queued. A task whose
	/// TaskId is already present is ignored, but its start is still recorded in the statistics.
	/// </summary>
	public static void AddTask(TransferTask task)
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

		if (null != task as TransferTask2)
			infoBanner.ShowMessage(StringTable.a(29778));

		TransferStatistics.RecordTransferStart(task);
	}

	public static void SetFilter(int mode)
    {
		if (filterMode == mode)
			return;

		filterMode = mode;
		ClearList(true);
    }
	public static void StartAllTasks()
	{
		TransferTask.accessKeysDecryptFailed = false;

		ClearList(false);

		TransferTask[] snapshot = null;
		lock (tasks)
		{
			snapshot = new TransferTask[tasks.Count];
			tasks.Values.CopyTo(snapshot, 0);
		}

		TransferTask[] pending = snapshot;
		for (int index = 0; index < pending.Length; ++index)
		{
			TransferTask task = pending[index];
			StartTask(task);
		}
	}
	public static void SuspendAllTasks()
	{
		ClearList(false);

		lock(tasks)
		{
			foreach (int taskId in tasks.Keys)
			{
				// Tasks already in state 3 are skipped, so Suspend is never called on them a
				// second time.
				if (3 == tasks[taskId].State)
					continue;

				tasks[taskId].Suspend();
			}
		}
	}
	public static void CancelAllTasks()
	{
		ClearList(false);

		TransferTask[] snapshot = null;
		lock (tasks)
		{
			snapshot = new TransferTask[tasks.Count];
			tasks.Values.CopyTo(snapshot, 0);
		}

		List<SubmitJob> jobs = new List<SubmitJob>();

		TransferTask task = null;
		TransferTask[] pending = snapshot;
		for (int index = 0; index < pending.Length; ++index)
		{
			task = pending[index];

			// Tasks in state 5 are skipped. Jobs are collected and sent only after the loop, once
			// every task has been cancelled.
			if( 5 == task.State)
				continue;

			SubmitJob job = null;
			CancelTask(task, out job);

			if(null != job)
				jobs.Add(job);
		}

		foreach (SubmitJob job in jobs)
			ItemRegistry.Instance.PrimaryItem.h(job);

		ItemRegistry.Instance.PrimaryItem.i();
		ItemRegistry.Instance.TertiaryItem.i();
		ItemRegistry.Instance.QuaternaryItem.i();
		UpdateList();
		RefreshTasks();
	}

	/// <summary>
	/// Controller events can arrive on worker threads, so the call is moved to the UI thread before
	/// the shared collections and the view are touched. When no view is set yet, the call runs
	/// directly and AddTask then returns.
	/// </summary>
	private static void OnTaskUpdated(TransferTask task)
	{
		if (null != listView && listView.InvokeRequired)
		{
			listView.BeginInvoke(new TransferTask.FinishedHandler(OnTaskUpdated), task);
			return;
		}
		AddTask(task);
	}

	private static void UpdateList()
	{
		// The timer is stopped while the list is rebuilt so that a tick cannot start a second
		// rebuild, and it is started again at the end.
		refreshTimer.Stop();

		List<DownloadListItem> newItems = new List<DownloadListItem>();
		ResetCounters();
		lock(tasks)
		{
			List<TransferTask> finished = new List<TransferTask>();

			foreach(int taskId in tasks.Keys)
			{
				TransferTask task = tasks[taskId];

				// The byte totals are summed before the finished and filter checks, so they cover
				// every task in the dictionary, including ones removed below and ones hidden by
				// the filter.
				ReceivedBytes += task.TimeoutTicks;
				RemainingBytes += task.EndTicks;
				SentBytes += task.StartTicks;

				// Tasks in state 7 or 5 are collected here and removed only after the loop,
				// because removing from tasks while enumerating its Keys would throw.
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

				// Counters are updated before filtering, so they reflect all tasks that are still
				// kept, not only the visible ones.
				CountTask(task);
				// Each filter mode shows exactly one state: 0 shows 2, 1 shows 1, 2 shows 4 and 3
				// shows 6. Any other mode value hides nothing, and tasks that do not match lose
				// their row.
				if ((0 == filterMode && 2 != task.State) ||
					(1 == filterMode && 1 != task.State) ||
					(2 == filterMode && 4 != task.State) ||
					(3 == filterMode && 6 != task.State))
				{
					RemoveListItem(task);
					continue;
				}
				DownloadListItem newItem = null;

				lock (listItems)
				{
					if (listItems.ContainsKey(task.TaskId))
					{
						// Only filter mode 0 refreshes progress; the other modes refresh the
						// status text only.
						if(0 == filterMode)
							listItems[task.TaskId].UpdateProgress();
						else
							listItems[task.TaskId].UpdateStatusText();

						// This continue leaves the lock and goes to the next task, so existing
						// rows are never added twice.
						continue;
					}

					DownloadListItem item = new DownloadListItem(task);
					listItems.Add(task.TaskId, item);
					newItem = item;
				}
				newItems.Add(newItem);
			}
			if(null != ListUpdated)
				ListUpdated();

			if (finished.Count > 0)
			{
				listView.BeginUpdate();

				foreach (TransferTask finishedTask in finished)
					RemoveTask(finishedTask);

				listView.EndUpdate();
			}

			if (newItems.Count > 0)
			{
				listView.BeginUpdate();
				// New rows are added in one batch inside BeginUpdate/EndUpdate so the view
				// repaints once.
				listView.Items.AddRange((ListViewItem[])newItems.ToArray());
				listView.EndUpdate();
			}

			refreshTimer.Start();
		}
	}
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
					TransferStatistics.RecordTransferEnd(tasks[taskId]);
					continue;
				}

				if (2 == tasks[taskId].State)
				{
					runningCount++;
					TransferStatistics.RecordTransferProgress(tasks[taskId]);
					continue;
				}
			}
		}

		if(runningCount < 1)
			TransferStatistics.ResetTransferSamples();

		refreshTimer.Start();
	}

	/// <summary>
	/// The end is recorded even when the id was not in the dictionary. The samples are reset once
	/// no task is left.
	/// </summary>
	private static void RemoveTask(TransferTask task)
	{
		lock (tasks)
		{
			if (tasks.ContainsKey(task.TaskId))
				tasks.Remove(task.TaskId);

			TransferStatistics.RecordTransferEnd(task);

			if (tasks.Count < 1)
				TransferStatistics.ResetTransferSamples();
		}

		RemoveListItem(task);
	}
	private static void RemoveListItem(TransferTask task)
	{
		DownloadListItem item = null;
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
	/// Clearing Items does not remove the progress bars hosted as child controls, so they are
	/// removed and disposed here. Otherwise they would pile up each time the list is rebuilt.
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

	private static void CountTask(TransferTask task)
	{
		TotalCount++;

		int state = task.State;

		switch (state)
		{
			case 1: QueuedCount++; return;
			// State 2 is counted as completed here, although AllSelectedRunning and
			// UpdateStatistics treat state 2 as running.
			case 2: CompletedCount++; return;
			case 4: FailedCount++; return;
			case 6: CancelledCount++; return;
		}
	}
	/// <summary>
	/// The job is null unless the task is an upload or result query whose items still hold a value
	/// after c(); that value is then handed off to the job and cleared, so it is sent only once.
	/// </summary>
	private static void CancelTask(TransferTask task, out SubmitJob job)
	{
		job = null;

		task.Cancel();

		if (task is UploadJob2 || task is ResultQueryJob)
		{
			TransferTask2 transfer = task as TransferTask2;
			transfer.Items.c();

			if (!string.IsNullOrEmpty(transfer.Items.cec))
			{
				job = new SubmitJob(transfer.BucketName, transfer.ObjectKey, transfer.Items.cec);
				transfer.Items.cec = null;
			}
		}

		if (null != task.parentTask)
		{
			if (task.parentTask is ICancellable)
				(task.parentTask as ICancellable).Cancel();
		}
	}

	private static void StopTask(TransferTask task)
	{
		task.Stop();

		if (null != task.parentTask)
			task.parentTask.Stop();
	}
	/// <summary>
	/// Tasks in states 1 and 2 are left alone. Tasks in state 3 resume; any other state restarts
	/// from the beginning.
	/// </summary>
	private static void StartTask(TransferTask task)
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
	/// Only the refresh call is guarded. An exception from UpdateList or UpdateStatistics escapes
	/// the tick handler.
	/// </summary>
	private static void OnTimerTick(object sender, EventArgs e)
	{
		try
		{
			RefreshIfDue();
		}
		catch(Exception ex)
		{
			Logger.Instance.Error(StringTable.a(31639) + ex.ToString());
		}

		if(AutoRefresh)
			UpdateList();

		UpdateStatistics();
	}
	private static void OnRefreshIntervalChanged()
	{
		refreshTimer.Interval = AppSettings.hc_.z.IntValue * 1000;
	}
	private static void OnControllerAdded(AccountController account)
	{
		account.b += new AccountController.JobUpdateHandler(OnTaskUpdated);
	}

	/// <summary>
	/// Recording the time on completion means the 10 s gap is counted from when the batch finished,
	/// not from when it was sent.
	/// </summary>
	private static void OnRefreshFinished(TransferTask task)
	{
		lastRefreshTicks = Environment.TickCount;
		refreshInProgress = false;

		if (null != TransferFinished)
			TransferFinished();
	}
	private static void OnManifestLoaded(TransferTask task)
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
