using System;
using System.Linq;

public class ConnectionDialog2 : LayoutForm {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.PictureBox pictureBox1;
    private System.Windows.Forms.Label oldTestersLabel1;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Button cancelButton;
    private System.Windows.Forms.Button okButton;
    private SunkenBorderControl horizontalLine1;
    private System.Windows.Forms.TextBox projectIdTextBox;
    private System.Windows.Forms.Label oldTestersLabel2;
    private System.Windows.Forms.Label label14;
    private System.Windows.Forms.TextBox accessKeyTextBox;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.Label label10;
    private System.Windows.Forms.TextBox jsonKeyTextBox;
    private System.Windows.Forms.Label label9;
    private System.Windows.Forms.Label label8;
    private System.Windows.Forms.DateTimePicker tempKeyValidTimeDateTimePicker;
    private HoverLinkLabel helpLabel;
    private System.Windows.Forms.Button openJsonKeyButton;
    private System.Windows.Forms.Button openGoogleConsoleButton;
    private System.Windows.Forms.TextBox secretKeyTextBox;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.Label label7;
    private System.Windows.Forms.Label label11;
    private System.Windows.Forms.CheckBox useHttpProxy;

    public AuthEntry ConnectionInfo {
        get {
            string v0;
            if (string.IsNullOrEmpty(accessKeyTextBox.Text)) {
                v0 = StringTable.a(34000);
            }
            else {
                v0 = accessKeyTextBox.Text;
            }
            string v = string.IsNullOrEmpty(secretKeyTextBox.Text) ? StringTable.a(34000) : secretKeyTextBox.Text;
            AuthEntry result = new AuthEntry(v0, v, projectIdTextBox.Text, jsonKeyTextBox.Text);
            result.Enabled = useHttpProxy.Checked;
            return result;
        }
        set {
            System.Windows.Forms.TextBox textBox = accessKeyTextBox;
            string text;
            if (StringTable.a(34000) == value.Name) {
                text = "";
            }
            else {
                text = value.Name;
            }
            textBox.Text = text;
            secretKeyTextBox.Text = ((StringTable.a(34000) == value.Label) ? "" : value.Label);
            projectIdTextBox.Text = value.Address.Name;
            jsonKeyTextBox.Text = value.Address.Title;
            useHttpProxy.Checked = value.Enabled;
        }
    }

    public ConnectionDialog2(AuthEntry entry)
        : base(new System.Drawing.Size(695, 615)) {
        InitializeComponent();
        RestoreSizeAndPosition();
        if (entry == null) {
            ConnectionInfo = new AuthEntry("", "", StringTable.a(3246), StringTable.a(3287));
            Text = StringTable.a(3317);
            label3.Text = StringTable.a(3293);
            oldTestersLabel1.Text = StringTable.a(3305);
            okButton.Text = StringTable.a(3885);
            pictureBox1.Image = s3browser_win32.Properties.Resources.Image118;
            helpLabel.Click += ShowNewEntryHelp;
        }
        else {
            ConnectionInfo = entry;
            Text = StringTable.a(3922);
            label3.Text = StringTable.a(3922);
            oldTestersLabel1.Text = StringTable.a(3957);
            okButton.Text = StringTable.a(54330);
            pictureBox1.Image = s3browser_win32.Properties.Resources.Image119;
            helpLabel.Click += ShowEditEntryHelp;
        }
        AttachEventHandlers();
        UpdateOkButton();
        UpdateValueEditor();
    }

    private void AttachEventHandlers() {
        accessKeyTextBox.TextChanged += OnAccessKeyTextChanged;
        secretKeyTextBox.TextChanged += OnSecretKeyTextChanged;
        projectIdTextBox.TextChanged += OnProjectIdTextChanged;
        jsonKeyTextBox.TextChanged += OnJsonKeyTextChanged;
        accessKeyTextBox.KeyPress += OnInputKeyPress;
        secretKeyTextBox.KeyPress += OnInputKeyPress;
        projectIdTextBox.KeyPress += OnInputKeyPress;
        jsonKeyTextBox.KeyPress += OnInputKeyPress;
        projectIdTextBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
        projectIdTextBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
        projectIdTextBox.AutoCompleteCustomSource.AddRange(BucketItem.ReservedWords.ToArray());
        projectIdTextBox.Leave += OnProjectIdLeave;
        openJsonKeyButton.Click += OnOpenJsonKeyButtonClick;
        openGoogleConsoleButton.Click += OnOpenGoogleConsoleButtonClick;
        tempKeyValidTimeDateTimePicker.Leave += OnDateTimePickerLeave;
        okButton.Click += OnOkButtonClick;
        cancelButton.Click += OnCancelButtonClick;
    }

