/// <summary>
/// State shared by one batch of queued tasks: the count of tasks still to finish, the lock that
/// guards it, and the value handed to AppController.FilesChosen when the last one ends.
/// </summary>
public class FilterContext
{
    public long PendingCount;
    public readonly object SyncRoot = new object();
    public object Result;
}
