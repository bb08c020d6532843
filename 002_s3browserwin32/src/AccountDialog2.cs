/*
 * Dialog form that either creates a new account or edits an existing one, handing the work to an
 * AccountController as asynchronous operations. In create mode, Apply submits a SingleItemTask.
 * When that ends in state 7, a JobTask is started with the returned key, and when that also ends
 * in state 7 the form switches to a result view filled from the fetched job. In edit mode, Apply
 * submits an UpdateRequest naming the original account and closes the form with OK once it reaches
 * state 7. Each completion handler re-posts itself to the UI thread before touching controls, and
 * any other state shows the error code and message in red.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using s3browser_win32.Properties;

public class AccountDialog2 : BaseForm
{
    /// <summary>
    /// Created lazily by the Controller property; stays null if no operation was ever started.
    /// </summary>
    private AccountController controller;
    public bool HasChanges;
    private bool editMode;
    /// <summary>
    /// Name passed in at construction; StartUpdate sends it as the account to change, and the
    /// edit-mode prompt shows it.
    /// </summary>
    private string originalName;
    private IContainer components = null;
    private PictureBox picture;
    private Label l_title2;
    private Label l_title;
    private Button button2;
    private Label l1;
    private Label l2;
    private Button apply;
    private TextBox userName;
    private TextBox password;
    private BorderedUserControl b1;
    private Label errorLabel;
    private PictureBox progressPicture;
    private Button copyButton;
    private Label scrollUp;

    /// <summary>
    /// First access creates the controller and hooks OnFormClosing, so closing the form calls g
    /// only when a controller exists; later accesses reuse the same instance.
    /// </summary>
    private AccountController Controller
    {
        get
        {
            if (controller == null)
            {
                controller = new AccountController(1);
                FormClosing += new FormClosingEventHandler(OnFormClosing);
            }
            return controller;
        }
    }

    public AccountDialog2(bool editMode, string accountName, string accessToken, Size size) : base(size)
    {
        InitializeComponent();

        RestoreSizeAndPosition();

        this.editMode = editMode;

        userName.Text = originalName = accountName;
        password.Text = accessToken;

        userName.TextChanged += new EventHandler(OnUserNameChanged);
        password.TextChanged += new EventHandler(OnPasswordChanged);

        // Enter in either box acts like clicking Apply, whichever handler Apply currently runs.
        userName.KeyPress += delegate(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                apply.PerformClick();
            }
        };
        password.KeyPress += delegate(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                apply.PerformClick();
            }
        };

        // Filling defaults after the TextChanged hooks means generated values also refresh Apply's
        // state; the explicit UpdateApplyEnabled covers the case where no text changed.
        FillDefaults();
        UpdateApplyEnabled();
        ApplyMode(editMode);
    }

    private void StartCreate()
    {
        SingleItemTask task = new SingleItemTask(userName.Text, password.Text);
        ((AsyncOperation)task).a += new AsyncOperation.OperationHandler(OnCreateFinished);
        Controller.h(task);
        SetBusy(true);
    }

    /// <summary>
    /// The state 7 path does not call SetBusy(false): the form stays busy through the following
    /// fetch, and OnFetchFinished clears it.
    /// </summary>
    private void OnCreateFinished(AsyncOperation task)
    {
        if (InvokeRequired)
        {
            BeginInvoke(new AsyncOperation.OperationHandler(OnCreateFinished), new object[] { task });
            return;
        }
        if (task.State == 7)
        {
            StartFetch(((SingleItemTask)task).Key);
            return;
        }
        SetBusy(false);
        ShowError(string.Format(StringTable.a(34524), task.ErrorCode, task.ErrorMessage));
    }

    private void StartFetch(string key)
    {
        JobTask task = new JobTask(key);
        ((AsyncOperation)task).a += new AsyncOperation.OperationHandler(OnFetchFinished);
        Controller.h(task);
    }

    private void OnFetchFinished(AsyncOperation task)
    {
        if (InvokeRequired)
        {
            BeginInvoke(new AsyncOperation.OperationHandler(OnFetchFinished), new object[] { task });
            return;
        }
        // Busy is cleared first so that ShowResult's SetInputsEnabled can then lock the text boxes
        // again for an unlicensed copy.
        SetBusy(false);
        if (task.State == 7)
        {
            ShowResult();
            ShowError(null);
            // The boxes now hold the fetched job's values, which Copy puts on the clipboard;
            // HasChanges lets the caller see that an account was created.
            userName.Text = ((JobTask)task).Job.b;
            password.Text = ((JobTask)task).Job.d;
            HasChanges = true;
            return;
        }
        ShowError(string.Format(StringTable.a(34524), task.ErrorCode, task.ErrorMessage));
    }

    private void StartUpdate()
    {
        UpdateRequest request = new UpdateRequest(originalName, userName.Text, password.Text);
        request.a += new AsyncOperation.OperationHandler(OnUpdateFinished);
        Controller.h(request);
        SetBusy(true);
    }

    private void OnUpdateFinished(AsyncOperation task)
    {
        if (InvokeRequired)
        {
            BeginInvoke(new AsyncOperation.OperationHandler(OnUpdateFinished), new object[] { task });
            return;
        }
        SetBusy(false);
        if (task.State == 7)
        {
            DialogResult = DialogResult.OK;
            Close();
            return;
        }
        ShowError(string.Format(StringTable.a(34524), task.ErrorCode, task.ErrorMessage));
    }

    private void FillDefaults()
    {
        // Only empty fields are filled: a blank name gets a fixed prefix plus a new short id, and
        // a blank token gets a fixed string.
        if (string.IsNullOrEmpty(userName.Text))
            userName.Text = StringTable.a(59491) + IdGenerator.NewShortId();
        if (string.IsNullOrEmpty(password.Text))
            password.Text = StringTable.a(56147);
    }

    private void ApplyMode(bool edit)
    {
        picture.Image = edit ? Resources.@if : Resources.ia;
        apply.Text = edit ? Resources.em : Resources.ek;
        Text = edit ? Resources.ep : Resources.en;
        l_title.Text = edit ? Resources.ep : Resources.en;
        l_title2.Text = (edit ? Resources.ey : Resources.ew) + apply.Text;
        l1.Text = edit ? string.Format(Resources.ev, originalName) : Resources.et;
        l2.Text = edit ? Resources.es : Resources.eq;

        // Copy and the note that shares errorLabel's position belong to the result view only.
        copyButton.Visible = false;
        scrollUp.Visible = false;
        SetInputsEnabled(true);

        // Removing both handlers before adding one leaves exactly one on Apply, including the one
        // wired in InitializeComponent, so a click never runs both an operation and a reset.
        apply.Click -= new EventHandler(OnNewClick);
        apply.Click -= new EventHandler(OnApplyClick);
        apply.Click += new EventHandler(OnApplyClick);
    }

    private void ShowResult()
    {
        apply.Text = Resources.el;
        Text = Resources.eo;
        l_title.Text = Resources.eo;
        l_title2.Text = Resources.ex;
        l1.Text = Resources.eu;
        l2.Text = Resources.er;

        copyButton.Visible = true;
        scrollUp.Visible = true;
        // In the result view the boxes stay editable only for a licensed copy.
        SetInputsEnabled(LicenseActivator.IsLicensed);

        apply.Click -= new EventHandler(OnApplyClick);
        apply.Click -= new EventHandler(OnNewClick);
        apply.Click += new EventHandler(OnNewClick);

        button2.Text = StringTable.a(56671);
        button2.Image = Resources.gj;
    }

    private void UpdateApplyEnabled()
    {
        // Only the name is required; an empty token still allows Apply.
        apply.Enabled = !string.IsNullOrEmpty(userName.Text);
    }

    private void ShowError(string message)
    {
        errorLabel.Visible = !string.IsNullOrEmpty(message);
        errorLabel.Text = message;
    }

    private void SetInputsEnabled(bool enabled)
    {
        userName.Enabled = password.Enabled = enabled;
    }

    /// <summary>
    /// Shows the progress image and disables the labels, boxes and Apply while an operation runs;
    /// passing false enables all of them again.
    /// </summary>
    private void SetBusy(bool busy)
    {
        progressPicture.Visible = busy;
        l1.Enabled = !busy;
        userName.Enabled = !busy;
        l2.Enabled = !busy;
        password.Enabled = !busy;
        apply.Enabled = !busy;
    }

    private void OnCloseClick(object sender, EventArgs e)
    {
        Close();
    }

    private void OnApplyClick(object sender, EventArgs e)
    {
        if (editMode)
        {
            StartUpdate();
            return;
        }
        StartCreate();
    }

    private void OnNewClick(object sender, EventArgs e)
    {
        // Returns the form to create mode for another account; editMode itself is not changed, and
        // this view is only reached after a create.
        ApplyMode(false);
        userName.Text = password.Text = null;
        FillDefaults();
        button2.Text = StringTable.a(55363);
        button2.Image = Resources.ao;
    }

    private void OnCopyClick(object sender, EventArgs e)
    {
        // Trial copies get a yes/no prompt instead, and Yes opens a help page; only other copies
        // put the formatted name and token on the clipboard.
        if (LicenseActivator.IsTrial)
        {
            DialogResult answer = MessageBox.Show(Resources.gc + StringTable.a(34746) + Resources.fv, Endpoints.ReportUrl, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
            if (answer == DialogResult.Yes)
            {
                HelpLauncher.ShowHelp(Endpoints.ForUpdateUrl(StringTable.a(16895)));
            }
            return;
        }
        ClipboardHelper.CopyToClipboard(string.Format(StringTable.a(16885), userName.Text, password.Text));
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// errorLabel and scrollUp share one position and both start hidden; the fetch handler hides
    /// the error when the result view shows scrollUp.
    /// </summary>
    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(AccountDialog2));
        this.picture = new System.Windows.Forms.PictureBox();
        this.l_title2 = new System.Windows.Forms.Label();
        this.l_title = new System.Windows.Forms.Label();
        this.button2 = new System.Windows.Forms.Button();
        this.l1 = new System.Windows.Forms.Label();
        this.l2 = new System.Windows.Forms.Label();
        this.apply = new System.Windows.Forms.Button();
        this.userName = new System.Windows.Forms.TextBox();
        this.password = new System.Windows.Forms.TextBox();
        this.b1 = new BorderedUserControl();
        this.errorLabel = new System.Windows.Forms.Label();
        this.progressPicture = new System.Windows.Forms.PictureBox();
        this.copyButton = new System.Windows.Forms.Button();
        this.scrollUp = new System.Windows.Forms.Label();
        ((System.ComponentModel.ISupportInitialize)(this.picture)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.progressPicture)).BeginInit();
        this.SuspendLayout();
        // 
        // picture
        // 
        this.picture.Location = new System.Drawing.Point(16, 15);
        this.picture.Margin = new System.Windows.Forms.Padding(4);
        this.picture.Name = StringTable.a(56788);
        this.picture.Size = new System.Drawing.Size(48, 48);
        this.picture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
        this.picture.TabIndex = 0;
        this.picture.TabStop = false;
        // 
        // l_title2
        // 
        this.l_title2.AutoSize = true;
        this.l_title2.Location = new System.Drawing.Point(79, 47);
        this.l_title2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.l_title2.Name = StringTable.a(56864);
        this.l_title2.Size = new System.Drawing.Size(167, 16);
        this.l_title2.TabIndex = 4;
        this.l_title2.Text = StringTable.a(16830);
        // 
        // l_title
        // 
        this.l_title.AutoSize = true;
        this.l_title.Font = new System.Drawing.Font(StringTable.a(44661), 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
        this.l_title.Location = new System.Drawing.Point(79, 15);
        this.l_title.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.l_title.Name = StringTable.a(55453);
        this.l_title.Size = new System.Drawing.Size(166, 16);
        this.l_title.TabIndex = 14;
        this.l_title.Text = StringTable.a(16788);
        // 
        // button2
        // 
        this.button2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.button2.Image = Resources.ao;
        this.button2.Location = new System.Drawing.Point(464, 257);
        this.button2.Margin = new System.Windows.Forms.Padding(4);
        this.button2.Name = StringTable.a(55756);
        this.button2.Size = new System.Drawing.Size(100, 36);
        this.button2.TabIndex = 3;
        this.button2.Text = StringTable.a(55363);
        this.button2.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.button2.UseVisualStyleBackColor = true;
        this.button2.Click += new System.EventHandler(this.OnCloseClick);
        // 
        // l1
        // 
        this.l1.AutoSize = true;
        this.l1.Location = new System.Drawing.Point(13, 97);
        this.l1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.l1.Name = StringTable.a(24395);
        this.l1.Size = new System.Drawing.Size(161, 16);
        this.l1.TabIndex = 19;
        this.l1.Text = StringTable.a(17002);
        // 
        // l2
        // 
        this.l2.AutoSize = true;
        this.l2.Location = new System.Drawing.Point(13, 166);
        this.l2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.l2.Name = StringTable.a(24551);
        this.l2.Size = new System.Drawing.Size(127, 16);
        this.l2.TabIndex = 21;
        this.l2.Text = StringTable.a(16965);
        // 
        // apply
        // 
        this.apply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.apply.Image = Resources.gj;
        this.apply.Location = new System.Drawing.Point(271, 257);
        this.apply.Margin = new System.Windows.Forms.Padding(4);
        this.apply.Name = StringTable.a(4020);
        this.apply.Size = new System.Drawing.Size(176, 36);
        this.apply.TabIndex = 2;
        this.apply.Text = StringTable.a(16837);
        this.apply.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.apply.UseVisualStyleBackColor = true;
        this.apply.Click += new System.EventHandler(this.OnApplyClick);
        // 
        // userName
        // 
        this.userName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.userName.Location = new System.Drawing.Point(34, 123);
        this.userName.Name = StringTable.a(60779);
        this.userName.Size = new System.Drawing.Size(530, 22);
        this.userName.TabIndex = 0;
        // 
        // password
        // 
        this.password.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.password.Location = new System.Drawing.Point(34, 192);
        this.password.Name = StringTable.a(16572);
        this.password.Size = new System.Drawing.Size(530, 22);
        this.password.TabIndex = 1;
        // 
        // b1
        // 
        this.b1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.b1.Location = new System.Drawing.Point(16, 81);
        this.b1.Name = StringTable.a(55364);
        this.b1.Size = new System.Drawing.Size(548, 2);
        this.b1.TabIndex = 35;
        this.b1.TabStop = false;
        // 
        // errorLabel
        // 
        this.errorLabel.AutoSize = true;
        this.errorLabel.ForeColor = System.Drawing.Color.Red;
        this.errorLabel.Location = new System.Drawing.Point(13, 228);
        this.errorLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.errorLabel.Name = StringTable.a(4029);
        this.errorLabel.Size = new System.Drawing.Size(129, 16);
        this.errorLabel.TabIndex = 36;
        this.errorLabel.Text = StringTable.a(16903);
        this.errorLabel.Visible = false;
        // 
        // progressPicture
        // 
        this.progressPicture.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.progressPicture.Image = Resources.ik;
        this.progressPicture.Location = new System.Drawing.Point(239, 261);
        this.progressPicture.Name = StringTable.a(55600);
        this.progressPicture.Size = new System.Drawing.Size(25, 25);
        this.progressPicture.TabIndex = 39;
        this.progressPicture.TabStop = false;
        this.progressPicture.Visible = false;
        // 
        // copyButton
        // 
        this.copyButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.copyButton.Image = Resources.bz;
        this.copyButton.Location = new System.Drawing.Point(13, 257);
        this.copyButton.Margin = new System.Windows.Forms.Padding(4);
        this.copyButton.Name = StringTable.a(16717);
        this.copyButton.Size = new System.Drawing.Size(129, 36);
        this.copyButton.TabIndex = 40;
        this.copyButton.Text = StringTable.a(16729);
        this.copyButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.copyButton.UseVisualStyleBackColor = true;
        this.copyButton.Visible = false;
        this.copyButton.Click += new System.EventHandler(this.OnCopyClick);
        // 
        // scrollUp
        // 
        this.scrollUp.AutoSize = true;
        this.scrollUp.Location = new System.Drawing.Point(13, 228);
        this.scrollUp.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.scrollUp.Name = StringTable.a(16674);
        this.scrollUp.Size = new System.Drawing.Size(550, 16);
        this.scrollUp.TabIndex = 41;
        this.scrollUp.Text = StringTable.a(16727);
        this.scrollUp.Visible = false;
        // 
        // AccountDialog2
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(577, 306);
        this.Controls.Add(this.copyButton);
        this.Controls.Add(this.progressPicture);
        this.Controls.Add(this.b1);
        this.Controls.Add(this.password);
        this.Controls.Add(this.userName);
        this.Controls.Add(this.apply);
        this.Controls.Add(this.l2);
        this.Controls.Add(this.l1);
        this.Controls.Add(this.button2);
        this.Controls.Add(this.l_title);
        this.Controls.Add(this.l_title2);
        this.Controls.Add(this.picture);
        this.Controls.Add(this.scrollUp);
        this.Controls.Add(this.errorLabel);
        this.Font = new System.Drawing.Font(StringTable.a(44661), 9.75F);
        this.Margin = new System.Windows.Forms.Padding(4);
        this.Name = StringTable.a(16696);
        this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
        this.Text = StringTable.a(16788);
        ((System.ComponentModel.ISupportInitialize)(this.picture)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.progressPicture)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    /// <summary>
    /// Uses the field directly because this handler is only attached once the Controller property
    /// has created the controller.
    /// </summary>
    private void OnFormClosing(object sender, FormClosingEventArgs e)
    {
        controller.g();
    }

    /// <summary>
    /// Both box handlers just recompute whether Apply is enabled.
    /// </summary>
    private void OnUserNameChanged(object sender, EventArgs e)
    {
        UpdateApplyEnabled();
    }

    private void OnPasswordChanged(object sender, EventArgs e)
    {
        UpdateApplyEnabled();
    }
}
