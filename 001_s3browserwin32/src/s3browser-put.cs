/*
 * Defines one-shot network commands, each of which builds its request and records its own result.
 * Most derive from SignedRequestTask and share the same pattern: the constructor stores its inputs
 * and calls AssignStatus; Do first calls base.Do, then calls LogStatus, sends any UTF-8 body,
 * calls ProcessResponse, parses the reply and ends with SetStatusAndLogInfo. Replies are loaded
 * into XmlDocument or ResponseParser. ResourceFetchCommand first runs a nested ItemDetailTask
 * through WorkerPool.ProcessWithRetry and uses its result to address the second request.
 * RawBodyCommand skips GetRequest and ProcessResponse and posts fixed bytes to a set address.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Net;

/// <summary>
/// Renders Context as the request body and parses the reply into Result, which is only assigned
/// inside Do.
/// </summary>
public class XmlSubmitCommand : SignedRequestTask {
  public ConfigRecord Context;
  public ItemDetail Result;

  protected override void AssignStatus () {
    Status = StringTable.a(122872) + Context.Body.Value;
  }

  /// <summary>
  /// AssignStatus runs last because Status reads Context, which is assigned just before it.
  /// </summary>
  public XmlSubmitCommand (ConfigRecord context) : base (context.Mode) {
    this.Context = context;

    AssignStatus();
  }

  public override bool Do () {
    if (! base.Do())
      return false;

    // The loop runs at most once because every path ends in break; it only lets the body be
    // skipped when the task is cancelled, and Do still returns true in that case.
    while (!isCancelled) {
      LogStatus();
    
      // The body is encoded before the request is created, so its exact byte count is known for
      // ContentLength.
      byte[] body = Encoding.UTF8.GetBytes(Context.Render());
      HttpWebRequest httpReq = GetRequest (StringTable.a(113298), null);
    
      // HttpWebRequest rejects a ContentLength change once the request stream has been obtained,
      // so this must come before GetRequestStream.
      httpReq.ContentLength = body.Length;
    
      using (Stream requestStream = httpReq.GetRequestStream()) {
        requestStream.Write (body, 0, body.Length);
      }
    
      using (HttpWebResponse httpResp = ProcessResponse(httpReq)) {
        using (Stream responseStream = httpResp.GetResponseStream()) {
          XmlDocument doc = new XmlDocument();
          // With no resolver, the parser does not fetch external resources such as DTDs that the
          // reply may reference.
          doc.XmlResolver = null;
          doc.Load (responseStream);
          
          // Result is only replaced after the whole reply has loaded; if Load throws, the
          // exception leaves Do and Result keeps its earlier value.
          Result = new ItemDetail (Context.Mode, doc);
        }
    
        httpResp.Close();
      }
    
      SetStatusAndLogInfo (String.Format (StringTable.a(122393), Result.a, Result.d, Result.cgp));

      break;
    }

    return true;
  }
}

/// <summary>
/// Sends data.f rendered as the body to data.a plus a fixed suffix, with data.f.Label as a header.
/// The parsed reply then replaces data.
/// </summary>
public class ProfileUpdateCommand : SignedRequestTask {
  private ItemDetail data;

  public ItemDetail Data { get { return data; } }

  protected override void AssignStatus () {
    Status = StringTable.a(122435) + Scope + data.a;
  }

  public ProfileUpdateCommand (ItemDetail detail) : base (detail.f.Mode) {
    data = detail;

    AssignStatus();
  }

  public override bool Do () {
    if (! base.Do())
      return false;

    while (!isCancelled) {
      LogStatus();

      byte[] body = Encoding.UTF8.GetBytes(data.f.Render());
      HttpWebRequest httpReq = GetRequest (StringTable.a(105929), data.a + StringTable.a(122714));
      httpReq.Headers.Add (StringTable.a(36024), data.f.Label);

      httpReq.ContentLength = body.Length;
    
      using (Stream requestStream = httpReq.GetRequestStream()) {
        requestStream.Write (body, 0, body.Length);
      }
    
      using (HttpWebResponse httpResp = ProcessResponse(httpReq)) {
        using (Stream responseStream = httpResp.GetResponseStream()) {
          XmlDocument doc = new XmlDocument();
          doc.XmlResolver = null;
          doc.Load (responseStream);
          
          // The new detail keeps the old data.Kind, but every other value now comes from the
          // reply, so Data and the log line below show the server's version.
          data = new ItemDetail(data.Kind, doc);
        }
    
        httpResp.Close();
      }
    
      SetStatusAndLogInfo (StringTable.a(122494) + Scope + data.a);

      break;
    }

    return true;
  }
}

/// <summary>
/// Fetches a fresh ItemDetail for the cached item, then sends a second, bodiless request addressed
/// by that detail.
/// </summary>
public class ResourceFetchCommand : SignedRequestTask {
  private CacheItem2 context;

  public CacheItem2 Context { get { return context; } }

  protected override void AssignStatus () {
    Status = StringTable.a(122521) + Scope + context.Label;
  }

  public ResourceFetchCommand (CacheItem2 item) : base (item.Kind) {
    context = item;

    AssignStatus();
  }

  public override bool Do () {
    if (! base.Do())
      return false;

    while (!isCancelled) {
      // The nested task shares this command's ClientConfig, so both requests use the same client
      // settings.
      ItemDetailTask op = new ItemDetailTask (context);
      op.ClientConfig = ClientConfig;

      if (! WorkerPool.ProcessWithRetry(op)) {
        // On failure, the nested task's error code and message are copied so the caller sees why.
        // Do then returns false without logging status or sending the second request.
        ErrorCode = op.ErrorCode;
        ErrorMessage = op.ErrorMessage;
        
        return false;
      }

      ItemDetail outdata = op.Detail;

      LogStatus();

      HttpWebRequest httpReq = GetRequest (StringTable.a(103211), outdata.a);
      httpReq.Headers.Add (StringTable.a(36024), outdata.f.Label);

      // Only the outcome from ProcessResponse matters here; the reply body is never read.
      using (HttpWebResponse httpResp = ProcessResponse(httpReq)) {
        httpResp.Close();
      }
    
      SetStatusAndLogInfo (StringTable.a(122499) + Scope + outdata.a);

      break;
    }

    return true;
  }
}

/// <summary>
/// Loads a listing for path and collects one ListItem2 per matching child element of the reply's
/// root.
/// </summary>
public class ItemListLoadCommand : SignedRequestTask {
  private List<ListItem2> items = new List<ListItem2>();
  private string path;

  /// <summary>
  /// Each call copies the list into a new array, so callers cannot change the stored items.
  /// </summary>
  public ListItem2[] Items { get { return items.ToArray(); } }

  protected override void AssignStatus () {
    Status = StringTable.a(122558) + path;
  }

  public ItemListLoadCommand (string path) : base (0) {
    this.path = path;

    AssignStatus();
  }

  public override bool Do () {
    if (! base.Do())
      return false;

    while (!isCancelled) {
      LogStatus();

      using (HttpWebResponse httpResp = ProcessResponse(GetRequest (StringTable.a(37369), this.path + StringTable.a(122562)))) {
        using (Stream responseStream = httpResp.GetResponseStream()) {
          XmlDocument doc = new XmlDocument();
          doc.XmlResolver = null;

          doc.Load (responseStream);
          // If the expected root element is missing, node is null and no items are added, yet Do
          // still returns true and logs a count of 0.
          XmlNode node = doc[StringTable.a(122608)];

          if (node != null && node.ChildNodes != null) {
            foreach (XmlNode child in node.ChildNodes) {
              // Only children whose name matches become items, and other nodes are skipped. A
              // missing sub-element leaves that field of the item unset.
              if (StringTable.a(122595) == child.Name) {
                ListItem2 item = new ListItem2();

                if (child[StringTable.a(121487)] != null) {
                  item.cgx = child[StringTable.a(121487)].InnerText;
                }

                if (child[StringTable.a(54472)] != null) {
                  item.b = child[StringTable.a(54472)].InnerText;
                }

                // items is never cleared, so a second call to Do appends to what the first call
                // collected.
                items.Add (item);
              }
            }
          }

          responseStream.Close();
          responseStream.Dispose();
        }
    
        httpResp.Close();
      }
    
      SetStatusAndLogInfo (String.Format (StringTable.a(119071), this.path, items.Count));

      break;
    }

    return true;
  }
}

/// <summary>
/// Requests container and name joined by a fixed separator, and hands the reply stream to
/// ResponseParser.
/// </summary>
public class SessionOpenCommand : SignedRequestTask {
  public ResponseParser Parser;
  private string container;
  private string name;

  protected override void AssignStatus () {
    Status = StringTable.a(119131) + name;
  }

  public SessionOpenCommand (string container, string name) : base (0) {
    this.container = container;
    this.name = name;

    AssignStatus();
  }

  public override bool Do () {
    if (! base.Do())
      return false;

    while (!isCancelled) {
      LogStatus();

      string path = container + StringTable.a(119137) + name;

      using (HttpWebResponse httpResp = ProcessResponse(GetRequest (StringTable.a(37369), path))) {
        using (Stream responseStream = httpResp.GetResponseStream()) {
          // The parser gets the stream while it is still open; the stream is closed right after,
          // so the parser must take what it needs here.
          Parser = new ResponseParser(responseStream);

          responseStream.Close();
          responseStream.Dispose();
        }

        httpResp.Close();
      }

      SetStatusAndLogInfo (String.Format (StringTable.a(119190), name, Parser.Info.Items.Length, Parser.Author));

      break;
    }

    return true;
  }
}

/// <summary>
/// Posts an XML list of file names to path and keeps the parsed reply in Reader.
/// </summary>
public class BatchSubmitCommand : SignedRequestTask {
  public ResponseParser Reader;
  private ItemList2 items = new ItemList2();
  private string path;

  protected override void AssignStatus () {
    Status = String.Format (StringTable.a(119246), path, items.Items.Length);
  }

  public BatchSubmitCommand (string path, FileItem[] files) : base (0) {
    this.path = path;

    // Only each file's Name is kept. An empty array gives an empty list, which AssignStatus
    // reports as a count of 0.
    foreach (FileItem item in files) {
      items.AddItem (item.Name);
    }

    AssignStatus();
  }

  public override bool Do () {
    if (! base.Do())
      return false;

    while (!isCancelled) {
      LogStatus();

      byte[] body = Encoding.UTF8.GetBytes(items.ToXml());
      // The address uses the same separator suffix that SessionOpenCommand places between
      // container and name.
      HttpWebRequest httpReq = GetRequest (StringTable.a(113298), path + StringTable.a(119137));
    
      httpReq.ContentLength = body.Length;
    
      using (Stream requestStream = httpReq.GetRequestStream()) {
        requestStream.Write (body, 0, body.Length);
      }
    
      using (HttpWebResponse httpResp = ProcessResponse(httpReq)) {
        using (Stream responseStream = httpResp.GetResponseStream()) {
          Reader = new ResponseParser(responseStream);
        }
    
        httpResp.Close();
      }
    
      SetStatusAndLogInfo (String.Format (StringTable.a(118832), Reader.Name));

      break;
    }

    return true;
  }
}

/// <summary>
/// Commands derived from this clear isLocked in the constructor, so a failed attempt is not repeated by
/// the worker.
/// </summary>
public abstract class NoRetryCommand : AsyncOperation {
  public NoRetryCommand () {
    this.isLocked = false;
  }
}

/// <summary>
/// Posts the given text unsigned to a fixed address and ignores the reply body.
/// </summary>
public class RawBodyCommand : NoRetryCommand {
  protected override void AssignStatus () {
    Status = StringTable.a(118855);
  }

  private byte[] data;

  public RawBodyCommand (string text) {
    // The text is encoded once here, so every run of Do sends the same bytes.
    this.data = Encoding.UTF8.GetBytes (text);
  }

  public override bool Do () {
    if (! base.Do())
      return false;

    while (!isCancelled) {
      WebRequest request = WebRequest.Create (AppStrings.Message52);

      request.Method = StringTable.a(113298);

      // A failure while applying the proxy is swallowed, and the request goes ahead without those
      // proxy settings.
      try {
        ProxyHelper.ApplyProxy (request);
      } catch {}

      ((HttpWebRequest) request).AllowWriteStreamBuffering = false;
      ((HttpWebRequest) request).SendChunked = false;
      ((HttpWebRequest) request).ContentLength = data.Length;

      // With buffering and chunking turned off above, exactly data.Length bytes must be written to
      // match ContentLength, or HttpWebRequest rejects the request.
      using (Stream requestStream = request.GetRequestStream()) {
        requestStream.Write (data, 0, data.Length);
      }

      // GetResponse throws a WebException for error statuses, and that exception propagates out of
      // Do. Otherwise the response is only closed.
      using (HttpWebResponse httpResp = (HttpWebResponse) request.GetResponse()) {
        httpResp.Close();
      }

      break;
    }

    return true;
  }
}
