// TEMPORARY placeholders (see README): classes that the code names and that are declared in neither part and not written yet.
public class AccountCreateRequest : AsyncOperation { public string a; public AccountCreateRequest(params object[] args) { } protected override void AssignStatus() { } }
public class ApplyExtendedMode : LayoutForm { public ApplyExtendedMode(params object[] args) : base(new System.Drawing.Size(400, 300)) { } }
public class BrowserForm2 : LayoutForm { public BrowserForm2(params object[] args) : base(new System.Drawing.Size(400, 300)) { } }
public class CloseRequest : AsyncOperation { public CloseRequest(params object[] args) { } protected override void AssignStatus() { } }
public class CommitMessage : AsyncOperation { public CommitMessage(params object[] args) { } protected override void AssignStatus() { } }
public class ConnectionDialog3 : LayoutForm { public ConnectionDialog3(params object[] args) : base(new System.Drawing.Size(400, 300)) { } }
public class DeleteOperation : AsyncOperation { public string Name; public DeleteOperation(params object[] args) { } protected override void AssignStatus() { } }
public class DeleteRequest : AsyncOperation { public dynamic Source; public DeleteRequest(params object[] args) { } protected override void AssignStatus() { } }
public class EditRequest : AsyncOperation { public EditRequest(params object[] args) { } protected override void AssignStatus() { } }
public class HeartbeatTask : AsyncOperation { public HeartbeatTask(params object[] args) { } protected override void AssignStatus() { } }
public class ItemBatch : AsyncOperation { public string[] b = new string[0]; public ItemBatch(params object[] args) { } protected override void AssignStatus() { } }
public class LabelRequest : AsyncOperation { public LabelRequest(params object[] args) { } protected override void AssignStatus() { } }
public class MainForm2 : LayoutForm { public MainForm2(params object[] args) : base(new System.Drawing.Size(400, 300)) { } }
public class MainForm4 : LayoutForm { public MainForm4(params object[] args) : base(new System.Drawing.Size(400, 300)) { } }
public class ObjectBrowserForm : LayoutForm { public ObjectBrowserForm(params object[] args) : base(new System.Drawing.Size(400, 300)) { } }
public class PairListFetchTask : AsyncOperation { public PairList Pairs; public PairListFetchTask(params object[] args) { } protected override void AssignStatus() { } }
public class PairListUploadTask : AsyncOperation { public PairListUploadTask(params object[] args) { } protected override void AssignStatus() { } }
public class ProfileRequest : AsyncOperation { public ProfileRequest(params object[] args) { } protected override void AssignStatus() { } }
public class PromptMessage : AsyncOperation { public FeedItem a; public PromptMessage(params object[] args) { } protected override void AssignStatus() { } }
public class QueryRequest : AsyncOperation { public QueryRequest(params object[] args) { } protected override void AssignStatus() { } }
public class RenameInfo : AsyncOperation { public RenameInfo(params object[] args) { } protected override void AssignStatus() { } }
public class RenameMessage : AsyncOperation { public RenameMessage(params object[] args) { } protected override void AssignStatus() { } }
public class ReportRequest : AsyncOperation { public ReportRequest(params object[] args) { } protected override void AssignStatus() { } }
public class TextPromptDialog : LayoutForm { public TextPromptDialog(params object[] args) : base(new System.Drawing.Size(400, 300)) { } }
public class UpdateRequest : AsyncOperation { public UpdateRequest(params object[] args) { } protected override void AssignStatus() { } }
public class XmlRequest : AsyncOperation { public dynamic Source; public XmlRequest(params object[] args) { } protected override void AssignStatus() { } }
public class kt : AsyncOperation { public kt(params object[] args) { } protected override void AssignStatus() { } }
public class ku : AsyncOperation { public dynamic a; public ku(params object[] args) { } protected override void AssignStatus() { } }
public partial class ItemRegistry { public void Add(object entry) { } public static Credentials BuildMessage(params object[] args) { return null; } }
public class InfoBanner { public InfoBanner(System.Windows.Forms.Control parent) {} public void ShowMessage(string msg) {} }