    private void UpdateValueEditor() {
        if (StringTable.a(36841) == projectIdTextBox.Text) {
            jsonKeyTextBox.Visible = false;
            tempKeyValidTimeDateTimePicker.Bounds = jsonKeyTextBox.Bounds;
            DateTime parsed;
            if (DateTime.TryParse(jsonKeyTextBox.Text, out parsed)) {
                tempKeyValidTimeDateTimePicker.Value = parsed;
            }
            else {
                tempKeyValidTimeDateTimePicker.Value = DateTime.Now.AddDays(7d);
            }
            tempKeyValidTimeDateTimePicker.Visible = true;
            tempKeyValidTimeDateTimePicker.Focus();
            return;
        }
        tempKeyValidTimeDateTimePicker.Visible = false;
        jsonKeyTextBox.Visible = true;
        jsonKeyTextBox.Focus();
    }

    private void UpdateOkButton() {
        okButton.Enabled = !string.IsNullOrEmpty(projectIdTextBox.Text) && !string.IsNullOrEmpty(jsonKeyTextBox.Text);
    }

    private void OnInputKeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
        if (e.KeyChar == '\r') {
            okButton.PerformClick();
        }
    }

    private void BrowseAccessKey() {
        BrowserForm browser = new BrowserForm(new Credential(accessKeyTextBox.Text, null), true);
        if (System.Windows.Forms.DialogResult.OK == browser.ShowDialog()) {
            Credential credential = new Credential(browser.SelectedPath);
            accessKeyTextBox.Text = credential.UserName;
        }
    }

    private void BrowseSecretKey() {
        BrowserForm browser = new BrowserForm(new Credential(accessKeyTextBox.Text, secretKeyTextBox.Text.TrimEnd('*')), false);
        if (System.Windows.Forms.DialogResult.OK == browser.ShowDialog()) {
            Credential credential = new Credential(browser.SelectedPath);
            secretKeyTextBox.Text = credential.Password + StringTable.a(34000);
        }
    }

    protected override void Dispose(bool disposing) {
        if (disposing && components != null) {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.pictureBox1 = new System.Windows.Forms.PictureBox();
        this.oldTestersLabel1 = new System.Windows.Forms.Label();
        this.label3 = new System.Windows.Forms.Label();
        this.cancelButton = new System.Windows.Forms.Button();
        this.okButton = new System.Windows.Forms.Button();
        this.horizontalLine1 = new SunkenBorderControl();
        this.projectIdTextBox = new System.Windows.Forms.TextBox();
        this.oldTestersLabel2 = new System.Windows.Forms.Label();
        this.label14 = new System.Windows.Forms.Label();
        this.accessKeyTextBox = new System.Windows.Forms.TextBox();
        this.label5 = new System.Windows.Forms.Label();
        this.label10 = new System.Windows.Forms.Label();
        this.jsonKeyTextBox = new System.Windows.Forms.TextBox();
        this.label9 = new System.Windows.Forms.Label();
        this.label8 = new System.Windows.Forms.Label();
        this.tempKeyValidTimeDateTimePicker = new System.Windows.Forms.DateTimePicker();
        this.helpLabel = new HoverLinkLabel();
        this.openJsonKeyButton = new System.Windows.Forms.Button();
        this.openGoogleConsoleButton = new System.Windows.Forms.Button();
        this.secretKeyTextBox = new System.Windows.Forms.TextBox();
        this.label4 = new System.Windows.Forms.Label();
        this.label7 = new System.Windows.Forms.Label();
        this.label11 = new System.Windows.Forms.Label();
        this.useHttpProxy = new System.Windows.Forms.CheckBox();
        ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
        this.SuspendLayout();
        // 
        // pictureBox1
        // 
        this.pictureBox1.Image = s3browser_win32.Properties.Resources.Image118;
        this.pictureBox1.Location = new System.Drawing.Point(16, 15);
        this.pictureBox1.Margin = new System.Windows.Forms.Padding(4);
        this.pictureBox1.Name = StringTable.a(55111);
        this.pictureBox1.Size = new System.Drawing.Size(48, 48);
        this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
        this.pictureBox1.TabIndex = 0;
        this.pictureBox1.TabStop = false;
        // 
        // oldTestersLabel1
        // 
        this.oldTestersLabel1.AutoSize = true;
        this.oldTestersLabel1.Location = new System.Drawing.Point(79, 47);
        this.oldTestersLabel1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.oldTestersLabel1.Name = StringTable.a(54269);
        this.oldTestersLabel1.Size = new System.Drawing.Size(163, 16);
        this.oldTestersLabel1.TabIndex = 4;
        this.oldTestersLabel1.Text = StringTable.a(59899);
        // 
        // label3
        // 
        this.label3.AutoSize = true;
        this.label3.Font = new System.Drawing.Font(StringTable.a(43007), 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
        this.label3.Location = new System.Drawing.Point(79, 15);
        this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.label3.Name = StringTable.a(59421);
        this.label3.Size = new System.Drawing.Size(187, 16);
        this.label3.TabIndex = 14;
        this.label3.Text = StringTable.a(59392);
        // 
        // cancelButton
        // 
        this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.cancelButton.Image = s3browser_win32.Properties.Resources.Image29;
        this.cancelButton.Location = new System.Drawing.Point(566, 528);
        this.cancelButton.Margin = new System.Windows.Forms.Padding(4);
        this.cancelButton.Name = StringTable.a(54121);
        this.cancelButton.Size = new System.Drawing.Size(100, 36);
        this.cancelButton.TabIndex = 8;
        this.cancelButton.Text = StringTable.a(54572);
        this.cancelButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.cancelButton.UseVisualStyleBackColor = true;
        // 
        // okButton
        // 
        this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.okButton.Image = s3browser_win32.Properties.Resources.Image138;
        this.okButton.Location = new System.Drawing.Point(410, 528);
        this.okButton.Margin = new System.Windows.Forms.Padding(4);
        this.okButton.Name = StringTable.a(49564);
        this.okButton.Size = new System.Drawing.Size(148, 36);
        this.okButton.TabIndex = 7;
        this.okButton.Text = StringTable.a(62687);
        this.okButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.okButton.UseVisualStyleBackColor = true;
        // 
        // horizontalLine1
        // 
        this.horizontalLine1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this.horizontalLine1.Location = new System.Drawing.Point(16, 81);
        this.horizontalLine1.Name = StringTable.a(53958);
        this.horizontalLine1.Size = new System.Drawing.Size(650, 2);
        this.horizontalLine1.TabIndex = 35;
        this.horizontalLine1.TabStop = false;
        // 
        // projectIdTextBox
        // 
        this.projectIdTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this.projectIdTextBox.Location = new System.Drawing.Point(34, 307);
        this.projectIdTextBox.Name = StringTable.a(64789);
        this.projectIdTextBox.Size = new System.Drawing.Size(632, 22);
        this.projectIdTextBox.TabIndex = 4;
        // 
        // oldTestersLabel2
        // 
        this.oldTestersLabel2.AutoSize = true;
        this.oldTestersLabel2.Location = new System.Drawing.Point(13, 281);
        this.oldTestersLabel2.Name = StringTable.a(3974);
        this.oldTestersLabel2.Size = new System.Drawing.Size(94, 16);
        this.oldTestersLabel2.TabIndex = 58;
        this.oldTestersLabel2.Text = StringTable.a(64839);
        // 
        // label14
        // 
        this.label14.AutoSize = true;
        this.label14.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        this.label14.Location = new System.Drawing.Point(31, 337);
        this.label14.Name = StringTable.a(42802);
        this.label14.Size = new System.Drawing.Size(604, 16);
        this.label14.TabIndex = 57;
        this.label14.Text = StringTable.a(3606);
        // 
        // accessKeyTextBox
        // 
        this.accessKeyTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this.accessKeyTextBox.Location = new System.Drawing.Point(34, 123);
        this.accessKeyTextBox.Name = StringTable.a(4726);
        this.accessKeyTextBox.Size = new System.Drawing.Size(592, 22);
        this.accessKeyTextBox.TabIndex = 0;
        // 
        // label5
        // 
        this.label5.AutoSize = true;
        this.label5.Location = new System.Drawing.Point(13, 97);
        this.label5.Name = StringTable.a(63164);
        this.label5.Size = new System.Drawing.Size(140, 16);
        this.label5.TabIndex = 53;
        this.label5.Text = StringTable.a(5488);
        // 
        // label10
        // 
        this.label10.AutoSize = true;
        this.label10.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        this.label10.Location = new System.Drawing.Point(31, 153);
        this.label10.Name = StringTable.a(42850);
        this.label10.Size = new System.Drawing.Size(596, 16);
        this.label10.TabIndex = 52;
        this.label10.Text = StringTable.a(4020);
        // 
        // jsonKeyTextBox
        // 
        this.jsonKeyTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this.jsonKeyTextBox.Location = new System.Drawing.Point(34, 399);
        this.jsonKeyTextBox.Name = StringTable.a(64855);
        this.jsonKeyTextBox.Size = new System.Drawing.Size(632, 22);
        this.jsonKeyTextBox.TabIndex = 5;
        // 
        // label9
        // 
        this.label9.AutoSize = true;
        this.label9.Location = new System.Drawing.Point(13, 373);
        this.label9.Name = StringTable.a(372);
        this.label9.Size = new System.Drawing.Size(93, 16);
        this.label9.TabIndex = 61;
        this.label9.Text = StringTable.a(64899);
        // 
        // label8
        // 
        this.label8.AutoSize = true;
        this.label8.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        this.label8.Location = new System.Drawing.Point(31, 429);
        this.label8.Name = StringTable.a(58711);
        this.label8.Size = new System.Drawing.Size(135, 16);
        this.label8.TabIndex = 60;
        this.label8.Text = StringTable.a(3708);
        // 
        // tempKeyValidTimeDateTimePicker
        // 
        this.tempKeyValidTimeDateTimePicker.Location = new System.Drawing.Point(306, 34);
        this.tempKeyValidTimeDateTimePicker.Name = StringTable.a(3691);
        this.tempKeyValidTimeDateTimePicker.Size = new System.Drawing.Size(200, 22);
        this.tempKeyValidTimeDateTimePicker.TabIndex = 62;
        this.tempKeyValidTimeDateTimePicker.Visible = false;
        // 
        // helpLabel
        // 
        this.helpLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.helpLabel.AutoSize = true;
        this.helpLabel.Location = new System.Drawing.Point(594, 9);
        this.helpLabel.Name = StringTable.a(54206);
        this.helpLabel.Size = new System.Drawing.Size(73, 16);
        this.helpLabel.TabIndex = 9;
        ((System.Windows.Forms.Label)this.helpLabel).TabStop = true;
        this.helpLabel.Text = StringTable.a(54552);
        // 
        // openJsonKeyButton
        // 
        this.openJsonKeyButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.openJsonKeyButton.Image = s3browser_win32.Properties.Resources.Image18;
        this.openJsonKeyButton.Location = new System.Drawing.Point(634, 121);
        this.openJsonKeyButton.Margin = new System.Windows.Forms.Padding(4);
        this.openJsonKeyButton.Name = StringTable.a(357);
        this.openJsonKeyButton.Size = new System.Drawing.Size(32, 27);
        this.openJsonKeyButton.TabIndex = 1;
        this.openJsonKeyButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.openJsonKeyButton.UseVisualStyleBackColor = true;
        // 
        // openGoogleConsoleButton
        // 
        this.openGoogleConsoleButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.openGoogleConsoleButton.Image = s3browser_win32.Properties.Resources.Image18;
        this.openGoogleConsoleButton.Location = new System.Drawing.Point(634, 213);
        this.openGoogleConsoleButton.Margin = new System.Windows.Forms.Padding(4);
        this.openGoogleConsoleButton.Name = StringTable.a(62517);
        this.openGoogleConsoleButton.Size = new System.Drawing.Size(32, 27);
        this.openGoogleConsoleButton.TabIndex = 3;
        this.openGoogleConsoleButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.openGoogleConsoleButton.UseVisualStyleBackColor = true;
        // 
        // secretKeyTextBox
        // 
        this.secretKeyTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this.secretKeyTextBox.Location = new System.Drawing.Point(34, 215);
        this.secretKeyTextBox.Name = StringTable.a(4731);
        this.secretKeyTextBox.Size = new System.Drawing.Size(592, 22);
        this.secretKeyTextBox.TabIndex = 2;
        // 
        // label4
        // 
        this.label4.AutoSize = true;
        this.label4.Location = new System.Drawing.Point(13, 189);
        this.label4.Name = StringTable.a(59735);
        this.label4.Size = new System.Drawing.Size(167, 16);
        this.label4.TabIndex = 72;
        this.label4.Text = StringTable.a(4760);
        // 
        // label7
        // 
        this.label7.AutoSize = true;
        this.label7.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        this.label7.Location = new System.Drawing.Point(31, 245);
        this.label7.Name = StringTable.a(42203);
        this.label7.Size = new System.Drawing.Size(644, 16);
        this.label7.TabIndex = 71;
        this.label7.Text = StringTable.a(3835);
        // 
        // label11
        // 
        this.label11.AutoSize = true;
        this.label11.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        this.label11.Location = new System.Drawing.Point(13, 493);
        this.label11.Name = StringTable.a(63008);
        this.label11.Size = new System.Drawing.Size(561, 16);
        this.label11.TabIndex = 74;
        this.label11.Text = StringTable.a(3739);
        // 
        // useHttpProxy
        // 
        this.useHttpProxy.AutoSize = true;
        this.useHttpProxy.Location = new System.Drawing.Point(16, 468);
        this.useHttpProxy.Name = StringTable.a(59548);
        this.useHttpProxy.Size = new System.Drawing.Size(78, 20);
        this.useHttpProxy.TabIndex = 6;
        this.useHttpProxy.Text = StringTable.a(34607);
        this.useHttpProxy.UseVisualStyleBackColor = true;
        // 
        // ConnectionDialog2
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(679, 577);
        this.Controls.Add(this.label11);
        this.Controls.Add(this.useHttpProxy);
        this.Controls.Add(this.openGoogleConsoleButton);
        this.Controls.Add(this.secretKeyTextBox);
        this.Controls.Add(this.label4);
        this.Controls.Add(this.label7);
        this.Controls.Add(this.openJsonKeyButton);
        this.Controls.Add(this.helpLabel);
        this.Controls.Add(this.tempKeyValidTimeDateTimePicker);
        this.Controls.Add(this.jsonKeyTextBox);
        this.Controls.Add(this.label9);
        this.Controls.Add(this.label8);
        this.Controls.Add(this.projectIdTextBox);
        this.Controls.Add(this.oldTestersLabel2);
        this.Controls.Add(this.label14);
        this.Controls.Add(this.accessKeyTextBox);
        this.Controls.Add(this.label5);
        this.Controls.Add(this.label10);
        this.Controls.Add(this.horizontalLine1);
        this.Controls.Add(this.okButton);
        this.Controls.Add(this.cancelButton);
        this.Controls.Add(this.label3);
        this.Controls.Add(this.oldTestersLabel1);
        this.Controls.Add(this.pictureBox1);
        this.Font = new System.Drawing.Font(StringTable.a(43007), 9.75F);
        this.Margin = new System.Windows.Forms.Padding(4);
        this.Name = StringTable.a(400);
        this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
        this.Text = StringTable.a(63982);
        ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    private static void ShowNewEntryHelp(object sender, EventArgs e) {
        HelpLauncher.ShowHelpTopic(AppStrings.Message19);
    }

    private static void ShowEditEntryHelp(object sender, EventArgs e) {
        HelpLauncher.ShowHelpTopic(AppStrings.Message20);
    }

    private void OnAccessKeyTextChanged(object sender, EventArgs e) {
        UpdateOkButton();
    }

    private void OnSecretKeyTextChanged(object sender, EventArgs e) {
        UpdateOkButton();
    }

    private void OnProjectIdTextChanged(object sender, EventArgs e) {
        UpdateOkButton();
    }

    private void OnJsonKeyTextChanged(object sender, EventArgs e) {
        UpdateOkButton();
    }

    private void OnProjectIdLeave(object sender, EventArgs e) {
        if (string.IsNullOrEmpty(projectIdTextBox.Text)) {
            jsonKeyTextBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.None;
            return;
        }
        UpdateValueEditor();
        if (!BucketItem.CategoryMap.ContainsKey(projectIdTextBox.Text)) {
            jsonKeyTextBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.None;
            return;
        }
        jsonKeyTextBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
        jsonKeyTextBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
        jsonKeyTextBox.AutoCompleteCustomSource.AddRange(BucketItem.CategoryMap[projectIdTextBox.Text]);
    }

    private void OnOpenJsonKeyButtonClick(object sender, EventArgs e) {
        BrowseAccessKey();
    }

    private void OnOpenGoogleConsoleButtonClick(object sender, EventArgs e) {
        BrowseSecretKey();
    }

    private void OnDateTimePickerLeave(object sender, EventArgs e) {
        jsonKeyTextBox.Text = DateTimeHelper.FormatAsUtc(tempKeyValidTimeDateTimePicker.Value);
    }

    private void OnOkButtonClick(object sender, EventArgs e) {
        DialogResult = System.Windows.Forms.DialogResult.OK;
        Close();
    }

    private void OnCancelButtonClick(object sender, EventArgs e) {
        DialogResult = System.Windows.Forms.DialogResult.Cancel;
        Close();
    }
}
