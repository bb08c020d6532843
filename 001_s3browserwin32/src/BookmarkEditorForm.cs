/*
 * Runs a dialog for one local folder. It loads the folder's saved selection settings, lets the
 * user keep the whole folder or list chosen items, and lets them pick a target in a combo box. It
 * then runs a chain of queued asynchronous tasks. Each step enqueues an AsyncOperation on
 * TaskProcessor, and its Completed handler moves back to the UI thread, checks the state and
 * starts the next step. Any failure is shown in the status bar and stops the chain with the dialog
 * still open. The load handlers fill selection, sourceLocation and targetLocation, which the
 * Upload path and the button-enabling logic read.
 */
using System;
using System.Windows.Forms;

public class BookmarkEditorForm : BaseTaskForm
{
	/// <summary>
	/// State that the completion handlers accept as success. Every completion handler in this form
	/// reports any other state through ErrorReporter and stops there.
	/// </summary>
	private const int StatusDone = 7;

	/// <summary>
	/// Builds the list context menu on first read and returns the cached ItemMenu after that, so
	/// every read yields the same instance.
	/// </summary>
	public ContextMenuStrip ItemContextMenu { get { return SetUpContextMenu(); } }
	/// <summary>
	/// Cache for SetUpContextMenu; it stays null until the menu is first requested.
	/// </summary>
	public ContextMenuStrip ItemMenu;
	
	/// <summary>
	/// folderPath is the folder given to the constructor and keys every source-side task.
	/// sourceLocation and targetLocation are set by the two location handlers and compared before
	/// any upload starts.
	/// </summary>
	private String folderPath, sourceLocation, targetLocation;
	
	/// <summary>
	/// Saved settings that UpdateUploadButton compares against. Their location and LocationName
	/// feed the upload and batch paths.
	/// </summary>
	private ValueSet selection;

	private System.ComponentModel.IContainer components;
	private System.Windows.Forms.PictureBox picBucket;
	private System.Windows.Forms.Label lblSettingsHelp;
	private System.Windows.Forms.Label lblTitle;
	private SunkenBorderControl sepTop;
	private System.Windows.Forms.PictureBox picProgress;
	private System.Windows.Forms.StatusStrip statusStrip;
	private System.Windows.Forms.ToolStripStatusLabel lblStatus;
	private System.Windows.Forms.Button btnUpload;
	private System.Windows.Forms.Button btnCancel;
	private HoverLinkLabel lblInfo;
	private System.Windows.Forms.CheckBox ckAutoSelect;
	private ParentTintedTextBox tbAutoSelectHelp;
	private System.Windows.Forms.TextBox tbProviderUrl;
	private System.Windows.Forms.Label lblProviderUrl;
	private System.Windows.Forms.Label lblItemCount;
	private System.Windows.Forms.RadioButton rbSelectionMode;
	private System.Windows.Forms.RadioButton rbSelectionMode2;
	private BufferedListView lvSelection;
	private System.Windows.Forms.ImageList imageListLarge;
	private System.Windows.Forms.Label lblRemotePath;
	private System.Windows.Forms.ComboBox cbBucketName;
	private System.Windows.Forms.Label lblTargetBucket;
	private System.Windows.Forms.Label lblBucketNameNote;
	private System.Windows.Forms.Button btnAddUrl;
	private System.Windows.Forms.Label lblFileCount;
	private System.Windows.Forms.TextBox tbTargetFolder;
	private System.Windows.Forms.ImageList imageListSmall;
	
	public BookmarkEditorForm(String folder) : base(new System.Drawing.Size(615,690))
	{
		InitializeComponent();
		
		RestoreSizeAndPosition();
		
		folderPath = folder;
		
		// InitGuiControls runs before BindToGuiEvents, so setting the combo's first index there
		// does not trigger cb_S3_Provider_SelectedIndexChanged.
		InitGuiControls();
		BindToGuiEvents();
		
		// The loads start once the form is shown, so the window handle exists when their handlers
		// call BeginInvoke. The target location is loaded only later, when a combo entry above
		// index 0 is chosen.
		Shown += (_, ev) => 
		{
			LoadSourceLocation();
			
			LoadSelection();
		};
	}
	
	private void LoadSourceLocation()
	{
		AsyncOperation task = new PathMessage(folderPath);
		task.Completed += SourceLocationLoaded;
		TaskProcessor.Enqueue(task);
	}
	
	private void SourceLocationLoaded(AsyncOperation operation)
	{
		// Completed may fire off the UI thread. BeginInvoke reposts this handler with the same
		// operation onto the UI thread and returns, so the code below runs only there. Every
		// completion handler in this form uses the same guard.
		if(InvokeRequired)
		{
			BeginInvoke(new AsyncOperation.OperationHandler(SourceLocationLoaded), operation);
			return;
		}
		
		if(operation.State != StatusDone)
		{
			ErrorReporter.ShowErrorReportWithStatus(operation, lblStatus);
			return;
		}
		
		sourceLocation = (operation as PathMessage).Location;
		
		// The endpoint box shows the location together with the region name the selected account
		// gives for it.
		tbProviderUrl.Text = String.Format(StringTable.a(60555), AccountManager.SelectedAccount.GetRegionName(sourceLocation), sourceLocation);
	}
	
	private void LoadTargetLocation(String location)
	{
		AsyncOperation task = new PathMessage(location);
		task.Completed += TargetLocationLoaded;
		TaskProcessor.Enqueue(task);
	}
	
	private void TargetLocationLoaded(AsyncOperation operation)
	{
		if(InvokeRequired)
		{
			BeginInvoke(new AsyncOperation.OperationHandler(TargetLocationLoaded), operation);
			return;
		}
		
		if(operation.State != StatusDone)
		{
			ErrorReporter.ShowErrorReportWithStatus(operation, lblStatus);
			return;
		}
		
		// targetLocation is what btn_Upload_Click compares with sourceLocation; the box below gets
		// the same formatting as the source side.
		targetLocation = (operation as PathMessage).Location;
		
		tbTargetFolder.Text = String.Format(StringTable.a(60555), AccountManager.SelectedAccount.GetRegionName(targetLocation), targetLocation);
	}
	
