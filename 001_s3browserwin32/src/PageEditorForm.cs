/*
 * Provides a dialog for editing the text stored under a single key. When the form is first shown,
 * it queues a TextFetchTask on TaskProcessor and puts the fetched body into the text box. Pressing
 * OK queues an UploadBytesTask with the text, or a PingTask when the box is empty. Each completion
 * handler moves itself onto the UI thread. A State of 7 proceeds, and any other State is sent to
 * ErrorReporter in the status bar. AllowToEdit combines m_DataLoaded with the text box contents to
 * decide whether OK and the clear link are enabled.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public class PageEditorForm : BaseTaskForm
{
    protected string m_Key;
    /// <summary>
    /// Set true only when the fetched body is non-empty. It keeps OK enabled after the box is
    /// emptied, so an existing value can be submitted as a clear.
    /// </summary>
    protected bool m_DataLoaded;

    private IContainer components;
    private PictureBox pb_Icon;
    private Label lbl_Description;
    private Label lbl_Title;
    private SanitizingTextBox tb_NewValue;
    private Label ll_KeyValue;
    private Button btn_OK;
    private Button btn_Cancel;
    private HoverLinkLabel m_TermsAndConditions;
    private PictureBox pb_Animatiion;
    private StatusStrip ss_StatusBar;
    private ToolStripStatusLabel tss_StatusBarText;
    private HoverLinkLabel m_About;
    private SunkenBorderControl sb_Separator;
    private HoverLinkLabel m_Contact;
    private HoverLinkLabel ll_Cancel;

    /// <summary>
    /// InitializeComponent must run first, and m_Key must be assigned before InitGuiControls reads
    /// it. Loading waits until Shown, so the fetch starts only once the window is displayed.
    /// </summary>
    public PageEditorForm(string _Key) 
        : base(new Size(500, 412)) 
    {
        InitializeComponent();

        RestoreSizeAndPosition();

        m_Key = _Key;

        InitGuiControls();

        BindToGuiEvents();

        Shown += delegate {
            LoadKeyData(m_Key);
        };
    }

    private void LoadKeyData(string _Key)
    {
        var _bw = new TextFetchTask(_Key);
        _bw.Completed += bw_DoWork;
        TaskProcessor.Enqueue(_bw);
    }

    void bw_DoWork(AsyncOperation e)
    {
        // Completion may be raised off the UI thread. BeginInvoke reposts this same handler with
        // the same operation, so the controls below are only touched on the UI thread.
        if (this.InvokeRequired)
            BeginInvoke(new AsyncOperation.OperationHandler(bw_DoWork), new object[] { e });
        else
        {
            switch (e.State)
            {
                case 7:
                    AllowToEdit(true);

                    var _result = (e as TextFetchTask).Body;

                    // A null or empty body leaves m_DataLoaded false, so OK stays disabled until
                    // the user types something.
                    m_DataLoaded = !string.IsNullOrEmpty(_result);

                    tb_NewValue.SetCleanText(_result);
                    break;

                default:
                    ErrorReporter.ShowErrorReportWithStatus(e, tss_StatusBarText);
                    break;
            }
        }
    }

    void bw_DoWork_1(AsyncOperation e)
    {
        if (this.InvokeRequired)
            BeginInvoke(new AsyncOperation.OperationHandler(bw_DoWork_1), new object[] { e });
        else
        {
            switch (e.State)
            {
                case 7:
                    // Closing with DialogResult.OK happens only after the upload completes with
                    // State 7. On any other State the dialog stays open with the error shown.
                    DialogResult = DialogResult.OK;

                    Close();

                    break;
                default:
                    ErrorReporter.ShowErrorReportWithStatus(e, tss_StatusBarText);
                    break;
            }
        }
    }

    private void SaveKeyData(string _Key, string _Value)
    {
        var _bw = new UploadBytesTask(_Key, _Value);
        _bw.Completed += bw_DoWork_1;
        TaskProcessor.Enqueue(_bw);
    }

    private void ClearKeyData(string _Key)
    {
        var _bw = new PingTask(_Key);
        _bw.Completed += bw_DoWork_2;
        TaskProcessor.Enqueue(_bw);
    }

    void bw_DoWork_2(AsyncOperation e)
    {
        if (this.InvokeRequired)
            BeginInvoke(new AsyncOperation.OperationHandler(bw_DoWork_2), new object[] { e });
        else
        {
            switch (e.State)
            {
                case 7:
                    DialogResult = DialogResult.OK;

                    Close();

                    break;
                default:
                    ErrorReporter.ShowErrorReportWithStatus(e, tss_StatusBarText);
                    break;
            }
        }
    }

    #region Windows overriden methods

    protected override void InitGuiControls()
    {
        tb_NewValue.Replacement = m_Key;

        ll_KeyValue.Text = string.Format(StringTable.a(60144), m_Key);

        AllowToEdit(true);
    }

    protected override void BindToGuiEvents()
    {
        m_Contact.Click += delegate {
            HelpLauncher.ShowHelpTopic(AppStrings.Message12);
        };

        m_TermsAndConditions.Click += delegate {
            HelpLauncher.ShowHelpTopic(AppStrings.Message13);
        };

        m_About.Click += delegate {
            HelpLauncher.ShowDefaultHelp();
        };

        tb_NewValue.TextChanged += delegate {
            AllowToEdit(true);
        };

        ll_Cancel.Click += delegate {
            // Emptying the text raises TextChanged, which re-evaluates AllowToEdit.
            tb_NewValue.Text = string.Empty;
        };

        btn_OK.Click += delegate
        {
            // An empty box takes the ClearKeyData path instead of uploading an empty value.
            if (string.IsNullOrEmpty(tb_NewValue.Text))
                this.ClearKeyData(m_Key);
            else
                this.SaveKeyData(m_Key, tb_NewValue.Text);
        };

        btn_Cancel.Click += delegate
        {
            DialogResult = DialogResult.Cancel;
            Close();
        };
    }

    protected override void EnableGuiControlsAndShowAnimation(bool animate)
    {
        // While animating, the box and OK are disabled. Passing false reapplies the normal
        // AllowToEdit rules.
        tb_NewValue.Enabled = !animate;

        AllowToEdit(!animate);

        pb_Animatiion.Visible = animate;
    }

    protected override void UpdateStatusBar(string _text)
    {
        tss_StatusBarText.Text = _text;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();

        base.Dispose(disposing);
    }
    #endregion

    private void AllowToEdit(bool _allow)
    {
        // Example: a loaded "abc" that is then erased gives empty text with m_DataLoaded true, so
        // OK is enabled and the clear link is disabled. With nothing loaded and an empty box, both
        // are disabled.
        var _allow_to_edit = _allow && (!string.IsNullOrEmpty(tb_NewValue.Text) || m_DataLoaded);

        btn_OK.Enabled = _allow_to_edit;

        ll_Cancel.Enabled = !string.IsNullOrEmpty(tb_NewValue.Text);
    }

    /// <summary>
    /// Each BeginInit or SuspendLayout call here is matched by EndInit or ResumeLayout at the end.
    /// OK starts disabled until AllowToEdit runs.
    /// </summary>
    private void InitializeComponent()
    {
        pb_Icon = new PictureBox();
        lbl_Description = new Label();
        lbl_Title = new Label();
        tb_NewValue = new SanitizingTextBox();
        ll_KeyValue = new Label();
        btn_OK = new Button();
        btn_Cancel = new Button();
        m_TermsAndConditions = new HoverLinkLabel();
        pb_Animatiion = new PictureBox();
        ss_StatusBar = new StatusStrip();
        tss_StatusBarText = new ToolStripStatusLabel();
        m_About = new HoverLinkLabel();
        sb_Separator = new SunkenBorderControl();
        m_Contact = new HoverLinkLabel();
        ll_Cancel = new HoverLinkLabel();
        ((ISupportInitialize)pb_Icon).BeginInit();
        ((ISupportInitialize)pb_Animatiion).BeginInit();
        ss_StatusBar.SuspendLayout();
        SuspendLayout();

        pb_Icon.Image = s3browser_win32.Properties.Resources.Image25;
        pb_Icon.Location = new Point(16, 15);
        pb_Icon.Margin = new Padding(4);
        pb_Icon.Name = StringTable.a(60741);
        pb_Icon.Size = new Size(48, 48);
        pb_Icon.SizeMode = PictureBoxSizeMode.AutoSize;
        pb_Icon.TabIndex = 0;
        pb_Icon.TabStop = false;

        lbl_Description.AutoSize = true;
        lbl_Description.Location = new Point(79, 47);
        lbl_Description.Margin = new Padding(4, 0, 4, 0);
        lbl_Description.Name = StringTable.a(54269);
        lbl_Description.Size = new Size(426, 16);
        lbl_Description.TabIndex = 4;
        lbl_Description.Text = StringTable.a(60883);

        lbl_Title.AutoSize = true;
        lbl_Title.Font = new Font(StringTable.a(43007), 9.75f, FontStyle.Bold, GraphicsUnit.Point, (byte)204);
        lbl_Title.Location = new Point(79, 15);
        lbl_Title.Margin = new Padding(4, 0, 4, 0);
        lbl_Title.Name = StringTable.a(59421);
        lbl_Title.Size = new Size(147, 16);
        lbl_Title.TabIndex = 14;
        lbl_Title.Text = StringTable.a(60674);

        tb_NewValue.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        tb_NewValue.Font = new Font(StringTable.a(61594), 9.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)204);
        tb_NewValue.Location = new Point(16, 125);
        tb_NewValue.Multiline = true;
        tb_NewValue.Name = StringTable.a(60744);
        tb_NewValue.ScrollBars = ScrollBars.Both;
        tb_NewValue.Size = new Size(563, 272);
        tb_NewValue.TabIndex = 30;

        ll_KeyValue.AutoSize = true;
        ll_KeyValue.Location = new Point(13, 97);
        ll_KeyValue.Margin = new Padding(4, 0, 4, 0);
        ll_KeyValue.Name = StringTable.a(60139);
        ll_KeyValue.Size = new Size(94, 16);
        ll_KeyValue.TabIndex = 31;
        ll_KeyValue.Text = StringTable.a(61888);

        btn_OK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btn_OK.Enabled = false;
        btn_OK.Image = s3browser_win32.Properties.Resources.Image138;
        btn_OK.Location = new Point(371, 404);
        btn_OK.Margin = new Padding(4);
        btn_OK.Name = StringTable.a(60446);
        btn_OK.Size = new Size(100, 36);
        btn_OK.TabIndex = 34;
        btn_OK.Text = StringTable.a(61512);
        btn_OK.TextImageRelation = TextImageRelation.ImageBeforeText;
        btn_OK.UseVisualStyleBackColor = true;

        btn_Cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btn_Cancel.Image = s3browser_win32.Properties.Resources.Image29;
        btn_Cancel.Location = new Point(479, 404);
        btn_Cancel.Margin = new Padding(4);
        btn_Cancel.Name = StringTable.a(54121);
        btn_Cancel.Size = new Size(100, 36);
        btn_Cancel.TabIndex = 33;
        btn_Cancel.Text = StringTable.a(54572);
        btn_Cancel.TextImageRelation = TextImageRelation.ImageBeforeText;
        btn_Cancel.UseVisualStyleBackColor = true;

        m_TermsAndConditions.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        m_TermsAndConditions.AutoSize = true;
        m_TermsAndConditions.Font = new Font(StringTable.a(43007), 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)204);
        m_TermsAndConditions.Location = new Point(388, 99);
        m_TermsAndConditions.Name = StringTable.a(60713);
        m_TermsAndConditions.Size = new Size(83, 13);
        m_TermsAndConditions.TabIndex = 36;
        m_TermsAndConditions.TabStop = true;
        m_TermsAndConditions.Text = StringTable.a(60729);

        pb_Animatiion.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        pb_Animatiion.Image = s3browser_win32.Properties.Resources.Image189;
        pb_Animatiion.Location = new Point(339, 409);
        pb_Animatiion.Name = StringTable.a(54085);
        pb_Animatiion.Size = new Size(25, 25);
        pb_Animatiion.TabIndex = 37;
        pb_Animatiion.TabStop = false;
        pb_Animatiion.Visible = false;

        ss_StatusBar.Items.AddRange(new ToolStripItem[] { tss_StatusBarText });
        ss_StatusBar.Location = new Point(0, 444);
        ss_StatusBar.Name = StringTable.a(54222);
        ss_StatusBar.Size = new Size(592, 22);
        ss_StatusBar.TabIndex = 42;
        ss_StatusBar.Text = StringTable.a(54222);

        tss_StatusBarText.Name = StringTable.a(53890);
        tss_StatusBarText.Size = new Size(577, 17);
        tss_StatusBarText.Spring = true;
        tss_StatusBarText.TextAlign = ContentAlignment.MiddleLeft;

        m_About.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        m_About.AutoSize = true;
        m_About.Font = new Font(StringTable.a(43007), 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)204);
        m_About.Location = new Point(494, 99);
        m_About.Name = StringTable.a(60821);
        m_About.Size = new Size(85, 13);
        m_About.TabIndex = 43;
        m_About.TabStop = true;
        m_About.Text = StringTable.a(60794);

        sb_Separator.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        sb_Separator.Location = new Point(16, 81);
        sb_Separator.Name = StringTable.a(53958);
        sb_Separator.Size = new Size(563, 2);
        sb_Separator.TabIndex = 45;
        sb_Separator.TabStop = false;

        m_Contact.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        m_Contact.AutoSize = true;
        m_Contact.Font = new Font(StringTable.a(43007), 9.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)204);
        m_Contact.Location = new Point(507, 9);
        m_Contact.Name = StringTable.a(54206);
        m_Contact.Size = new Size(73, 16);
        m_Contact.TabIndex = 46;
        m_Contact.TabStop = true;
        m_Contact.Text = StringTable.a(54552);

        ll_Cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        ll_Cancel.AutoSize = true;
        ll_Cancel.Font = new Font(StringTable.a(43007), 9.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)204);
        ll_Cancel.Location = new Point(13, 404);
        ll_Cancel.Name = StringTable.a(60833);
        ll_Cancel.Size = new Size(93, 16);
        ll_Cancel.TabIndex = 47;
        ll_Cancel.TabStop = true;
        ll_Cancel.Text = StringTable.a(60851);

        AutoScaleDimensions = new SizeF(8f, 16f);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(592, 466);
        Controls.Add(ll_Cancel);
        Controls.Add(m_Contact);
        Controls.Add(sb_Separator);
        Controls.Add(m_About);
        Controls.Add(ss_StatusBar);
        Controls.Add(pb_Animatiion);
        Controls.Add(m_TermsAndConditions);
        Controls.Add(btn_OK);
        Controls.Add(btn_Cancel);
        Controls.Add(ll_KeyValue);
        Controls.Add(tb_NewValue);
        Controls.Add(lbl_Title);
        Controls.Add(lbl_Description);
        Controls.Add(pb_Icon);
        Font = new Font(StringTable.a(43007), 9.75f);
        Margin = new Padding(4);
        Name = StringTable.a(60800);
        StartPosition = FormStartPosition.Manual;
        Text = StringTable.a(60674);
        ((ISupportInitialize)pb_Icon).EndInit();
        ((ISupportInitialize)pb_Animatiion).EndInit();
        ss_StatusBar.ResumeLayout(false);
        ss_StatusBar.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }
}
