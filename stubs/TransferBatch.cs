/// <summary>
/// The batch Flusher.RefreshTasks queues on its own pool with a snapshot of all tasks; its
/// Completed event ends the refresh. Missing in both parts; written from its caller. No copy
/// shows how the tasks are written to the list file, so Do() only runs the base steps.
/// </summary>
public class TransferBatch : LoaderBase
{
	private AsyncOperation[] tasks;

	public TransferBatch(AsyncOperation[] tasks)
	{
		this.tasks = tasks;
		AssignStatus();
	}

	protected override void AssignStatus()
	{
	}
}