	private void LoadSelection()
	{
		AsyncOperation task = new ValueSetFetchTask(folderPath);
		task.Completed += SelectionLoaded;
		TaskProcessor.Enqueue(task);
	}
	
	/// <summary>
	/// This handler fills the dialog from the saved ValueSet. Until this load succeeds, selection
	/// is null and UpdateUploadButton keeps Upload disabled.
	/// </summary>
	private void SelectionLoaded(AsyncOperation operation)
	{
		if(InvokeRequired)
		{
			BeginInvoke(new AsyncOperation.OperationHandler(SelectionLoaded), operation);
			return;
		}
		
		if(operation.State != StatusDone)
		{
			ErrorReporter.ShowErrorReportWithStatus(operation, lblStatus);
			return;
		}
		
		selection = (operation as ValueSetFetchTask).Values;
		
		cbBucketName.Text = selection.LocalName;
		
		// If the saved LocalName leaves no entry selected, the first entry is chosen. Upload stays
		// disabled while auto-select is on, because that entry counts as no target.
		if(cbBucketName.SelectedIndex < 0)
			cbBucketName.SelectedIndex = 0;
		
		// Auto-select mirrors whether any items were saved.
		ckAutoSelect.Checked = selection.HasItems;
		
		if(selection.HasItems)
		{
			// A single empty first item is how CurrentSelection encodes whole-folder mode, so it
			// maps back to the first radio button and no list rows are added.
			if(selection.HasEmptyFirstItem)
			{
				rbSelectionMode.Checked = true;
				return;
			}
			
			// Otherwise each saved name becomes a list row after the placeholder at index 0.
			rbSelectionMode2.Checked = true;
			
			String[] fileNames = selection.Items;
			String fileName;
			
			for(int i=0; i<fileNames.Length; ++i)
			{
				fileName = fileNames[i];
				
				UpdateListView(fileName);
			}
		}
	}
	
	/// <summary>
	/// First step of the auto-select upload: read the mode stored for the source folder.
	/// </summary>
	private void CheckSourceMode()
	{
		AsyncOperation task = new DownloadTask(folderPath);
		task.Completed += SourceModeLoaded;
		TaskProcessor.Enqueue(task);
	}
	
	private void SourceModeLoaded(AsyncOperation operation)
	{
		if(InvokeRequired)
		{
			BeginInvoke(new AsyncOperation.OperationHandler(SourceModeLoaded), operation);
			return;
		}
		
		if(operation.State != StatusDone)
		{
			ErrorReporter.ShowErrorReportWithStatus(operation, lblStatus);
			return;
		}
		
		ModeSetting mode = (operation as DownloadTask).Result;
		
		// A mode already at zero skips the reset. Both branches end in CheckTargetMode, so the
		// target is checked only after the source is at mode zero.
		if(mode.IsModeZero)
		{
			CheckTargetMode();
			return;
		}
		
		ResetSourceMode();
	}
	
	private void ResetSourceMode()
	{
		// Writes ModeSetting(0, false) to the source folder; SourceModeReset then moves on to the
		// target.
		AsyncOperation task = new UploadTask2(folderPath, new ModeSetting(0, false), false);
		task.Completed += SourceModeReset;
		TaskProcessor.Enqueue(task);
	}
	
	private void SourceModeReset(AsyncOperation operation)
	{
		if(InvokeRequired)
		{
			BeginInvoke(new AsyncOperation.OperationHandler(SourceModeReset), operation);
			return;
		}
		
		if(operation.State != StatusDone)
		{
			ErrorReporter.ShowErrorReportWithStatus(operation, lblStatus);
			return;
		}
		
		CheckTargetMode();
	}
	
	private void CheckTargetMode()
	{
		// The target is read from the combo text at the moment this runs, not when Upload was
		// clicked.
		AsyncOperation task = new DownloadTask(cbBucketName.Text);
		task.Completed += TargetModeLoaded;
		TaskProcessor.Enqueue(task);
	}
	
	private void TargetModeLoaded(AsyncOperation operation)
	{
		if(InvokeRequired)
		{
			BeginInvoke(new AsyncOperation.OperationHandler(TargetModeLoaded), operation);
			return;
		}
		
		if(operation.State != StatusDone)
		{
			ErrorReporter.ShowErrorReportWithStatus(operation, lblStatus);
			return;
		}
		
		ModeSetting mode = (operation as DownloadTask).Result;
		
		// Same shape as the source side: zero goes straight to PrepareUpload, and anything else is
		// reset first.
		if(mode.IsModeZero)
		{
			PrepareUpload();
			return;
		}
		
		ResetTargetMode();
	}
	
	private void ResetTargetMode()
	{
		AsyncOperation task = new UploadTask2(cbBucketName.Text, new ModeSetting(0, false), false);
		task.Completed += TargetModeReset;
		TaskProcessor.Enqueue(task);
	}
	
	private void TargetModeReset(AsyncOperation operation)
	{
		if(InvokeRequired)
		{
			BeginInvoke(new AsyncOperation.OperationHandler(TargetModeReset), operation);
			return;
		}
		
		if(operation.State != StatusDone)
		{
			ErrorReporter.ShowErrorReportWithStatus(operation, lblStatus);
			return;
		}
		
		PrepareUpload();
	}
	
	private void PrepareUpload()
	{
		// Each read of CurrentSelection builds a fresh ValueSet from the controls. A location
		// already stored there is reused; only a null or empty one leads to a prompt for a new
		// entry.
		if(!String.IsNullOrEmpty(CurrentSelection.location))
		{
			UploadContent(CurrentSelection.location);
			return;
		}
		
		// The entry name combines a fresh short id with the folder and the target text, so
		// repeated prompts for the same pair still get distinct names.
		String name = String.Format(StringTable.a(60605), IdGenerator.NewShortId(), folderPath, cbBucketName.Text);
		
		var item = new FeedItem(name, StringTable.a(53262), s3browser_win32.Properties.Resources.Text110);
		
		AsyncOperation task = new PromptMessage(item);
		task.Completed += PromptCompleted;
		TaskProcessor.Enqueue(task);
	}
	
