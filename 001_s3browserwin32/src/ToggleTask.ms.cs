/*
 * Probes a bucket with a one-page crawl and stores whether it succeeded in IsEnabled; Do returns
 * true either way, so callers read IsEnabled instead. A cancelled task leaves IsEnabled false.
 */
using System.Windows.Forms;

using System.Security.Cryptography;

using Ionic.Zip;
using System.ComponentModel;

using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

public class ToggleTask : AsyncOperation
{
private bool enabled;
protected override void AssignStatus() {Status = string.Format((StringTable.a(106319)) , BucketName);}
public ToggleTask (string fileName) 
{
BucketName = fileName;
AssignStatus();
}
public bool IsEnabled
{get{ return enabled; }}
public override bool Do()
{
	if (base.Do() == false) return false;
if (isCancelled)
return true;

this.LogStatus();
XmlPageCrawler le=new XmlPageCrawler(BucketName, null, null, 1, 1, null);
le.ClientConfig=ClientConfig;

enabled = WorkerPool.ProcessWithRetry(le);
SetStatusAndLogInfo(string.Format((StringTable.a(106349)) , BucketName, (((enabled) != false ? (StringTable.a(106371)) : (StringTable.a(106386))))));
return true;
}
}
