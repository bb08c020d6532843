/// <summary>
/// Lazily creates one shared StoreBase instance using a volatile field and double-checked locking
/// on syncRoot. The constructor sets this store's cookie name and domain.
/// </summary>
public class SecondaryStore : StoreBase
{
	private static volatile SecondaryStore instance;

	public static SecondaryStore SecondaryInstance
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
		cookieName = StringTable.a(35939);
		cookieDomain = StringTable.a(35974);
	}

	private static object syncRoot = new object();
}
