/// <summary>
/// Holds the state shared by all part jobs of one upload: the session id, the setup flags, the list
/// of recorded parts and the part tasks. Parts are added through EnqueuePart and checked through
/// ContainsPart. IsComplete sums their sizes, and BuildSummary turns them into the completion body.
/// The part list is guarded by its own lock, and the task array is guarded by locking on the array.
/// </summary>
public class UploadSession
{
	public string SessionId;

	public bool IsDone;

	public bool IsActive;

	public bool IsRunning;

	private long totalSize;

	private TransferTask2[] tasks;

	private System.Collections.Generic.List<ItemEntry> parts = new System.Collections.Generic.List<ItemEntry>();

	/// <summary>
	/// -1 means no job has claimed completion yet; OnPartFinished treats only positive values as an
	/// owner.
	/// </summary>
	public int OwnerId = -1;

	/// <summary>
	/// Example: with totalSize 10 and parts of sizes 4, 4 and 2, the sum is 10, so the upload is
	/// complete. It needs an exact match, so a sum of 12 is not complete either.
	/// </summary>
	public bool IsComplete
	{
		get
		{
			long num = 0L;
			System.Collections.Generic.List<ItemEntry> obj;
			System.Threading.Monitor.Enter(obj = this.parts);
			try
			{
				System.Collections.Generic.List<ItemEntry>.Enumerator enumerator = this.parts.GetEnumerator();
				while (enumerator.MoveNext())
				{
					ItemEntry current = enumerator.Current;
					num += current.Size;
				}
				return num == totalSize;
			}
			finally
			{
				System.Threading.Monitor.Exit(obj);
			}
		}
	}

	public bool HasSessionId => !string.IsNullOrEmpty(SessionId);

	public UploadSession(TransferTask2[] tasks, long totalSize)
	{
		this.tasks = tasks;
		this.totalSize = totalSize;
	}

	/// <summary>
	/// A part whose Id and Size both match an entry already in the list is skipped, so retries are
	/// not counted twice in IsComplete.
	/// </summary>
	public void EnqueuePart(ItemEntry part)
	{
		System.Collections.Generic.List<ItemEntry> obj;
		System.Threading.Monitor.Enter(obj = parts);
		try
		{
			// ContainsPart locks the same list again; Monitor is reentrant, so this nested lock
			// does not block.
			if (!ContainsPart(part.Id, part.Size))
			{
				parts.Add(part);
			}
		}
		finally
		{
			System.Threading.Monitor.Exit(obj);
		}
	}

	public bool ContainsPart(long id, long size)
	{
		System.Collections.Generic.List<ItemEntry> obj;
		System.Threading.Monitor.Enter(obj = parts);
		try
		{
			System.Collections.Generic.List<ItemEntry>.Enumerator enumerator = parts.GetEnumerator();
			while (enumerator.MoveNext())
			{
				ItemEntry current = enumerator.Current;
				if (id == current.Id && size == current.Size)
				{
					return true;
				}
			}
		}
		finally
		{
			System.Threading.Monitor.Exit(obj);
		}
		return false;
	}

	/// <summary>
	/// The parts are copied into a dictionary keyed by Id, so the body lists them in ascending Id
	/// order between the header and footer templates.
	/// </summary>
	public string BuildSummary()
	{
		System.Collections.Generic.SortedDictionary<long, string> sortedDictionary = new System.Collections.Generic.SortedDictionary<long, string>();
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		stringBuilder.Append(StringTable.Get(110644));
		System.Collections.Generic.List<ItemEntry> obj;
		System.Threading.Monitor.Enter(obj = parts);
		try
		{
			System.Collections.Generic.List<ItemEntry>.Enumerator enumerator = parts.GetEnumerator();
			while (enumerator.MoveNext())
			{
				ItemEntry current = enumerator.Current;
				// SortedDictionary.Add throws ArgumentException when two entries share an Id, for
				// example the same Id stored with different sizes.
				sortedDictionary.Add(current.Id, current.Name);
			}
		}
		finally
		{
			System.Threading.Monitor.Exit(obj);
		}
		System.Collections.Generic.SortedDictionary<long, string>.KeyCollection.Enumerator enumerator2 = sortedDictionary.Keys.GetEnumerator();
		try
		{
			while (enumerator2.MoveNext())
			{
				long current2 = enumerator2.Current;
				stringBuilder.AppendFormat(StringTable.Get(110674), current2, sortedDictionary[current2]);
			}
		}
		finally
		{
			enumerator2.Dispose();
		}
		stringBuilder.Append(StringTable.Get(112536));
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Cancels every part task and drops the array, so later calls to this method, AssignCallback
	/// or SetFlag return immediately.
	/// </summary>
	public void ReleaseChunks()
	{
		TransferTask2[] array = tasks;
		if (array == null)
		{
			return;
		}
		TransferTask2[] array2;
		System.Threading.Monitor.Enter(array2 = tasks);
		try
		{
			AsyncOperation[] array3 = tasks;
			foreach (AsyncOperation obj in array3)
			{
				obj.Cancel();
			}
			tasks = null;
		}
		finally
		{
			System.Threading.Monitor.Exit(array2);
		}
	}

	/// <summary>
	/// Gives every part task the same parent ACL. Execute calls this after FetchAcl, before the
	/// upload is initiated.
	/// </summary>
	public void AssignCallback(AccessControlList acl)
	{
		TransferTask2[] array = tasks;
		if (array == null)
		{
			return;
		}
		TransferTask2[] array2;
		System.Threading.Monitor.Enter(array2 = tasks);
		try
		{
			AsyncOperation[] array3 = tasks;
			foreach (AsyncOperation obj in array3)
				obj.parentAcl = acl;
		}
		finally
		{
			System.Threading.Monitor.Exit(array2);
		}
	}

	/// <summary>
	/// Copies the inherited-ACL flag from the initiation task to every part task.
	/// </summary>
	public void SetFlag(bool inherited)
	{
		TransferTask2[] array = tasks;
		if (array == null)
		{
			return;
		}
		TransferTask2[] array2;
		System.Threading.Monitor.Enter(array2 = tasks);
		try
		{
			AsyncOperation[] array3 = tasks;
			foreach (AsyncOperation obj in array3)
				obj.aclInherited = inherited;
		}
		finally
		{
			System.Threading.Monitor.Exit(array2);
		}
	}
}
