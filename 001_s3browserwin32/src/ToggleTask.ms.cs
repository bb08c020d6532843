using System.Windows.Forms;

using System.Security.Cryptography;

using Ionic.Zip;
using System.ComponentModel;

using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

/// <summary>
/// Reports whether a one-item crawl succeeds; Do returns true either way, so callers read IsEnabled
/// instead.
/// </summary>
public class ToggleTask : AsyncOperation
{
private bool enabled;
protected override void AssignStatus() {Status = string.Format((StringTable.a(106319)) , fl_);}
public ToggleTask (string fileName) 
{
fl_ = fileName;
AssignStatus();
}
public bool IsEnabled
{get{ return enabled; }}
public override bool Do()
{
	if (base.Do() == false) return false;
if (bww)
return true;

this.z();
XmlPageCrawler le=new XmlPageCrawler(fl_, null, null, 1, 1, null);
le.ft_=ft_;

enabled = WorkerPool.ProcessWithRetry(le);
aa(string.Format((StringTable.a(106349)) , fl_, (((enabled) != false ? (StringTable.a(106371)) : (StringTable.a(106386))))));
return true;
}
}
