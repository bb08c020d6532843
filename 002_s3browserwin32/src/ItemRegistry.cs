using System.Runtime.CompilerServices;
using System.Threading;

/// <summary>
/// Singleton holding five lazily created account controllers, each guarded by its own lock so
/// creating one never blocks the others.
/// </summary>
public class ItemRegistry
{
	public delegate void ItemChangedHandler(AccountController item);

	private AccountController primaryItem;

	private AccountController secondaryItem;

	private AccountController tertiaryItem;

	private AccountController quaternaryItem;

	private AccountController quinaryItem;

	private static volatile ItemRegistry instance;

	private static object instanceLock = new object();

	private ItemChangedHandler itemCreated;

	private object primaryLock = new object();

	private object secondaryLock = new object();

	private object tertiaryLock = new object();

	private object quaternaryLock = new object();

	private object quinaryLock = new object();

	/// <summary>
	/// Double-checked lock: the volatile field lets the unlocked first check see a fully built
	/// instance, and the second check stops two threads each creating one.
	/// </summary>
	public static ItemRegistry Instance
	{
		get
		{
			if (instance == null)
			{
				Monitor.Enter(instanceLock);
				try
				{
					if (instance == null)
					{
						instance = new ItemRegistry();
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

	/// <summary>
	/// Synchronized accessors lock on the registry instance while the handler list is changed.
	/// </summary>
	public event ItemChangedHandler ItemCreated
	{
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

	/// <summary>
	/// Subscribers run while the caller still holds that item's lock.
	/// </summary>
	private void OnItemCreated(AccountController item)
	{
		if (itemCreated != null)
		{
			itemCreated(item);
		}
	}

	private ItemRegistry()
	{
	}

	/// <summary>
	/// On first access the controller takes its value from the settings and subscribes to changes,
	/// so later changes update it in place instead of replacing it.
	/// </summary>
	public AccountController PrimaryItem
	{
		get
		{
			Monitor.Enter(primaryLock);
			try
			{
				if (primaryItem == null)
				{
					primaryItem = new AccountController(AppSettings.hc_.c);
					OnItemCreated(primaryItem);
					Logger.Instance.InfoWithInt(StringTable.a(16414), AppSettings.hc_.c);
					AppSettings.hc_.aa.a += OnPrimarySettingChanged;
				}
				return primaryItem;
			}
			finally
			{
				Monitor.Exit(primaryLock);
			}
		}
	}

	/// <summary>
	/// Built with a fixed 1, so it does not follow any settings change.
	/// </summary>
	public AccountController SecondaryItem
	{
		get
		{
			Monitor.Enter(secondaryLock);
			try
			{
				if (secondaryItem == null)
				{
					secondaryItem = new AccountController(1);
					OnItemCreated(secondaryItem);
					Logger.Instance.InfoWithInt(StringTable.a(16437), secondaryItem.b);
				}
				return secondaryItem;
			}
			finally
			{
				Monitor.Exit(secondaryLock);
			}
		}
	}

	public AccountController TertiaryItem
	{
		get
		{
			Monitor.Enter(tertiaryLock);
			try
			{
				if (tertiaryItem == null)
				{
					tertiaryItem = new AccountController(AppSettings.hc_.d);
					OnItemCreated(tertiaryItem);
					Logger.Instance.InfoWithInt(StringTable.a(16482), AppSettings.hc_.d);
					AppSettings.hc_.ab.a += OnTertiarySettingChanged;
				}
				return tertiaryItem;
			}
			finally
			{
				Monitor.Exit(tertiaryLock);
			}
		}
	}

	public AccountController QuaternaryItem
	{
		get
		{
			Monitor.Enter(quaternaryLock);
			try
			{
				if (quaternaryItem == null)
				{
					quaternaryItem = new AccountController(AppSettings.hc_.e);
					OnItemCreated(quaternaryItem);
					Logger.Instance.InfoWithInt(StringTable.a(18335), AppSettings.hc_.e);
					AppSettings.hc_.ac.a += OnQuaternarySettingChanged;
				}
				return quaternaryItem;
			}
			finally
			{
				Monitor.Exit(quaternaryLock);
			}
		}
	}

	/// <summary>
	/// Built with a fixed 2; unlike the others it writes no log entry.
	/// </summary>
	public AccountController QuinaryItem
	{
		get
		{
			Monitor.Enter(quinaryLock);
			try
			{
				if (quinaryItem == null)
				{
					quinaryItem = new AccountController(2);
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
	/// Only subscribed after primaryItem exists, so it is never null here.
	/// </summary>
	private void OnPrimarySettingChanged()
	{
		primaryItem.b = AppSettings.hc_.c;
	}

	private void OnTertiarySettingChanged()
	{
		tertiaryItem.b = AppSettings.hc_.d;
	}

	private void OnQuaternarySettingChanged()
	{
		quaternaryItem.b = AppSettings.hc_.e;
	}
}
