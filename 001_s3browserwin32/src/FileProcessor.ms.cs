using System.Windows.Forms;

using System.Security.Cryptography;

using Ionic.Zip;
using System.ComponentModel;

using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

/// <summary>
/// Crawls every page, sends a head request per child item, then one final request for the whole
/// name.
/// </summary>
public class FileProcessor : AsyncOperation
{
protected override void AssignStatus() {Status= string.Format((StringTable.a(105587)) , fl_);}
public FileProcessor (string fileName) 
{
fl_ = fileName;
AssignStatus();
}
public override bool Do()
{
	if (base.Do() == false) return false;
if (bww)
return true;

this.z();
Status= string.Format((StringTable.a(105626)) , fl_);
XmlPageCrawler le=new XmlPageCrawler(fl_, null, null, -1, -1, null);
le.ft_=ft_;

if (WorkerPool.ProcessWithRetry(le) == false)
{
fw_=le.fw_;
fv_=le.fv_;
return false;
}

ItemRecord[] pages=le.Pages;

foreach(ItemRecord page in pages)
{
FileItem[] children=page.Children;
foreach(FileItem item in children)
{
Status= string.Format((StringTable.a(105637)) , fl_, item.bye);

HeadRequestTask request=new HeadRequestTask(fl_, item);
request.ft_=ft_;

// Stops at the first item that still fails after retries and keeps that request's error fields.
if (WorkerPool.ProcessWithRetry(request) == false)
{
fw_=request.fw_;
fv_=request.fv_;
return false;
}

}
}
Status= string.Format((StringTable.a(105684)) , fl_);
HeadRequestTask finalRequest=new HeadRequestTask(fl_, null);
finalRequest.ft_=ft_;

// A failure here keeps the error fields and falls through to return false.
if (WorkerPool.ProcessWithRetry(finalRequest) == false)
{
fw_=finalRequest.fw_;
fv_=finalRequest.fv_;
}

else
{
aa(string.Format((StringTable.a(105691)) , fl_));
return true;
}
return false;
}
}
