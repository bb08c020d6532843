/*
 * Shows the combined progress of transfers on the taskbar button of the process's main window.
 * Each transfer is stored by TaskId as a two-element array: index 0 holds the current amount and
 * index 1 the total. A one-second Windows Forms timer, started in the static constructor, sums all
 * entries and sets the percentage. Every access to the dictionary happens under a lock on it.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Windows.Forms;

public static class TaskbarProgress
{
    private static Timer RefreshTimer = new Timer();
    private static Dictionary<int, Int64[]> Transfers = new Dictionary<int, Int64[]>();

    static TaskbarProgress()
    {
        RefreshTimer.Enabled = true;
        RefreshTimer.Interval = 1000;
        RefreshTimer.Tick += new EventHandler(OnTimerTick);
    }

    public static void RegisterTransfer(AsyncOperation operation)
    {
        // PageDownloadTask operations are not registered, so they add nothing to the totals. A
        // TaskId that is already present keeps its first entry.
        PageDownloadTask l = operation as PageDownloadTask;

        if (l != null)
            return;

        lock (Transfers)
        {
            if (!Transfers.ContainsKey(operation.TaskId))
                Transfers.Add(operation.TaskId, new Int64[2] { 0, operation.TimeoutTicks });
        }
    }

    public static void UpdateTransferredBytes(AsyncOperation operation)
    {
        lock (Transfers)
        {
            if (Transfers.ContainsKey(operation.TaskId))
                Transfers[operation.TaskId][0] = operation.StartTicks;
        }
    }

    public static void RecordTransferEnd(AsyncOperation operation)
    {
        lock(Transfers)
        {
            if (Transfers.ContainsKey(operation.TaskId))
                Transfers[operation.TaskId][0] = operation.TimeoutTicks;
        }
    }

    public static void ClearTransfers()
    {
        lock (Transfers)
            Transfers.Clear();

        ClearProgress();
    }

    static IntPtr MainWindowHandle
    {
        get { return Process.GetCurrentProcess().MainWindowHandle; }
    }

    private static void RefreshProgress()
    {
        // Example: entries [50, 200] and [0, 200] sum to 50 of 400, and 100 * 50 / 400 gives 12
        // percent after integer division.
        Int64 curr = 0, total = 0;

        // The timer is stopped here and restarted at the end, so the next tick comes a full
        // interval after this refresh finishes.
        RefreshTimer.Stop();

        lock(Transfers)
        {
            foreach (int id in Transfers.Keys)
            {
                curr += Transfers[id][0];
                total += Transfers[id][1];
            }
        }

        // If nothing has progressed or no total is known, the taskbar is left as it was rather
        // than set to zero.
        if (curr > 0)
        {
            if (total > 0)
            {
                SetProgress((UInt64)(100 * curr / total));
            }
        }

        RefreshTimer.Start();
    }

    private static void SetProgress(UInt64 percent)
    {
        #region try catch ignored

        try
        {
            if (NativeFileApi.IsTaskbarAvailable(MainWindowHandle))
                NativeFileApi.Taskbar.SetProgressValue(MainWindowHandle, percent, 100);
        }
        catch { }

        #endregion
    }

    private static void ClearProgress()
    {
        #region try catch ignored

        try
        {
            if (NativeFileApi.IsTaskbarAvailable(MainWindowHandle))
                NativeFileApi.Taskbar.SetProgressState(MainWindowHandle, 0);
        }
        catch { }

        #endregion
    }

    static void OnTimerTick(object sender, EventArgs e)
    {
        RefreshProgress();
    }
}
