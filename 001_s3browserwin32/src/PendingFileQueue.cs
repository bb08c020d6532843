/*
 * Keeps retrying deletion of queued files on one background thread, which the first QueuePath call
 * starts. Callers and the worker share Paths under SyncRoot, and a path already queued is not
 * added twice.
 */
using System;
using System.IO;
using System.Threading;
using System.Collections.Generic;

public static class PendingFileQueue
{
    private static object SyncRoot = new object();
    private static Thread Worker = null;
    private static List<String> Paths = new List<String>();

    public static void QueuePath(string path)
    {
        lock (SyncRoot)
        {
            if (Worker == null)
            {
                Worker = new Thread(new ThreadStart(DeleteQueuedFiles));
                Worker.IsBackground = true;
                Worker.Start();
            }

            if (!Paths.Contains(path))
                Paths.Add(path);
        }
    }

    static void DeleteQueuedFiles()
    {
        List<String> lol = new List<String>();

        while (true)
        {
            lock (SyncRoot)
            {
                // lol gathers the paths confirmed gone in this pass. They are removed after the
                // loop, because changing Paths while enumerating it would throw.
                if (lol.Count > 0)
                    lol.Clear();

                foreach (String i in Paths)
                {
                    try
                    {
                        LongPathFileSystem.DeleteFile(i);

                        // A path is dropped only once it no longer exists. If its delete throws
                        // IOException, it stays queued for the next pass 500 ms later.
                        if (!LongPathFileSystem.FileExists(i))
                            lol.Add(i);
                    }
                    catch (IOException) { }
                }

                foreach (String j in lol)
                    Paths.Remove(j);
            }

            Thread.Sleep(500);
        }
    }
}