	private void PromptCompleted(AsyncOperation operation)
	{
		if(InvokeRequired)
		{
			BeginInvoke(new AsyncOperation.OperationHandler(PromptCompleted), operation);
			return;
		}
		
		if(operation.State != StatusDone)
		{
			ErrorReporter.ShowErrorReportWithStatus(operation, lblStatus);
			return;
		}
		
		// The item returned by the prompt is passed on to be renamed, and its kind later becomes
		// the upload location.
		RenameFeedItem((operation as PromptMessage).Role);
	}
	
	private void RenameFeedItem(FeedItem item)
	{
		// The description comes from a resource template whose two placeholders are replaced with
		// the folder path and the target text.
		String text = s3browser_win32.Properties.Resources.Text52;
		
		text = text.Replace(StringTable.a(60609), folderPath);
		text = text.Replace(StringTable.a(60627), cbBucketName.Text);
		
		var info = new RenameInfo(item.title, item.title, text);
		
		// The item is stored in UserState so RenameCompleted can read its kind, which becomes the upload
		// location.
		AsyncOperation task = new RenameMessage(info);
		task.UserState = item;
		task.Completed += RenameCompleted;
		TaskProcessor.Enqueue(task);
	}
	
	private void RenameCompleted(AsyncOperation operation)
	{
		if(InvokeRequired)
		{
			BeginInvoke(new AsyncOperation.OperationHandler(RenameCompleted), operation);
			return;
		}
		
		if(operation.State != StatusDone)
		{
			ErrorReporter.ShowErrorReportWithStatus(operation, lblStatus);
			return;
		}
		
		UploadContent((operation.UserState as FeedItem).kind);
	}
	
	private void UploadContent(String location)
	{
		// CurrentSelection returns a new ValueSet, so setting location here leaves the selection
		// field unchanged.
		ValueSet values = CurrentSelection;
		
		values.location = location;
		
		AsyncOperation task = new ContentUploadTask(folderPath, values);
		task.Completed += UploadCompleted;
		TaskProcessor.Enqueue(task);
	}
	
	private void UploadCompleted(AsyncOperation operation)
	{
		if(InvokeRequired)
		{
			BeginInvoke(new AsyncOperation.OperationHandler(UploadCompleted), operation);
			return;
		}
		
		if(operation.State != StatusDone)
		{
			ErrorReporter.ShowErrorReportWithStatus(operation, lblStatus);
			return;
		}
		
		// Success closes the dialog with OK. The failure branch above leaves it open so the user
		// can retry.
		DialogResult = DialogResult.OK;
		
		Close();
	}
	
	/// <summary>
	/// Start of the path used when auto-select is off.
	/// </summary>
	private void PingSource()
	{
		AsyncOperation task = new PingTask2(folderPath);
		task.Completed += PingCompleted;
		TaskProcessor.Enqueue(task);
	}
	
