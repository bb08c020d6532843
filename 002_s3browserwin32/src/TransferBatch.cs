using System;
using System.Text;
using System.Xml;

/// <summary>
/// The batch Flusher.RefreshTasks queues on its own pool with a snapshot of all tasks; its
/// Completed event ends the refresh. Do writes the list file that ManifestLoader reads at the next
/// start: a BackupPath element for each unfinished task of a kind the loader rebuilds, with the
/// child elements the loader reads.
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

	public override Boolean Do()
	{
		if (!base.Do())
			return false;
		if (isCancelled)
			return true;

		XmlWriterSettings settings = new XmlWriterSettings();
		settings.Indent = true;
		using (XmlWriter writer = XmlWriter.Create(FilePath, settings))
		{
			writer.WriteStartElement("BackupPaths");
			foreach (AsyncOperation task in tasks)
			{
				String type = GetTypeName(task);
				// Finished (7) and cancelled (5) tasks leave the list at its next update, so they
				// are not kept either.
				if (null == type || 7 == task.State || 5 == task.State)
					continue;

				writer.WriteStartElement("BackupPath");
				WriteValue(writer, "IndexName", type);
				WriteValue(writer, "BackupName", task.BucketName);
				WriteValue(writer, "Path", task.ObjectKey);
				WriteValue(writer, "IndexPath", task.AuxiliaryText);
				WriteValue(writer, "KeyId", task.RegionName);
				// A task without an account (one the loader rebuilt before its account was added)
				// runs with the selected one.
				StorageProvider account = task.ClientConfig;
				if (null == account && AccountManager.HasSelectedAccount)
					account = AccountManager.SelectedAccount;
				if (null != account)
					WriteValue(writer, "BexekiAccessKey", account.Name);
				if (null != task.parentAcl)
					WriteValue(writer, "Acl", task.parentAcl.ToXml());
				if (task is ZipSaveJob)
				{
					ZipSaveJob upload = (ZipSaveJob)task;
					WriteValue(writer, "RemotePath", upload.FilePath);
					WriteValue(writer, "ArchivePassword", upload.SourceName);
					WriteValue(writer, "CompressionOptions", upload.NeedsRefresh.ToString());
				}
				else if (task is DownloadTransferTask)
				{
					DownloadTransferTask download = (DownloadTransferTask)task;
					WriteValue(writer, "Url", GetItemXml(download.FileInfo));
					WriteValue(writer, "Size", download.StartTicks.ToString());
					WriteValue(writer, "BackupInterval", download.TotalBytes.ToString());
				}
				else if (task is ExtendedNode)
				{
					ExtendedNode copy = (ExtendedNode)task;
					WriteValue(writer, "Owner", copy.Id);
					WriteValue(writer, "Url", GetItemXml(copy.Config));
					WriteValue(writer, "Key", copy.Options.UploadUrl);
				}
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}
		return true;
	}

	/// <summary>
	/// The job type ManifestLoader rebuilds the task from, or null for a task it does not rebuild
	/// (the parts of a multipart transfer among them).
	/// </summary>
	private static String GetTypeName(AsyncOperation task)
	{
		if (task is ZipSaveJob)
			return "S3Object";
		if (task is FullFileTransfer || task is PageDownloadTask)
			return "IndexFile";
		if (task is SignedRequest)
			return "S3Copy";
		if (task is SequenceStep)
			return "S3Move";
		if (task is SimpleRequestTask)
			return "DeleteBucket";
		if (task is HeadRequestTask)
			return "VersioningCapability";
		if (task is VersionTask)
			return "CreateBucket";
		return null;
	}

	/// <summary>
	/// ManifestLoader takes the node after an element's start as its text, so an empty value leaves
	/// its element out.
	/// </summary>
	private static void WriteValue(XmlWriter writer, String name, String value)
	{
		if (!String.IsNullOrEmpty(value))
			writer.WriteElementString(name, value);
	}

	/// <summary>
	/// The object in the elements FileItem.Parse reads back.
	/// </summary>
	private static String GetItemXml(FileItem item)
	{
		StringBuilder builder = new StringBuilder();
		XmlWriterSettings settings = new XmlWriterSettings();
		settings.OmitXmlDeclaration = true;
		using (XmlWriter writer = XmlWriter.Create(builder, settings))
		{
			writer.WriteStartElement("Url");
			writer.WriteElementString(StringTable.a(32487), item.Name);
			writer.WriteElementString(StringTable.a(16348), item.Size.ToString());
			writer.WriteElementString(StringTable.a(26520), StatusCodes.GetStatusName(item.Kind));
			writer.WriteElementString(StringTable.a(32268), item.Description);
			writer.WriteEndElement();
		}
		return builder.ToString();
	}
}
