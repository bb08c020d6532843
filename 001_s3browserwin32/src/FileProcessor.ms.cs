/*
 * Runs a check across a bucket in three stages: a crawler fetches the bucket's pages, a
 * HeadRequestTask runs with retry for each child item on each page, and one more HeadRequestTask
 * with a null item closes the pass. The first failing stage copies its ErrorMessage and ErrorCode
 * onto this operation and Do returns false. A cancelled operation returns true and sends no
 * requests.
 */
using System.Windows.Forms;

using System.Security.Cryptography;

using Ionic.Zip;
using System.ComponentModel;

using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

public class FileProcessor : AsyncOperation
{
protected override void AssignStatus() {Status= string.Format((StringTable.a(105587)) , BucketName);}
public FileProcessor (string fileName) 
{
BucketName = fileName;
AssignStatus();
}
public override bool Do()
{
	if (base.Do() == false) return false;
if (isCancelled)
return true;

this.LogStatus();
Status= string.Format((StringTable.a(105626)) , BucketName);
XmlPageCrawler le=new XmlPageCrawler(BucketName, null, null, -1, -1, null);
le.ClientConfig=ClientConfig;

if (WorkerPool.ProcessWithRetry(le) == false)
{
ErrorMessage=le.ErrorMessage;
ErrorCode=le.ErrorCode;
return false;
}

foreach(ItemRecord page in le.Pages)
{
foreach(FileItem item in page.Children)
{
Status= string.Format((StringTable.a(105637)) , BucketName, item.Name);

HeadRequestTask request=new HeadRequestTask(BucketName, item);
request.ClientConfig=ClientConfig;

if (WorkerPool.ProcessWithRetry(request) == false)
{
ErrorMessage=request.ErrorMessage;
ErrorCode=request.ErrorCode;
return false;
}

}
}
Status= string.Format((StringTable.a(105684)) , BucketName);
// A null item marks the closing request; unlike the loop, its failure falls through to the shared
// return false.
HeadRequestTask finalRequest=new HeadRequestTask(BucketName, null);
finalRequest.ClientConfig=ClientConfig;

if (WorkerPool.ProcessWithRetry(finalRequest) == false)
{
ErrorMessage=finalRequest.ErrorMessage;
ErrorCode=finalRequest.ErrorCode;
}

else
{
SetStatusAndLogInfo(string.Format((StringTable.a(105691)) , BucketName));
return true;
}
return false;
}
}
