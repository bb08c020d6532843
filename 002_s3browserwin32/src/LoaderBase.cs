using System;

/// <summary>
/// Base of the tasks that read (ManifestLoader) and write (TransferBatch) the saved transfer list.
/// FilePath is the list file, kept in the program's settings folder beside its settings file.
/// </summary>
public abstract class LoaderBase : AsyncOperation
{
	public String FilePath = LongPathFileSystem.ResolveRelativePath(XmlSettingsBase.SettingsFolder, "transfers.xml");

	/// <summary>
	/// The list file is local, so these tasks ask for no account: the loader runs at start, before
	/// one is chosen, and each task it rebuilds names its own.
	/// </summary>
	protected LoaderBase()
	{
		isLocked = false;
	}
}
