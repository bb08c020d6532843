/// <summary>
/// Lazily creates a single instance of another RuleBase, with its own name and description from the
/// string table. The volatile field and the double check under syncRoot let concurrent first calls
/// create only one.
/// </summary>
public class SecondaryStore : RuleBase
{
    private static volatile SecondaryStore instance;

    private static object syncRoot = new object();

    public static SecondaryStore Instance
    {
        get
        {
            if (instance == null)
            {
                lock (syncRoot)
                {
                    if (instance == null)
                    {
                        instance = new SecondaryStore();
                    }
                }
            }
            return instance;
        }
    }

    private SecondaryStore()
    {
        Name = StringTable.Get(34488);
        Description = StringTable.Get(34523);
    }
}
