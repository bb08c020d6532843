/// <summary>
/// Base of the tasks that read (ManifestLoader) and write (TransferBatch) the saved transfer list.
/// Missing in both parts; written from its users. FilePath is the list file; no copy names it, so
/// it stays null until set, and ManifestLoader then finds no file and queues nothing.
/// </summary>
public abstract class LoaderBase : AsyncOperation
{
	public string FilePath;
}
