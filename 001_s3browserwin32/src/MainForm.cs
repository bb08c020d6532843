/// <summary>
/// A Windows Forms dialog that collects a bucket, a user name and three option flags, then runs a
/// creation chain and shows its result in place of the inputs. When first shown it queues two
/// background loads, one filling itemRegistry and one filling the bucket combo box. Create starts a
/// queued check task; its handler runs up to three requests in turn through
/// WorkerPool.ProcessWithRetry and then queues a RecordLoader, whose handler fills the lazily
/// created ResultBox. Every completion handler re-posts itself with BeginInvoke when called off the
/// UI thread, so control updates happen on the form's thread.
/// </summary>
public class MainForm : BaseTaskForm {
    private OutputBox outputBox;
    private ItemRegistry itemRegistry = new ItemRegistry();
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.PictureBox logoPictureBox;
    private System.Windows.Forms.Label descriptionLabel;
    private System.Windows.Forms.Label titleLabel;
    private System.Windows.Forms.Label bucketHintLabel;
    private System.Windows.Forms.Label bucketLabel;
    private System.Windows.Forms.ComboBox bucketComboBox;
    private System.Windows.Forms.Button createButton;
    private System.Windows.Forms.Button closeButton;
    private System.Windows.Forms.PictureBox progressPictureBox;
    private System.Windows.Forms.Label userNameLabel;
    private System.Windows.Forms.Label userNameHintLabel;
    private System.Windows.Forms.Label optionsLabel;
    private System.Windows.Forms.CheckBox firstOptionCheckBox;
    private System.Windows.Forms.CheckBox secondOptionCheckBox;
    private System.Windows.Forms.Label optionsHintLabel;
    private System.Windows.Forms.CheckBox thirdOptionCheckBox;
    private System.Windows.Forms.TextBox userNameTextBox;
    private System.Windows.Forms.Button browseButton;
    private System.Windows.Forms.ToolTip toolTip;
    private HoverLinkLabel helpLink;
    private System.Windows.Forms.StatusStrip statusStrip;
    private System.Windows.Forms.ToolStripStatusLabel statusLabel;
    private SunkenBorderControl separator;
    private System.Windows.Forms.Button resetButton;
    /// <summary>
    /// Built on first access. Top 97 matches bucketLabel's top, and the height runs down to
    /// resetButton's top, so once brought to front it covers the whole input area. With a
    /// 630-pixel-wide form the width is 630 - 13 - 15 = 602. The four-side anchor makes it resize
    /// with the form.
    /// </summary>
    private OutputBox ResultBox {
        get {
            if (outputBox == null) {
                outputBox = new OutputBox();
                outputBox.Parent = this;
                outputBox.Left = 13;
                outputBox.Top = 97;
                outputBox.Width = this.Width - 13 - 15;
                outputBox.Height = this.resetButton.Top - outputBox.Top;
                outputBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
                outputBox.BringToFront();
            }

            return outputBox;
        }
    }

    /// <summary>
    /// InitializeComponent must run first because the next two calls touch its controls. The
    /// generated user name is set before BindToGuiEvents, so that first TextChanged does not reach
    /// UpdateCreateButtonState. The loads wait for Shown.
    /// </summary>
    public MainForm() : base(new System.Drawing.Size(630, 530)) {
        this.InitializeComponent();
        InitGuiControls();
        BindToGuiEvents();
        RestoreSizeAndPosition();
        Shown += new System.EventHandler(this.OnShown);
    }

    private void LoadBuckets() {
        FeedDownloadTask bucketsTask = new FeedDownloadTask();

        bucketsTask.Completed += new AsyncOperation.OperationHandler(this.OnBucketsLoaded);

        base.TaskProcessor.Enqueue(bucketsTask);
    }

