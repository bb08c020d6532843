using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Xml;
using Ionic.Zlib;

/// <summary>
/// Turns each BackupPath element of the manifest into a transfer task. Tasks go out through
/// ItemQueued; the shared progress context comes from a per-type cache.
/// </summary>
public class ManifestLoader : LoaderBase
{
	public event TransferTask.FinishedHandler ItemQueued;

	private CacheItem GetCacheItem(String type)
	{
		CacheItem item;
		Dictionary<String, CacheItem> items;
		// The dictionary is captured in a local so that Exit releases the same object Enter
		// locked, even if the field were reassigned.
		Monitor.Enter(items = cacheItems);
		try
		{
			if (cacheItems.ContainsKey(type))
			{
				// One cache item exists per type name and is shared by every job of that type;
				// each lookup raises UseCount, so the count tracks how many jobs hold it.
				cacheItems[type].UseCount++;
				return cacheItems[type];
			}
			switch (type)
			{
				case "S3Copy":
				case "S3Move":
				case "S3Object":
				case "DeleteBucket":
					item = new ProcessingFilter();
					break;
				// These settings-change types share the ProcessingFilter class but get Mode 3,
				// which the transfer types do not.
				case "EditPolicies":
				case "SetVersioning":
				case "EditEncryption":
					item = new ProcessingFilter();
					((ProcessingFilter)item).Mode = 3;
					break;
				case "IndexFile":
					item = new ConfigurableFilter();
					break;
				default:
					item = new CacheItem();
					break;
			}
			item.UseCount++;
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

	private Dictionary<String, CacheItem> cacheItems = new Dictionary<String, CacheItem>();

	public ManifestLoader()
	{
		AssignStatus();
	}

	public override Boolean Do()
	{
		// A failure in the base step stops loading and is reported as false.
		if (!base.Do())
			return false;
		if (isCancelled)
			return true;
		LogStatus();
		// A missing manifest is not an error; nothing is queued and the result is true.
		if (!File.Exists(FilePath))
			return true;

		Int32 processed = 0;
		try
		{
			XmlReader reader = XmlReader.Create(FilePath);
			while (reader.Read())
			{
				// Cancelling between elements closes the reader and still reports success. Tasks
				// already raised stay queued.
				if (isCancelled)
				{
					reader.Close();
					return true;
				}
				// Only a BackupPath start element opens a job. Its child elements are read until
				// the matching end element.
				if (XmlNodeType.Element != reader.NodeType || "BackupPath" != reader.Name)
					continue;

				String type = null;
				String localPath = null, bucket = null, key = null, storageClass = null, versionId = null;
				long startTicks = 0;
				String sourceBucket = null;
				DocumentEntry entry = null;
				NamedItem[] headers = null;
				Boolean batchFlag = false;
				AccessControlList acl = null;
				Boolean isRequired = false;
				Int32 code = 0;
				DocumentEntry[] entries = null;
				long partSize = 0;
				String account = null, originalPath = null, label = null;
				Boolean isCompressed = false;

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
							entry = DocumentEntry.Parse(reader.Value);
						}
						else if ("Policies" == reader.Name)
						{
							reader.Read();
							headers = BatchTask.ParseEntries(reader.Value);
						}
						else if ("IgnoreNextMappings" == reader.Name)
						{
							reader.Read();
							batchFlag = Boolean.Parse(reader.Value);
						}
						else if ("Acl" == reader.Name)
						{
							reader.Read();
							acl = AccessControlList.Parse(reader.Value);
						}
						else if ("VersioningEnabled" == reader.Name)
						{
							reader.Read();
							isRequired = Boolean.Parse(reader.Value);
						}
						else if ("UrlConnections" == reader.Name)
						{
							reader.Read();
							code = ModeConverter.ParseModeCode(reader.Value);
						}
						else if ("Names" == reader.Name)
						{
							reader.Read();
							entries = BulkDeleteTask.ParseItems(reader.Value);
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

				// A job with no account falls back to the currently selected provider, and an
				// error is logged.
				if (String.IsNullOrEmpty(account))
				{
					Logger.Instance.Error("no_bexeki_bucket");
					account = AccountStore.SelectedProvider.Name;
				}

				// The provider lookup may return null. That case is logged below and the task
				// keeps its default config.
				ClientConfig config = AccountStore.FindProvider(account);
				TransferTask task = null;
				if ("S3Object" == type)
				{
					try
					{
						// Compressed handling needs every condition here: the flag, an original
						// path that differs from the local one, the local file still on disk, and
						// a non-empty label. If any one is missing, the job falls back to a plain
						// upload.
						Boolean compressed = isCompressed
							&& !String.IsNullOrEmpty(originalPath)
							&& originalPath != localPath
							&& FileSystemPaths.FileExists(localPath)
							&& !String.IsNullOrEmpty(label);
						if (!compressed)
						{
							// For a plain upload the original path becomes the source. A different
							// local copy is handed to PendingFileQueue rather than uploaded.
							if (!String.IsNullOrEmpty(localPath) && !String.IsNullOrEmpty(originalPath))
							{
								if (localPath != originalPath)
									PendingFileQueue.EnqueuePath(localPath);
								localPath = originalPath;
							}
						}

						CacheItem cacheItem = GetCacheItem(type);
						long fileSize = FileSystemPaths.GetFileSize(localPath);
						Boolean multipart = AppSettings.Current.MultipartUploadEnabled.BoolValue
							&& fileSize > AppSettings.Current.MultipartUploadThreshold.LongValue;
						// A single queued task is used only when the upload is not multipart and
						// has no storage class. Otherwise FileOperations starts the upload itself.
						if (!multipart && String.IsNullOrEmpty(storageClass))
						{
							task = new ZipEntryTransferTask(bucket, key, localPath);
							task.Finished += new TransferTask.FinishedHandler(FileOperations.OnObjectChanged);
							if (compressed)
							{
								((TransferTask2)task).DisplayName2 = originalPath;
								((TransferTask2)task).Label = label;
								((TransferTask2)task).IsCompressed = isCompressed;
							}
						}
						else
						{
							if (compressed)
							{
								Boolean firstRule, secondRule;
								CompressionLevel level;
								String rule;
								RuleStore.Resolve(bucket, key, out firstRule, out secondRule, out level, out rule);
								FileOperations.StartCompressedUpload(bucket, key, localPath, acl, config, cacheItem as ProcessingFilter, storageClass, isCompressed, originalPath, label, firstRule, secondRule, false);
							}
							else
							{
								FileOperations.StartMultipartUpload(bucket, key, localPath, storageClass, acl, config, cacheItem as ProcessingFilter, false);
							}
							// Uploads started through FileOperations never reach ItemQueued and
							// are not counted as processed.
							continue;
						}

						task.taskQueue = ItemRegistry.Instance.PrimaryItem;
						Object syncRoot;
						// Single-request uploads raise UseCount a second time, under the item's
						// own SyncRoot. The multipart path returns before this point.
						Monitor.Enter(syncRoot = cacheItem.SyncRoot);
						try
						{
							cacheItem.UseCount++;
						}
						finally
						{
							Monitor.Exit(syncRoot);
						}
						task.Context = cacheItem;
					}
					catch (Exception ex)
					{
						Logger.Instance.Error(String.Format("wizard_cannot_check_file", localPath, ex.Message));
						continue;
					}
				}
				else if ("IndexFile" == type)
				{
					Boolean multipartDownload = AppSettings.Current.MultipartDownloadEnabled.BoolValue
						&& entry.Size > AppSettings.Current.MultipartDownloadThreshold.LongValue;
					if (multipartDownload)
					{
						ICancellable download = new ICancellable(bucket, entry, localPath, partSize);
						download.Finished += new TransferTask.FinishedHandler(FileOperations.OnDownloadFinished);
						task = download;
					}
					else
					{
						ItemLoadRequest request = new ItemLoadRequest(bucket, entry, localPath);
						request.StartTicks = startTicks;
						task = request;
						task.Finished += new TransferTask.FinishedHandler(FileOperations.OnDownloadFinished);
					}
					// Each job kind goes to a fixed queue. Downloads use TertiaryItem, single
					// uploads PrimaryItem, and every other kind QuaternaryItem.
					task.taskQueue = ItemRegistry.Instance.TertiaryItem;
					task.Context = GetCacheItem(type);
				}
				else if ("S3Copy" == type)
				{
					task = new UploadTask3(sourceBucket, entry, bucket, key);
					((TransferTask2)task).Items.StorageClass = storageClass;
					task.Finished += new TransferTask.FinishedHandler(FileOperations.OnCopyFinished);
					task.taskQueue = ItemRegistry.Instance.QuaternaryItem;
					task.Context = GetCacheItem(type);
				}
				else if ("S3Move" == type)
				{
					task = new ValidatedOperation(sourceBucket, entry, bucket, key);
					((TransferTask2)task).Items.StorageClass = storageClass;
					task.Finished += new TransferTask.FinishedHandler(FileOperations.OnCopyFinished);
					task.taskQueue = ItemRegistry.Instance.QuaternaryItem;
					task.Context = GetCacheItem(type);
				}
				else if ("EditPolicies" == type)
				{
					task = new BatchTask(sourceBucket, entry, headers, batchFlag);
					task.taskQueue = ItemRegistry.Instance.QuaternaryItem;
					task.Context = GetCacheItem(type);
				}
				else if ("SetVersioning" == type)
				{
					task = new OptionalTask(sourceBucket, entry, isRequired);
					task.Finished += new TransferTask.FinishedHandler(FileOperations.OnOptionalTaskFinished);
					task.taskQueue = ItemRegistry.Instance.QuaternaryItem;
					task.Context = GetCacheItem(type);
				}
				else if ("EditEncryption" == type)
				{
					task = new CodedTask(sourceBucket, entry, code);
					task.Finished += new TransferTask.FinishedHandler(FileOperations.OnCodedTaskFinished);
					task.taskQueue = ItemRegistry.Instance.QuaternaryItem;
					task.Context = GetCacheItem(type);
				}
				else if ("EditPermissions" == type)
				{
					task = new UploadTask2(bucket, new DocumentEntry(key), acl);
					task.Finished += new TransferTask.FinishedHandler(FileOperations.OnPayloadTaskFinished);
					task.taskQueue = ItemRegistry.Instance.QuaternaryItem;
					task.Context = GetCacheItem(type);
				}
				else if ("DeleteBucket" == type)
				{
					task = new DeleteTask(bucket, key);
					task.Finished += new TransferTask.FinishedHandler(FileOperations.OnObjectChanged);
					task.taskQueue = ItemRegistry.Instance.QuaternaryItem;
					task.Context = GetCacheItem(type);
				}
				else if ("VersioningCapability" == type)
				{
					task = new CacheProbeTask(bucket, new DocumentEntry(key, versionId));
					task.Finished += new TransferTask.FinishedHandler(FileOperations.OnEntriesChanged);
					task.taskQueue = ItemRegistry.Instance.QuaternaryItem;
					task.Context = GetCacheItem(type);
				}
				else if ("IndexFileContents" == type)
				{
					task = new BulkDeleteTask(bucket, entries);
					task.Finished += new TransferTask.FinishedHandler(FileOperations.OnEntriesChanged);
					task.taskQueue = ItemRegistry.Instance.QuaternaryItem;
					task.Context = GetCacheItem(type);
				}
				else if ("CreateBucket" == type)
				{
					// CreateBucket is the only kind queued without a shared context item.
					task = new BucketTask(bucket);
					task.Finished += new TransferTask.FinishedHandler(FileOperations.OnBucketTaskFinished);
					task.taskQueue = ItemRegistry.Instance.QuaternaryItem;
				}
				else
				{
					// Unknown type names are logged and skipped. The rest of the manifest is still
					// processed.
					Logger.Instance.Error("wrong_operation" + type);
					continue;
				}

				if (config != null)
					task.ClientConfig = config;
				else
					Logger.Instance.Error("settings_error_no_key");
				// The state is set before subscribers see the task through ItemQueued.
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
