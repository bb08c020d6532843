/*
 * Works on a bucket in stages. If ClientConfig already holds a header for the bucket, the header
 * is removed and the task ends. Otherwise the current mode is read; when it reports mode zero, a
 * ping runs first if the value set has items, and the mode is written back as ModeSetting(1,
 * false) with the flag that was read. A listing is then queued, its results queue bulk uploads,
 * and Do polls every 500 ms until the last completion runs a final HeadRequestTask.
 */
using System;

using System.Windows.Forms;
using System.Threading;

using System.Security.Cryptography;

using Ionic.Zip;
using System.ComponentModel;

using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

public class VersionTask : AsyncOperation
{
/// <summary>
/// These fields are set from completion callbacks while Do sleeps in its polling loop.
/// </summary>
private bool finished;
private bool succeeded;
private bool listingDone;
protected override void AssignStatus() {Status = string.Format((StringTable.a(105500)) , BucketName);}
public VersionTask (string fileName) 
{
BucketName = fileName;
// The count of queued uploads is this task's own; neither of its callers gives it a context.
Context = new FilterContext();
AssignStatus();
}
public override bool Do()
{
	if (base.Do() == false) return false;
if (isCancelled)
return true;

this.LogStatus();
// Here removing the header is the whole job, so no requests are sent and Do returns true.
if (ClientConfig.ContainsHeader(BucketName))
{
ClientConfig.RemoveHeader(BucketName);
SetStatusAndLogInfo(string.Format((StringTable.a(105480)) , BucketName));
return true;
}

bool flag = false;
// These steps run only when the read reports mode zero; a failing step throws instead of returning
// false.
if (this.ReadCurrentMode(ref flag))
{if (this.CheckValues())
{
this.RunPing();
};
this.ApplyMode(flag);
}

this.StartListing();
// The loop ends only when CompleteOne sets finished, and Do then returns the outcome of the final
// request.
while (finished == false)
System.Threading.Thread.Sleep(500);

SetStatusAndLogInfo(string.Format((StringTable.a(105555)) , BucketName));
return succeeded;
}
private bool ReadCurrentMode(ref bool flag)
{
DownloadTask le=new DownloadTask(BucketName);
le.ClientConfig=ClientConfig;
// A failed read throws with its error, since le has no result to use.
if (WorkerPool.ProcessWithRetry(le) == false)
{
ErrorCode=le.ErrorCode;
ErrorMessage=le.ErrorMessage;
throw new Exception(string.Format((StringTable.a(35983)) , ErrorCode, ErrorMessage));
}
flag=le.Result.Flag;
// Flag is handed on to ApplyMode, and the returned value decides whether the mode is rewritten.
return le.Result.IsModeZero;
}
private void ApplyMode(bool flag)
{
ModeSetting mode=new ModeSetting(1, false);
UploadTask2 le=new UploadTask2(BucketName, mode, flag);
le.ClientConfig=ClientConfig;
if (WorkerPool.ProcessWithRetry(le) == false)
{
ErrorCode=le.ErrorCode;
ErrorMessage=le.ErrorMessage;
throw new Exception(string.Format((StringTable.a(35983)) , le.ErrorCode, le.ErrorMessage));
}
}
private bool CheckValues()
{
ValueSetFetchTask le=new ValueSetFetchTask(BucketName);
le.ClientConfig=ClientConfig;
if (WorkerPool.ProcessWithRetry(le) == false)
{
ErrorMessage=le.ErrorMessage;
ErrorCode=le.ErrorCode;
throw new Exception(string.Format((StringTable.a(35983)) , le.ErrorCode, le.ErrorMessage));
}
return le.Values.HasItems;
}
private void RunPing()
{
PingTask2 le=new PingTask2(BucketName);
le.ClientConfig=ClientConfig;
if (WorkerPool.ProcessWithRetry(le) == false)
{
ErrorMessage=le.ErrorMessage;
ErrorCode=le.ErrorCode;
throw new Exception(string.Format((StringTable.a(35983)) , le.ErrorCode, le.ErrorMessage));
}
}
private void StartListing()
{
Continuation continuation=new Continuation();
continuation.owner=this;
continuation.work=new ListFetchTask(BucketName, null, null);
continuation.work.ClientConfig=ClientConfig;
// ResultReceived hands the listing to QueueBulkUploads, and Completed runs FinishWork once the
// listing ends.
continuation.work.ResultReceived+=new OperationHandler(continuation.RunWork);
((AsyncOperation)continuation.work).Completed+=new OperationHandler(continuation.FinishWork);
ConnectionManager.TransferHubStore.Backup.Enqueue(continuation.work);
}
private void QueueBulkUploads(ListFetchTask list)
{
// Items and groups get separate uploads, so one listing queues zero, one or two, and each adds one
// to PendingCount.
if(list.Result.HasItems)
{
BulkUploadTask le=new BulkUploadTask
(BucketName, (BaseRecord[])list.Result.Items);
le.ClientConfig=ClientConfig;
this.EnqueueBulkUpload(le);
}

if(list.Result.HasGroups)
{
BulkUploadTask le=new BulkUploadTask
(BucketName, (BaseRecord[])list.Result.Groups);
le.ClientConfig=ClientConfig;
this.EnqueueBulkUpload(le);
}
}
private void EnqueueBulkUpload(BulkUploadTask upload)
{
upload.ClientConfig=ClientConfig;
// The count goes up before the upload is queued, so it cannot reach zero while this upload is
// still outstanding.
lock(Context.SyncRoot)
{
Context.PendingCount++;
}
((AsyncOperation)upload).Completed+=new OperationHandler(this.OnBulkUploadFinished);
ConnectionManager.TransferHubStore.Backup.Enqueue(upload);
}
private void CompleteOne()
{

// Example: two uploads give a count of 2. Upload one ends, leaving 1, and returns because
// listingDone is false. The listing ends, adding 1 for 2, and its own call brings the count to 1.
// Upload two ends, reaching 0 with listingDone set, so it runs the final request.
lock(Context.SyncRoot)
{
Context.PendingCount--;
if (listingDone == false)
return;
if (Context.PendingCount > 0)
return;
HeadRequestTask le=new HeadRequestTask(BucketName, null);
le.ClientConfig=ClientConfig;
// The final request runs inside the lock. A failure only copies its error, and finished is set
// either way.
succeeded = WorkerPool.ProcessWithRetry(le);
if (succeeded == false)
{
ErrorMessage=le.ErrorMessage;
ErrorCode=le.ErrorCode;
}
Flusher.RefreshTasks();
finished = true;
}
}
private void OnBulkUploadFinished(AsyncOperation sender)
{
this.CompleteOne();
}
/// <summary>
/// Ties one listing task to its owner, so the event handlers can reach the owner's private members.
/// </summary>
sealed class Continuation
{
public ListFetchTask work;
public VersionTask owner;
public void RunWork(AsyncOperation sender)
{
owner.QueueBulkUploads(work);
}
public void FinishWork(AsyncOperation sender)
{
// The listing's own increment, made with listingDone under the lock, keeps uploads that finish
// first from ending the task too early; its CompleteOne ends the wait once every upload is done,
// or at once when nothing was listed.
lock(owner.Context.SyncRoot)
{
owner.listingDone = true;
owner.Context.PendingCount++;
}
owner.CompleteOne();
}
}
}