    /// <summary>
    /// State 7 takes the success path. The combo box is cleared before that check, so a failed load
    /// leaves it empty.
    /// </summary>
    private void OnBucketsLoaded(AsyncOperation op) {
        if (this.InvokeRequired) {
            this.BeginInvoke(new AsyncOperation.OperationHandler(this.OnBucketsLoaded), op);
        } else {
            bucketComboBox.Items.Clear();

            if (7 == op.State) {
                RequestContext[] buckets = ((FeedDownloadTask)op).Items;
                foreach (RequestContext bucket in buckets) {
                    bucketComboBox.Items.Add(bucket.Name);
                }

                // With no endpoint value the first loaded name is picked. Otherwise the endpoint
                // value is placed in the text even if no loaded name matches it. Either assignment
                // raises TextChanged, which recomputes the Create button state.
                if (string.IsNullOrEmpty(ApiContext.EndpointUrl)) {
                    if (bucketComboBox.Items.Count > 0) {
                        bucketComboBox.Text = bucketComboBox.Items[0].ToString();
                    }
                } else {
                    bucketComboBox.Text = ApiContext.EndpointUrl;
                }
            } else {
                // Failure is only logged; the user sees no status message.
                Logger.Instance.LogWarning(StringTable.a(58064));
            }
        }
    }

    private void LoadEntries() {
        EntryListLoader entriesTask = new EntryListLoader();

        entriesTask.Completed += new AsyncOperation.OperationHandler(this.OnEntriesLoaded);

        base.TaskProcessor.Enqueue(entriesTask);
    }

    /// <summary>
    /// Entries are appended one by one, and the registry is not cleared first, so they add to
    /// whatever it already holds.
    /// </summary>
    private void OnEntriesLoaded(AsyncOperation op) {
        if (this.InvokeRequired) {
            this.BeginInvoke(new AsyncOperation.OperationHandler(this.OnEntriesLoaded), op);
        } else {
            if (7 == op.State) {
                CacheItem[] entries = ((EntryListLoader)op).Entries;

                for (int index = 0; index < entries.Length; index++) {
                    CacheItem entry = entries[index];

                    itemRegistry.Add(entry);
                }
            } else {
                Logger.Instance.LogWarning(StringTable.a(58092));
            }
        }
    }

    /// <summary>
    /// Runs the whole create sequence off a single queued check task. The account name and key
    /// material ride along in UserState as a two-element array, so OnCheckFinished can read them back in
    /// that same order.
    /// </summary>
    private void StartCreation(string ownerName, string userName, Credentials credentials) {
        ToggleTask checkTask = new ToggleTask(ownerName);
        checkTask.UserState = new object[] { userName, credentials };

        checkTask.Completed += new AsyncOperation.OperationHandler(this.OnCheckFinished);

        base.TaskProcessor.Enqueue(checkTask);
    }

    /// <summary>
    /// The UserState indices 0 and 1 must match the array order built in StartCreation. The post
    /// step runs only when the check reports IsEnabled as false. Each later request runs inline on
    /// this thread after marshalling. The first one that fails reports into the status label and
    /// returns, so no later step runs.
    /// </summary>
    private void OnCheckFinished(AsyncOperation op) {
        if (this.InvokeRequired) {
            this.BeginInvoke(new AsyncOperation.OperationHandler(this.OnCheckFinished), op);
        } else {
            if (7 == op.State) {
                bool enabled = ((ToggleTask)op).IsEnabled;
                if (!enabled) {
                    PostRequestTask postTask = new PostRequestTask(op.BucketName, AppSettings.Instance.Alias.Value);
                    if (!WorkerPool.ProcessWithRetry(postTask)) {
                        ErrorReporter.ShowErrorReportWithStatus(postTask, this.statusLabel);
                        return;
                    }
                }

                string userName = (string)((object[])op.UserState)[0];
                Credentials credentials = (Credentials)((object[])op.UserState)[1];

                // Only the user name is passed; the Credentials object is used by the profile
                // request below.
                AccountCreateRequest createRequest = new AccountCreateRequest(userName, null);
                if (!WorkerPool.ProcessWithRetry(createRequest)) {
                    ErrorReporter.ShowErrorReportWithStatus(createRequest, this.statusLabel);
                    return;
                }

                ProfileRequest profileRequest = new ProfileRequest(credentials);
                if (!WorkerPool.ProcessWithRetry(profileRequest)) {
                    ErrorReporter.ShowErrorReportWithStatus(profileRequest, this.statusLabel);
                    return;
                }

                // The last step is queued again rather than run inline, and its result arrives in
                // OnRecordLoaded.
                RecordLoader recordLoader = new RecordLoader(userName);

                recordLoader.Completed += new AsyncOperation.OperationHandler(this.OnRecordLoaded);

                base.TaskProcessor.Enqueue(recordLoader);
            } else {
                ErrorReporter.ShowErrorReportWithStatus(op, this.statusLabel);
            }
        }
    }

