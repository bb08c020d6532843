using System.IO;

/// <summary>
/// The shared instance of the filter store.
/// </summary>
public class SharedPageStore : PageStore
{
    /// <summary>
    /// The single instance.
    /// </summary>
    private static volatile SharedPageStore instance = null;

    /// <summary>
    /// The lock for creating the instance.
    /// </summary>
    private static object syncRoot = new object();

    /// <summary>
    /// Initializes a new instance of the <see cref="SharedPageStore" /> class.
    /// </summary>
    private SharedPageStore()
        : base(Path.Combine(Directories.AppData, StringTable.a(44726)))
    {
    }

    /// <summary>
    /// Gets the single instance.
    /// </summary>
    public static SharedPageStore Instance
    {
        // This is double-checked locking. The volatile field makes the first unlocked read see a
        // fully built instance.
        get
        {
            if (instance == null)
            {
                lock (syncRoot)
                {
                    // A second check inside the lock stops two threads that both saw null from
                    // each building a store. Each store would read the file separately.
                    if (instance == null)
                    {
                        instance = new SharedPageStore();
                    }
                }
            }

            return instance;
        }
    }
}
