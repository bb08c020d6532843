/*
 * Runs queued AsyncOperation tasks on a pool of background threads, and runs each task with
 * retries, delays and error classification. Enqueue adds a task under the queue lock, raises
 * TaskQueued and calls StartWorkers, which tops the pool up to ThreadCount threads running
 * WorkerLoop. RunTaskWithRetry calls Execute on one task repeatedly and records ErrorCode and
 * ErrorMessage. It then uses MarkNonRetryable and IsRetryableError to decide whether to try again
 * and which State to leave. The queue and the thread list are each guarded by locking the
 * collection itself, and StopAll empties both.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;

public partial class AccountController
{
    /// <summary>
    /// Target pool size, which StartWorkers compares against threads.Count.
    /// </summary>
    private int threadCount;

    private int activeCount;

    /// <summary>
    /// Pending tasks; every access locks this queue object, and the TaskQueued raise also happens
    /// under that lock.
    /// </summary>
    private Queue<AsyncOperation> queue = new Queue<AsyncOperation>();

    /// <summary>
    /// Workers started so far; locked during StartWorkers and StopAll.
    /// </summary>
    private List<Thread> threads = new List<Thread>();

    public event AccountController.JobUpdateHandler TaskStarted;

    public event AccountController.JobUpdateHandler TaskQueued;

    /// <summary>
    /// Calls the handler on the current thread only when at least one subscriber is attached.
    /// </summary>
    private static void RaiseTaskEvent(AccountController.JobUpdateHandler handler, AsyncOperation task)
    {
        if (handler != null)
        {
            handler(task);
        }
    }

    public event AccountController.ClearBusyHandler BusyCleared;

    public long QueuedCount
    {
        get
        {
            long count;
            lock (this.queue)
            {
                count = (long)this.queue.Count;
            }
            return count;
        }
    }

    public int ThreadCount
    {
        get
        {
            return this.threadCount;
        }
        set
        {
            // Raising the value starts the extra workers at once. Lowering it stops none, because
            // StartWorkers only adds threads.
            this.threadCount = value;
            this.StartWorkers();
        }
    }

    public AccountController(int threadCount)
    {
        this.threadCount = threadCount;
    }

    public void StartWorkers()
    {
        lock (this.threads)
        {
            if (this.threads.Count >= this.threadCount)
            {
                return;
            }
            // Example: ThreadCount 4 with 1 thread already started adds 3 more.
            int missing = this.threadCount - this.threads.Count;
            for (int i = 0; i < missing; i++)
            {
                Thread thread = new Thread(new ThreadStart(this.WorkerLoop));
                // Background threads do not keep the process alive when it exits.
                thread.IsBackground = true;
                thread.Start();
                this.threads.Add(thread);
            }
        }
    }

    public bool Idle
    {
        get
        {
            return this.activeCount <= 0;
        }
    }

    /// <summary>
    /// Stops when Execute returns true, when the task is cancelled, or when RetryCount passes
    /// MaxRetryCount, and returns whether it succeeded. With MaxRetryCount 2, up to three counted
    /// attempts run.
    /// </summary>
    public static bool RunTaskWithRetry(AsyncOperation task)
    {
        bool succeeded = false;
        while (task.RetryCount <= task.MaxRetryCount && !succeeded && !task.isCancelled)
        {
            if (task.RetryCount > 0U)
            {
                // RetryDelay is in seconds and applies before every attempt after the first; a
                // value of 5 gives a 5000 ms sleep.
                int delay = AppSettings.Instance.Network.RetryDelay * 1000;
                Thread.Sleep(delay);
            }
            try
            {
                task.State = 2;
                // A false return is a failure without an exception; an ErrorCode already set on
                // the task can end the retries through MarkNonRetryable.
                if (!task.Execute())
                {
                    AccountController.MarkNonRetryable(task);
                    task.RetryCount += 1U;
                    continue;
                }
            }
            catch (WebException ex)
            {
                task.ErrorCode = ex.GetType().ToString();
                // The checks below read ErrorCode after HandleWebError, so they see whatever value
                // that call leaves in it.
                task.HandleWebError(ex);
                task.ErrorMessage = ex.Message;
                if ("System.UnauthorizedAccessException" == task.ErrorCode)
                {
                    task.ErrorMessage = task.ErrorMessage.Replace("The remote name could not be resolved: ", "Internet connection is down. Could not resolve host: ");
                }
                // Clears the flag and tries again without incrementing RetryCount, so this one
                // extra attempt is not counted. It cannot repeat until parentAclLoaded is set
                // again.
                if ("S3ErrorException" == task.ErrorCode && task.skipAclInherit && task.parentAclLoaded)
                {
                    task.parentAclLoaded = false;
                    continue;
                }
                // Error level and the fatal status apply only to the last attempt, when RetryCount is
                // MaxRetryCount. Other failures log at Info.
                if (AccountController.IsRetryableError(task.ErrorCode) && task.RetryCount == task.MaxRetryCount)
                {
                    Logger.Instance.Error(string.Concat(new object[]
                    {
                        task.ErrorCode,
                        " (",
                        task.ErrorMessage,
                        "), while uploading: ",
                        task.TaskId
                    }));
                    task.SetStatusAndLogFatal(task.ErrorCode);
                }
                else
                {
                    Logger.Instance.Info(string.Concat(new object[]
                    {
                        task.ErrorCode,
                        " (",
                        task.ErrorMessage,
                        "), while uploading: ",
                        task.TaskId
                    }));
                }
                // A code listed in the lookup table stops further attempts even when
                // IsRetryableError accepts it. The two lists differ: S3SlowDownException is in the
                // table but accepted by IsRetryableError.
                AccountController.MarkNonRetryable(task);
                if (AccountController.IsRetryableError(task.ErrorCode))
                {
                    if (!task.isCancelled)
                    {
                        task.State = 6;
                    }
                }
                task.RetryCount += 1U;
                continue;
            }
            catch (ThreadAbortException)
            {
                task.RetryCount += 1U;
                continue;
            }
            catch (Exception ex)
            {
                task.ErrorCode = ex.GetType().ToString();
                task.ErrorMessage = ex.Message;
                Logger.Instance.Error(Convert.ToString(ex) + "), while uploading: " + task.TaskId);
                task.RetryCount += 1U;
                continue;
            }
            succeeded = true;
        }
        // Only a State still at 2 from the last attempt is replaced; a State set by Execute or by
        // the error path, such as 6, is kept.
        if (task.State == 2)
        {
            task.State = (succeeded ? 7 : 6);
        }
        // Finally runs once per call, after the loop, whatever the outcome.
        task.Finally();
        return succeeded;
    }

    /// <summary>
    /// Sets RetryCount to 2147483646 for codes in the shared table; the caller's increment then
    /// makes it 2147483647, which ends the loop unless MaxRetryCount is that high. A null code is
    /// ignored.
    /// </summary>
    private static void MarkNonRetryable(AsyncOperation task)
    {
        string errorCode = task.ErrorCode;
        if (errorCode == null)
        {
            return;
        }
        // The shared table is built on the first call with a non-null code and reused by later
        // calls.
        if (LookupTables.DataIndex == null)
        {
            Dictionary<string, int> dictionary = new Dictionary<string, int>(12);
            dictionary.Add("System.Net.WebException", 0);
            dictionary.Add("S3ErrorException", 1);
            dictionary.Add("S3SlowDownException", 2);
            dictionary.Add("NotFoundException", 3);
            dictionary.Add("KeyNotFoundException", 4);
            dictionary.Add("System.IO.IOException", 5);
            dictionary.Add("System.UnauthorizedAccessException", 6);
            dictionary.Add("UnauthorizedAccessException", 7);
            dictionary.Add("S3UploadPermissionException", 8);
            dictionary.Add("S3DownloadPermissionException", 9);
            dictionary.Add("S3DeletePermissionException", 10);
            dictionary.Add("S3ExternalCallCancelException", 11);
            LookupTables.DataIndex = dictionary;
        }
        int index;
        // Every entry has an index from 0 to 11, so any code found in the table matches.
        if (LookupTables.DataIndex.TryGetValue(errorCode, out index) && index >= 0 && index <= 11)
        {
            task.RetryCount = 2147483646U;
        }
    }

    /// <summary>
    /// Returns false for the ten codes listed and true for any other string, including null.
    /// </summary>
    public static bool IsRetryableError(string errorCode)
    {
        return "S3ExternalCallCancelException" != errorCode && ("System.UnauthorizedAccessException" != errorCode && ("System.IO.IOException" != errorCode && ("S3UploadPermissionException" != errorCode && ("SSLConnectionException" != errorCode && ("NotFoundException" != errorCode && ("SSLECCException" != errorCode && ("CredentialsException" != errorCode && ("KeepAliveException" != errorCode && "S3DeletePermissionException" != errorCode))))))));
    }

    /// <summary>
    /// Clears pending tasks first, then gives each worker up to 100 ms to end before aborting it,
    /// so the call can take about 100 ms per thread.
    /// </summary>
    public void StopAll()
    {
        lock (this.queue)
        {
            this.queue.Clear();
        }
        lock (this.threads)
        {
            foreach (Thread thread in this.threads)
            {
                if (!thread.Join(100))
                {
                    thread.Abort();
                }
            }
            // Emptying the list lets a later StartWorkers build a full new pool.
            this.threads.Clear();
        }
        Logger.Instance.Reserved("Thread killed by the application");
    }

    public void Enqueue(AsyncOperation task)
    {
        lock (this.queue)
        {
            this.queue.Enqueue(task);
            // State, the back-reference and the event are all set while the lock is held, so
            // TaskQueued handlers run on the caller's thread inside it.
            task.State = 1;
            task.taskQueue = this;
            AccountController.RaiseTaskEvent(this.TaskQueued, task);
        }
        // Called outside the queue lock; it takes only the threads lock.
        this.StartWorkers();
    }

    /// <summary>
    /// Removes tasks whose State is 4 or 5 and keeps the rest in their original order.
    /// </summary>
    public void PurgeFinished()
    {
        lock (this.queue)
        {
            if (this.queue.Count == 0)
            {
                return;
            }
            // Copies the queue to an array because Queue has no in-place removal.
            AsyncOperation[] tasks = this.queue.ToArray();
            Queue<AsyncOperation> remaining = new Queue<AsyncOperation>();
            for (int i = 0; i < tasks.Length; i++)
            {
                AsyncOperation task = tasks[i];
                if (5 != task.State && 4 != task.State)
                {
                    remaining.Enqueue(task);
                }
            }
            this.queue.Clear();
            foreach (AsyncOperation kept in remaining)
            {
                this.queue.Enqueue(kept);
            }
        }
    }

    public delegate void JobUpdateHandler(AsyncOperation task);

    public delegate void ClearBusyHandler();
}
