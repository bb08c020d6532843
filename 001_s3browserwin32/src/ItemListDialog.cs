/// <summary>
/// Fetches the list of name/value pairs for one target when the dialog is first shown, lets the
/// user add, edit and delete entries locally, and on OK either uploads the result, sends a
/// heartbeat or just closes. Fetch, upload and heartbeat each run as tasks on the base
/// TaskProcessor queue. Their completion handlers move back to the UI thread before touching
/// controls. The pairs field holds the working copy, and every edit changes it and the list view
/// together, matching rows by name. hadPairs, set after the fetch, decides what OK does once the
/// list has been emptied.
/// </summary>
public class ItemListDialog : BaseTaskForm
{
	/// <summary>
	/// Passed to every task this dialog queues, and formatted into itemLabel's text.
	/// </summary>
	private string targetName;

	/// <summary>
	/// Stays null until a fetch succeeds, so AddPair and the OK handler do nothing before then.
	/// </summary>
	private PairList pairs;

	/// <summary>
	/// True when the fetched list was non-empty; it is not updated by later local edits.
	/// </summary>
	private bool hadPairs;

	private System.ComponentModel.IContainer components;

	private System.Windows.Forms.PictureBox iconPictureBox;

	private System.Windows.Forms.Label descriptionLabel;

	private System.Windows.Forms.Label titleLabel;

	private System.Windows.Forms.Label itemLabel;

	private SunkenBorderControl separator;

	private System.Windows.Forms.PictureBox progressPictureBox;

	private System.Windows.Forms.StatusStrip statusStrip;

	private System.Windows.Forms.ToolStripStatusLabel statusLabel;

	private BufferedListView pairListView;

	private System.Windows.Forms.ColumnHeader valueColumnHeader;

	private System.Windows.Forms.ColumnHeader nameColumnHeader;

	private System.Windows.Forms.Button deleteButton;

	private System.Windows.Forms.Button editButton;

	private System.Windows.Forms.Button addButton;

	private System.Windows.Forms.Button okButton;

	private System.Windows.Forms.Button cancelButton;

	private HoverLinkLabel helpLinkLabel;

	/// <summary>
	/// targetName must be set before InitGuiControls runs, because that method formats it into a
	/// label; the fetch is deferred to the Shown event.
	/// </summary>
	public ItemListDialog(string name)
		: base(new System.Drawing.Size(700, 525))
	{
		InitializeComponent();
		RestoreSizeAndPosition();
		targetName = name;
		InitGuiControls();
		BindToGuiEvents();
		Shown += OnShown;
	}

	private void StartFetch()
	{
		PairListFetchTask task = new(targetName);
		task.Completed += OnFetchCompleted;
		base.TaskProcessor.Enqueue(task);
	}

	private void OnFetchCompleted(AsyncOperation operation)
	{
		// The task may complete on another thread, so the handler re-posts itself with BeginInvoke
		// and does its work on the UI thread.
		if (InvokeRequired)
		{
			BeginInvoke(new AsyncOperation.OperationHandler(OnFetchCompleted), new object[1] { operation });
			return;
		}
		// Any state other than 7 is shown through ErrorReporter in the status bar and leaves the
		// dialog open with its current contents.
		if (7 != operation.State)
		{
			ErrorReporter.ShowErrorReportWithStatus(operation, statusLabel);
			return;
		}
		pairs = (operation as PairListFetchTask).Pairs;
		// Clearing first keeps a repeated fetch from showing duplicate rows.
		pairListView.Items.Clear();
		UpdateButtons();
		Pair[] list = pairs.Items;
		for (int i = 0; i < list.Length; i++)
		{
			AddListItem(list[i]);
		}
		hadPairs = pairs.Items.Length > 0;
	}

	private void StartUpload(PairList list)
	{
		PairListUploadTask task = new(targetName, list);
		task.Completed += OnUploadCompleted;
		base.TaskProcessor.Enqueue(task);
	}

	private void OnUploadCompleted(AsyncOperation operation)
	{
		if (InvokeRequired)
		{
			BeginInvoke(new AsyncOperation.OperationHandler(OnUploadCompleted), new object[1] { operation });
			return;
		}
		if (7 != operation.State)
		{
			ErrorReporter.ShowErrorReportWithStatus(operation, statusLabel);
			return;
		}
		// Only a completed upload closes the dialog; on failure the user can retry OK.
		DialogResult = System.Windows.Forms.DialogResult.OK;
		Close();
	}

	private void StartHeartbeat()
	{
		HeartbeatTask task = new(targetName);
		task.Completed += OnHeartbeatCompleted;
		base.TaskProcessor.Enqueue(task);
	}

