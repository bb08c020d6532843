/*
 * A modal picker lets the user choose a bucket, or a folder inside one, from a tree that fills in
 * lazily. When the form is shown, it either queues a task that loads the whole bucket list plus
 * the account's bookmarks, or adds and expands only the preselected bucket. Each node gets a
 * placeholder child so that it shows an expander. Expanding a node whose only child is that
 * placeholder queues a listing task, and its completion replaces the placeholder with folder
 * nodes. Task callbacks re-post themselves via BeginInvoke when off the UI thread, and controls
 * come back once the queue drains.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Web;
using System.Windows.Forms;

public class BrowserForm : BaseTaskForm {
  /// <summary>
  /// Operation state that the completion handlers treat as success; any other state goes to the
  /// error reporter and the status bar.
  /// </summary>
  private const int StatusCompleted = 7;

  /// <summary>
  /// Item to preselect: top-level nodes whose text equals its UserName are selected, and child
  /// nodes are selected when its trimmed string starts with their full path.
  /// </summary>
  private Credential CurrentS3Item;

  /// <summary>
  /// When false, OK needs a non-root selection, so a bare bucket cannot be picked.
  /// </summary>
  public bool expandOnSelect;

  private IContainer components;
  private PictureBox pictureBoxIcon;
  private Label lblDescription;
  private Label lblTitle;
  private Button btnOk;
  private Button btnCancel;
  private SunkenBorderControl sunkenBorder;
  private HoverLinkLabel linkLabel1;
  private Button btnCreateFolder;
  private TreeView treeView1;
  private TextBox txtPath;
  private StatusStrip statusStrip;
  private ToolStripStatusLabel lblStatus;
  private PictureBox pictureBoxProgress;
  private ImageList imageList;

  /// <summary>
  /// Set only in btnOk_Click, just before the form closes.
  /// </summary>
  private string pathOnOk;

  public string SelectedPath {
    get {
      // After OK, the path taken on OK: the tree may have dropped its selection with its handle.
      // While open, the selected node's path; callers rely on OK and Create Folder being disabled
      // until there is a selection.
      return pathOnOk ?? treeView1.SelectedNode.FullPath;
    }
  }

  // The flag both lets OK accept a bucket (root) selection and, on Shown, reloads the whole bucket
  // list; without it only the given bucket is added and expanded.
  public BrowserForm(Credential selectedPath, bool expandOnSelect) : base(new Size(533, 610)) {
    InitializeComponent();
    RestoreSizeAndPosition();
    this.CurrentS3Item = selectedPath;
    this.expandOnSelect = expandOnSelect;
    InitGuiControls();
    BindToGuiEvents();
    // The handler carries the constructor arguments to the Shown event, so loading starts only
    // once the form is on screen.
    PendingExpandHandler handler = new PendingExpandHandler();
    handler.owner = this;
    handler.selectedPath = selectedPath;
    handler.expandRequested = expandOnSelect;
    this.Shown += new EventHandler(handler.HandleEvent);
  }

  /// <summary>
  /// Called when the task queue has no work left; it hides the progress image and re-enables the
  /// controls from the current selection.
  /// </summary>
  protected override void TaskProcessor_OnEmpty() {
    if (InvokeRequired) {
      this.BeginInvoke(new WorkerPool.IdleCallback(TaskProcessor_OnEmpty));
      return;
    } else {
      EnableGuiControlsAndShowAnimation(false);
    }

    treeView1.Focus();
  }

  private void RefreshBucketList() {
    FeedDownloadTask listBucketObjectsTask = new FeedDownloadTask();
    listBucketObjectsTask.Completed += new AsyncOperation.OperationHandler(S3ListObjectsTask_OnXmlAvailable);
    base.TaskProcessor.Enqueue(listBucketObjectsTask);
  }

  private void S3ListObjectsTask_OnXmlAvailable(AsyncOperation operation) {
    if (InvokeRequired) {
      this.BeginInvoke(new AsyncOperation.OperationHandler(S3ListObjectsTask_OnXmlAvailable), operation);
      return;
    }

    // Reloading discards every node, including ones already expanded, before the new bucket list
    // is added.
    treeView1.Nodes.Clear();
    treeView1.BeginUpdate();

    if (StatusCompleted == operation.State) {
      foreach (RequestContext childItem in ((FeedDownloadTask)operation).Items) {
        AddBucketNode(childItem.Name);
      }
    } else {
      ErrorReporter.ShowErrorReportWithStatus(operation, lblStatus);
    }

    // Bookmarks are added whether the bucket listing succeeded or failed.
    foreach (Credential bookmark in AccountManager.SelectedAccount.Headers) {
      AddBookmarkNode(bookmark.UserName);
    }

    // OK and Create Folder stay enabled only while a node is selected.
    bool flag = treeView1.SelectedNode != null;
    btnOk.Enabled = flag;
    btnCreateFolder.Enabled = flag;
    if (treeView1.SelectedNode != null) {
      treeView1.SelectedNode.Expand();
    }

    treeView1.EndUpdate();
  }

  /// <summary>
  /// Walks every page of the listing and keeps only items with HasSuffix. Each name has
  /// crawler.baseUrl removed by StripPrefix and the first selector character trimmed from both
  /// ends, and names left empty are skipped.
  /// </summary>
  private void AddS3ChildNodes(TreeNode currentNode, XmlPageCrawler crawler) {
    foreach (ItemRecord page in crawler.Pages) {
      foreach (FileItem s3Iteminfo in page.Children) {
        if (s3Iteminfo.HasSuffix) {
          string text = s3Iteminfo.StripPrefix(crawler.baseUrl).Trim(crawler.selector[0]);

          if (!string.IsNullOrEmpty(text)) {
            AddS3ChildNode(currentNode, text);
          }
        }
      }
    }
  }

  private void S3ObjectListTask_OnXmlAvailable(AsyncOperation operation) {
    if (InvokeRequired) {
      this.BeginInvoke(new AsyncOperation.OperationHandler(S3ObjectListTask_OnXmlAvailable), operation);
      return;
    }

    // The node that was stored as UserState by LoadCurrentNode.
    TreeNode currentNode = operation.UserState as TreeNode;

    // The placeholder is removed even on failure, so a failed node has no child left for
    // AfterExpand to react to and is not requested again.
    currentNode.Nodes.Clear();

    if (StatusCompleted != operation.State) {
      ErrorReporter.ShowErrorReportWithStatus(operation, lblStatus);
      return;
    }

    XmlPageCrawler crawler = (XmlPageCrawler)operation;

    treeView1.BeginUpdate();
    AddS3ChildNodes(currentNode, crawler);
    treeView1.EndUpdate();

    // If nothing is selected yet, the loaded node becomes the selection so that OK and Create
    // Folder can enable.
    if (treeView1.SelectedNode == null) {
      treeView1.SelectedNode = currentNode;
    }

    currentNode.EnsureVisible();
  }

  private void LoadCurrentNode(TreeNode currentNode) {
    // The node's full path, joined with the tree's PathSeparator, becomes a Credential whose
    // UserName and Password feed the listing task.
    Credential s3Item = new Credential(currentNode.FullPath);
    XmlPageCrawler listObjectTask = new XmlPageCrawler(s3Item.UserName, s3Item.Password, null, 0, 0, ApiContext.ApiSuffix);
    listObjectTask.UserState = currentNode;
    listObjectTask.Completed += new AsyncOperation.OperationHandler(S3ObjectListTask_OnXmlAvailable);
    base.TaskProcessor.Enqueue(listObjectTask);
  }

  protected override void InitGuiControls() { }

  protected override void BindToGuiEvents() {
    // Empty handler; the link label starts hidden.
    this.linkLabel1.Click += delegate (object sender, EventArgs e) { };

    this.btnCreateFolder.Click += delegate (object sender, EventArgs e) {
      this.NewFolder();
    };

    this.btnOk.Click += btnOk_Click; ;
    this.btnCancel.Click += btnCancel_Click;
    this.treeView1.MouseUp += treeView1_MouseUp;
    this.treeView1.AfterSelect += treeView1_AfterSelect;
    this.treeView1.AfterExpand += treeView1_AfterExpand;
  }

  #region Enable GUI Controls

  /// <summary>
  /// Enable GUI Controls
  /// </summary>
  protected override void EnableGuiControlsAndShowAnimation(bool animate) {
    pictureBoxProgress.Visible = animate;
    treeView1.Enabled = !animate;

    txtPath.Enabled = !animate;
    btnCreateFolder.Enabled = !animate && treeView1.SelectedNode != null;
    btnOk.Enabled = !animate && treeView1.SelectedNode != null;

    // Without expandOnSelect, a root (bucket) selection keeps OK disabled.
    if (btnOk.Enabled) {
      if (!expandOnSelect) {
        btnOk.Enabled = treeView1.SelectedNode != null && !(null == treeView1.SelectedNode.Parent);
      }
    }
  }

  #endregion

  #region Update Status Bar

  /// <summary>
  /// Update Status Bar
  /// </summary>
  protected override void UpdateStatusBar(string text) {
    lblStatus.Text = text;
  }
  #endregion

  private TreeNode AddBucketNode(string nodeText) {
    return this.AddNode(nodeText, 0);
  }

  private TreeNode AddBookmarkNode(string nodeText) {
    return this.AddNode(nodeText, 3);
  }

  /// <summary>
  /// The IconTreeNode placeholder gives the node an expander and marks it as not yet loaded for
  /// treeView1_AfterExpand.
  /// </summary>
  private TreeNode AddNode(string nodeText, int imageIndex) {
    TreeNode newNode = new TreeNode(nodeText);
    newNode.ImageIndex = imageIndex;
    newNode.SelectedImageIndex = imageIndex;
    newNode.Nodes.Add(new IconTreeNode());
    this.treeView1.Nodes.Add(newNode);
    if (null != this.CurrentS3Item) {
      if (nodeText == this.CurrentS3Item.UserName) {
        this.treeView1.SelectedNode = newNode;
      }
    }
    return newNode;
  }

  private void AddS3ChildNode(TreeNode currentNode, string key) {
    TreeNode lastNewNode;

    lastNewNode = new TreeNode(key);
    lastNewNode.ImageIndex = 1;
    lastNewNode.SelectedImageIndex = 1;
    lastNewNode.Nodes.Add(new IconTreeNode());
    currentNode.Nodes.Add(lastNewNode);
    if (null != CurrentS3Item) {
      if (!string.IsNullOrEmpty(CurrentS3Item.Password)) {
        // The match is a plain string prefix test. Each level that matches is selected and then
        // expanded below, which triggers loading of the next level, so the tree walks down toward
        // the preselected folder.
        if (CurrentS3Item.ToString().Trim(ApiContext.ApiSuffix[0]).StartsWith(lastNewNode.FullPath)) {
          treeView1.SelectedNode = lastNewNode;
        }
      }
    }

    // Expanding a node that still holds only its placeholder queues its listing through
    // AfterExpand.
    if (treeView1.SelectedNode != null) {
      treeView1.SelectedNode.Expand();
    }
  }

  protected override void Dispose(bool disposing) {
    if (disposing) {
      if (null != components) {
        components.Dispose();
      }
    }

    base.Dispose(disposing);
  }

  private void InitializeComponent() {
    this.components = new Container();
    ComponentResourceManager resources = new ComponentResourceManager(typeof(BrowserForm));
    this.pictureBoxIcon = new PictureBox();
    this.lblDescription = new Label();
    this.lblTitle = new Label();
    this.btnOk = new Button();
    this.btnCancel = new Button();
    this.sunkenBorder = new SunkenBorderControl();
    this.linkLabel1 = new HoverLinkLabel();
    this.btnCreateFolder = new Button();
    this.treeView1 = new TreeView();
    this.imageList = new ImageList(this.components);
    this.txtPath = new TextBox();
    this.statusStrip = new StatusStrip();
    this.lblStatus = new ToolStripStatusLabel();
    this.pictureBoxProgress = new PictureBox();
    ((ISupportInitialize)this.pictureBoxIcon).BeginInit();
    this.statusStrip.SuspendLayout();
    ((ISupportInitialize)this.pictureBoxProgress).BeginInit();
    this.SuspendLayout();

    this.pictureBoxIcon.Image = s3browser_win32.Properties.Resources.Image102;
    this.pictureBoxIcon.Location = new Point(16, 15);
    this.pictureBoxIcon.Margin = new Padding(4);
    this.pictureBoxIcon.Name = StringTable.Get(54548);
    this.pictureBoxIcon.Size = new Size(48, 48);
    this.pictureBoxIcon.SizeMode = PictureBoxSizeMode.AutoSize;
    this.pictureBoxIcon.TabIndex = 0;
    this.pictureBoxIcon.TabStop = false;

    this.lblDescription.AutoSize = true;
    this.lblDescription.Location = new Point(79, 47);
    this.lblDescription.Margin = new Padding(4, 0, 4, 0);
    this.lblDescription.Name = StringTable.Get(54269);
    this.lblDescription.Size = new Size(428, 16);
    this.lblDescription.TabIndex = 4;
    this.lblDescription.Text = StringTable.Get(65218);

    this.lblTitle.AutoSize = true;
    this.lblTitle.Font = new Font(StringTable.Get(43007), 9.75f, FontStyle.Bold, GraphicsUnit.Point, (byte)204);
    this.lblTitle.Location = new Point(79, 15);
    this.lblTitle.Margin = new Padding(4, 0, 4, 0);
    this.lblTitle.Name = StringTable.Get(53944);
    this.lblTitle.Size = new Size(130, 16);
    this.lblTitle.TabIndex = 14;
    this.lblTitle.Text = StringTable.Get(65205);

    this.btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
    this.btnOk.Enabled = false;
    this.btnOk.Image = s3browser_win32.Properties.Resources.Image138;
    this.btnOk.Location = new Point(296, 500);
    this.btnOk.Margin = new Padding(4);
    this.btnOk.Name = StringTable.Get(49564);
    this.btnOk.Size = new Size(100, 36);
    this.btnOk.TabIndex = 3;
    this.btnOk.Text = StringTable.Get(49540);
    this.btnOk.TextAlign = ContentAlignment.MiddleLeft;
    this.btnOk.TextImageRelation = TextImageRelation.ImageBeforeText;
    this.btnOk.UseVisualStyleBackColor = true;

    this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
    this.btnCancel.DialogResult = DialogResult.Cancel;
    this.btnCancel.Image = s3browser_win32.Properties.Resources.Image29;
    this.btnCancel.Location = new Point(404, 500);
    this.btnCancel.Margin = new Padding(4);
    this.btnCancel.Name = StringTable.Get(54150);
    this.btnCancel.Size = new Size(100, 36);
    this.btnCancel.TabIndex = 4;
    this.btnCancel.Text = StringTable.Get(54572);
    this.btnCancel.TextImageRelation = TextImageRelation.ImageBeforeText;
    this.btnCancel.UseVisualStyleBackColor = true;

    this.sunkenBorder.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
    this.sunkenBorder.Location = new Point(16, 81);
    this.sunkenBorder.Name = StringTable.Get(53958);
    this.sunkenBorder.Size = new Size(491, 2);
    this.sunkenBorder.TabIndex = 42;
    this.sunkenBorder.TabStop = false;

    this.linkLabel1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
    this.linkLabel1.AutoSize = true;
    this.linkLabel1.Location = new Point(437, 9);
    this.linkLabel1.Name = StringTable.Get(54206);
    this.linkLabel1.RightToLeft = RightToLeft.No;
    this.linkLabel1.Size = new Size(73, 16);
    this.linkLabel1.TabIndex = 43;
    this.linkLabel1.TabStop = true;
    this.linkLabel1.Text = StringTable.Get(54552);
    this.linkLabel1.Visible = false;

    this.btnCreateFolder.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
    this.btnCreateFolder.Enabled = false;
    this.btnCreateFolder.Image = s3browser_win32.Properties.Resources.Image6;
    this.btnCreateFolder.ImageAlign = ContentAlignment.MiddleRight;
    this.btnCreateFolder.Location = new Point(13, 500);
    this.btnCreateFolder.Margin = new Padding(4);
    this.btnCreateFolder.Name = StringTable.Get(61749);
    this.btnCreateFolder.Size = new Size(166, 36);
    this.btnCreateFolder.TabIndex = 2;
    this.btnCreateFolder.Text = StringTable.Get(61728);
    this.btnCreateFolder.TextAlign = ContentAlignment.MiddleLeft;
    this.btnCreateFolder.TextImageRelation = TextImageRelation.ImageBeforeText;
    this.btnCreateFolder.UseVisualStyleBackColor = true;

    this.treeView1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
    this.treeView1.HideSelection = false;
    this.treeView1.ImageIndex = 0;
    this.treeView1.ImageList = this.imageList;
    this.treeView1.Location = new Point(16, 137);
    this.treeView1.Name = StringTable.Get(65131);
    this.treeView1.PathSeparator = StringTable.Get(53262);
    this.treeView1.SelectedImageIndex = 0;
    this.treeView1.Size = new Size(488, 348);
    this.treeView1.TabIndex = 1;

    this.imageList.ImageStream = (ImageListStreamer)resources.GetObject(StringTable.Get(65180));
    this.imageList.TransparentColor = Color.Transparent;
    this.imageList.Images.SetKeyName(0, StringTable.Get(61778));
    this.imageList.Images.SetKeyName(1, StringTable.Get(61761));
    this.imageList.Images.SetKeyName(2, StringTable.Get(61812));
    this.imageList.Images.SetKeyName(3, StringTable.Get(61817));

    this.txtPath.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
    this.txtPath.Location = new Point(16, 98);
    this.txtPath.Name = StringTable.Get(65235);
    this.txtPath.ReadOnly = true;
    this.txtPath.Size = new Size(488, 22);
    this.txtPath.TabIndex = 0;

    this.statusStrip.Items.AddRange(new ToolStripItem[] { this.lblStatus });
    this.statusStrip.Location = new Point(0, 549);
    this.statusStrip.Name = StringTable.Get(54222);
    this.statusStrip.Size = new Size(517, 22);
    this.statusStrip.TabIndex = 47;
    this.statusStrip.Text = StringTable.Get(54222);

    this.lblStatus.Name = StringTable.Get(53890);
    this.lblStatus.Size = new Size(502, 17);
    this.lblStatus.Spring = true;
    this.lblStatus.TextAlign = ContentAlignment.MiddleLeft;

    this.pictureBoxProgress.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
    this.pictureBoxProgress.Image = s3browser_win32.Properties.Resources.Image189;
    this.pictureBoxProgress.Location = new Point(264, 505);
    this.pictureBoxProgress.Name = StringTable.Get(54564);
    this.pictureBoxProgress.Size = new Size(25, 25);
    this.pictureBoxProgress.TabIndex = 48;
    this.pictureBoxProgress.TabStop = false;
    this.pictureBoxProgress.Visible = false;

    this.AutoScaleDimensions = new SizeF(8f, 16f);
    this.AutoScaleMode = AutoScaleMode.Font;
    this.ClientSize = new Size(517, 571);
    this.Controls.Add(this.pictureBoxProgress);
    this.Controls.Add(this.statusStrip);
    this.Controls.Add(this.txtPath);
    this.Controls.Add(this.treeView1);
    this.Controls.Add(this.btnCreateFolder);
    this.Controls.Add(this.linkLabel1);
    this.Controls.Add(this.sunkenBorder);
    this.Controls.Add(this.btnOk);
    this.Controls.Add(this.btnCancel);
    this.Controls.Add(this.lblTitle);
    this.Controls.Add(this.lblDescription);
    this.Controls.Add(this.pictureBoxIcon);
    this.Font = new Font(StringTable.Get(43007), 9.75f);
    this.Margin = new Padding(4);
    this.Name = StringTable.Get(65191);
    this.StartPosition = FormStartPosition.Manual;
    this.Text = StringTable.Get(65205);
    ((ISupportInitialize)this.pictureBoxIcon).EndInit();
    this.statusStrip.ResumeLayout(false);
    this.statusStrip.PerformLayout();
    ((ISupportInitialize)this.pictureBoxProgress).EndInit();
    this.ResumeLayout(false);
    this.PerformLayout();
  }

  /// <summary>
  /// After the dialog returns OK, the selected node is listed again so the new folder appears.
  /// </summary>
  private void NewFolder() {
    ShareDialog newFolder = new ShareDialog(new Credential(this.SelectedPath));

    if (DialogResult.OK == newFolder.ShowDialog()) {
      LoadCurrentNode(treeView1.SelectedNode);
    }
  }

  private void btnOk_Click(object sender, EventArgs e) {
    // The path is captured before Close so that SelectedPath does not depend on the tree after the
    // form closes.
    pathOnOk = treeView1.SelectedNode.FullPath;
    this.DialogResult = DialogResult.OK;
    this.Close();
  }

  private void btnCancel_Click(object sender, EventArgs e) {
    this.DialogResult = DialogResult.Cancel;
    this.Close();
  }

  private void treeView1_MouseUp(object sender, MouseEventArgs e) {
    if (e.Button != MouseButtons.Right) {
      return;
    }

    TreeNode nodeAt = treeView1.GetNodeAt(e.X, e.Y);
    // GetNodeAt matches the whole row, so the Bounds check limits right-click selection to the
    // node's own label area.
    if (nodeAt == null || !nodeAt.Bounds.Contains(e.X, e.Y)) {
      return;
    }

    treeView1.SelectedNode = nodeAt;
  }

  private void treeView1_AfterSelect(object sender, TreeViewEventArgs e) {
    // Selecting a placeholder moves the selection to its parent, which raises AfterSelect again
    // for the real node.
    if (e.Node is IconTreeNode) {
      treeView1.SelectedNode = e.Node.Parent;
    } else {
      txtPath.Text = SelectedPath;

      // While a load has the tree disabled, the buttons stay off until the queue empties.
      if (treeView1.Enabled) {
        btnCreateFolder.Enabled = true;
        btnOk.Enabled = true;
      }

      if (!expandOnSelect) {
        btnOk.Enabled = !(null == e.Node.Parent);
      }
    }
  }

  private void treeView1_AfterExpand(object sender, TreeViewEventArgs e) {
    int count = e.Node.Nodes.Count;

    // Only a node whose sole child is the placeholder is fetched; an already loaded node expands
    // without a new request.
    if (count == 1) {
      if ((e.Node.Nodes[0] is IconTreeNode)) {
        LoadCurrentNode(e.Node);
      }
    }
  }

  /// <summary>
  /// Holds the constructor arguments until the form's Shown event fires.
  /// </summary>
  private sealed class PendingExpandHandler {
    public BrowserForm owner;
    public Credential selectedPath;
    public bool expandRequested;

    public void HandleEvent(object sender, EventArgs e) {
      // With expansion requested, the whole bucket list is reloaded and the preselected bucket is
      // not added on its own.
      if (expandRequested) {
        owner.RefreshBucketList();
        return;
      }

      if (null != selectedPath) {
        TreeNode node = owner.AddBucketNode(selectedPath.UserName);
        node.Expand();
      }
    }
  }
}
