/// <summary>
/// Lazily creates one shared StoreBase instance using a volatile field and double-checked locking
/// on syncRoot. The constructor fills in this store's cookie name and domain.
/// </summary>
public class PrimaryStore : StoreBase
{
	private static volatile PrimaryStore instance;

	public static PrimaryStore PrimaryInstance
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
		cookieName = StringTable.a(35923);
		cookieDomain = StringTable.a(35958);
	}

	private static object syncRoot = new object();
}
