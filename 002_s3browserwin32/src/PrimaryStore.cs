/// <summary>
/// Lazily creates a single instance of a RuleBase whose name and description come from the string
/// table. Double-checked locking on syncRoot, with a volatile field, makes concurrent first calls
/// build only one instance.
/// </summary>
public class PrimaryStore : RuleBase
{
    private static volatile PrimaryStore instance;

    private static object syncRoot = new object();

    public static PrimaryStore Instance
    {
        get
        {
            if (instance == null)
            {
                lock (syncRoot)
                {
                    if (instance == null)
                    {
                        instance = new PrimaryStore();
                    }
                }
            }
            return instance;
        }
    }

    private PrimaryStore()
    {
        Name = StringTable.Get(34766);
        Description = StringTable.Get(34793);
    }
}