    /// <summary>
    /// On success the form switches to result mode. ResultBox shows the record's Value and Note and
    /// keeps a Credential for the current bucket text. Create is hidden and Reset, which sits at
    /// the same location and size, is shown in its place. Close gets a different caption and image,
    /// which OnResetClick restores.
    /// </summary>
    private void OnRecordLoaded(AsyncOperation op) {
        if (this.InvokeRequired) {
            this.BeginInvoke(new AsyncOperation.OperationHandler(this.OnRecordLoaded), op);
        } else {
            if (7 == op.State) {
                ResultBox.Visible = true;
                ResultBox.NameText = ((RecordLoader)op).Record.Value;
                ResultBox.ValueText = ((RecordLoader)op).Record.Note;
                ResultBox.currentItem = new Credential(bucketComboBox.Text);
                createButton.Visible = false;
                this.resetButton.Visible = true;
                closeButton.Text = StringTable.a(55129);
                closeButton.Image = s3browser_win32.Properties.Resources.Image138;
            } else {
                ErrorReporter.ShowErrorReportWithStatus(op, this.statusLabel);
            }
        }
    }

    /// <summary>
    /// Runs from the constructor and from OnResetClick, so every reset yields a new user name with
    /// a fresh short id after the fixed prefix.
    /// </summary>
    protected override void InitGuiControls() {
        userNameTextBox.Text = StringTable.a(58686) + IdGenerator.NewShortId();
    }

    protected override void BindToGuiEvents() {
        bucketComboBox.TextChanged += new System.EventHandler(this.OnBucketTextChanged);
        firstOptionCheckBox.CheckedChanged += new System.EventHandler(this.OnFirstOptionChanged);
        secondOptionCheckBox.CheckedChanged += new System.EventHandler(this.OnSecondOptionChanged);
        thirdOptionCheckBox.CheckedChanged += new System.EventHandler(this.OnThirdOptionChanged);
        userNameTextBox.TextChanged += new System.EventHandler(this.OnUserNameTextChanged);
        this.helpLink.Click += new System.EventHandler(OnHelpLinkClick);
        this.browseButton.Click += new System.EventHandler(this.OnBrowseClick);
        this.resetButton.Click += new System.EventHandler(this.OnResetClick);
        createButton.Click += new System.EventHandler(this.OnCreateClick);
        closeButton.Click += new System.EventHandler(this.OnCloseClick);
    }

    protected override void UpdateStatusBar(string text) {
        this.statusLabel.Text = text;
    }

    /// <summary>
    /// True shows the progress image and disables the inputs, Create and Reset. Browse and Close
    /// are not touched here.
    /// </summary>
    protected override void EnableGuiControlsAndShowAnimation(bool animate) {
        progressPictureBox.Visible = animate;
        bucketComboBox.Enabled = !animate;
        userNameTextBox.Enabled = !animate;
        secondOptionCheckBox.Enabled = !animate;

        bucketLabel.Enabled = !animate;
        userNameLabel.Enabled = !animate;

        createButton.Enabled = !animate;
        this.resetButton.Enabled = !animate;

        firstOptionCheckBox.Enabled = !animate;
        optionsLabel.Enabled = !animate;
        thirdOptionCheckBox.Enabled = !animate;
    }

    /// <summary>
    /// All three conditions must hold. For example, bucket "x" and user "u" with no option checked
    /// leaves the button disabled.
    /// </summary>
    private void UpdateCreateButtonState() {
        this.createButton.Enabled = !string.IsNullOrEmpty(bucketComboBox.Text);
        this.createButton.Enabled &= !string.IsNullOrEmpty(userNameTextBox.Text);
        this.createButton.Enabled = this.createButton.Enabled && (firstOptionCheckBox.Checked || secondOptionCheckBox.Checked || thirdOptionCheckBox.Checked);
    }