	private void OnHeartbeatCompleted(AsyncOperation operation)
	{
		if (InvokeRequired)
		{
			BeginInvoke(new AsyncOperation.OperationHandler(OnHeartbeatCompleted), new object[1] { operation });
			return;
		}
		if (7 != operation.State)
		{
			ErrorReporter.ShowErrorReportWithStatus(operation, statusLabel);
			return;
		}
		DialogResult = System.Windows.Forms.DialogResult.OK;
		Close();
	}

	private void AddPair()
	{
		if (pairs == null)
		{
			return;
		}
		// Passing null opens the login dialog for a new entry rather than for editing an existing
		// one.
		LoginDialog dialog = new(null);
		if (System.Windows.Forms.DialogResult.OK != dialog.ShowDialog())
		{
			return;
		}
		pairs.AddPair(dialog.CurrentCredentials);
		AddListItem(dialog.CurrentCredentials);
	}

	private void DeleteSelectedPairs()
	{
		// Builds a new list of the unselected pairs instead of removing them in place. If two
		// pairs share a selected name, both are dropped from the list, though RemoveListItem
		// removes one row per call.
		PairList remaining = new();
		System.Collections.Generic.List<string> list = SelectedNames;
		Pair[] all = pairs.Items;
		for (int i = 0; i < all.Length; i++)
		{
			Pair pair = all[i];
			if (list.Contains(pair.Name))
			{
				RemoveListItem(pair);
			}
			else
			{
				remaining.AddPair(pair);
			}
		}
		pairs = remaining;
	}

	private void EditSelectedPair()
	{
		Pair selected = null;
		Pair[] all = pairs.Items;
		for (int i = 0; i < all.Length; i++)
		{
			Pair pair = all[i];
			// SelectedName is null unless exactly one row is selected, so with zero or several
			// selected no pair matches and the exception below is thrown.
			if (SelectedName == pair.Name)
			{
				selected = pair;
				break;
			}
		}
		if (selected == null)
		{
			throw new System.InvalidOperationException(StringTable.Get(6611));
		}
		LoginDialog dialog = new(selected);
		if (System.Windows.Forms.DialogResult.OK != dialog.ShowDialog())
		{
			return;
		}
		// Editing is a remove then an add, so the edited row moves to the end of the list view.
		pairs.RemovePair(selected);
		pairs.AddPair(dialog.CurrentCredentials);
		RemoveListItem(selected);
		AddListItem(dialog.CurrentCredentials);
	}

	protected override void InitGuiControls()
	{
		itemLabel.Text = string.Format(itemLabel.Text, targetName);
	}

	protected override void BindToGuiEvents()
	{
		pairListView.SelectedIndexChanged += OnSelectionChanged;
		pairListView.MouseDoubleClick += OnListDoubleClick;
		addButton.Click += OnAddClick;
		editButton.Click += OnEditClick;
		deleteButton.Click += OnDeleteClick;
		okButton.Click += OnOkClick;
		cancelButton.Click += OnCancelClick;
		helpLinkLabel.Click += OnHelpClick;
	}

	protected override void UpdateStatusBar(string text)
	{
		statusLabel.Text = text;
	}

	protected override void EnableGuiControlsAndShowAnimation(bool animation)
	{
		pairListView.Enabled = !animation;
		addButton.Enabled = !animation;
		editButton.Enabled = !animation;
		deleteButton.Enabled = !animation;
		okButton.Enabled = !animation;
		progressPictureBox.Visible = animation;
		if (!animation)
		{
			// Re-applies the selection rules when the task ends, so edit and delete are not left
			// enabled merely because animation stopped.
			UpdateButtons();
		}
	}

	private void UpdateButtons()
	{
		// Edit needs exactly one selected row; delete accepts one or more.
		editButton.Enabled = pairListView.HasOneSelected;
		deleteButton.Enabled = pairListView.HasSelected;
	}

	private void AddListItem(Pair pair)
	{
		System.Windows.Forms.ListViewItem item = new(pair.Name);
		item.SubItems.Add(pair.Value);
		pairListView.Items.Add(item);
	}

	private void RemoveListItem(Pair pair)
	{
		foreach (System.Windows.Forms.ListViewItem item in pairListView.Items)
		{
			// Rows are matched on the first column only, and the loop breaks after the first
			// match, so only one row is removed per call.
			if (item.SubItems[0].Text != pair.Name)
			{
				continue;
			}
			pairListView.Items.Remove(item);
			break;
		}
	}

	private string SelectedName
	{
		get
		{
			if (!pairListView.HasOneSelected)
			{
				return null;
			}
			return pairListView.SelectedItems[0].SubItems[0].Text;
		}
	}

