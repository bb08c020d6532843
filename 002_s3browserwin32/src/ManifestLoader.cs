/*
 * Turns an XML manifest of saved transfer and bucket operations into queued AsyncOperation tasks.
 * Do reads the file one BackupPath element at a time, collects that entry's child values, and
 * picks a task class by the IndexName value. It then sets the task's connection queue, its client
 * config from the named account, and in most cases a FilterContext shared by every task of that
 * type. Each task is then announced through ItemQueued. Large or multipart uploads are instead
 * passed to AppController and are not raised through the event. GetCacheItem and the S3Object
 * branch share that per-type cache and its pending counts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Xml;
using Ionic.Zlib;

public class ManifestLoader : LoaderBase
{
	public event AsyncOperation.OperationHandler ItemQueued;

	/// <summary>
	/// Returns the one FilterContext kept for a type and raises its PendingCount by one for each
	/// call, creating and storing it on first use. The lock on the dictionary makes the lookup, the
	/// count and the insert a single step, so two threads cannot add the same key.
	/// </summary>
	private FilterContext GetCacheItem(String type)
	{
		FilterContext item;
		Dictionary<String, FilterContext> items;
		Monitor.Enter(items = cacheItems);
		try
		{
			if (cacheItems.ContainsKey(type))
			{
				cacheItems[type].PendingCount++;
				return cacheItems[type];
			}
			switch (type)
			{
				case "S3Copy":
				case "S3Move":
				case "S3Object":
				case "DeleteBucket":
					item = new FileFilter2();
					break;
				// These settings-change types share the FileFilter2 class but get Mode 3,
				// which the transfer types do not.
				case "EditPolicies":
				case "SetVersioning":
				case "EditEncryption":
					item = new FileFilter2();
					((FileFilter2)item).ResultCode = 3;
					break;
				// IndexFile entries get a context class that differs from the transfer and
				// settings types above.
				case "IndexFile":
					item = new CallbackFileFilter();
					break;
				// Types without a case here, such as EditPermissions or VersioningCapability,
				// share a plain FilterContext per type name.
				default:
					item = new FilterContext();
					break;
			}
			item.PendingCount++;
			cacheItems.Add(type, item);
		}
		finally
		{
			Monitor.Exit(items);
		}

		return item;
	}

	protected override void AssignStatus()
	{
		Status = "fs_initializing";
	}

	private Dictionary<String, FilterContext> cacheItems = new Dictionary<String, FilterContext>();

	public ManifestLoader()
	{
		AssignStatus();
	}

	/// <summary>
	/// Returns false only when the base check fails or the XML cannot be parsed. Cancellation and a
	/// missing manifest file both count as success with nothing queued.
	/// </summary>
	public override Boolean Do()
	{
		if (!base.Do())
			return false;
		if (isCancelled)
			return true;
		LogStatus();
		if (!File.Exists(FilePath))
			return true;

		Int32 processed = 0;
		try
		{
			XmlReader reader = XmlReader.Create(FilePath);
			while (reader.Read())
			{
				// Cancellation is checked on every XML node, so a long manifest stops at once
				// without queuing the rest of its entries.
				if (isCancelled)
				{
					reader.Close();
					return true;
				}
				if (XmlNodeType.Element != reader.NodeType || "BackupPath" != reader.Name)
					continue;

				// Every field is reset for each BackupPath, so a value given in one entry never
				// carries over to the next.
				String type = null;
				String localPath = null, bucket = null, key = null, storageClass = null, versionId = null;
				long startTicks = 0;
				String sourceBucket = null;
				FileItem entry = null;
				BucketItem[] headers = null;
				Boolean batchFlag = false;
				AccessControlPolicy acl = null;
				Boolean isRequired = false;
				Int32 code = 0;
				FileItem[] entries = null;
				long partSize = 0;
				String account = null, originalPath = null, label = null;
				Boolean isCompressed = false;

				// Reads the children of the current BackupPath until its end tag. For each known
				// element, one extra Read moves onto its text node, and that node's Value is
				// taken. Unknown elements are passed over.
				while (reader.Read())
				{
					if (XmlNodeType.Element == reader.NodeType)
					{
						if ("IndexName" == reader.Name)
						{
							reader.Read();
							type = reader.Value;
						}
						else if ("IndexPath" == reader.Name)
						{
							reader.Read();
							localPath = reader.Value;
						}
						else if ("BackupName" == reader.Name)
						{
							reader.Read();
							bucket = reader.Value;
						}
						else if ("Path" == reader.Name)
						{
							reader.Read();
							key = reader.Value;
						}
						else if ("Key" == reader.Name)
						{
							reader.Read();
							storageClass = reader.Value;
						}
						else if ("KeyId" == reader.Name)
						{
							reader.Read();
							versionId = reader.Value;
						}
						else if ("Size" == reader.Name)
						{
							reader.Read();
							// Parse errors from long.Parse or Boolean.Parse are not XmlException,
							// so they are not turned into the parse error code below.
							startTicks = long.Parse(reader.Value);
						}
						else if ("Owner" == reader.Name)
						{
							reader.Read();
							sourceBucket = reader.Value;
						}
						else if ("Url" == reader.Name)
						{
							reader.Read();
							entry = FileItem.Parse(reader.Value);
						}
						else if ("Policies" == reader.Name)
						{
							reader.Read();
							headers = EntryStep.ParseXml(reader.Value);
						}
						else if ("IgnoreNextMappings" == reader.Name)
						{
							reader.Read();
							batchFlag = Boolean.Parse(reader.Value);
						}
						else if ("Acl" == reader.Name)
						{
							reader.Read();
							acl = AccessControlPolicy.FromString(reader.Value);
						}
						else if ("VersioningEnabled" == reader.Name)
						{
							reader.Read();
							isRequired = Boolean.Parse(reader.Value);
						}
						else if ("UrlConnections" == reader.Name)
						{
							reader.Read();
							code = StatusCodes.GetStatusCode(reader.Value);
						}
						else if ("Names" == reader.Name)
						{
							reader.Read();
							entries = BulkUploadTask.ParseParameters(reader.Value);
						}
						else if ("BackupInterval" == reader.Name)
						{
							reader.Read();
							partSize = long.Parse(reader.Value);
						}
						else if ("BexekiAccessKey" == reader.Name)
						{
							reader.Read();
							account = reader.Value;
						}
						else if ("RemotePath" == reader.Name)
						{
							reader.Read();
							originalPath = reader.Value;
						}
						else if ("ArchivePassword" == reader.Name)
						{
							reader.Read();
							label = reader.Value;
						}
						else if ("CompressionOptions" == reader.Name)
						{
							reader.Read();
							isCompressed = Boolean.Parse(reader.Value);
						}
					}

					if (XmlNodeType.EndElement == reader.NodeType && "BackupPath" == reader.Name)
						break;
				}

				// An entry without an account name falls back to the currently selected account,
				// with an error logged first.
				if (String.IsNullOrEmpty(account))
				{
					Logger.Instance.LogError("no_bexeki_bucket");
					account = AccountManager.SelectedAccount.Name;
				}

				StorageProvider config = AccountManager.FindAccount(account);
				AsyncOperation task = null;
				if ("S3Object" == type)
				{
					try
					{
						// The entry counts as compressed only if all five tests pass: the flag is
						// set, the original path differs from localPath, the localPath file
						// exists, and a label is present.
						Boolean compressed = isCompressed
							&& !String.IsNullOrEmpty(originalPath)
							&& originalPath != localPath
							&& LongPathFileSystem.FileExists(localPath)
							&& !String.IsNullOrEmpty(label);
						if (!compressed)
						{
							// When the entry is not compressed but both paths are set, the upload
							// reads from originalPath. For example, with localPath "a.zip" and
							// originalPath "a.txt", "a.zip" goes to PendingFileQueue and "a.txt"
							// is sent.
							if (!String.IsNullOrEmpty(localPath) && !String.IsNullOrEmpty(originalPath))
							{
								if (localPath != originalPath)
									PendingFileQueue.QueuePath(localPath);
								localPath = originalPath;
							}
						}

						FilterContext cacheItem = GetCacheItem(type);
						long fileSize = LongPathFileSystem.GetFileSize(localPath);
						// Multipart applies only when the custom buffer setting is on and the file
						// is larger than it. For example, with a BufferSize of 5,000,000 bytes, an
						// 8,000,000 byte file takes the chunked branch.
						Boolean multipart = AppSettings.Instance.UseCustomBufferSize.BoolValue
							&& fileSize > AppSettings.Instance.BufferSize.LongValue;
						if (!multipart && String.IsNullOrEmpty(storageClass))
						{
							// A single-request ZipSaveJob is used only when the upload is neither
							// multipart nor has a storageClass value. For a compressed entry, it
							// is pointed at the original path and label.
							task = new ZipSaveJob(bucket, key, localPath);
							task.Completed += new AsyncOperation.OperationHandler(AppController.OnChunkFinished);
							if (compressed)
							{
								((ZipJobBase)task).FilePath = originalPath;
								((ZipJobBase)task).SourceName = label;
								((ZipJobBase)task).NeedsRefresh = isCompressed;
							}
						}
						else
						{
							if (compressed)
							{
								Boolean firstRule, secondRule;
								CompressionLevel level;
								String rule;
								DriverCollector.Resolve(bucket, key, out firstRule, out secondRule, out level, out rule);
								AppController.QueueChunkedTransfer(bucket, key, localPath, acl, config, cacheItem as FileFilter2, storageClass, isCompressed, originalPath, label, firstRule, secondRule, false);
							}
							else
							{
								AppController.ProcessFileTransfer(bucket, key, localPath, storageClass, acl, config, cacheItem as FileFilter2, false);
							}
							// AppController owns these transfers, so the rest of the loop body,
							// including ItemQueued and the status update, is skipped for them.
							continue;
						}

						task.taskQueue = ConnectionManager.TransferHubStore.Primary;
						Object syncRoot;
						// The context's own SyncRoot guards this count, not the dictionary lock
						// used in GetCacheItem.
						Monitor.Enter(syncRoot = cacheItem.SyncRoot);
						try
						{
							cacheItem.PendingCount++;
						}
						finally
						{
							Monitor.Exit(syncRoot);
						}
						task.Context = cacheItem;
					}
					catch (Exception ex)
					{
						Logger.Instance.LogError(String.Format("wizard_cannot_check_file", localPath, ex.Message));
						continue;
					}
				}
				else if ("IndexFile" == type)
				{
					// A segmented PageDownloadTask is chosen only when the Overwrite setting is on
					// and the remote size is above MaxFileSize. Otherwise a single
					// FullFileTransfer resumes from startTicks.
					Boolean multipartDownload = AppSettings.Instance.Overwrite.BoolValue
						&& entry.Size > AppSettings.Instance.MaxFileSize.LongValue;
					if (multipartDownload)
					{
						PageDownloadTask download = new PageDownloadTask(bucket, entry, localPath, partSize);
						download.Completed += new AsyncOperation.OperationHandler(AppController.OnCompletion);
						task = download;
					}
					else
					{
						FullFileTransfer request = new FullFileTransfer(bucket, entry, localPath);
						request.StartTicks = startTicks;
						task = request;
						task.Completed += new AsyncOperation.OperationHandler(AppController.OnCompletion);
					}
					// Downloads go to the Remote queue, uploads to Primary, and every other type
					// to Backup.
					task.taskQueue = ConnectionManager.TransferHubStore.Remote;
					task.Context = GetCacheItem(type);
				}
				else if ("S3Copy" == type)
				{
					task = new SignedRequest(sourceBucket, entry, bucket, key);
					((ZipJobBase)task).Options.UploadUrl = storageClass;
					task.Completed += new AsyncOperation.OperationHandler(AppController.OnTransferFinished);
					task.taskQueue = ConnectionManager.TransferHubStore.Backup;
					task.Context = GetCacheItem(type);
				}
				else if ("S3Move" == type)
				{
					task = new SequenceStep(sourceBucket, entry, bucket, key);
					((ZipJobBase)task).Options.UploadUrl = storageClass;
					task.Completed += new AsyncOperation.OperationHandler(AppController.OnTransferFinished);
					task.taskQueue = ConnectionManager.TransferHubStore.Backup;
					task.Context = GetCacheItem(type);
				}
				else if ("EditPolicies" == type)
				{
					task = new EntryStep(sourceBucket, entry, headers, batchFlag);
					task.taskQueue = ConnectionManager.TransferHubStore.Backup;
					task.Context = GetCacheItem(type);
				}
				else if ("SetVersioning" == type)
				{
					task = new ToggleStep(sourceBucket, entry, isRequired);
					task.Completed += new AsyncOperation.OperationHandler(AppController.OnCopyItemFinished);
					task.taskQueue = ConnectionManager.TransferHubStore.Backup;
					task.Context = GetCacheItem(type);
				}
				else if ("EditEncryption" == type)
				{
					task = new LabelStep(sourceBucket, entry, code);
					task.Completed += new AsyncOperation.OperationHandler(AppController.OnMoveItemFinished);
					task.taskQueue = ConnectionManager.TransferHubStore.Backup;
					task.Context = GetCacheItem(type);
				}
				else if ("EditPermissions" == type)
				{
					task = new ResultUploadTask(bucket, new FileItem(key), acl);
					task.Completed += new AsyncOperation.OperationHandler(AppController.OnQueueItemFinished);
					task.taskQueue = ConnectionManager.TransferHubStore.Backup;
					task.Context = GetCacheItem(type);
				}
				else if ("DeleteBucket" == type)
				{
					task = new SimpleRequestTask(bucket, key);
					task.Completed += new AsyncOperation.OperationHandler(AppController.OnChunkFinished);
					task.taskQueue = ConnectionManager.TransferHubStore.Backup;
					task.Context = GetCacheItem(type);
				}
				else if ("VersioningCapability" == type)
				{
					task = new HeadRequestTask(bucket, new FileItem(key, versionId));
					task.Completed += new AsyncOperation.OperationHandler(AppController.OnAttachFinished);
					task.taskQueue = ConnectionManager.TransferHubStore.Backup;
					task.Context = GetCacheItem(type);
				}
				else if ("IndexFileContents" == type)
				{
					task = new BulkUploadTask(bucket, entries);
					task.Completed += new AsyncOperation.OperationHandler(AppController.OnAttachFinished);
					task.taskQueue = ConnectionManager.TransferHubStore.Backup;
					task.Context = GetCacheItem(type);
				}
				else if ("CreateBucket" == type)
				{
					// CreateBucket is the one branch here that leaves Context unset, so it takes
					// no part in the per-type pending counts.
					task = new VersionTask(bucket);
					task.Completed += new AsyncOperation.OperationHandler(AppController.OnOpenRequested);
					task.taskQueue = ConnectionManager.TransferHubStore.Backup;
				}
				else
				{
					// Unknown type names are logged and skipped, so one bad entry does not stop
					// the load.
					Logger.Instance.LogError("wrong_operation" + type);
					continue;
				}

				// A task whose account cannot be found is still queued, but without a
				// ClientConfig.
				if (config != null)
					task.ClientConfig = config;
				else
					Logger.Instance.LogError("settings_error_no_key");
				// State is set before ItemQueued fires, so handlers see the task in that state.
				task.State = 4;
				if (ItemQueued != null)
				{
					ItemQueued(task);
				}

				Status = String.Format("processed", processed++);
			}

			reader.Close();
		}
		catch (XmlException)
		{
			ErrorCode = "trouble_parsing_project";
			ErrorMessage = "xml_parse_error";
			return false;
		}

		return true;
	}
}
