/*
 * Keeps one shared instance that lazily creates five WorkerPool objects, each behind its own lock
 * so building one pool never waits on another. Three pools take their worker limit from
 * AppSettings when first created. They then subscribe to that setting's Changed event, so later
 * edits update WorkerLimit. The other two have fixed limits of 1 and 2. ItemCreated subscribers
 * hear about each pool once, at creation, while that pool's lock is still held.
 */
using System.Runtime.CompilerServices;
using System.Threading;

public class ConnectionManager
{
	public delegate void ItemChangedHandler(WorkerPool item);

	private WorkerPool primaryItem;

	private WorkerPool secondaryItem;

	private WorkerPool tertiaryItem;

	private WorkerPool quaternaryItem;

	private WorkerPool quinaryItem;

	private static volatile ConnectionManager instance;

	private static object instanceLock = new object();

	private ItemChangedHandler itemCreated;

	private object primaryLock = new object();

	private object secondaryLock = new object();

	private object tertiaryLock = new object();

	private object quaternaryLock = new object();

	private object quinaryLock = new object();

	public static ConnectionManager TransferHubStore
	{
		get
		{
			// Double-checked locking: the outer test skips the lock once the instance exists, and
			// the inner test stops two threads that both saw null from each creating one.
			if (instance == null)
			{
				Monitor.Enter(instanceLock);
				try
				{
					if (instance == null)
					{
						instance = new ConnectionManager();
					}
				}
				finally
				{
					Monitor.Exit(instanceLock);
				}
			}
			return instance;
		}
	}

	public event ItemChangedHandler ItemCreated
	{
		// Synchronized on an instance accessor locks on this object, so concurrent adds and
		// removes do not lose updates to the delegate field.
		[MethodImpl(MethodImplOptions.Synchronized)]
		add
		{
			itemCreated += value;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		remove
		{
			itemCreated -= value;
		}
	}

	private void OnItemCreated(WorkerPool item)
	{
		// With no subscribers nothing happens; otherwise handlers run on the thread that first
		// read the pool, inside that pool's lock.
		if (itemCreated != null)
		{
			itemCreated(item);
		}
	}

	private ConnectionManager()
	{
	}

	public WorkerPool Primary
	{
		get
		{
			Monitor.Enter(primaryLock);
			try
			{
				if (primaryItem == null)
				{
					primaryItem = new WorkerPool(AppSettings.Instance.MaxWidth);
					OnItemCreated(primaryItem);
					Logger.Instance.ErrorReporter(StringTable.a(16414), AppSettings.Instance.MaxWidth);
					// Subscribing inside the null check attaches the handler once per pool, and
					// only after primaryItem exists, so the handler can read it without a null
					// test.
					AppSettings.Instance.MaxWidthValue.Changed += OnPrimarySettingChanged;
				}
				return primaryItem;
			}
			finally
			{
				Monitor.Exit(primaryLock);
			}
		}
	}

	public WorkerPool Local
	{
		get
		{
			Monitor.Enter(secondaryLock);
			try
			{
				if (secondaryItem == null)
				{
					// Fixed limit of 1 with no setting subscription, so nothing in this class
					// changes it later.
					secondaryItem = new WorkerPool(1);
					OnItemCreated(secondaryItem);
					Logger.Instance.ErrorReporter(StringTable.a(16437), secondaryItem.WorkerLimit);
				}
				return secondaryItem;
			}
			finally
			{
				Monitor.Exit(secondaryLock);
			}
		}
	}

	public WorkerPool Remote
	{
		get
		{
			Monitor.Enter(tertiaryLock);
			try
			{
				if (tertiaryItem == null)
				{
					tertiaryItem = new WorkerPool(AppSettings.Instance.MaxHeight);
					OnItemCreated(tertiaryItem);
					Logger.Instance.ErrorReporter(StringTable.a(16482), AppSettings.Instance.MaxHeight);
					AppSettings.Instance.MaxHeightValue.Changed += OnTertiarySettingChanged;
				}
				return tertiaryItem;
			}
			finally
			{
				Monitor.Exit(tertiaryLock);
			}
		}
	}

	public WorkerPool Backup
	{
		get
		{
			Monitor.Enter(quaternaryLock);
			try
			{
				if (quaternaryItem == null)
				{
					quaternaryItem = new WorkerPool(AppSettings.Instance.MaxDepth);
					OnItemCreated(quaternaryItem);
					Logger.Instance.ErrorReporter(StringTable.a(18335), AppSettings.Instance.MaxDepth);
					AppSettings.Instance.MaxDepthValue.Changed += OnQuaternarySettingChanged;
				}
				return quaternaryItem;
			}
			finally
			{
				Monitor.Exit(quaternaryLock);
			}
		}
	}

	public WorkerPool Instance
	{
		get
		{
			Monitor.Enter(quinaryLock);
			try
			{
				if (quinaryItem == null)
				{
					// Fixed limit of 2; unlike the other pools, its creation is not logged.
					quinaryItem = new WorkerPool(2);
					OnItemCreated(quinaryItem);
				}
				return quinaryItem;
			}
			finally
			{
				Monitor.Exit(quinaryLock);
			}
		}
	}

	/// <summary>
	/// Runs on whichever thread raises Changed and does not take primaryLock.
	/// </summary>
	private void OnPrimarySettingChanged()
	{
		primaryItem.WorkerLimit = AppSettings.Instance.MaxWidth;
	}

	private void OnTertiarySettingChanged()
	{
		tertiaryItem.WorkerLimit = AppSettings.Instance.MaxHeight;
	}

	private void OnQuaternarySettingChanged()
	{
		quaternaryItem.WorkerLimit = AppSettings.Instance.MaxDepth;
	}
}