	private void PingCompleted(AsyncOperation operation)
	{
		if(InvokeRequired)
		{
			BeginInvoke(new AsyncOperation.OperationHandler(PingCompleted), operation);
			return;
		}
		
		if(operation.State != StatusDone)
		{
			ErrorReporter.ShowErrorReportWithStatus(operation, lblStatus);
			return;
		}
		
		var text = new System.Text.StringBuilder();
		
		text.AppendFormat(StringTable.a(61198), folderPath);
		text.AppendFormat(StringTable.a(60616), selection.LocationName);
		text.Append(StringTable.a(61284));
		
		// The question names the folder and the saved location. Answering No still closes with OK,
		// without fetching or committing.
		DialogResult answer = MessageBox.Show(text.ToString(), StringTable.a(61250), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
		
		if(answer == DialogResult.Yes)
		{
			FetchBatch();
			return;
		}
		
		DialogResult = DialogResult.OK;
		
		Close();
	}
	
	private void FetchBatch()
	{
		// Uses the saved selection's LocationName, not the combo text.
		AsyncOperation task = new ItemBatch(selection.LocationName);
		task.Completed += BatchFetched;
		TaskProcessor.Enqueue(task);
	}
	
	private void BatchFetched(AsyncOperation operation)
	{
		if(InvokeRequired)
		{
			BeginInvoke(new AsyncOperation.OperationHandler(BatchFetched), operation);
			return;
		}
		
		if(operation.State != StatusDone)
		{
			ErrorReporter.ShowErrorReportWithStatus(operation, lblStatus);
			return;
		}
		
		// Sends one request per returned name, each pairing LocationName with that name, through
		// WorkerPool with retry. Commit is queued after the loop without reading the requests'
		// outcome.
		foreach(String name in (operation as ItemBatch).PolicyNames)
		{
			var info = new RenameInfo(selection.LocationName, name, null);
			
			var request = new ReportRequest(info);
			
			WorkerPool.ProcessWithRetry(request);
		}
		
		Commit();
	}
	
	private void Commit()
	{
		AsyncOperation task = new CommitMessage(selection.LocationName);
		task.Completed += CommitCompleted;
		TaskProcessor.Enqueue(task);
	}
	
	private void CommitCompleted(AsyncOperation operation)
	{
		if(InvokeRequired)
		{
			BeginInvoke(new AsyncOperation.OperationHandler(CommitCompleted), operation);
			return;
		}
		
		if(operation.State != StatusDone)
		{
			ErrorReporter.ShowErrorReportWithStatus(operation, lblStatus);
			return;
		}
		
		DialogResult = DialogResult.OK;
		
		Close();
	}
	
	/// <summary>
	/// Builds the selection the controls currently describe. It holds no names when auto-select is
	/// off, one empty name in whole-folder mode, and otherwise the texts of the rows after the
	/// placeholder. Example: rows [placeholder, a, b] in item mode give names {"a", "b"}. It reads
	/// selection.location, so it needs SelectionLoaded to have succeeded.
	/// </summary>
	private ValueSet CurrentSelection 
	{
		get 
		{
			var names = new System.Collections.Generic.List<String>();
			
			if(ckAutoSelect.Checked)
			{
					if( rbSelectionMode.Checked )
					{
						names.Add("");
					}
					else
					{
						foreach (ListViewItem li in lvSelection.Items)
						{
							// Index 0 is the placeholder row added by InitGuiControls and never
							// belongs to the selection.
							if(li.Index > 0)
							{
								names.Add(li.Text);
							}
						}
					}
			}
			
			return new ValueSet(cbBucketName.Text, selection.location, names.ToArray());
		}
	}
	
	protected override void InitGuiControls()
	{
		// The designer title holds a {0} slot that is filled with the folder path.
		this.Text = String.Format(this.Text, folderPath);
		
		ckAutoSelect.Text = String.Format(ckAutoSelect.Text, folderPath);
		
		// Permanent first row that acts as the add target. Its icon is 0 while the list is enabled
		// and 1 otherwise, matching ListView_AfterEdit.
		var li = new ListViewItem();
		li.Text = "Upload to&o ..";
		li.ImageIndex = lvSelection.Enabled ? 0 : 1;
		
		lvSelection.Items.Add(li);
		
		lvSelection.ContextMenuStrip = ItemContextMenu;
		
		// Index 0 is a fixed first entry that counts as no target, since UpdateUploadButton and
		// the combo handler require an index above 0. The recent paths follow it.
		cbBucketName.Items.Add(StringTable.a(61406));
		cbBucketName.Items.AddRange(ApiContext.recentPaths.ToArray());
		cbBucketName.SelectedIndex = 0;
	}
	
	protected override void BindToGuiEvents()
	{
		ckAutoSelect.CheckedChanged += ckAutoSelect_CheckedChanged;
		rbSelectionMode.CheckedChanged += rb_Selection_Mode_CheckedChanged;
		rbSelectionMode2.CheckedChanged += rb_Selection_Mode2_CheckedChanged;
		lvSelection.KeyUp += lv_Selection_KeyUp;
		lvSelection.MouseDoubleClick += lv_Selection_MouseDoubleClick;
		lvSelection.EnabledChanged += ListView_AfterEdit;
		cbBucketName.SelectedIndexChanged += cb_S3_Provider_SelectedIndexChanged;
		btnAddUrl.Click += btnAddUrl_Click;
		btnUpload.Click += btn_Upload_Click;
		btnCancel.Click += btn_Cancel_Click;
		lblInfo.Click += lbl_Info_LinkClicked;
	}
	
	private void UpdateControlsEnabled(bool enable)
	{
		// Controls below the checkbox are enabled only when it is checked and the caller allows
		// it; the list also needs item mode.
		bool enabled = ckAutoSelect.Checked && enable;
		
		// Replaces the designer's Indeterminate state with a plain check.
		if(ckAutoSelect.Checked)
			ckAutoSelect.CheckState = CheckState.Checked;
		
		tbAutoSelectHelp.Enabled = enabled;
		lblProviderUrl.Enabled = enabled;
		tbProviderUrl.Enabled = enabled;
		lblItemCount.Enabled = enabled;
		rbSelectionMode.Enabled = enabled;
		rbSelectionMode2.Enabled = enabled;
		lvSelection.Enabled = enabled && rbSelectionMode2.Checked;
		lblTargetBucket.Enabled = enabled;
		cbBucketName.Enabled = enabled;
		btnAddUrl.Enabled = enabled;
		lblBucketNameNote.Enabled = enabled;
		lblRemotePath.Enabled = enabled;
		tbTargetFolder.Enabled = enabled;
		lblFileCount.Enabled = enabled;
		
		UpdateUploadButton(enable);
	}
	
	/// <summary>
	/// Computes Upload's state from the caller's flag and the current controls. Example: with
	/// auto-select on, item mode and a list holding only the placeholder (Count 1), the result is
	/// false. Adding one entry makes Count 2, and the result then also needs a target index above 0
	/// and, if items were saved, a difference from the saved selection.
	/// </summary>
	private void UpdateUploadButton(bool enable)
	{
		bool enabled = enable;
		
		// The object cast compares the reference with null, bypassing any == operator defined on
		// ValueSet.
		if((object)selection == null)
			enabled = false;
		else if(selection.HasItems)
			enabled = enabled & selection != CurrentSelection;
		else
			enabled &= ckAutoSelect.Checked;
		
		if(ckAutoSelect.Checked)
		{
			if(rbSelectionMode2.Checked)
				enabled &= lvSelection.Items.Count > 1;
			
			enabled &= cbBucketName.SelectedIndex > 0;
		}
		
		btnUpload.Enabled = enabled;
	}
	
	/// <summary>
	/// While the animation runs, the checkbox and every dependent control are disabled and the
	/// progress picture is shown; the reverse happens when it stops.
	/// </summary>
	protected override void EnableGuiControlsAndShowAnimation(bool _animation)
	{
		ckAutoSelect.Enabled = !_animation;
		
		UpdateControlsEnabled(!_animation);
		
		UpdateUploadButton(!_animation);
		
		picProgress.Visible = _animation;
	}
	
	protected override void UpdateStatusBar(String text)
	{
		lblStatus.Text = text;
	}
	
	private void UpdateListView(String text)
	{
		var li = new ListViewItem(text);
		// Entry icon is 2 or 3 by enabled state, matching ListView_AfterEdit.
		li.ImageIndex = lvSelection.Enabled ? 2 : 3;
		lvSelection.Items.Add(li);
	}
	
	/// <summary>
	/// Opens a browser dialog rooted at folderPath. The Password of a Credential built from the
	/// chosen path becomes the new row text, and an empty value adds nothing. After OK, Upload is
	/// re-evaluated either way.
	/// </summary>
	private void AddItem()
	{
		var nvo = new BrowserForm(new Credential(folderPath, null), false);
		
		nvo.expandOnSelect = false;
		
		if(DialogResult.OK != nvo.ShowDialog())
			return;
		
		var n = new Credential(nvo.SelectedPath);
		
		if(!String.IsNullOrEmpty(n.Password))
			this.UpdateListView(n.Password);
			
		UpdateUploadButton(true);
	}
	
	private void DeleteItem()
	{
		if(false == lvSelection.HasSelected)
			return;
		
		// The placeholder row is skipped, so it can never be deleted.
		foreach (ListViewItem li in lvSelection.SelectedItems)
			if(li.Index > 0)
				li.Remove();
		
		UpdateUploadButton(true);
	}
	
	private void ModifyItem()
	{
		if(false == lvSelection.HasOneSelected )
			return;
		
		var li = lvSelection.SelectedItems[0];
		
		// The placeholder cannot be edited; double-clicking it adds a row instead.
		if(li.Index == 0)
			return;
			
		// Seeds the browser with the row's current text, then replaces that text with the new
		// non-empty result.
		var nvo = new BrowserForm(new Credential(folderPath, li.Text), false);
		
		nvo.expandOnSelect = false;
		
		if(DialogResult.OK != nvo.ShowDialog())
			return;
		
		var n = new Credential(nvo.SelectedPath);
		
		if(!String.IsNullOrEmpty(n.Password))
			li.Text = n.Password;
		
		UpdateUploadButton(true);
	}
	
	protected override void Dispose( bool disposing )
	{
		if( disposing )
		{
			// The container owns the two image lists created with it, so disposing it releases
			// them too.
			if(components != null)
			{
				components.Dispose();
			}
		}
		base.Dispose( disposing );
	}
	
	
	/// <summary>
	/// Designer layout: creates and positions the controls and loads both image lists from the
	/// form's resources. The icon indices 0 to 3 used by the list code refer to these lists.
	/// </summary>
	private void InitializeComponent()
	{
		var resources = new System.ComponentModel.ComponentResourceManager(typeof(BookmarkEditorForm));
		
		components = new System.ComponentModel.Container();
		
		picBucket = new System.Windows.Forms.PictureBox();
		
		lblSettingsHelp = new System.Windows.Forms.Label();
		
		lblTitle = new System.Windows.Forms.Label();
		
		sepTop = new SunkenBorderControl();
		picProgress = new System.Windows.Forms.PictureBox();
		statusStrip = new System.Windows.Forms.StatusStrip();
		lblStatus = new System.Windows.Forms.ToolStripStatusLabel();
		btnUpload = new System.Windows.Forms.Button();
		btnCancel = new System.Windows.Forms.Button();
		lblInfo = new HoverLinkLabel();
		ckAutoSelect = new System.Windows.Forms.CheckBox();
		tbAutoSelectHelp = new ParentTintedTextBox();
		tbProviderUrl = new System.Windows.Forms.TextBox();
		lblProviderUrl = new System.Windows.Forms.Label();
		lblItemCount = new System.Windows.Forms.Label();
		rbSelectionMode = new System.Windows.Forms.RadioButton();
		rbSelectionMode2 = new System.Windows.Forms.RadioButton();
		lvSelection = new BufferedListView();
		imageListLarge = new System.Windows.Forms.ImageList(components);
		lblRemotePath = new System.Windows.Forms.Label();
		cbBucketName = new System.Windows.Forms.ComboBox();
		lblTargetBucket = new System.Windows.Forms.Label();
		lblBucketNameNote = new System.Windows.Forms.Label();
		btnAddUrl = new System.Windows.Forms.Button();
		lblFileCount = new System.Windows.Forms.Label();
		tbTargetFolder = new System.Windows.Forms.TextBox();
		imageListSmall = new System.Windows.Forms.ImageList(components);
		((System.ComponentModel.ISupportInitialize)picBucket).BeginInit();
		((System.ComponentModel.ISupportInitialize)picProgress).BeginInit();
		statusStrip.SuspendLayout();
		this.SuspendLayout();
		picBucket.Image = s3browser_win32.Properties.Resources.Image73;
		picBucket.Location = new System.Drawing.Point(16, 15);
		picBucket.Margin = new System.Windows.Forms.Padding(4);
		picBucket.Name = "pic_Bucket";
		picBucket.Size = new System.Drawing.Size(48, 48);
		picBucket.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
		picBucket.TabIndex = 0;
		picBucket.TabStop = false;
		lblTitle.AutoSize = true;
		lblTitle.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
		lblTitle.Location = new System.Drawing.Point(79, 15);
		lblTitle.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
		lblTitle.Name = "lbl_Title";
		lblTitle.Size = new System.Drawing.Size(186, 16);
		lblTitle.TabIndex = 14;
		lblTitle.Text = "Put Files and Folders (objects)";
		sepTop.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		sepTop.Location = new System.Drawing.Point(16, 81);
		sepTop.Name = StringTable.a(53958);
		sepTop.Size = new System.Drawing.Size(570, 2);
		sepTop.TabIndex = 35;
		sepTop.TabStop = false;
		lblSettingsHelp.AutoSize = true;
		lblSettingsHelp.Location = new System.Drawing.Point(79, 47);
		lblSettingsHelp.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
		lblSettingsHelp.Name = "lbl_Settings_Help";
		lblSettingsHelp.Size = new System.Drawing.Size(511, 16);
		lblSettingsHelp.TabIndex = 4;
		lblSettingsHelp.Text = "Local folder will be uploaded to bucket folder '{0}'";
		ckAutoSelect.AutoSize = true;
		ckAutoSelect.Checked = true;
		ckAutoSelect.CheckState = System.Windows.Forms.CheckState.Indeterminate;
		ckAutoSelect.Location = new System.Drawing.Point(16, 97);
		ckAutoSelect.Name = "ck_AutoSelect";
		ckAutoSelect.Size = new System.Drawing.Size(294, 20);
		ckAutoSelect.TabIndex = 53;
		ckAutoSelect.Text = "Automatically empty selection of files and folders";
		ckAutoSelect.UseVisualStyleBackColor = true;
		tbAutoSelectHelp.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		tbAutoSelectHelp.BackColor = System.Drawing.SystemColors.Control;
		tbAutoSelectHelp.BorderStyle = System.Windows.Forms.BorderStyle.None;
		tbAutoSelectHelp.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
		tbAutoSelectHelp.Location = new System.Drawing.Point(28, 121);
		tbAutoSelectHelp.Multiline = true;
		tbAutoSelectHelp.Name = "tb_AutoSelect_Help";
		tbAutoSelectHelp.ReadOnly = true;
		tbAutoSelectHelp.Size = new System.Drawing.Size(550, 46);
		tbAutoSelectHelp.TabIndex = 56;
		tbAutoSelectHelp.TabStop = false;
		tbAutoSelectHelp.Text = "Uncheck to preserve manually selected item(s).\r\n(will be reset automaticaly when folder or bucket is changed)";
		tbProviderUrl.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		tbProviderUrl.Location = new System.Drawing.Point(33, 196);
		tbProviderUrl.Name = "tb_Provider_Url";
		tbProviderUrl.ReadOnly = true;
		tbProviderUrl.Size = new System.Drawing.Size(554, 22);
		tbProviderUrl.TabIndex = 58;
		lblProviderUrl.AutoSize = true;
		lblProviderUrl.ForeColor = System.Drawing.SystemColors.ControlText;
		lblProviderUrl.Location = new System.Drawing.Point(13, 170);
		lblProviderUrl.Name = "lbl_Provider_Url";
		lblProviderUrl.Size = new System.Drawing.Size(138, 16);
		lblProviderUrl.TabIndex = 57;
		lblProviderUrl.Text = "S3 Provider Endpoint:";
		lblItemCount.AutoSize = true;
		lblItemCount.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
		lblItemCount.Location = new System.Drawing.Point(30, 226);
		lblItemCount.Name = "lbl_Item_Count";
		lblItemCount.Size = new System.Drawing.Size(418, 16);
		lblItemCount.TabIndex = 59;
		lblItemCount.Text = "0 file(s) and 0 folder(s) in selection";
		rbSelectionMode.AutoSize = true;
		rbSelectionMode.Checked = true;
		rbSelectionMode.Location = new System.Drawing.Point(16, 264);
		rbSelectionMode.Name = "rb_Selection_Mode";
		rbSelectionMode.Size = new System.Drawing.Size(163, 20);
		rbSelectionMode.TabIndex = 60;
		rbSelectionMode.TabStop = true;
		rbSelectionMode.Text = "Upload whole folder";
		rbSelectionMode.UseVisualStyleBackColor = true;
		rbSelectionMode2.AutoSize = true;
		rbSelectionMode2.Location = new System.Drawing.Point(16, 290);
		rbSelectionMode2.Name = "rb_Selection_Mode2";
		rbSelectionMode2.Size = new System.Drawing.Size(183, 20);
		rbSelectionMode2.TabIndex = 61;
		rbSelectionMode2.Text = "Upload selected items only";
		rbSelectionMode2.UseVisualStyleBackColor = true;
		lvSelection.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
		lvSelection.FullRowSelect = true;
		lvSelection.GridLines = true;
		lvSelection.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
		lvSelection.HideSelection = false;
		lvSelection.LargeImageList = imageListLarge;
		lvSelection.Location = new System.Drawing.Point(16, 316);
		lvSelection.Name = "lv_Selection";
		lvSelection.ShowItemToolTips = true;
		lvSelection.Size = new System.Drawing.Size(571, 66);
		lvSelection.SmallImageList = imageListSmall;
		lvSelection.TabIndex = 62;
		lvSelection.UseCompatibleStateImageBehavior = false;
		imageListLarge.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
		imageListLarge.TransparentColor = System.Drawing.Color.Transparent;
		imageListLarge.Images.SetKeyName(0, "text_html.png");
		imageListLarge.Images.SetKeyName(1, "folder.png");
		imageListLarge.Images.SetKeyName(2, "text_html_cross.png");
		imageListLarge.Images.SetKeyName(3, "folder_delete.png");
		lblRemotePath.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
		lblRemotePath.AutoSize = true;
		lblRemotePath.Location = new System.Drawing.Point(13, 488);
		lblRemotePath.Name = "lbl_Remote_Path";
		lblRemotePath.Size = new System.Drawing.Size(162, 16);
		lblRemotePath.TabIndex = 67;
		lblRemotePath.Text = "Upload File and Folders to:";
		cbBucketName.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
		cbBucketName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		cbBucketName.FormattingEnabled = true;
		cbBucketName.Location = new System.Drawing.Point(33, 424);
		cbBucketName.Name = "cb_Bucket_Name";
		cbBucketName.Size = new System.Drawing.Size(515, 24);
		cbBucketName.TabIndex = 65;
		lblTargetBucket.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
		lblTargetBucket.AutoSize = true;
		lblTargetBucket.Location = new System.Drawing.Point(13, 398);
		lblTargetBucket.Name = "lbl_Target_Bucket";
		lblTargetBucket.Size = new System.Drawing.Size(121, 16);
		lblTargetBucket.TabIndex = 64;
		lblTargetBucket.Text = "Target Bucket Name:";
		lblBucketNameNote.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
		lblBucketNameNote.AutoSize = true;
		lblBucketNameNote.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
		lblBucketNameNote.Location = new System.Drawing.Point(30, 454);
		lblBucketNameNote.Name = "lbl_Bucket_Name_Note";
		lblBucketNameNote.Size = new System.Drawing.Size(505, 16);
		lblBucketNameNote.TabIndex = 63;
		lblBucketNameNote.Text = "Bucket Name is case-sensitive and you should select or type existing bucket or su" +
		"bfolder";
		btnAddUrl.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
		btnAddUrl.Image = s3browser_win32.Properties.Resources.Image6;
		btnAddUrl.Location = new System.Drawing.Point(557, 421);
		btnAddUrl.Margin = new System.Windows.Forms.Padding(4);
		btnAddUrl.Name = StringTable.a(58289);
		btnAddUrl.Size = new System.Drawing.Size(30, 30);
		btnAddUrl.TabIndex = 69;
		btnAddUrl.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
		btnAddUrl.UseVisualStyleBackColor = true;
		lblFileCount.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
		lblFileCount.AutoSize = true;
		lblFileCount.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
		lblFileCount.Location = new System.Drawing.Point(30, 544);
		lblFileCount.Name = "lbl_File_Count";
		lblFileCount.Size = new System.Drawing.Size(418, 16);
		lblFileCount.TabIndex = 71;
		lblFileCount.Text = "0 file(s) and 0 folder(s) in selection";
		tbTargetFolder.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
		tbTargetFolder.Location = new System.Drawing.Point(33, 514);
		tbTargetFolder.Name = "tb_Target_Folder";
		tbTargetFolder.ReadOnly = true;
		tbTargetFolder.Size = new System.Drawing.Size(554, 22);
		tbTargetFolder.TabIndex = 70;
		imageListSmall.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2.ImageStream")));
		imageListSmall.TransparentColor = System.Drawing.Color.Transparent;
		imageListSmall.Images.SetKeyName(0, "text_html.png");
		imageListSmall.Images.SetKeyName(1, "pic.png");
		imageListSmall.Images.SetKeyName(2, "text_html_cross.png");
		imageListSmall.Images.SetKeyName(3, "pic_cross.png");
		picProgress.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
		picProgress.Image = s3browser_win32.Properties.Resources.Image189;
		picProgress.Location = new System.Drawing.Point(346, 587);
		picProgress.Name = StringTable.a(54564);
		picProgress.Size = new System.Drawing.Size(25, 25);
		picProgress.TabIndex = 39;
		picProgress.TabStop = false;
		picProgress.Visible = false;
		statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
		lblStatus});
		statusStrip.Location = new System.Drawing.Point(0, 630);
		statusStrip.Name = "StatusStrip";
		statusStrip.Size = new System.Drawing.Size(599, 22);
		statusStrip.TabIndex = 42;
		statusStrip.Text = "StatusStrip";
		lblStatus.Name = "lbl_Status";
		lblStatus.Size = new System.Drawing.Size(584, 17);
		lblStatus.Spring = true;
		lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		btnUpload.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
		btnUpload.Image = s3browser_win32.Properties.Resources.Image138;
		btnUpload.Location = new System.Drawing.Point(378, 581);
		btnUpload.Margin = new System.Windows.Forms.Padding(4);
		btnUpload.Name = "btn_Upload";
		btnUpload.Size = new System.Drawing.Size(100, 36);
		btnUpload.TabIndex = 44;
		btnUpload.Text = "Upload";
		btnUpload.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
		btnUpload.UseVisualStyleBackColor = true;
		btnCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
		btnCancel.Image = s3browser_win32.Properties.Resources.Image29;
		btnCancel.Location = new System.Drawing.Point(486, 581);
		btnCancel.Margin = new System.Windows.Forms.Padding(4);
		btnCancel.Name = "btn_Cancel";
		btnCancel.Size = new System.Drawing.Size(100, 36);
		btnCancel.TabIndex = 45;
		btnCancel.Text = "Cancel";
		btnCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
		btnCancel.UseVisualStyleBackColor = true;
		lblInfo.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
		lblInfo.AutoSize = true;
		lblInfo.Location = new System.Drawing.Point(550, 9);
		lblInfo.Name = "lbl_Info";
		lblInfo.Size = new System.Drawing.Size(37, 16);
		lblInfo.TabIndex = 49;
		((System.Windows.Forms.Label)lblInfo).TabStop = true;
		lblInfo.Text = StringTable.a(57693);
		this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.ClientSize = new System.Drawing.Size(599, 652);
		this.Controls.Add(lblFileCount);
		this.Controls.Add(tbTargetFolder);
		this.Controls.Add(btnAddUrl);
		this.Controls.Add(lblRemotePath);
		this.Controls.Add(cbBucketName);
		this.Controls.Add(lblTargetBucket);
		this.Controls.Add(lblBucketNameNote);
		this.Controls.Add(lvSelection);
		this.Controls.Add(rbSelectionMode2);
		this.Controls.Add(rbSelectionMode);
		this.Controls.Add(lblItemCount);
		this.Controls.Add(tbProviderUrl);
		this.Controls.Add(lblProviderUrl);
		this.Controls.Add(tbAutoSelectHelp);
		this.Controls.Add(ckAutoSelect);
		this.Controls.Add(lblInfo);
		this.Controls.Add(btnUpload);
		this.Controls.Add(btnCancel);
		this.Controls.Add(statusStrip);
		this.Controls.Add(picProgress);
		this.Controls.Add(sepTop);
		this.Controls.Add(lblTitle);
		this.Controls.Add(lblSettingsHelp);
		this.Controls.Add(picBucket);
		this.Font = new System.Drawing.Font("Calibri", 9.75F);
		this.Margin = new System.Windows.Forms.Padding(4);
		this.Name = "s3browser_put_window";
		StartPosition = System.Windows.Forms.FormStartPosition.Manual;
		this.Text = "Put files/folders from \'{0}\' folder using S3 Browser";
		((System.ComponentModel.ISupportInitialize)picBucket).EndInit();
		((System.ComponentModel.ISupportInitialize)picProgress).EndInit();
		statusStrip.ResumeLayout(false);
		statusStrip.PerformLayout();
		this.ResumeLayout(false);
		this.PerformLayout();
	}
	
	private void AddItem_Click(object _sender, EventArgs e)
	{
		AddItem();
	}
	
	private void ModifyItem_Click(object _sender, EventArgs _e)
	{
		ModifyItem();
	}
	
	private void DeleteItem_Click(object _sender, EventArgs e)
	{
		DeleteItem();
	}
	
	private void ListViewModeLargeIcon_Click(object _sender, EventArgs e)
	{
		lvSelection.View = System.Windows.Forms.View.LargeIcon;
	}
	
	private void ListViewModeList_Click(object _sender, EventArgs e)
	{
		lvSelection.View = System.Windows.Forms.View.List;
	}
	
	private void ListViewModeSmallIcon_Click(object _sender, EventArgs e)
	{
		lvSelection.View = System.Windows.Forms.View.SmallIcon;
	}
	
	private void ListViewModeTile_Click(object _sender, EventArgs e)
	{
		lvSelection.View = System.Windows.Forms.View.Tile;
	}
	
	private void ckAutoSelect_CheckedChanged(object _sender, EventArgs _e)
	{
		// Reapplies the enabled state of every dependent control and the Upload button whenever
		// the box changes.
		UpdateControlsEnabled(true);
	}
	
	private void rb_Selection_Mode_CheckedChanged(object _sender, EventArgs _e)
	{
		// Both radio handlers do the same work, because one button changing means its partner
		// changed too.
		lvSelection.Enabled = rbSelectionMode2.Checked;

		UpdateUploadButton(true);
	}
	
	private void rb_Selection_Mode2_CheckedChanged(object _sender, EventArgs _e)
	{
		lvSelection.Enabled = rbSelectionMode2.Checked;

		UpdateUploadButton(true);
	}
	
	private void lv_Selection_KeyUp(Object _sender, KeyEventArgs _e)
	{
		// Keyboard shortcuts for the list: F2 edits, Insert adds and Delete removes.
		switch(_e.KeyCode)
		{
			case Keys.F2:
				ModifyItem();
				
				break;
			case Keys.Insert:
				AddItem();
				
				break;
			case Keys.Delete:
				DeleteItem();
				
				break;
		}
	}
	
	private void lv_Selection_MouseDoubleClick(Object _sender, MouseEventArgs _e)
	{
		if(!lvSelection.HasSelected)
		{
			return;
		}
		
		ListViewItem li = lvSelection.SelectedItems[0];
		
		// Double-clicking the placeholder adds a row; any other row is edited.
		if(li.Index > 0)
		{
			ModifyItem();
		}
		else
		{
			AddItem();
		}
	}
	
	private void ListView_AfterEdit(Object _sender, EventArgs _e)
	{
		// Bound to EnabledChanged. It resets every icon to the enabled or disabled image: 0 or 1
		// for the placeholder, 2 or 3 for entries.
		foreach(ListViewItem li in lvSelection.Items)
		{
			switch(li.Index)
			{
				case 0:
					li.ImageIndex = lvSelection.Enabled ? 0 : 1;
					
					break;
				default:
					li.ImageIndex = lvSelection.Enabled ? 2 : 3;
					
					break;
			}
		}
	}
	
	private void cb_S3_Provider_SelectedIndexChanged(Object _sender, EventArgs _e)
	{
		// Index 0 is the no-target entry, so only a real target loads its location. The counters
		// also lose any red set by btn_Upload_Click.
		if(cbBucketName.SelectedIndex > 0)
		{
			LoadTargetLocation(cbBucketName.Text);
		}
		
		lblItemCount.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
		
		lblFileCount.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
		
		UpdateUploadButton(cbBucketName.SelectedIndex > 0);
	}
	
	private void btnAddUrl_Click(Object _sender, EventArgs _e)
	{
		// Adds a typed URL as a new target choice and makes it the combo's text.
		UrlInputDialog n = new UrlInputDialog();
		
		if(DialogResult.OK != n.ShowDialog())
			return;
		
		cbBucketName.Items.Add(n.Url);
		
		cbBucketName.Text = n.Url;
	}
	
	private static void lbl_Info_LinkClicked(Object _sender, EventArgs _e)
	{
		HelpLauncher.ShowHelpTopic(AppStrings.Message60);
	}
	
	private void btn_Cancel_Click(Object _sender, EventArgs _e)
	{
		DialogResult = DialogResult.Cancel;
		
		Close();
	}
	
	private void btn_Upload_Click(Object _sender, EventArgs _e)
	{
		// Source and target must differ. When they match, including when both are still null
		// before either location has loaded, the counters turn red and nothing runs.
		if(sourceLocation == targetLocation)
		{
			lblItemCount.ForeColor = System.Drawing.Color.Red;
			
			lblFileCount.ForeColor = System.Drawing.Color.Red;
			
			return;
		}
		
		// Auto-select chooses between the mode-check upload chain and the ping-and-confirm chain.
		if(ckAutoSelect.Checked)
		{
			CheckSourceMode();
		}
		else
		{
			PingSource();
		}
	}

	private ContextMenuStrip SetUpContextMenu()
	{
		if(ItemMenu == null)
		{
			var c1 = new System.Windows.Forms.ToolStripMenuItem();
			c1.Text = "Upload to&o ..";
			c1.Image = s3browser_win32.Properties.Resources.Image98;
			c1.Click += AddItem_Click;
			
			var c3 = new System.Windows.Forms.ToolStripMenuItem();
			c3.Text = "&Modify &object ...";
			c3.Image = s3browser_win32.Properties.Resources.Image104;
			c3.Click += ModifyItem_Click;
			
			var c2 = new System.Windows.Forms.ToolStripMenuItem();
			c2.Text = "&Delete from &list";
			c2.Image = s3browser_win32.Properties.Resources.Image103;
			c2.Click += DeleteItem_Click;
				
			var see1 = new System.Windows.Forms.ToolStripMenuItem();
			see1.Text = "&Large icon";
			see1.Click += ListViewModeLargeIcon_Click;
			
			var see2 = new System.Windows.Forms.ToolStripMenuItem();
			see2.Text = "&List";
			see2.Click += ListViewModeList_Click;
			
			var see3 = new System.Windows.Forms.ToolStripMenuItem();
			see3.Text = "S&mall icon";
			see3.Click += ListViewModeSmallIcon_Click;
			
			var see4 = new System.Windows.Forms.ToolStripMenuItem();
			see4.Text = "&Tile";
			see4.Click += ListViewModeTile_Click;

			ItemMenu = new ContextMenuStrip();

            var see = new System.Windows.Forms.ToolStripMenuItem();
			see.Text = "&View as";
			see.DropDownItems.AddRange(new System.Windows.Forms.ToolStripMenuItem[] {
            see1,
            see2,
            see3,
            see4});
			
			ItemMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            c1,
            c3,
            c2,
            new System.Windows.Forms.ToolStripSeparator(),
            see});
			
			// Enabled states are refreshed each time the menu opens: Modify needs exactly one
			// selected row, and Delete needs at least one.
			ItemMenu.Opening += (_, __) => { c3.Enabled = lvSelection.HasOneSelected; c2.Enabled = lvSelection.HasSelected; };
		}
		
		return ItemMenu;
	}
}
