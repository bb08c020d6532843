/*
 * Runs a dialog that either creates an entry from a name and a policy text, or, in read-only mode,
 * shows the policy fetched for an existing name. The constructor fills default values, sets the
 * header for the mode and, when read-only, starts a fetch through the lazily built controller.
 * Save sends the name and policy through the same controller. Both requests report back on
 * `CommunicationCompleted` events, which may fire off the UI thread, so each handler re-posts
 * itself with `BeginInvoke` before touching controls. While a request runs, the inputs are
 * disabled and a progress image is shown.
 */
using s3browser_win32.Properties;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public class EntryEditDialog3 : BaseForm
{
    /// <summary>
    /// The `State` value that both completion handlers treat as success; any other value is
    /// reported as a communication error.
    /// </summary>
    private const int SucceededState = 7;

    private AccountController modalController;
    private bool ReadOnly;
    private string AccountName;
    private string BucketName;
    private System.ComponentModel.IContainer components;
    private PictureBox pictureBox_title_image;
    private Label label_title;
    private Label label_account_detail;
    private Button button_cancel;
    private Label label_policy;
    private Label label_policy_instructions;
    private Button button_save;
    private TextBox textBox_bucket_name;
    private TextBox textBox_policy;
    private BorderedUserControl horizontal_border;
    private Label label_status;
    private PictureBox progressRing;
    private HoverLinkLabel linkLabel1;

    /// <summary>
    /// Creates the controller on first use and hooks `FormClosing` once, at that moment, so
    /// `Cancel` is called on it whenever the dialog closes.
    /// </summary>
    private AccountController ModalController
    {
        get
        {
            if (this.modalController == null)
            {
                this.modalController = new AccountController(1);
                this.FormClosing += delegate (object sender, FormClosingEventArgs e)
                {
                    this.modalController.Cancel();
                };
            }
            return this.modalController;
        }
    }

    public EntryEditDialog3(bool readOnly, string accountName, string bucketName, Size size) : base(size)
    {
        this.InitializeComponent();
        this.ReadOnly = readOnly;
        this.AccountName = accountName;
        // Keeps the passed name in the field used by the read-only fetch, and shows it in the
        // editable box.
        this.textBox_bucket_name.Text = (this.BucketName = bucketName);
        this.RestoreSizeAndPosition();
        this.textBox_bucket_name.TextChanged += new EventHandler(this.item_TextChanged);
        this.textBox_policy.TextChanged += new EventHandler(this.textBox_policy_TextChanged);
        this.textBox_bucket_name.KeyPress += new KeyPressEventHandler(this.focus_KeyPress);
        // The `TextChanged` handlers are already attached here, so filling defaults updates the
        // save button. Example: an empty name becomes "s3browser-win32-" plus a new short id.
        this.UseSafePolicyIfEmpty();

        this.UpdateSaveButton();

        // Runs after the defaults are filled, so in read-only mode the fetched policy replaces the
        // default policy text.
        SetReadOnlyState(readOnly);
        if (this.ReadOnly)
            this.LoadCurrentPolicy();

    }

    private void LoadCurrentPolicy()
    {
        AsyncOperation x = new CopyOperation(new LinkRef(this.AccountName, this.BucketName, null));
        x.CommunicationCompleted += new AsyncOperation.OperationHandler(this.GetPolicyCommunicationCompleted);
        this.ModalController.Run(x);
        SetInProgressState(true);
    }

    /// <summary>
    /// Runs on the UI thread. When it is called from another thread, it queues itself there and
    /// returns.
    /// </summary>
    private void GetPolicyCommunicationCompleted(AsyncOperation form)
    {
        if (InvokeRequired)
        {
            AsyncOperation.OperationHandler method = new AsyncOperation.OperationHandler(this.GetPolicyCommunicationCompleted);
            object[] args = new object[1] { form };
            BeginInvoke(method, args);
            return;
        }
        else
        {
            this.SetInProgressState(false);
            if (form.State == SucceededState)
            {
                // On success, the policy box shows the `Path` of the returned link.
                textBox_policy.Text = ((CopyOperation)form).Link.Path;
            }
            else
                DisplayStatusCommuncationError(form);
        }
    }
    private void SetReadOnlyState(bool isReadOnly)
    {
        textBox_bucket_name.ReadOnly = isReadOnly;
        ChangeHeader(isReadOnly);
    }

    /// <summary>
    /// The cancel button is left enabled, so the user can still close the dialog, which cancels the
    /// controller, during a request.
    /// </summary>
    private void SetInProgressState(bool state)
    {
        progressRing.Visible = state;
        label_policy.Enabled = !state;
        textBox_bucket_name.Enabled = !state;
        label_policy_instructions.Enabled = !state;
        textBox_policy.Enabled = !state;
        button_save.Enabled = !state;
    }

    private void item_TextChanged(object sender, EventArgs e)
    {
        this.UpdateSaveButton();
    }

    private void textBox_policy_TextChanged(object sender, EventArgs e)
    {
        this.UpdateSaveButton();
    }

    /// <summary>
    /// Enter in the name box acts like clicking save.
    /// </summary>
    private void focus_KeyPress(object sender, KeyPressEventArgs e)
    {
        if (e.KeyChar == '\r')
        {
            button_save.PerformClick();
        }
    }

    private void button_save_Click(object sender, EventArgs e)
    {
        this.SaveBucket();
    }

    private void SaveBucket()
    {
        // The typed name and the full policy text travel together in one `LinkRef` to the save
        // request.
        SaveRequest2 form = new SaveRequest2(new LinkRef(AccountName, textBox_bucket_name.Text, textBox_policy.Text));
        form.CommunicationCompleted += new AsyncOperation.OperationHandler(this.CommunicationCompleted);
        ModalController.Run(form);
        SetInProgressState(true);
    }

    private void CommunicationCompleted(AsyncOperation form)
    {
        if (InvokeRequired)
        {
            AsyncOperation.OperationHandler method = new AsyncOperation.OperationHandler(this.CommunicationCompleted);
            object[] args = new object[1] { form };
            BeginInvoke(method, args);
            return;
        }
        else 
        {
            SetInProgressState(false);

            if (form.State == SucceededState)
            {

                // Setting `DialogResult` before `Close` lets the caller of `ShowDialog` see OK
                // only after a successful save.
                DialogResult = DialogResult.OK;
                Close();
                return;
            }

            // On failure the dialog stays open with the error shown, so the user can retry.
            DisplayStatusCommuncationError(form);
        }

    }

    private void DisplayStatusCommuncationError(AsyncOperation form)
    {
        // Passes the operation's error code and error message into the resource format string.
        this.ReportStatus(string.Format(Resources.EditBucketForm_DisplayResult_General_Communication_Error, form.ErrorCode, form.ErrorMessage));
    }

    /// <summary>
    /// The only rule for saving is a non-empty name; the policy text may be empty.
    /// </summary>
    private void UpdateSaveButton()
    {
        button_save.Enabled = !string.IsNullOrEmpty(textBox_bucket_name.Text);
    }

    private void UseSafePolicyIfEmpty()
    {
        if (string.IsNullOrEmpty(this.textBox_bucket_name.Text))
        {
            this.textBox_bucket_name.Text = "s3browser-win32-" + IdGenerator.NewShortId();
        }
        if (string.IsNullOrEmpty(this.textBox_policy.Text))
        {
            this.textBox_policy.Text = ChunkedDataTransfer.SAFE_POLICY;
        }
    }

    /// <summary>
    /// An empty or null message hides the status label instead of showing a blank line.
    /// </summary>
    private void ReportStatus(string ms)
    {
        bool state1 = !string.IsNullOrEmpty(ms);
        this.label_status.Visible = state1;
        label_status.Text = ms;
    }
    private void ChangeHeader(bool isReadOnly)
    {
        pictureBox_title_image.Image = isReadOnly ? Resources.bq : Resources.bl;
        button_save.Text = isReadOnly ? Resources.eb : Resources.ea;
        this.Text = isReadOnly ? Resources.ed : Resources.ec;
        label_title.Text = isReadOnly ? Resources.ed : Resources.ec;
        // Appends the save button's text, so it must run after that text is set above.
        label_account_detail.Text = (isReadOnly ? Resources.ej : Resources.ei) + button_save.Text;
        label_policy.Text = isReadOnly ? Resources.eh : Resources.eg;
        label_policy_instructions.Text = isReadOnly ? Resources.ef : Resources.ee;

    }

    private void button_cancel_Click(object sender, EventArgs e)
    {
        Close();
    }

    private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        HelpLauncher.ShowHelpHome();
    }

    /// <summary>
    /// Disposes the designer container along with the form.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

	/// <summary>
	/// Lays out the controls and wires the save, cancel and help-link clicks. The text and key
	/// handlers are attached in the constructor instead. The texts set here are replaced by
	/// `ChangeHeader` at construction.
	/// </summary>
	private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(EntryEditDialog3));
        this.pictureBox_title_image = new System.Windows.Forms.PictureBox();
        this.label_account_detail = new System.Windows.Forms.Label();
        this.label_title = new System.Windows.Forms.Label();
        this.button_cancel = new System.Windows.Forms.Button();
        this.label_policy = new System.Windows.Forms.Label();
        this.label_policy_instructions = new System.Windows.Forms.Label();
        this.button_save = new System.Windows.Forms.Button();
        this.textBox_bucket_name = new System.Windows.Forms.TextBox();
        this.textBox_policy = new System.Windows.Forms.TextBox();
        this.horizontal_border = new BorderedUserControl();
        this.label_status = new System.Windows.Forms.Label();
        this.progressRing = new System.Windows.Forms.PictureBox();
        this.linkLabel1 = new HoverLinkLabel();
        ((System.ComponentModel.ISupportInitialize)(this.pictureBox_title_image)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.progressRing)).BeginInit();
        this.SuspendLayout();
        // 
        // textBox_bucket_name
        // 
        this.textBox_bucket_name.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
        this.textBox_bucket_name.Location = new System.Drawing.Point(34, 123);
        this.textBox_bucket_name.Name = "textBox_bucket_name";
        this.textBox_bucket_name.Size = new System.Drawing.Size(485, 22);
        this.textBox_bucket_name.TabIndex = 0;
        // 
        // textBox_policy
        // 
        this.textBox_policy.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                    | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
        this.textBox_policy.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
        this.textBox_policy.Location = new System.Drawing.Point(34, 192);
        this.textBox_policy.Multiline = true;
        this.textBox_policy.Name = "textBox_policy";
        this.textBox_policy.ScrollBars = System.Windows.Forms.ScrollBars.Both;
        this.textBox_policy.Size = new System.Drawing.Size(485, 177);
        this.textBox_policy.TabIndex = 1;
        this.textBox_policy.WordWrap = false;
        // 
        // button_save
        // 
        this.button_save.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.button_save.Image = global::s3browser_win32.Properties.Resources.gj;
        this.button_save.Location = new System.Drawing.Point(226, 412);
        this.button_save.Margin = new System.Windows.Forms.Padding(4);
        this.button_save.Name = "button_save";
        this.button_save.Size = new System.Drawing.Size(176, 36);
        this.button_save.TabIndex = 2;
        this.button_save.Text = "Save Bucket   ";
        this.button_save.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.button_save.UseVisualStyleBackColor = true;
        this.button_save.Click += new System.EventHandler(this.button_save_Click);
        // 
        // horizontal_border
        // 
        this.horizontal_border.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
        this.horizontal_border.Location = new System.Drawing.Point(16, 81);
        this.horizontal_border.Name = "horizontal_border";
        this.horizontal_border.Size = new System.Drawing.Size(503, 2);
        this.horizontal_border.TabIndex = 35;
        this.horizontal_border.TabStop = false;
        // 
        // pictureBox_title_image
        // 
        this.pictureBox_title_image.Location = new System.Drawing.Point(16, 15);
        this.pictureBox_title_image.Margin = new System.Windows.Forms.Padding(4);
        this.pictureBox_title_image.Name = "pictureBox_title_image";
        this.pictureBox_title_image.Size = new System.Drawing.Size(48, 48);
        this.pictureBox_title_image.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
        this.pictureBox_title_image.TabIndex = 0;
        this.pictureBox_title_image.TabStop = false;
        // 
        // label_title
        // 
        this.label_title.AutoSize = true;
        this.label_title.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
        this.label_title.Location = new System.Drawing.Point(79, 15);
        this.label_title.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.label_title.Name = "label_title";
        this.label_title.Size = new System.Drawing.Size(166, 16);
        this.label_title.TabIndex = 14;
        this.label_title.Text = "Add and Edit Buckets";
        // 
        // label_account_detail
        // 
        this.label_account_detail.AutoSize = true;
        this.label_account_detail.Location = new System.Drawing.Point(79, 47);
        this.label_account_detail.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.label_account_detail.Name = "label_account_detail";
        this.label_account_detail.Size = new System.Drawing.Size(167, 16);
        this.label_account_detail.TabIndex = 4;
        this.label_account_detail.Text = "Bucket, Click Save Bucket";
        // 
        // button_cancel
        // 
        this.button_cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.button_cancel.Image = global::s3browser_win32.Properties.Resources.ao;
        this.button_cancel.Location = new System.Drawing.Point(419, 412);
        this.button_cancel.Margin = new System.Windows.Forms.Padding(4);
        this.button_cancel.Name = "button_cancel";
        this.button_cancel.Size = new System.Drawing.Size(100, 36);
        this.button_cancel.TabIndex = 3;
        this.button_cancel.Text = "Cancel";
        this.button_cancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.button_cancel.UseVisualStyleBackColor = true;
        this.button_cancel.Click += new System.EventHandler(this.button_cancel_Click);
        // 
        // label_policy
        // 
        this.label_policy.AutoSize = true;
        this.label_policy.Location = new System.Drawing.Point(13, 97);
        this.label_policy.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.label_policy.Name = "label_policy";
        this.label_policy.Size = new System.Drawing.Size(161, 16);
        this.label_policy.TabIndex = 19;
        this.label_policy.Text = "Name for the new Bucket";
        // 
        // label_policy_instructions
        // 
        this.label_policy_instructions.AutoSize = true;
        this.label_policy_instructions.Location = new System.Drawing.Point(13, 166);
        this.label_policy_instructions.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.label_policy_instructions.Name = "label_policy_instructions";
        this.label_policy_instructions.Size = new System.Drawing.Size(127, 16);
        this.label_policy_instructions.TabIndex = 21;
        this.label_policy_instructions.Text = "Policy See instructions";
        // 
        // label_status
        // 
        this.label_status.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.label_status.AutoSize = true;
        this.label_status.ForeColor = System.Drawing.Color.Red;
        this.label_status.Location = new System.Drawing.Point(13, 383);
        this.label_status.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.label_status.Name = "label_status";
        this.label_status.Size = new System.Drawing.Size(129, 16);
        this.label_status.TabIndex = 36;
        this.label_status.Text = "";
        this.label_status.Visible = false;
        // 
        // progressRing
        // 
        this.progressRing.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.progressRing.Image = global::s3browser_win32.Properties.Resources.ik;
        this.progressRing.Location = new System.Drawing.Point(194, 418);
        this.progressRing.Name = "ModalRing";
        this.progressRing.Size = new System.Drawing.Size(25, 25);
        this.progressRing.TabIndex = 39;
        this.progressRing.TabStop = false;
        this.progressRing.Visible = false;
        // 
        // linkLabel1
        // 
        this.linkLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.linkLabel1.AutoSize = true;
        this.linkLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
        this.linkLabel1.Location = new System.Drawing.Point(434, 169);
        this.linkLabel1.Name = "r";
        this.linkLabel1.Size = new System.Drawing.Size(85, 13);
        this.linkLabel1.TabIndex = 44;
        this.linkLabel1.TabStop = true;
        this.linkLabel1.Text = "For Policy Help";
        this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
        // 
        // EntryEditDialog3
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(532, 461);
        this.Controls.Add(this.linkLabel1);
        this.Controls.Add(this.progressRing);
        this.Controls.Add(this.horizontal_border);
        this.Controls.Add(this.textBox_policy);
        this.Controls.Add(this.textBox_bucket_name);
        this.Controls.Add(this.button_save);
        this.Controls.Add(this.label_policy_instructions);
        this.Controls.Add(this.label_policy);
        this.Controls.Add(this.button_cancel);
        this.Controls.Add(this.label_title);
        this.Controls.Add(this.label_account_detail);
        this.Controls.Add(this.pictureBox_title_image);
        this.Controls.Add(this.label_status);
        this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
        this.Margin = new System.Windows.Forms.Padding(4);
        this.Name = "EditBucketForm";
        this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
        this.Text = "Add and Edit Buckets";
        ((System.ComponentModel.ISupportInitialize)(this.pictureBox_title_image)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.progressRing)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();

    }
}
