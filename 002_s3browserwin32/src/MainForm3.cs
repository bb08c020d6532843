/*
 * A dialog that turns a chosen set of bucket files and folders into a list of web links. The list
 * can use HTTPS, a custom or distribution host, and an optional signed expiry. Once the window is
 * shown, AddEntries takes plain files directly and queues a listing per folder. Each listing
 * result is merged into the shared files list and then starts a distribution lookup, whose result
 * feeds UpdateHost. GenerateLinks rebuilds the whole text box from files and the current options
 * on every option change. ConvertLinks sends each line to a LineItem task and collects the results
 * back into the box. Task callbacks hop to the UI thread with BeginInvoke before touching
 * controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using s3browser_win32.Properties;

public class ApplyExtendedMode : BaseTaskForm
{
    /// <summary>
    /// Task state that every callback treats as success; any other value takes the error path.
    /// </summary>
    private const int SucceededState = 7;

    private string bucketName;
    private string region;
    /// <summary>
    /// Starts as the bucket name in LoadSettings and becomes the Title of the first matching
    /// distribution once one is found.
    /// </summary>
    private string distributionHost;
    /// <summary>
    /// Shared by AddEntries and OnFolderListed, and read by GenerateLinks; it only grows while the
    /// dialog is open.
    /// </summary>
    private List<FileItem> files;
    private bool hasSeveralDistributions;
    /// <summary>
    /// Number of lines sent for conversion; it is the divisor for progress and the count that marks
    /// conversion as finished.
    /// </summary>
    private int linkCount;
    private IContainer components;
    private PictureBox iconPictureBox;
    private Label descriptionLabel;
    private Label titleLabel;
    private Button closeButton;
    private Label optionsLabel;
    private CheckBox httpsCheckBox;
    private CheckBox expireInCheckBox;
    private Label expirationLabel;
    private NumericUpDown minutesUpDown;
    private Label minutesLabel;
    private CheckBox expireAtCheckBox;
    private DateTimePicker expireAtPicker;
    private Label hostInfoLabel;
    private TextBox hostTextBox;
    private Label hostLabel;
    private Button copyButton;
    private PictureBox busyPictureBox;
    private StatusStrip statusStrip;
    private ToolStripStatusLabel statusLabel;
    private CheckBox distributionCheckBox;
    private SunkenBorderControl separator;
    private TextBox linksTextBox;
    private Button convertButton;
    private ProgressBar progressBar;

    /// <summary>
    /// entries are the chosen files and folders; null (or none) makes links for the whole bucket.
    /// They are added once the window is shown, so listing callbacks can post to its handle.
    /// </summary>
    public ApplyExtendedMode(string bucket, FileItem[] entries) : base(new Size(715, 698))
    {
        InitializeComponent();
        RestoreSizeAndPosition();
        bucketName = bucket;
        // The bucket's cached region, else the account's default, as the tasks pick it.
        region = StringMap.Get(bucket) ?? AccountManager.SelectedAccount.DefaultRegionCode;
        files = new List<FileItem>();
        // Settings are restored before handlers are bound, so setting each checkbox here does not
        // trigger CheckedChanged link rebuilds.
        InitGuiControls();
        BindToGuiEvents();
        EventRelay relay = new EventRelay();
        relay.owner = this;
        relay.files = entries;
        // The relay carries entries to the Shown event, so the tasks start only after the window
        // handle exists for BeginInvoke.
        Shown += new EventHandler(relay.HandleEvent);
    }

    private void AddEntries(FileItem[] entries)
    {
        // No selection means the whole bucket: a listing with a null prefix.
        if (entries == null || entries.Length == 0)
        {
            ListFolder(null);
            return;
        }
        foreach (FileItem entry in entries)
        {
            if (entry.HasSuffix)
            {
                ListFolder(entry.Name);
            }
            else
            {
                files.Add(entry);
            }
        }
        // Shows links for the plain files at once; folder contents arrive later through
        // OnFolderListed.
        UpdateHost();
    }

    private void ListFolder(string prefix)
    {
        // Completion comes back through OnFolderListed, which may run off the UI thread.
        XmlPageCrawler task = new XmlPageCrawler(bucketName, prefix, null, 0, 0, null);
        task.Completed += new AsyncOperation.OperationHandler(OnFolderListed);
        TaskProcessor.Enqueue(task);
    }

    private void OnFolderListed(AsyncOperation task)
    {
        if (InvokeRequired)
        {
            BeginInvoke(new AsyncOperation.OperationHandler(OnFolderListed), new object[] { task });
            return;
        }
        // On failure the status bar shows the error and no distribution lookup runs for this
        // listing.
        if (task.State != SucceededState)
        {
            ErrorReporter.ShowErrorReportWithStatus(task, statusLabel);
            return;
        }
        XmlPageCrawler listing = task as XmlPageCrawler;
        if (listing.Pages == null || listing.Pages.Length == 0)
        {
            return;
        }
        foreach (ItemRecord candidate in listing.Pages)
        {
            if (candidate.Children == null || candidate.Children.Length == 0)
            {
                continue;
            }
            foreach (FileItem entry in candidate.Children)
            {
                // Only children without the suffix flag are added; nested folders are not listed
                // further.
                if (!entry.HasSuffix)
                {
                    files.Add(entry);
                }
            }
        }
        // Every successful listing starts its own distribution lookup, so selecting three folders
        // queries three times.
        LoadDistributions();
    }

    private void LoadDistributions()
    {
        // Without CloudFront support the lookup is skipped and links are refreshed with the
        // current host.
        if (!AccountManager.SelectedAccount.CloudFrontSupported)
        {
            UpdateHost();
            return;
        }
        SearchTask request = new SearchTask();
        request.Completed += new AsyncOperation.OperationHandler(OnDistributionsLoaded);
        TaskProcessor.Enqueue(request);
    }

    private void OnDistributionsLoaded(AsyncOperation task)
    {
        if (InvokeRequired)
        {
            BeginInvoke(new AsyncOperation.OperationHandler(OnDistributionsLoaded), new object[] { task });
            return;
        }
        if (task.State == SucceededState)
        {
            List<CacheItem2> matches = new List<CacheItem2>();
            CacheItem2[] results = ((SearchTask)task).Results;
            for (int i = 0; i < results.Length; i++)
            {
                CacheItem2 resource = results[i];
                // A result matches when its Content is a TextSetting whose Text equals the bucket
                // name.
                if (resource.Content is TextSetting && bucketName == ((TextSetting)resource.Content).Text)
                {
                    matches.Add(resource);
                }
            }
            if (matches.Count > 0)
            {
                // With several matches the first one is used, and OnDistributionClick warns about
                // it.
                distributionHost = matches[0].Title;
                distributionCheckBox.Text = StringTable.a(21851);
            }
            hasSeveralDistributions = matches.Count > 1;
        }
        else if (StringTable.a(56467) != task.ErrorCode)
        {
            ErrorReporter.ShowErrorReportWithStatus(task, statusLabel);
        }
        UpdateHost();
    }

    private void ConvertLinks()
    {
        linkCount = linksTextBox.Lines.Length;
        // Trial users get at most 10 conversions: with 25 lines, a prompt appears, and 10 tasks
        // are queued. The other 15 lines are lost when the box is cleared.
        if (LicenseActivator.IsTrial && linkCount > 10)
        {
            DialogResult result = MessageBox.Show(string.Concat(StringTable.a(21880), Resources.Text44), AppStrings.DetailsText, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
            if (DialogResult.Yes == result)
            {
                HelpLauncher.ShowHelpTopic(AppStrings.BuildLink(StringTable.a(21695)));
            }
            linkCount = 10;
        }
        for (int i = 0; i < linkCount; i++)
        {
            LineItem item = new LineItem(linksTextBox.Lines[i]);
            item.Completed += new AsyncOperation.OperationHandler(OnLinkConverted);
            TaskProcessor.Enqueue(item);
        }
        // Clearing before results arrive lets OnLinkConverted count finished items by the box's
        // line count; it also disables both buttons through OnLinksTextChanged.
        linksTextBox.Clear();
        progressBar.Visible = true;
    }

    private void OnLinkConverted(AsyncOperation task)
    {
        if (InvokeRequired)
        {
            BeginInvoke(new AsyncOperation.OperationHandler(OnLinkConverted), new object[] { task });
            return;
        }
        // A failed conversion writes the task's ObjectKey in place of converted text, so each
        // queued line still adds one result.
        string line = task.State == SucceededState ? ((LineItem)task).ConvertedText : task.ObjectKey;
        linksTextBox.Text = linksTextBox.Text + line + StringTable.a(34746);
        try
        {
            // Percent done as lines over linkCount, for example 2 lines of 4 gives 50; any
            // exception from this assignment is ignored.
            progressBar.Value = linksTextBox.Lines.Length * 100 / linkCount;
        }
        catch
        {
        }
        if (linksTextBox.Lines.Length == linkCount)
        {
            progressBar.Visible = false;
        }
    }

    private void UpdateHost()
    {
        string previousHost = hostTextBox.Text;
        // With the distribution box checked the host is the found distribution, otherwise the
        // saved link host.
        if (distributionCheckBox.Checked)
        {
            hostTextBox.Text = distributionHost;
        }
        else
        {
            hostTextBox.Text = AppSettings.Instance.LinkHost.Value;
        }
        // Changing the text fires OnHostTextChanged, which regenerates. An unchanged text fires
        // nothing, so links are rebuilt here directly.
        if (previousHost == hostTextBox.Text)
        {
            GenerateLinks();
        }
    }

    private void LoadSettings()
    {
        // The designer leaves these boxes Indeterminate, which already reads as Checked, so
        // setting Checked to true alone would keep the indeterminate mark. Forcing Checked first
        // makes the saved value land as a plain state.
        httpsCheckBox.CheckState = CheckState.Checked;
        httpsCheckBox.Checked = AppSettings.Instance.LinkHttps.BoolValue;
        expireAtCheckBox.CheckState = CheckState.Checked;
        expireAtCheckBox.Checked = AppSettings.Instance.LinkExpireAt.BoolValue;
        expireInCheckBox.CheckState = CheckState.Checked;
        expireInCheckBox.Checked = AppSettings.Instance.LinkExpireIn.BoolValue;
        minutesUpDown.Value = (decimal)AppSettings.Instance.LinkMinutes.IntValue;
        DateTime now;
        expireAtPicker.Value = now = DateTime.Now;
        DateTime expires = now;
        string savedDate = AppSettings.Instance.LinkExpiryDate.Value;
        // A saved date that does not parse under the current culture falls back to now.
        if (DateTime.TryParse(savedDate, out expires))
        {
            expireAtPicker.Value = expires;
        }
        else
        {
            expireAtPicker.Value = DateTime.Now;
        }
        distributionHost = bucketName;
        hostTextBox.Text = AppSettings.Instance.LinkHost.Value;
        // Restored after the host text, because UpdateHost later reads this box to pick the host.
        distributionCheckBox.Checked = AppSettings.Instance.LinkUseDistribution.BoolValue;
    }

    private void SaveSettings()
    {
        AppSettings.Instance.LinkHttps.BoolValue = httpsCheckBox.Checked;
        AppSettings.Instance.LinkExpireAt.BoolValue = expireAtCheckBox.Checked;
        AppSettings.Instance.LinkExpireIn.BoolValue = expireInCheckBox.Checked;
        AppSettings.Instance.LinkMinutes.IntValue = (int)minutesUpDown.Value;
        // Stored with the current culture's ToString, matching the TryParse used in LoadSettings.
        AppSettings.Instance.LinkExpiryDate.Value = expireAtPicker.Value.ToString();
        // A distribution host is never saved, so the typed custom host survives sessions that used
        // a distribution.
        if (!distributionCheckBox.Checked)
        {
            AppSettings.Instance.LinkHost.Value = hostTextBox.Text;
        }
        AppSettings.Instance.LinkUseDistribution.BoolValue = distributionCheckBox.Checked;
    }

    private void GenerateLinks()
    {
        // MinValue stands for no expiry, and no signature is added.
        DateTime expires = DateTime.MinValue;
        if (expireInCheckBox.Checked)
        {
            expires = DateTime.Now.AddMinutes((double)minutesUpDown.Value);
        }
        // If both boxes were checked the fixed date would win; the CheckedChanged handlers keep
        // only one checked.
        if (expireAtCheckBox.Checked)
        {
            expires = expireAtPicker.Value;
        }
        string scheme = httpsCheckBox.Checked ? Uri.UriSchemeHttps : Uri.UriSchemeHttp;
        StorageProvider provider = AccountManager.SelectedAccount;
        List<string> links = new List<string>();
        foreach (FileItem entry in files)
        {
            StringBuilder link = new StringBuilder();
            // An empty host falls back to ApiContext.BuildUrl, and the scheme checkbox is not used
            // for that form.
            if (string.IsNullOrEmpty(hostTextBox.Text))
            {
                link.Append(ApiContext.BuildUrl(bucketName, entry));
            }
            else
            {
                link.AppendFormat(StringTable.a(21687), scheme, hostTextBox.Text, ApiContext.UrlEncodeSegment(entry.Name));
            }
            if (DateTime.MinValue != expires)
            {
                // The account's signature version for the bucket region picks the signing method.
                int signatureVersion = provider.GetSignatureVersion(region);
                if (signatureVersion == 0)
                {
                    link.Append(RequestSigner2.CreateSignature(bucketName, ApiContext.UrlEncodeSegment(entry.Name), expires));
                }
                else if (signatureVersion == 1)
                {
                    TimeSpan lifetime = expires - DateTime.Now;
                    // 604800 seconds is 7 days, or 10080 minutes, as the message says. A longer
                    // lifetime stops the loop, so only the links built so far are shown.
                    if (lifetime.TotalSeconds > 604800d)
                    {
                        MessageBox.Show(string.Format(StringTable.a(21697), 7, 10080), AppStrings.DetailsText, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        break;
                    }
                    // Signs with the remaining lifetime in seconds, for example about 3600 for a
                    // 60-minute expiry, and with the host parsed back out of the link just built.
                    link.Append(RequestSigner2.BuildSignedParameters(region, bucketName, entry.Name, (int)lifetime.TotalSeconds, new Uri(link.ToString()).Host));
                }
                else
                {
                    // For any other version the link is kept without a signature.
                    Logger.Instance.LogWarning(StringTable.a(21750));
                }
            }
            links.Add(link.ToString());
        }
        // Replacing Lines fires TextChanged, which enables or disables the copy and convert
        // buttons.
        linksTextBox.Lines = links.ToArray();
    }

    private bool ShowFeatureRestriction()
    {
        // Licensed users are never restricted. For trial users it returns true after the prompt,
        // and the caller then unchecks the box.
        if (!LicenseActivator.IsTrial)
        {
            return false;
        }
        DialogResult result = MessageBox.Show(Resources.Text51 + StringTable.a(34746) + Resources.Text44, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
        if (DialogResult.Yes == result)
        {
            HelpLauncher.ShowHelpTopic(AppStrings.BuildLink(StringTable.a(21566)));
        }
        return true;
    }

    protected override void InitGuiControls()
    {
        hostTextBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
        hostTextBox.AutoCompleteSource = AutoCompleteSource.CustomSource;
        // The bucket name is offered as an autocomplete host suggestion.
        hostTextBox.AutoCompleteCustomSource.Add(bucketName);
        LoadSettings();
    }

    protected override void BindToGuiEvents()
    {
        httpsCheckBox.Click += new EventHandler(OnHttpsClick);
        hostTextBox.TextChanged += new EventHandler(OnHostTextChanged);
        minutesUpDown.ValueChanged += new EventHandler(OnMinutesChanged);
        expireAtPicker.ValueChanged += new EventHandler(OnExpireAtChanged);
        FormClosed += new FormClosedEventHandler(OnFormClosed);
        expireInCheckBox.Click += new EventHandler(OnExpireInClick);
        expireInCheckBox.CheckedChanged += new EventHandler(OnExpireInCheckedChanged);
        expireAtCheckBox.Click += new EventHandler(OnExpireAtClick);
        expireAtCheckBox.CheckedChanged += new EventHandler(OnExpireAtCheckedChanged);
        distributionCheckBox.Click += new EventHandler(OnDistributionClick);
        linksTextBox.TextChanged += new EventHandler(OnLinksTextChanged);
        convertButton.Click += new EventHandler(OnConvertClick);
        copyButton.Click += new EventHandler(OnCopyClick);
        closeButton.Click += new EventHandler(OnCloseClick);
    }

    protected override void UpdateStatusBar(string text)
    {
        statusLabel.Text = text;
    }

    protected override void EnableGuiControlsAndShowAnimation(bool animate)
    {
        busyPictureBox.Visible = animate;
        optionsLabel.Enabled = !animate;
        httpsCheckBox.Enabled = !animate;
        expirationLabel.Enabled = !animate;
        expireInCheckBox.Enabled = !animate;
        // Value fields stay disabled unless their checkbox is checked, even when not busy.
        minutesUpDown.Enabled = !animate && expireInCheckBox.Checked;
        minutesLabel.Enabled = !animate;
        expireAtCheckBox.Enabled = !animate;
        expireAtPicker.Enabled = !animate && expireAtCheckBox.Checked;
        hostInfoLabel.Enabled = !animate;
        hostTextBox.Enabled = !animate;
        linksTextBox.Enabled = !animate;
        copyButton.Enabled = !animate && !string.IsNullOrEmpty(linksTextBox.Text);
        convertButton.Enabled = !animate && !string.IsNullOrEmpty(linksTextBox.Text);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout: the three option checkboxes start Checked and Indeterminate, and
    /// LoadSettings replaces those states.
    /// </summary>
    private void InitializeComponent()
    {
        iconPictureBox = new PictureBox();
        descriptionLabel = new Label();
        titleLabel = new Label();
        closeButton = new Button();
        optionsLabel = new Label();
        httpsCheckBox = new CheckBox();
        expireInCheckBox = new CheckBox();
        expirationLabel = new Label();
        minutesUpDown = new NumericUpDown();
        minutesLabel = new Label();
        expireAtCheckBox = new CheckBox();
        expireAtPicker = new DateTimePicker();
        hostInfoLabel = new Label();
        hostTextBox = new TextBox();
        hostLabel = new Label();
        copyButton = new Button();
        busyPictureBox = new PictureBox();
        statusStrip = new StatusStrip();
        statusLabel = new ToolStripStatusLabel();
        distributionCheckBox = new CheckBox();
        separator = new SunkenBorderControl();
        linksTextBox = new TextBox();
        convertButton = new Button();
        progressBar = new ProgressBar();
        ((ISupportInitialize)iconPictureBox).BeginInit();
        ((ISupportInitialize)minutesUpDown).BeginInit();
        ((ISupportInitialize)busyPictureBox).BeginInit();
        statusStrip.SuspendLayout();
        SuspendLayout();
        iconPictureBox.Image = Resources.ip;
        iconPictureBox.Location = new Point(16, 15);
        iconPictureBox.Margin = new Padding(4);
        iconPictureBox.Name = StringTable.a(55516);
        iconPictureBox.Size = new Size(48, 48);
        iconPictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
        iconPictureBox.TabIndex = 0;
        iconPictureBox.TabStop = false;
        descriptionLabel.AutoSize = true;
        descriptionLabel.Location = new Point(79, 47);
        descriptionLabel.Margin = new Padding(4, 0, 4, 0);
        descriptionLabel.Name = StringTable.a(55525);
        descriptionLabel.Size = new Size(438, 16);
        descriptionLabel.TabIndex = 4;
        descriptionLabel.Text = StringTable.a(23516);
        titleLabel.AutoSize = true;
        titleLabel.Font = new Font(StringTable.a(44661), 9.75f, FontStyle.Bold, GraphicsUnit.Point, (byte)204);
        titleLabel.Location = new Point(79, 15);
        titleLabel.Margin = new Padding(4, 0, 4, 0);
        titleLabel.Name = StringTable.a(55453);
        titleLabel.Size = new Size(155, 16);
        titleLabel.TabIndex = 14;
        titleLabel.Text = StringTable.a(23084);
        closeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        closeButton.Image = Resources.Image138;
        closeButton.Location = new Point(602, 636);
        closeButton.Margin = new Padding(4);
        closeButton.Name = StringTable.a(55739);
        closeButton.Size = new Size(100, 36);
        closeButton.TabIndex = 17;
        closeButton.Text = StringTable.a(56671);
        closeButton.TextImageRelation = TextImageRelation.ImageBeforeText;
        closeButton.UseVisualStyleBackColor = true;
        optionsLabel.AutoSize = true;
        optionsLabel.Location = new Point(13, 97);
        optionsLabel.Margin = new Padding(4, 0, 4, 0);
        optionsLabel.Name = StringTable.a(23431);
        optionsLabel.Size = new Size(345, 16);
        optionsLabel.TabIndex = 19;
        optionsLabel.Text = StringTable.a(23443);
        httpsCheckBox.AutoSize = true;
        httpsCheckBox.Checked = true;
        httpsCheckBox.CheckState = CheckState.Indeterminate;
        httpsCheckBox.Location = new Point(34, 125);
        httpsCheckBox.Name = StringTable.a(23263);
        httpsCheckBox.Size = new Size(200, 20);
        httpsCheckBox.TabIndex = 20;
        httpsCheckBox.Text = StringTable.a(10948);
        httpsCheckBox.UseVisualStyleBackColor = true;
        expireInCheckBox.AutoSize = true;
        expireInCheckBox.Checked = true;
        expireInCheckBox.CheckState = CheckState.Indeterminate;
        expireInCheckBox.Location = new Point(34, 194);
        expireInCheckBox.Name = StringTable.a(23275);
        expireInCheckBox.Size = new Size(181, 20);
        expireInCheckBox.TabIndex = 22;
        expireInCheckBox.Text = StringTable.a(23283);
        expireInCheckBox.UseVisualStyleBackColor = true;
        expirationLabel.AutoSize = true;
        expirationLabel.Location = new Point(13, 166);
        expirationLabel.Margin = new Padding(4, 0, 4, 0);
        expirationLabel.Name = StringTable.a(23064);
        expirationLabel.Size = new Size(415, 16);
        expirationLabel.TabIndex = 21;
        expirationLabel.Text = StringTable.a(23356);
        minutesUpDown.Location = new Point(221, 192);
        minutesUpDown.Maximum = new decimal(new int[] { 99999, 0, 0, 0 });
        minutesUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
        minutesUpDown.Name = StringTable.a(23343);
        minutesUpDown.Size = new Size(84, 22);
        minutesUpDown.TabIndex = 23;
        minutesUpDown.Value = new decimal(new int[] { 1, 0, 0, 0 });
        minutesLabel.AutoSize = true;
        minutesLabel.Location = new Point(326, 195);
        minutesLabel.Margin = new Padding(4, 0, 4, 0);
        minutesLabel.Name = StringTable.a(23165);
        minutesLabel.Size = new Size(62, 16);
        minutesLabel.TabIndex = 24;
        minutesLabel.Text = StringTable.a(22920);
        expireAtCheckBox.AutoSize = true;
        expireAtCheckBox.Checked = true;
        expireAtCheckBox.CheckState = CheckState.Indeterminate;
        expireAtCheckBox.Location = new Point(34, 229);
        expireAtCheckBox.Name = StringTable.a(21558);
        expireAtCheckBox.Size = new Size(170, 20);
        expireAtCheckBox.TabIndex = 25;
        expireAtCheckBox.Text = StringTable.a(21575);
        expireAtCheckBox.UseVisualStyleBackColor = true;
        expireAtPicker.CustomFormat = StringTable.a(21615);
        expireAtPicker.Format = DateTimePickerFormat.Custom;
        expireAtPicker.Location = new Point(221, 227);
        expireAtPicker.Name = StringTable.a(21616);
        expireAtPicker.ShowUpDown = true;
        expireAtPicker.Size = new Size(167, 22);
        expireAtPicker.TabIndex = 26;
        expireAtPicker.Value = new DateTime(2015, 1, 1, 0, 0, 0, 0);
        hostInfoLabel.AutoSize = true;
        hostInfoLabel.Location = new Point(13, 271);
        hostInfoLabel.Margin = new Padding(4, 0, 4, 0);
        hostInfoLabel.Name = StringTable.a(22918);
        hostInfoLabel.Size = new Size(515, 16);
        hostInfoLabel.TabIndex = 27;
        hostInfoLabel.Text = StringTable.a(22985);
        hostTextBox.Location = new Point(158, 299);
        hostTextBox.Name = StringTable.a(22803);
        hostTextBox.Size = new Size(230, 22);
        hostTextBox.TabIndex = 29;
        hostLabel.AutoSize = true;
        hostLabel.Location = new Point(31, 302);
        hostLabel.Name = StringTable.a(22825);
        hostLabel.Size = new Size(121, 16);
        hostLabel.TabIndex = 28;
        hostLabel.Text = StringTable.a(23108);
        copyButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        copyButton.Enabled = false;
        copyButton.Image = Resources.Image64;
        copyButton.Location = new Point(423, 636);
        copyButton.Margin = new Padding(4);
        copyButton.Name = StringTable.a(23146);
        copyButton.Size = new Size(162, 36);
        copyButton.TabIndex = 32;
        copyButton.Text = StringTable.a(56004);
        copyButton.TextImageRelation = TextImageRelation.ImageBeforeText;
        copyButton.UseVisualStyleBackColor = true;
        busyPictureBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        busyPictureBox.Image = Resources.Image189;
        busyPictureBox.Location = new Point(388, 641);
        busyPictureBox.Name = StringTable.a(22963);
        busyPictureBox.Size = new Size(25, 25);
        busyPictureBox.TabIndex = 39;
        busyPictureBox.TabStop = false;
        busyPictureBox.Visible = false;
        statusStrip.Items.AddRange(new ToolStripItem[] { statusLabel });
        statusStrip.Location = new Point(0, 676);
        statusStrip.Name = StringTable.a(55571);
        statusStrip.Size = new Size(715, 22);
        statusStrip.TabIndex = 42;
        statusStrip.Text = StringTable.a(55571);
        statusLabel.Name = StringTable.a(55598);
        statusLabel.Size = new Size(700, 17);
        statusLabel.Spring = true;
        statusLabel.TextAlign = ContentAlignment.MiddleLeft;
        distributionCheckBox.AutoSize = true;
        distributionCheckBox.Location = new Point(394, 302);
        distributionCheckBox.Name = StringTable.a(23179);
        distributionCheckBox.Size = new Size(175, 20);
        distributionCheckBox.TabIndex = 43;
        distributionCheckBox.Text = StringTable.a(23189);
        distributionCheckBox.UseVisualStyleBackColor = true;
        separator.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        separator.Location = new Point(16, 81);
        separator.Name = StringTable.a(55364);
        separator.Size = new Size(681, 2);
        separator.TabIndex = 45;
        separator.TabStop = false;
        linksTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        linksTextBox.Location = new Point(16, 343);
        linksTextBox.Multiline = true;
        linksTextBox.Name = StringTable.a(23244);
        linksTextBox.ReadOnly = true;
        linksTextBox.ScrollBars = ScrollBars.Both;
        linksTextBox.Size = new Size(686, 286);
        linksTextBox.TabIndex = 46;
        linksTextBox.WordWrap = false;
        convertButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        convertButton.Enabled = false;
        convertButton.Image = Resources.hs;
        convertButton.Location = new Point(13, 636);
        convertButton.Margin = new Padding(4);
        convertButton.Name = StringTable.a(23229);
        convertButton.Size = new Size(162, 36);
        convertButton.TabIndex = 47;
        convertButton.Text = StringTable.a(22931);
        convertButton.TextImageRelation = TextImageRelation.ImageBeforeText;
        convertButton.UseVisualStyleBackColor = true;
        progressBar.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        progressBar.Location = new Point(182, 643);
        progressBar.Name = StringTable.a(22950);
        progressBar.Size = new Size(200, 23);
        progressBar.TabIndex = 48;
        progressBar.Visible = false;
        AutoScaleDimensions = new SizeF(8f, 16f);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(715, 698);
        Controls.Add(progressBar);
        Controls.Add(convertButton);
        Controls.Add(linksTextBox);
        Controls.Add(separator);
        Controls.Add(distributionCheckBox);
        Controls.Add(statusStrip);
        Controls.Add(busyPictureBox);
        Controls.Add(copyButton);
        Controls.Add(hostTextBox);
        Controls.Add(hostLabel);
        Controls.Add(hostInfoLabel);
        Controls.Add(expireAtPicker);
        Controls.Add(expireAtCheckBox);
        Controls.Add(minutesLabel);
        Controls.Add(minutesUpDown);
        Controls.Add(expireInCheckBox);
        Controls.Add(expirationLabel);
        Controls.Add(httpsCheckBox);
        Controls.Add(optionsLabel);
        Controls.Add(closeButton);
        Controls.Add(titleLabel);
        Controls.Add(descriptionLabel);
        Controls.Add(iconPictureBox);
        Font = new Font(StringTable.a(44661), 9.75f);
        Margin = new Padding(4);
        Name = StringTable.a(23089);
        StartPosition = FormStartPosition.Manual;
        Text = StringTable.a(23084);
        ((ISupportInitialize)iconPictureBox).EndInit();
        ((ISupportInitialize)minutesUpDown).EndInit();
        ((ISupportInitialize)busyPictureBox).EndInit();
        statusStrip.ResumeLayout(false);
        statusStrip.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }

    private void OnHttpsClick(object sender, EventArgs e)
    {
        GenerateLinks();
    }

    private void OnHostTextChanged(object sender, EventArgs e)
    {
        // An emptied host turns distribution mode off, so links fall back to the default URL form.
        if (string.IsNullOrEmpty(hostTextBox.Text))
        {
            distributionCheckBox.Checked = false;
        }
        GenerateLinks();
    }

    private void OnMinutesChanged(object sender, EventArgs e)
    {
        GenerateLinks();
    }

    private void OnExpireAtChanged(object sender, EventArgs e)
    {
        GenerateLinks();
    }

    private void OnFormClosed(object sender, FormClosedEventArgs e)
    {
        SaveSettings();
    }

    private void OnExpireInClick(object sender, EventArgs e)
    {
        if (ShowFeatureRestriction())
        {
            // Click runs after the check state has changed, so unchecking here fires
            // CheckedChanged again and links are rebuilt without expiry.
            expireInCheckBox.Checked = false;
        }
    }

    private void OnExpireInCheckedChanged(object sender, EventArgs e)
    {
        bool isChecked = expireInCheckBox.Checked;
        minutesUpDown.Enabled = isChecked;
        minutesLabel.Enabled = isChecked;
        // The two expiry modes exclude each other: checking this one clears the fixed-date option
        // and disables its picker.
        if (isChecked && expireAtCheckBox.Checked)
        {
            expireAtPicker.Enabled = false;
            expireAtCheckBox.Checked = false;
        }
        GenerateLinks();
    }

    private void OnExpireAtClick(object sender, EventArgs e)
    {
        if (ShowFeatureRestriction())
        {
            expireAtCheckBox.Checked = false;
        }
    }

    private void OnExpireAtCheckedChanged(object sender, EventArgs e)
    {
        bool isChecked = expireAtCheckBox.Checked;
        expireAtPicker.Enabled = isChecked;
        // Same exclusion in the other direction: a fixed date clears the minutes option.
        if (isChecked && expireInCheckBox.Checked)
        {
            minutesUpDown.Enabled = false;
            minutesLabel.Enabled = false;
            expireInCheckBox.Checked = false;
        }
        GenerateLinks();
    }

    private void OnDistributionClick(object sender, EventArgs e)
    {
        // Warns when several distributions matched, since only the first one's host is used.
        if (distributionCheckBox.Checked && hasSeveralDistributions)
        {
            MessageBox.Show(StringTable.a(22821), AppStrings.DetailsText, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
        UpdateHost();
    }

    private void OnLinksTextChanged(object sender, EventArgs e)
    {
        convertButton.Enabled = copyButton.Enabled = !string.IsNullOrEmpty(linksTextBox.Text);
    }

    private void OnConvertClick(object sender, EventArgs e)
    {
        ConvertLinks();
    }

    private void OnCopyClick(object sender, EventArgs e)
    {
        StringBuilder text = new StringBuilder();
        string[] lines = linksTextBox.Lines;
        for (int i = 0; i < lines.Length; i++)
        {
            // Each line goes through a format string, and the final trim removes leading and
            // trailing CR and LF characters from the joined text.
            text.AppendFormat(StringTable.a(22712), lines[i]);
        }
        ClipboardHelper.CopyToClipboard(text.ToString().Trim(new char[] { '\r', '\n' }));
    }

    private void OnCloseClick(object sender, EventArgs e)
    {
        Close();
    }

    /// <summary>
    /// Holds the form and the constructor's entries so the Shown handler can pass them to
    /// AddEntries.
    /// </summary>
    private sealed class EventRelay
    {
        public ApplyExtendedMode owner;
        public FileItem[] files;

        public void HandleEvent(object sender, EventArgs e)
        {
            owner.AddEntries(files);
        }
    }
}