	private System.Collections.Generic.List<string> SelectedNames
	{
		get
		{
			if (!pairListView.HasSelected)
			{
				return null;
			}
			System.Collections.Generic.List<string> list = new();
			foreach (System.Windows.Forms.ListViewItem listViewItem in pairListView.SelectedItems)
			{
				list.Add(listViewItem.SubItems[0].Text);
			}
			return list;
		}
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		iconPictureBox = new();
		descriptionLabel = new();
		titleLabel = new();
		itemLabel = new();
		separator = new();
		progressPictureBox = new();
		statusStrip = new();
		statusLabel = new();
		pairListView = new();
		nameColumnHeader = new();
		valueColumnHeader = new();
		deleteButton = new();
		editButton = new();
		addButton = new();
		okButton = new();
		cancelButton = new();
		helpLinkLabel = new();
		((System.ComponentModel.ISupportInitialize)iconPictureBox).BeginInit();
		((System.ComponentModel.ISupportInitialize)progressPictureBox).BeginInit();
		statusStrip.SuspendLayout();
		SuspendLayout();
		iconPictureBox.Image = s3browser_win32.Properties.Resources.Image69;
		iconPictureBox.Location = new(16, 15);
		iconPictureBox.Margin = new(4);
		iconPictureBox.Name = StringTable.Get(55111);
		iconPictureBox.Size = new(48, 48);
		iconPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
		iconPictureBox.TabIndex = 0;
		iconPictureBox.TabStop = false;
		descriptionLabel.AutoSize = true;
		descriptionLabel.Location = new(79, 47);
		descriptionLabel.Margin = new(4, 0, 4, 0);
		descriptionLabel.Name = StringTable.Get(55160);
		descriptionLabel.Size = new(532, 16);
		descriptionLabel.TabIndex = 4;
		descriptionLabel.Text = StringTable.Get(6189);
		titleLabel.AutoSize = true;
		titleLabel.Font = new(StringTable.Get(43007), 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte)204);
		titleLabel.Location = new(79, 15);
		titleLabel.Margin = new(4, 0, 4, 0);
		titleLabel.Name = StringTable.Get(53944);
		titleLabel.Size = new(152, 16);
		titleLabel.TabIndex = 14;
		titleLabel.Text = StringTable.Get(6198);
		itemLabel.AutoSize = true;
		itemLabel.Location = new(13, 97);
		itemLabel.Margin = new(4, 0, 4, 0);
		itemLabel.Name = StringTable.Get(52970);
		itemLabel.Size = new(209, 16);
		itemLabel.TabIndex = 19;
		itemLabel.Text = StringTable.Get(6277);
		separator.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		separator.Location = new(16, 81);
		separator.Name = StringTable.Get(53958);
		separator.Size = new(686, 2);
		separator.TabIndex = 35;
		separator.TabStop = false;
		progressPictureBox.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
		progressPictureBox.Image = s3browser_win32.Properties.Resources.Image189;
		progressPictureBox.Location = new(154, 269);
		progressPictureBox.Name = StringTable.Get(54564);
		progressPictureBox.Size = new(25, 25);
		progressPictureBox.TabIndex = 39;
		progressPictureBox.TabStop = false;
		progressPictureBox.Visible = false;
		statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[1] { statusLabel });
		statusStrip.Location = new(0, 491);
		statusStrip.Name = StringTable.Get(54222);
		statusStrip.Size = new(715, 22);
		statusStrip.TabIndex = 42;
		statusStrip.Text = StringTable.Get(54222);
		statusLabel.Name = StringTable.Get(53890);
		statusLabel.Size = new(700, 17);
		statusLabel.Spring = true;
		statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		pairListView.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		pairListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[2]
		{
			nameColumnHeader,
			valueColumnHeader
		});
		pairListView.FullRowSelect = true;
		pairListView.GridLines = true;
		pairListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
		pairListView.HideSelection = false;
		pairListView.Location = new(13, 127);
		pairListView.Name = StringTable.Get(52961);
		pairListView.ShowItemToolTips = true;
		pairListView.Size = new(689, 300);
		pairListView.TabIndex = 43;
		pairListView.UseCompatibleStateImageBehavior = false;
		pairListView.View = System.Windows.Forms.View.Details;
		nameColumnHeader.Name = StringTable.Get(6304);
		nameColumnHeader.Text = StringTable.Get(6640);
		nameColumnHeader.Width = 229;
		valueColumnHeader.Name = StringTable.Get(6624);
		valueColumnHeader.Text = StringTable.Get(6166);
		valueColumnHeader.Width = 308;
		deleteButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
		deleteButton.Enabled = false;
		deleteButton.Image = s3browser_win32.Properties.Resources.Image76;
		deleteButton.Location = new(229, 442);
		deleteButton.Margin = new(4);
		deleteButton.Name = StringTable.Get(62399);
		deleteButton.Size = new(100, 36);
		deleteButton.TabIndex = 48;
		deleteButton.Text = StringTable.Get(62371);
		deleteButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
		deleteButton.UseVisualStyleBackColor = true;
		editButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
		editButton.Enabled = false;
		editButton.Image = s3browser_win32.Properties.Resources.Image85;
		editButton.Location = new(121, 442);
		editButton.Margin = new(4);
		editButton.Name = StringTable.Get(62098);
		editButton.Size = new(100, 36);
		editButton.TabIndex = 47;
		editButton.Text = StringTable.Get(62084);
		editButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
		editButton.UseVisualStyleBackColor = true;
		addButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
		addButton.Image = s3browser_win32.Properties.Resources.Image6;
		addButton.Location = new(13, 442);
		addButton.Margin = new(4);
		addButton.Name = StringTable.Get(62344);
		addButton.Size = new(100, 36);
		addButton.TabIndex = 46;
		addButton.Text = StringTable.Get(62387);
		addButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
		addButton.UseVisualStyleBackColor = true;
		okButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
		okButton.Image = s3browser_win32.Properties.Resources.Image138;
		okButton.Location = new(494, 442);
		okButton.Margin = new(4);
		okButton.Name = StringTable.Get(62357);
		okButton.Size = new(100, 36);
		okButton.TabIndex = 44;
		okButton.Text = StringTable.Get(62367);
		okButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
		okButton.UseVisualStyleBackColor = true;
		cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
		cancelButton.Image = s3browser_win32.Properties.Resources.Image29;
		cancelButton.Location = new(602, 442);
		cancelButton.Margin = new(4);
		cancelButton.Name = StringTable.Get(54150);
		cancelButton.Size = new(100, 36);
		cancelButton.TabIndex = 45;
		cancelButton.Text = StringTable.Get(54572);
		cancelButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
		cancelButton.UseVisualStyleBackColor = true;
		helpLinkLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
		helpLinkLabel.AutoSize = true;
		helpLinkLabel.Location = new(629, 9);
		helpLinkLabel.Name = StringTable.Get(54206);
		helpLinkLabel.Size = new(73, 16);
		helpLinkLabel.TabIndex = 49;
		((System.Windows.Forms.Label)helpLinkLabel).TabStop = true;
		helpLinkLabel.Text = StringTable.Get(54552);
		AutoScaleDimensions = new(8f, 16f);
		AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		ClientSize = new(715, 513);
		Controls.Add(helpLinkLabel);
		Controls.Add(deleteButton);
		Controls.Add(editButton);
		Controls.Add(addButton);
		Controls.Add(okButton);
		Controls.Add(cancelButton);
		Controls.Add(pairListView);
		Controls.Add(statusStrip);
		Controls.Add(progressPictureBox);
		Controls.Add(separator);
		Controls.Add(itemLabel);
		Controls.Add(titleLabel);
		Controls.Add(descriptionLabel);
		Controls.Add(iconPictureBox);
		Font = new(StringTable.Get(43007), 9.75f);
		Margin = new(4);
		Name = StringTable.Get(6145);
		StartPosition = System.Windows.Forms.FormStartPosition.Manual;
		Text = StringTable.Get(6198);
		((System.ComponentModel.ISupportInitialize)iconPictureBox).EndInit();
		((System.ComponentModel.ISupportInitialize)progressPictureBox).EndInit();
		statusStrip.ResumeLayout(false);
		statusStrip.PerformLayout();
		ResumeLayout(false);
		PerformLayout();
	}

	private void OnShown(object sender, System.EventArgs e)
	{
		StartFetch();
	}

	private void OnSelectionChanged(object sender, System.EventArgs e)
	{
		UpdateButtons();
	}

	private void OnListDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
	{
		EditSelectedPair();
	}

	private void OnAddClick(object sender, System.EventArgs e)
	{
		AddPair();
	}

	private void OnEditClick(object sender, System.EventArgs e)
	{
		EditSelectedPair();
	}

	private void OnDeleteClick(object sender, System.EventArgs e)
	{
		DeleteSelectedPairs();
	}

	private void OnOkClick(object sender, System.EventArgs e)
	{
		if (pairs == null)
		{
			return;
		}
		// Example: 3 pairs fetched, all deleted, so Items is empty while hadPairs is true and a
		// heartbeat is sent instead of an upload. If 0 were fetched and none added, the dialog
		// closes with OK and nothing is sent.
		if (pairs.Items.Length > 0)
		{
			StartUpload(pairs);
			return;
		}
		if (hadPairs)
		{
			StartHeartbeat();
			return;
		}
		DialogResult = System.Windows.Forms.DialogResult.OK;
		Close();
	}

	private void OnCancelClick(object sender, System.EventArgs e)
	{
		// Local edits are discarded; no task is queued.
		DialogResult = System.Windows.Forms.DialogResult.Cancel;
		Close();
	}

	private static void OnHelpClick(object sender, System.EventArgs e)
	{
		HelpLauncher.ShowHelpTopic(AppStrings.Message25);
	}
}