    protected override void Dispose(bool disposing) {
        if (disposing && (components != null)) {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Create starts disabled until UpdateCreateButtonState runs. Reset shares Create's position
    /// and size but starts hidden and disabled. The first option starts checked. Close carries
    /// DialogResult.Cancel.
    /// </summary>
    private void InitializeComponent() {
        this.components = new System.ComponentModel.Container();
        this.logoPictureBox = new System.Windows.Forms.PictureBox();
        this.descriptionLabel = new System.Windows.Forms.Label();
        this.titleLabel = new System.Windows.Forms.Label();
        this.bucketHintLabel = new System.Windows.Forms.Label();
        this.bucketLabel = new System.Windows.Forms.Label();
        this.bucketComboBox = new System.Windows.Forms.ComboBox();
        this.createButton = new System.Windows.Forms.Button();
        this.closeButton = new System.Windows.Forms.Button();
        this.progressPictureBox = new System.Windows.Forms.PictureBox();
        this.userNameLabel = new System.Windows.Forms.Label();
        this.userNameHintLabel = new System.Windows.Forms.Label();
        this.optionsLabel = new System.Windows.Forms.Label();
        this.firstOptionCheckBox = new System.Windows.Forms.CheckBox();
        this.secondOptionCheckBox = new System.Windows.Forms.CheckBox();
        this.thirdOptionCheckBox = new System.Windows.Forms.CheckBox();
        this.optionsHintLabel = new System.Windows.Forms.Label();
        this.userNameTextBox = new System.Windows.Forms.TextBox();
        this.browseButton = new System.Windows.Forms.Button();
        this.toolTip = new System.Windows.Forms.ToolTip(this.components);
        this.helpLink = new HoverLinkLabel();
        this.statusStrip = new System.Windows.Forms.StatusStrip();
        this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
        this.separator = new SunkenBorderControl();
        this.resetButton = new System.Windows.Forms.Button();
        ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.progressPictureBox)).BeginInit();
        this.statusStrip.SuspendLayout();
        this.SuspendLayout();
        this.logoPictureBox.Image = s3browser_win32.Properties.Resources.Image27;
        this.logoPictureBox.Location = new System.Drawing.Point(16, 15);
        this.logoPictureBox.Margin = new System.Windows.Forms.Padding(4);
        this.logoPictureBox.Name = StringTable.a(54548);
        this.logoPictureBox.Size = new System.Drawing.Size(48, 48);
        this.logoPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
        this.logoPictureBox.TabIndex = 0;
        this.logoPictureBox.TabStop = false;
        this.descriptionLabel.AutoSize = true;
        this.descriptionLabel.Location = new System.Drawing.Point(79, 47);
        this.descriptionLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.descriptionLabel.Name = StringTable.a(54269);
        this.descriptionLabel.Size = new System.Drawing.Size(525, 16);
        this.descriptionLabel.TabIndex = 4;
        this.descriptionLabel.Text = StringTable.a(58783);
        this.titleLabel.AutoSize = true;
        this.titleLabel.Font = new System.Drawing.Font(StringTable.a(43007), 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
        this.titleLabel.Location = new System.Drawing.Point(79, 15);
        this.titleLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.titleLabel.Name = StringTable.a(53944);
        this.titleLabel.Size = new System.Drawing.Size(216, 16);
        this.titleLabel.TabIndex = 14;
        this.titleLabel.Text = StringTable.a(58581);
        this.bucketHintLabel.AutoSize = true;
        this.bucketHintLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        this.bucketHintLabel.Location = new System.Drawing.Point(30, 155);
        this.bucketHintLabel.Name = StringTable.a(42850);
        this.bucketHintLabel.Size = new System.Drawing.Size(573, 16);
        this.bucketHintLabel.TabIndex = 19;
        this.bucketHintLabel.Text = StringTable.a(58568);
        this.createButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
        this.createButton.Enabled = false;
        this.createButton.Image = s3browser_win32.Properties.Resources.Image138;
        this.createButton.Location = new System.Drawing.Point(220, 421);
        this.createButton.Margin = new System.Windows.Forms.Padding(4);
        this.createButton.Name = StringTable.a(58869);
        this.createButton.Size = new System.Drawing.Size(273, 36);
        this.createButton.TabIndex = 5;
        this.createButton.Text = StringTable.a(58854);
        this.createButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.createButton.UseVisualStyleBackColor = true;
        this.closeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.closeButton.Image = s3browser_win32.Properties.Resources.Image29;
        this.closeButton.Location = new System.Drawing.Point(501, 421);
        this.closeButton.Margin = new System.Windows.Forms.Padding(4);
        this.closeButton.Name = StringTable.a(54121);
        this.closeButton.Size = new System.Drawing.Size(100, 36);
        this.closeButton.TabIndex = 6;
        this.closeButton.Text = StringTable.a(54572);
        this.closeButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.closeButton.UseVisualStyleBackColor = true;
        this.progressPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.progressPictureBox.Image = s3browser_win32.Properties.Resources.Image189;
        this.progressPictureBox.Location = new System.Drawing.Point(188, 427);
        this.progressPictureBox.Name = StringTable.a(54564);
        this.progressPictureBox.Size = new System.Drawing.Size(25, 25);
        this.progressPictureBox.TabIndex = 38;
        this.progressPictureBox.TabStop = false;
        this.progressPictureBox.Visible = false;
        this.userNameLabel.AutoSize = true;
        this.userNameLabel.Location = new System.Drawing.Point(13, 187);
        this.userNameLabel.Name = StringTable.a(58479);
        this.userNameLabel.Size = new System.Drawing.Size(199, 16);
        this.userNameLabel.TabIndex = 39;
        this.userNameLabel.Text = StringTable.a(58518);
        this.userNameHintLabel.AutoSize = true;
        this.userNameHintLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        this.userNameHintLabel.Location = new System.Drawing.Point(31, 240);
        this.userNameHintLabel.Name = StringTable.a(42802);
        this.userNameHintLabel.Size = new System.Drawing.Size(503, 16);
        this.userNameHintLabel.TabIndex = 41;
        this.userNameHintLabel.Text = StringTable.a(59324);
        this.optionsLabel.AutoSize = true;
        this.optionsLabel.Location = new System.Drawing.Point(13, 277);
        this.optionsLabel.Name = StringTable.a(59369);
        this.optionsLabel.Size = new System.Drawing.Size(240, 16);
        this.optionsLabel.TabIndex = 42;
        this.optionsLabel.Text = StringTable.a(58896);
        this.firstOptionCheckBox.AutoSize = true;
        this.firstOptionCheckBox.Checked = true;
        this.firstOptionCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
        this.firstOptionCheckBox.Location = new System.Drawing.Point(33, 306);
        this.firstOptionCheckBox.Name = StringTable.a(58545);
        this.firstOptionCheckBox.Size = new System.Drawing.Size(96, 20);
        this.firstOptionCheckBox.TabIndex = 2;
        this.firstOptionCheckBox.Text = StringTable.a(58534);
        this.firstOptionCheckBox.UseVisualStyleBackColor = true;
        this.secondOptionCheckBox.AutoSize = true;
        this.secondOptionCheckBox.Location = new System.Drawing.Point(34, 332);
        this.secondOptionCheckBox.Name = StringTable.a(58417);
        this.secondOptionCheckBox.Size = new System.Drawing.Size(113, 20);
        this.secondOptionCheckBox.TabIndex = 3;
        this.secondOptionCheckBox.Text = StringTable.a(58400);
        this.secondOptionCheckBox.UseVisualStyleBackColor = true;
        this.thirdOptionCheckBox.AutoSize = true;
        this.thirdOptionCheckBox.Location = new System.Drawing.Point(34, 358);
        this.thirdOptionCheckBox.Name = StringTable.a(58449);
        this.thirdOptionCheckBox.Size = new System.Drawing.Size(92, 20);
        this.thirdOptionCheckBox.TabIndex = 4;
        this.thirdOptionCheckBox.Text = StringTable.a(58656);
        this.thirdOptionCheckBox.UseVisualStyleBackColor = true;
        this.optionsHintLabel.AutoSize = true;
        this.optionsHintLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        this.optionsHintLabel.Location = new System.Drawing.Point(30, 386);
        this.optionsHintLabel.Name = StringTable.a(58711);
        this.optionsHintLabel.Size = new System.Drawing.Size(386, 16);
        this.optionsHintLabel.TabIndex = 46;
        this.optionsHintLabel.Text = StringTable.a(58716);
        this.userNameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
        this.userNameTextBox.Location = new System.Drawing.Point(33, 215);
        this.userNameTextBox.Name = StringTable.a(58380);
        this.userNameTextBox.Size = new System.Drawing.Size(568, 22);
        this.userNameTextBox.TabIndex = 1;
        this.browseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.browseButton.DialogResult = System.Windows.Forms.DialogResult.None;
        this.browseButton.Image = s3browser_win32.Properties.Resources.Image18;
        this.browseButton.Location = new System.Drawing.Point(569, 123);
        this.browseButton.Margin = new System.Windows.Forms.Padding(4);
        this.browseButton.Name = StringTable.a(62517);
        this.browseButton.Size = new System.Drawing.Size(32, 27);
        this.browseButton.TabIndex = 47;
        this.browseButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.toolTip.SetToolTip(this.browseButton, StringTable.a(58438));
        this.browseButton.UseVisualStyleBackColor = true;
        this.helpLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.helpLink.AutoSize = true;
        this.helpLink.Location = new System.Drawing.Point(537, 9);
        this.helpLink.Name = StringTable.a(54206);
        this.helpLink.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.helpLink.Size = new System.Drawing.Size(73, 16);
        this.helpLink.TabIndex = 48;
        this.helpLink.TabStop = true;
        this.helpLink.Text = StringTable.a(54552);
        this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabel});
        this.statusStrip.Location = new System.Drawing.Point(0, 470);
        this.statusStrip.Name = StringTable.a(54222);
        this.statusStrip.Size = new System.Drawing.Size(614, 22);
        this.statusStrip.TabIndex = 49;
        this.statusStrip.Text = StringTable.a(54222);
        this.statusLabel.Name = StringTable.a(53890);
        this.statusLabel.Size = new System.Drawing.Size(733, 17);
        this.statusLabel.Spring = true;
        this.statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.separator.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
        this.separator.Location = new System.Drawing.Point(16, 81);
        this.separator.Name = StringTable.a(53958);
        this.separator.Size = new System.Drawing.Size(588, 2);
        this.separator.TabIndex = 50;
        this.separator.TabStop = false;
        this.resetButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
        this.resetButton.Enabled = false;
        this.resetButton.Image = s3browser_win32.Properties.Resources.Image138;
        this.resetButton.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
        this.resetButton.Location = new System.Drawing.Point(220, 421);
        this.resetButton.Margin = new System.Windows.Forms.Padding(4);
        this.resetButton.Name = StringTable.a(59222);
        this.resetButton.Size = new System.Drawing.Size(273, 36);
        this.resetButton.TabIndex = 51;
        this.resetButton.Text = StringTable.a(59215);
        this.resetButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.resetButton.UseVisualStyleBackColor = true;
        this.resetButton.Visible = false;
        this.bucketLabel.AutoSize = true;
        this.bucketLabel.Location = new System.Drawing.Point(13, 97);
        this.bucketLabel.Name = StringTable.a(59259);
        this.bucketLabel.Size = new System.Drawing.Size(232, 16);
        this.bucketLabel.TabIndex = 20;
        this.bucketLabel.Text = StringTable.a(59234);
        this.bucketComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
        this.bucketComboBox.FormattingEnabled = true;
        this.bucketComboBox.Location = new System.Drawing.Point(33, 125);
        this.bucketComboBox.Name = StringTable.a(59274);
        this.bucketComboBox.Size = new System.Drawing.Size(529, 24);
        this.bucketComboBox.TabIndex = 0;
        this.Name = StringTable.a(58939);
        this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
        this.Text = StringTable.a(58581);
        this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(614, 492);
        this.Controls.Add(this.separator);
        this.Controls.Add(this.statusStrip);
        this.Controls.Add(this.helpLink);
        this.Controls.Add(this.browseButton);
        this.Controls.Add(this.bucketComboBox);
        this.Controls.Add(this.bucketLabel);
        this.Controls.Add(this.bucketHintLabel);
        this.Controls.Add(this.titleLabel);
        this.Controls.Add(this.descriptionLabel);
        this.Controls.Add(this.logoPictureBox);
        this.Controls.Add(this.resetButton);
        this.Controls.Add(this.createButton);
        this.Controls.Add(this.userNameTextBox);
        this.Controls.Add(this.optionsHintLabel);
        this.Controls.Add(this.thirdOptionCheckBox);
        this.Controls.Add(this.secondOptionCheckBox);
        this.Controls.Add(this.firstOptionCheckBox);
        this.Controls.Add(this.optionsLabel);
        this.Controls.Add(this.userNameHintLabel);
        this.Controls.Add(this.userNameLabel);
        this.Controls.Add(this.progressPictureBox);
        this.Controls.Add(this.closeButton);
        this.Font = new System.Drawing.Font(StringTable.a(43007), 9.75F);
        this.Margin = new System.Windows.Forms.Padding(4);
        ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.progressPictureBox)).EndInit();
        this.statusStrip.ResumeLayout(false);
        this.statusStrip.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();

    }
    /// <summary>
    /// Both loads are only queued here. Which one completes first depends on the task processor.
    /// </summary>
    private void OnShown(object sender, System.EventArgs e) {
        LoadEntries();
        LoadBuckets();
    }

    /// <summary>
    /// This handler and the four below each recompute the Create button state, so it follows every
    /// edit to the bucket text, the user name or any option.
    /// </summary>
    private void OnBucketTextChanged(object sender, System.EventArgs e) {
        UpdateCreateButtonState();
    }

    private void OnUserNameTextChanged(object sender, System.EventArgs e) {
        UpdateCreateButtonState();
    }

    private void OnFirstOptionChanged(object sender, System.EventArgs e) {
        UpdateCreateButtonState();
    }

    private void OnSecondOptionChanged(object sender, System.EventArgs e) {
        UpdateCreateButtonState();
    }

    private void OnThirdOptionChanged(object sender, System.EventArgs e) {
        UpdateCreateButtonState();
    }

    private static void OnHelpLinkClick(object sender, System.EventArgs e) {
        HelpLauncher.ShowHelpTopic(AppStrings.Message06);
    }

    /// <summary>
    /// The current combo text seeds the browser dialog. Only an OK result replaces the text, and
    /// that also re-runs the enable check through TextChanged.
    /// </summary>
    private void OnBrowseClick(object sender, System.EventArgs e) {
        BrowserForm browserForm = new BrowserForm(new Credential(bucketComboBox.Text), true);
        if (System.Windows.Forms.DialogResult.OK == browserForm.ShowDialog()) {
            bucketComboBox.Text = browserForm.SelectedPath;
        }
    }

    /// <summary>
    /// This undoes OnRecordLoaded's result mode and restores Close's caption and image from the
    /// designer. The bucket text and option boxes keep their values.
    /// </summary>
    private void OnResetClick(object sender, System.EventArgs e) {
        ResultBox.Visible = false;
        this.resetButton.Visible = false;
        InitGuiControls();
        closeButton.Text = StringTable.a(54572);
        createButton.Visible = true;
        closeButton.Image = s3browser_win32.Properties.Resources.Image29;
    }

    /// <summary>
    /// The bucket text is parsed into a Credential. Its UserName becomes the owner checked first.
    /// The message is built from the typed user name, that credential and the three option flags.
    /// </summary>
    private void OnCreateClick(object sender, System.EventArgs e) {
        Credential credential = new Credential(bucketComboBox.Text);
        StartCreation(credential.UserName, userNameTextBox.Text, ItemRegistry.BuildMessage(userNameTextBox.Text, credential, firstOptionCheckBox.Checked, secondOptionCheckBox.Checked, thirdOptionCheckBox.Checked));
    }

    private void OnCloseClick(object sender, System.EventArgs e) {
        DialogResult = System.Windows.Forms.DialogResult.Cancel;
        base.Close();
    }
}
