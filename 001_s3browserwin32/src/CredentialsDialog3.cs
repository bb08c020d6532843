/*
 * Runs a small dialog that takes a name and a multi-line text and submits them as a ProfileRequest
 * on a one-worker pool. In multi mode it first queues an XmlRequest for the stored details and
 * puts the returned Source.Path into the text box. The pool is created lazily by the Workers
 * property, which also hooks FormClosing so closing the form stops its work. Each completion
 * handler hops back to the UI thread, unlocks the controls, and then either applies the result or
 * shows the error text in the red label.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

public partial class CredentialsDialog3 : LayoutForm
{
    /// <summary>
    /// Stays null until Workers is first read; OnFormClosing dereferences it, but that handler is
    /// only attached when the pool is created.
    /// </summary>
    private WorkerPool _mgr;
    private bool m_isMulti;
    private string m_key;
    private string m_name;

    public CredentialsDialog3(bool isMulti, string key, string name, Size sz) : base(sz)
    {
        this.InitializeComponent();
        this.RestoreSizeAndPosition();
        this.m_isMulti = isMulti;
        this.m_key = key;
        // The name is stored and shown before the TextChanged handlers are attached, so this
        // assignment does not fire them.
        this.txt_LogName.Text = this.m_name = name;
        this.txt_LogName.TextChanged += new EventHandler(this.OnTextBox_Changed);
        this.txt_SourceURLList.TextChanged += new EventHandler(this.OnTextBox_Changed);
        this.txt_LogName.KeyPress += new KeyPressEventHandler(this.OnTextBox_KeyPress);
        // Defaults fill only empty boxes; enableExecuteButton then syncs the button with whatever
        // name ended up in the box.
        this.FillDefaults();
        this.enableExecuteButton();
        this.InitializeUI(isMulti);
        if (this.m_isMulti)
        {
            // Runs after FillDefaults, so a successful fetch overwrites the default text.
            this.ApplyOriginalConnectionDetails();
        }
    }

    private void ApplyOriginalConnectionDetails()
    {
        XmlRequest operation = new XmlRequest(new Credentials(this.m_key, this.m_name, null));
        ((AsyncOperation) operation).Completed += new AsyncOperation.OperationHandler(this.ApplyOriginalConnectionDetailsCompleted);
        this.Workers.Enqueue(operation);
        this.ToggleControlLocks(true);
    }

    private void ApplyOriginalConnectionDetailsCompleted(AsyncOperation operation)
    {
        // Completion can arrive on a worker thread; BeginInvoke re-runs this same method on the UI
        // thread, where InvokeRequired is false.
        if (base.InvokeRequired)
        {
            base.BeginInvoke(new AsyncOperation.OperationHandler(this.ApplyOriginalConnectionDetailsCompleted), new object[] { operation });
        }
        else
        {
            this.ToggleControlLocks(false);
            // Only a State of 7 is handled as success; any other state reports ErrorCode and
            // ErrorMessage instead.
            if (7 == operation.State)
            {
                this.txt_SourceURLList.Text = ((XmlRequest) operation).Source.Path;
            }
            else
            {
                this.ShowError(string.Format(StringTable.a(35983), (object) operation.ErrorCode, (object) operation.ErrorMessage));
            }
        }
    }

    private void ShowError(string status)
    {
        // A null or empty status hides the label, so ShowError("") clears a shown error.
        this.lbl_SourceURLList.Visible = !string.IsNullOrEmpty(status);
        this.lbl_SourceURLList.Text = status;
    }

    private void enableExecuteButton()
    {
        // Only the name is required; the multi-line text may be empty.
        this.btn_Execute.Enabled = !string.IsNullOrEmpty(this.txt_LogName.Text);
    }

    private void FillDefaults()
    {
        if (string.IsNullOrEmpty(this.txt_LogName.Text))
        {
            // Reached when the constructor got a null or empty name: a resource prefix plus a
            // fresh short id.
            this.txt_LogName.Text = StringTable.a(58997) + IdGenerator.NewShortId();
        }
        if (string.IsNullOrEmpty(this.txt_SourceURLList.Text))
        {
            this.txt_SourceURLList.Text = StringTable.a(18447);
        }
    }

    private void ExecuteMergeFormOperation()
    {
        // Sends the current box contents, not the m_name captured at construction; m_key is passed
        // unchanged.
        ProfileRequest operation = new ProfileRequest(new Credentials(this.m_key, this.txt_LogName.Text, this.txt_SourceURLList.Text));
        operation.Completed += new AsyncOperation.OperationHandler(this.ExecuteMergeFormOperationCompleted);
        this.Workers.Enqueue(operation);
        this.ToggleControlLocks(true);
    }

    private void ExecuteMergeFormOperationCompleted(AsyncOperation operation)
    {
        if (base.InvokeRequired)
        {
            base.BeginInvoke(new AsyncOperation.OperationHandler(this.ExecuteMergeFormOperationCompleted), new object[] { operation });
        }
        else
        {
            this.ToggleControlLocks(false);
            if (7 == operation.State)
            {
                // Closing here raises FormClosing, which stops the pool that delivered this
                // result.
                base.DialogResult = DialogResult.OK;
                base.Close();
            }
            else
            {
                this.ShowError(string.Format(StringTable.a(35983), (object) operation.ErrorCode, (object) operation.ErrorMessage));
            }
        }
    }

    private void InitializeUI(bool isMulti)
    {
        this.txt_LogName.ReadOnly = isMulti;
        this.picBoxIcon.Image = isMulti ? s3browser_win32.Properties.Resources.Image55 : s3browser_win32.Properties.Resources.Image50;
        this.btn_Execute.Text = isMulti ? s3browser_win32.Properties.Resources.Text20 : s3browser_win32.Properties.Resources.Text19;
        // Title and header share one text. label2 below appends btn_Execute.Text, so the button
        // text must be set first.
        this.Text = this.label1.Text = isMulti ? s3browser_win32.Properties.Resources.Text22 : s3browser_win32.Properties.Resources.Text21;
        this.label2.Text = (isMulti ? s3browser_win32.Properties.Resources.Text28 : s3browser_win32.Properties.Resources.Text27) + this.btn_Execute.Text;
        this.lbl_Name.Text = isMulti ? s3browser_win32.Properties.Resources.Text26 : s3browser_win32.Properties.Resources.Text25;
        this.lbl_Desc.Text = isMulti ? s3browser_win32.Properties.Resources.Text24 : s3browser_win32.Properties.Resources.Text23;
    }

    private void OnClick_btn_Cancel(object sender, EventArgs e)
    {
        base.Close();
    }

    private void OnClick_btn_Execute(object sender, EventArgs e)
    {
        this.ExecuteMergeFormOperation();
    }

    private void OnLinkClicked_linkLabel1(object sender, LinkLabelLinkClickedEventArgs e)
    {
        HelpLauncher.ShowDefaultHelp();
    }

    private void OnFormClosing(object sender, FormClosingEventArgs e)
    {
        this._mgr.StopAll();
    }

    private void OnTextBox_Changed(object sender, EventArgs e)
    {
        this.onPathsTextBoxTextChanged();
    }

    private void OnTextBox_KeyPress(object sender, KeyPressEventArgs e)
    {
        if (e.KeyChar == '\r')
        {
            // PerformClick does nothing while the button is disabled, so Enter with an empty name
            // or during a pending request starts nothing.
            this.btn_Execute.PerformClick();
        }
    }

    private void onPathsTextBoxTextChanged()
    {
        this.enableExecuteButton();
    }

    private void ToggleControlLocks(bool isBusy)
    {
        // Cancel and the help link are left enabled, so the user can still close the dialog while
        // a request runs.
        this.picBoxProgress.Visible = isBusy;
        bool enabled = !isBusy;
        this.lbl_Name.Enabled = enabled;
        this.txt_LogName.Enabled = enabled;
        this.lbl_Desc.Enabled = enabled;
        this.txt_SourceURLList.Enabled = enabled;
        this.btn_Execute.Enabled = enabled;
    }
}
