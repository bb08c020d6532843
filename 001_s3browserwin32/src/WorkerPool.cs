/*
 * Runs queued AsyncOperation tasks on background worker threads, each through ProcessWithRetry,
 * until it succeeds, runs out of tries or hits an error type that stops retries. Enqueue marks a
 * task and then tops the thread count up to WorkerLimit. Workers poll the shared queue.
 * activeCount is changed under the queue lock, so a worker that finds the queue empty and nothing
 * active raises Idle.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;


public partial class WorkerPool {
	public int maxWorkers;
	private int activeCount;

	/// <summary>
	/// Raise null-checks the handler value it was passed, so a subscriber removed in the meantime
	/// cannot make the call fail.
	/// </summary>
	public delegate void TaskCallback(AsyncOperation task); public event TaskCallback? ItemStarted = null; private static void Raise(TaskCallback? handler, AsyncOperation task) { if (handler != null) handler(task); } public event TaskCallback? ItemQueued = null;

	private Queue<AsyncOperation> queue = new Queue<AsyncOperation>();
	private List<Thread> workers = new List<Thread>();

	public delegate void IdleCallback(); public event IdleCallback? Idle = null
		;

	public long QueuedCount { get { lock (queue) { return queue.Count; } } }

	public int WorkerLimit {
		get {
			return maxWorkers;
		}
		set {
			maxWorkers = value;

			// Raising the limit starts the missing threads at once. Lowering it stops no running
			// worker, since EnsureWorkers only adds threads.
			EnsureWorkers();
		}
	}

	public WorkerPool(int workerLimit)
	{
		maxWorkers = workerLimit;
	}

	public void EnsureWorkers()
	{
		lock (workers)
		{
			if (workers.Count >= maxWorkers) return;

			// For example, a limit of 4 with 1 thread alive starts 3 more.
			var missing = maxWorkers - workers.Count;

			for (var index = 0; index < missing; index++)
			{
				var thread = new Thread(RunWorker);
				workers.Add(thread);
				thread.IsBackground = true;
				thread.Start();
			}
		}
	}


	public bool IsIdle { get { return (activeCount <= 0); } }

	/// <summary>
	/// The loop of each worker thread: takes the next queued task, runs it with its retries, and
	/// raises Idle once the queue is empty and no other task is running.
	/// </summary>
	private void RunWorker()
	{
		while (true)
		{
			AsyncOperation task = null;
			lock (queue)
			{
				if (queue.Count > 0)
				{
					task = queue.Dequeue();
					// The task is counted as active inside the same lock as the dequeue. This
					// means no worker can see an empty queue and zero active tasks while this task
					// is in flight.
					activeCount++;
				}
			}
			if (task == null)
			{
				// An empty queue is polled every 100 ms.
				Thread.Sleep(100);
				continue;
			}
			Raise(ItemStarted, task);
			ProcessWithRetry(task);
			bool idle;
			lock (queue)
			{
				activeCount--;
				idle = activeCount <= 0 && queue.Count == 0;
			}
			if (idle && Idle != null) Idle();
		}
	}


	public static bool ProcessWithRetry(AsyncOperation operation)
	{
		bool succeeded = false;
		// RetryCount starts at zero, so up to MaxRetryCount + 1 tries run; a cancelled operation
		// stops before its next try.
		while ((operation.RetryCount <= operation.MaxRetryCount) && !succeeded && !operation.isCancelled)
		{
			// Every try after the first waits the Format setting's number of seconds first.
			if (operation.RetryCount > 0)
				Thread.Sleep(AppSettings.Instance.Format.IntValue * 1000);

			try
			{

				operation.State = 2;


				// A false result counts as a failed try. StopRetries ends the loop if the
				// ErrorCode left by Do is one of its listed types.
				if (!(operation.Do())) { StopRetries(operation); operation.RetryCount++; continue; }

			}
			catch (WebException ex)
			{
				operation.ErrorCode = ex.GetType().ToString();
				operation.ErrorMessage = ex.Message;
				// The checks below see whatever ErrorCode and ErrorMessage hold after
				// HandleWebError runs.
				operation.HandleWebError(ex);

				if (operation.ErrorCode == StringTable.Get(19606))
					operation.ErrorMessage = operation.ErrorMessage.Replace(StringTable.Get(120066), StringTable.Get(120110));

				if (StringTable.Get(62244) == operation.ErrorCode)
				{
					// This error type gets one free retry: continue skips the RetryCount increment,
					// and parentAclLoaded is cleared so it cannot repeat.
					if (operation.skipAclInherit && operation.parentAclLoaded)
					{
						operation.parentAclLoaded = false;
						continue;
					}
				}

				// A retryable error is reported to the user only when this was the last attempt;
				// other failures are just logged.
				if (IsRetryableError(operation.ErrorCode) && (operation.RetryCount == operation.MaxRetryCount))
				{
					Logger.Instance.LogWarning(operation.ErrorCode + StringTable.Get(54876) + operation.ErrorMessage + StringTable.Get(29350) + operation.TaskId);
					operation.SetStatusAndLogFatal(operation.ErrorCode);
				}
				else
				{
					Logger.Instance.LogInfo(operation.ErrorCode + StringTable.Get(54876) + operation.ErrorMessage + StringTable.Get(29350) + operation.TaskId);
				}

				StopRetries(operation);

				// A retryable error leaves the task in state 6 unless it was cancelled. Another
				// try sets it back to 2.
				if (IsRetryableError(operation.ErrorCode) && !operation.isCancelled)
				{ operation.State = 6; }

				operation.RetryCount++;
				continue;
			}
			catch (ThreadAbortException)
			{
				// An abort counts as one try and leaves ErrorCode and the log untouched.
				operation.RetryCount++;
				continue;
			}
			catch (Exception ex)
			{
				operation.ErrorCode = ex.GetType().ToString();
				operation.ErrorMessage = ex.Message;

				Logger.Instance.LogWarning(ex + StringTable.Get(29350) + operation.TaskId);

				operation.RetryCount++;
				continue;
			}

			succeeded = true;
		}

		// Only a task still in state 2 gets a final state here: 7 on success and 6 otherwise. A
		// state changed elsewhere is kept.
		if (2 == operation.State)
		{
			operation.State = succeeded ? 7 : 6;
		}

		// Finally runs once per call, after the last try, whatever the outcome.
		operation.Finally();
		return succeeded;
	}


	private static void StopRetries(AsyncOperation operation)
	{
		var errorType = operation.ErrorCode;
		// A null ErrorCode leaves RetryCount unchanged.
		if (errorType == null) return;

		if (errorType == StringTable.Get(19609) ||
			errorType == StringTable.Get(62244) ||
			errorType == StringTable.Get(120131) ||
			errorType == StringTable.Get(54862) ||
			errorType == StringTable.Get(120188) ||
			errorType == StringTable.Get(19564) ||
			errorType == StringTable.Get(19606) ||
			errorType == StringTable.Get(120160) ||
			errorType == StringTable.Get(21767) ||
			errorType == StringTable.Get(120215) ||
			errorType == StringTable.Get(120195) ||
			errorType == StringTable.Get(120252))
		{
			// Pushing RetryCount to int.MaxValue - 1 ends the loop after the increment that follows,
			// without reaching overflow.
			operation.RetryCount = int.MaxValue - 1;
		}
	}


	public static bool IsRetryableError(string errorType)
	{
		// Returns true unless errorType equals one of the ten listed strings.
		if (StringTable.Get(120233) != errorType)
			if (StringTable.Get(19606) != errorType)
				if (StringTable.Get(19564) != errorType)
					if (StringTable.Get(21767) != errorType)
						if (StringTable.Get(100764) != errorType)
							if (StringTable.Get(54862) != errorType)
								if (StringTable.Get(102531) != errorType)
									if (StringTable.Get(100463) != errorType)
										if (StringTable.Get(7595) != errorType)
											if (StringTable.Get(103961) != errorType) return true;
		return false;
	}


	public void StopAll()
	{
		lock (queue)
		{
			queue.Clear();
		}
		lock (workers)
		{
			foreach (var worker in workers)
			{
				// Each worker gets 100 ms to end before it is aborted. The list is then emptied,
				// so a later Enqueue starts new threads.
				if (!(worker.Join(100)))
				{
					worker.Abort();
				}
			}

			workers.Clear();
		}
		Logger.Instance.Reserved(StringTable.Get(120283));
	}


	public void Enqueue(AsyncOperation task)
	{
		lock (queue)
		{
			queue.Enqueue(task);
			task.State = 1;
			task.taskQueue = (this); Raise(ItemQueued, task);
		}

		// EnsureWorkers runs after the queue lock is released and takes only the workers lock.
		EnsureWorkers();
	}

	public void PurgeFinished()
	{
		lock (queue)
		{
			if (queue.Count == 0) return;

			{
				// Rebuilding from a copy keeps the surviving tasks in their order. Tasks in state
				// 5 or 4 are dropped.
				var remaining = new Queue<AsyncOperation>();

				var items = queue.ToArray();
				for (var index = 0; index < items.Length; index++)
				{
					var item = items[index];

					if (5 == item.State)
					{
						continue;
					}

					if (4 == item.State) {
						continue;
					}

					remaining.Enqueue(item);
				}
				queue.Clear();
				foreach (var kept in remaining) queue.Enqueue(kept);
			}

		}
	}
}
