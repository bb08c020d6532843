using s3browser_win32.Properties;

partial class SettingsForm2 : LayoutForm {
	/// <summary>
	/// The container owns the tab image list, so Dispose releases it along with the form.
	/// </summary>
	private System.ComponentModel.IContainer components;
	private System.Windows.Forms.TabControl tabControl;
	private System.Windows.Forms.TabPage generalTab;
	private System.Windows.Forms.TabPage accountTab;
	private System.Windows.Forms.TabPage detailsTab;
	private System.Windows.Forms.ImageList tabImages;
	private System.Windows.Forms.Button applyButton;
	private System.Windows.Forms.Button closeButton;
	private System.Windows.Forms.CheckBox addAccountCheckBox;
	private System.Windows.Forms.Label addAccountHintLabel;
	private System.Windows.Forms.Label wizardHintLabel;
	private System.Windows.Forms.CheckBox wizardCheckBox;
	private System.Windows.Forms.TabPage transferTab;
	private System.Windows.Forms.Label partsHintLabel;
	private System.Windows.Forms.NumericUpDown partsUpDown;
	private System.Windows.Forms.Label partsLabel;
	private System.Windows.Forms.Label repeatHintLabel;
	private System.Windows.Forms.NumericUpDown repeatUpDown;
	private System.Windows.Forms.Label repeatLabel;
	private System.Windows.Forms.Label filesHintLabel;
	private System.Windows.Forms.NumericUpDown filesUpDown;
	private System.Windows.Forms.Label filesLabel;
	private System.Windows.Forms.GroupBox accountGroup;
	private System.Windows.Forms.Label serverLabel;
	private System.Windows.Forms.Label portLabel;
	private System.Windows.Forms.CheckBox connectionCheckBox;
	private System.Windows.Forms.TextBox serverTextBox;
	private System.Windows.Forms.TextBox passwordTextBox;
	private System.Windows.Forms.Label passwordLabel;
	private System.Windows.Forms.TextBox keyTextBox;
	private System.Windows.Forms.Label keyLabel;
	private System.Windows.Forms.TextBox pinTextBox;
	private System.Windows.Forms.Label pinLabel;
	private System.Windows.Forms.CheckBox credentialsCheckBox;
	private System.Windows.Forms.NumericUpDown portUpDown;
	private System.Windows.Forms.GroupBox requestsGroup;
	private System.Windows.Forms.TabPage advancedTab;
	private System.Windows.Forms.GroupBox encodingGroup;
	private System.Windows.Forms.RadioButton utf8RadioButton;
	private System.Windows.Forms.RadioButton utf16RadioButton;
	private HoverLinkLabel logLink;
	private System.Windows.Forms.Label utf8HintLabel;
	private System.Windows.Forms.CheckBox utf8CheckBox;
	private System.Windows.Forms.Label bufferSizeHintLabel;
	private System.Windows.Forms.CheckBox bufferSizeCheckBox;
	private System.Windows.Forms.Label transferModeHintLabel;
	private System.Windows.Forms.ComboBox transferModeComboBox;
	private System.Windows.Forms.Label transferModeLabel;
	private System.Windows.Forms.NumericUpDown bufferSizeUpDown;
	private System.Windows.Forms.GroupBox detailsGroup;
	private System.Windows.Forms.Label detailsLimitHintLabel;
	private System.Windows.Forms.Label detailsHintLabel;
	private System.Windows.Forms.CheckBox detailsLimitCheckBox;
	private System.Windows.Forms.CheckBox sessionOnlyCheckBox;
	private System.Windows.Forms.Label multipleInstancesHintLabel;
	private System.Windows.Forms.CheckBox multipleInstancesCheckBox;
	private System.Windows.Forms.Label disableDetailsHintLabel;
	private System.Windows.Forms.CheckBox disableDetailsCheckBox;
	private System.Windows.Forms.CheckBox statusBarCheckBox;
	private System.Windows.Forms.Label statusBarHintLabel;
	private ParentTintedTextBox noticeTextBox;
	private System.Windows.Forms.GroupBox threadsGroup;
	private System.Windows.Forms.NumericUpDown threadCountUpDown;
	private System.Windows.Forms.Label threadCountLabel;
	private System.Windows.Forms.CheckBox threadCountCheckBox;
	private System.Windows.Forms.Label requestsHintLabel;
	private System.Windows.Forms.NumericUpDown requestsUpDown;
	private System.Windows.Forms.Label requestsLabel;
	private System.Windows.Forms.Label productNameHintLabel;
	private System.Windows.Forms.CheckBox productNameCheckBox;
	private System.Windows.Forms.GroupBox multiRequestGroup;
	private System.Windows.Forms.NumericUpDown multiRequestSecondsUpDown;
	private System.Windows.Forms.Label multiRequestSecondsLabel;
	private System.Windows.Forms.NumericUpDown multiRequestCountUpDown;
	private System.Windows.Forms.Label multiRequestCountLabel;
	private System.Windows.Forms.CheckBox multiRequestCheckBox;
	private System.Windows.Forms.TabPage updatesTab;
	private System.Windows.Forms.Label updatesHintLabel;
	private System.Windows.Forms.CheckBox updatesCheckBox;
	private System.Windows.Forms.Label maxFileSizeHintLabel;
	private System.Windows.Forms.CheckBox maxFileSizeCheckBox;
	private System.Windows.Forms.NumericUpDown maxFileSizeUpDown;
	private System.Windows.Forms.Label updatesModeHintLabel;
	private System.Windows.Forms.Label autoUpdateHintLabel;
	private System.Windows.Forms.CheckBox autoUpdateCheckBox;
	private System.Windows.Forms.Label channelLabel;
	private System.Windows.Forms.RadioButton betaRadioButton;
	private System.Windows.Forms.RadioButton stableRadioButton;
	private HoverLinkLabel updatesLink;
	private System.Windows.Forms.Label threadCountHintLabel;
	private System.Windows.Forms.TabPage workFolderTab;
	private System.Windows.Forms.Label workFolderHintLabel;
	private System.Windows.Forms.Button browseFolderButton;
	private System.Windows.Forms.TextBox workFolderTextBox;
	private System.Windows.Forms.Label workFolderLabel;

	/// <summary>
	/// Releases the component container only when disposing from code. The base class then releases
	/// the controls.
	/// </summary>
	protected override void Dispose(bool disposing) {
		if (disposing && (components != null)) {
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	#region Windows Form Designer generated code

	/// <summary>
	/// Builds all seven tabs. Each tab's ImageIndex picks an icon by position in tabImages, so
	/// reordering that image list changes the tab icons. The up-down limits set here are the ranges
	/// LoadSettings must stay within: buffer 5–5120, max file size 1–5120, port 1–65535, proxy
	/// value 1–100000, requests 1–1000 and seconds 1–60. Parts, files, repeat and multi-request
	/// count set only a minimum of 1, so they keep the NumericUpDown default maximum of 100.
	/// Assigning a Value outside a range throws, so any stored value past these bounds makes
	/// loading fail. Several controls share the same Name string, so code should reach controls
	/// through the fields, not by name lookup.
	/// </summary>
	private void InitializeComponent() {
		this.components = new System.ComponentModel.Container();
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsForm2));
		this.tabControl = new System.Windows.Forms.TabControl();
		this.generalTab = new System.Windows.Forms.TabPage();
		this.maxFileSizeUpDown = new System.Windows.Forms.NumericUpDown();
		this.maxFileSizeHintLabel = new System.Windows.Forms.Label();
		this.maxFileSizeCheckBox = new System.Windows.Forms.CheckBox();
		this.productNameHintLabel = new System.Windows.Forms.Label();
		this.productNameCheckBox = new System.Windows.Forms.CheckBox();
		this.statusBarHintLabel = new System.Windows.Forms.Label();
		this.statusBarCheckBox = new System.Windows.Forms.CheckBox();
		this.multipleInstancesHintLabel = new System.Windows.Forms.Label();
		this.multipleInstancesCheckBox = new System.Windows.Forms.CheckBox();
		this.bufferSizeUpDown = new System.Windows.Forms.NumericUpDown();
		this.transferModeHintLabel = new System.Windows.Forms.Label();
		this.transferModeComboBox = new System.Windows.Forms.ComboBox();
		this.transferModeLabel = new System.Windows.Forms.Label();
		this.bufferSizeHintLabel = new System.Windows.Forms.Label();
		this.bufferSizeCheckBox = new System.Windows.Forms.CheckBox();
		this.wizardHintLabel = new System.Windows.Forms.Label();
		this.wizardCheckBox = new System.Windows.Forms.CheckBox();
		this.accountTab = new System.Windows.Forms.TabPage();
		this.threadsGroup = new System.Windows.Forms.GroupBox();
		this.threadCountHintLabel = new System.Windows.Forms.Label();
		this.threadCountUpDown = new System.Windows.Forms.NumericUpDown();
		this.threadCountLabel = new System.Windows.Forms.Label();
		this.threadCountCheckBox = new System.Windows.Forms.CheckBox();
		this.accountGroup = new System.Windows.Forms.GroupBox();
		this.portUpDown = new System.Windows.Forms.NumericUpDown();
		this.pinTextBox = new System.Windows.Forms.TextBox();
		this.pinLabel = new System.Windows.Forms.Label();
		this.credentialsCheckBox = new System.Windows.Forms.CheckBox();
		this.passwordTextBox = new System.Windows.Forms.TextBox();
		this.passwordLabel = new System.Windows.Forms.Label();
		this.keyTextBox = new System.Windows.Forms.TextBox();
		this.keyLabel = new System.Windows.Forms.Label();
		this.portLabel = new System.Windows.Forms.Label();
		this.connectionCheckBox = new System.Windows.Forms.CheckBox();
		this.serverTextBox = new System.Windows.Forms.TextBox();
		this.serverLabel = new System.Windows.Forms.Label();
		this.addAccountHintLabel = new System.Windows.Forms.Label();
		this.addAccountCheckBox = new System.Windows.Forms.CheckBox();
		this.updatesTab = new System.Windows.Forms.TabPage();
		this.updatesLink = new HoverLinkLabel();
		this.channelLabel = new System.Windows.Forms.Label();
		this.betaRadioButton = new System.Windows.Forms.RadioButton();
		this.stableRadioButton = new System.Windows.Forms.RadioButton();
		this.autoUpdateHintLabel = new System.Windows.Forms.Label();
		this.autoUpdateCheckBox = new System.Windows.Forms.CheckBox();
		this.updatesModeHintLabel = new System.Windows.Forms.Label();
		this.updatesHintLabel = new System.Windows.Forms.Label();
		this.updatesCheckBox = new System.Windows.Forms.CheckBox();
		this.transferTab = new System.Windows.Forms.TabPage();
		this.noticeTextBox = new ParentTintedTextBox();
		this.repeatHintLabel = new System.Windows.Forms.Label();
		this.repeatUpDown = new System.Windows.Forms.NumericUpDown();
		this.repeatLabel = new System.Windows.Forms.Label();
		this.filesHintLabel = new System.Windows.Forms.Label();
		this.filesUpDown = new System.Windows.Forms.NumericUpDown();
		this.filesLabel = new System.Windows.Forms.Label();
		this.partsHintLabel = new System.Windows.Forms.Label();
		this.partsUpDown = new System.Windows.Forms.NumericUpDown();
		this.partsLabel = new System.Windows.Forms.Label();
		this.detailsTab = new System.Windows.Forms.TabPage();
		this.disableDetailsHintLabel = new System.Windows.Forms.Label();
		this.disableDetailsCheckBox = new System.Windows.Forms.CheckBox();
		this.detailsGroup = new System.Windows.Forms.GroupBox();
		this.detailsLimitHintLabel = new System.Windows.Forms.Label();
		this.detailsHintLabel = new System.Windows.Forms.Label();
		this.detailsLimitCheckBox = new System.Windows.Forms.CheckBox();
		this.sessionOnlyCheckBox = new System.Windows.Forms.CheckBox();
		this.requestsGroup = new System.Windows.Forms.GroupBox();
		this.requestsHintLabel = new System.Windows.Forms.Label();
		this.requestsUpDown = new System.Windows.Forms.NumericUpDown();
		this.requestsLabel = new System.Windows.Forms.Label();
		this.advancedTab = new System.Windows.Forms.TabPage();
		this.multiRequestGroup = new System.Windows.Forms.GroupBox();
		this.multiRequestSecondsUpDown = new System.Windows.Forms.NumericUpDown();
		this.multiRequestSecondsLabel = new System.Windows.Forms.Label();
		this.multiRequestCountUpDown = new System.Windows.Forms.NumericUpDown();
		this.multiRequestCountLabel = new System.Windows.Forms.Label();
		this.multiRequestCheckBox = new System.Windows.Forms.CheckBox();
		this.logLink = new HoverLinkLabel();
		this.utf8HintLabel = new System.Windows.Forms.Label();
		this.utf8CheckBox = new System.Windows.Forms.CheckBox();
		this.encodingGroup = new System.Windows.Forms.GroupBox();
		this.utf8RadioButton = new System.Windows.Forms.RadioButton();
		this.utf16RadioButton = new System.Windows.Forms.RadioButton();
		this.workFolderTab = new System.Windows.Forms.TabPage();
		this.workFolderHintLabel = new System.Windows.Forms.Label();
		this.browseFolderButton = new System.Windows.Forms.Button();
		this.workFolderTextBox = new System.Windows.Forms.TextBox();
		this.workFolderLabel = new System.Windows.Forms.Label();
		this.tabImages = new System.Windows.Forms.ImageList(this.components);
		this.applyButton = new System.Windows.Forms.Button();
		this.closeButton = new System.Windows.Forms.Button();
		this.tabControl.SuspendLayout();
		this.generalTab.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.maxFileSizeUpDown)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.bufferSizeUpDown)).BeginInit();
		this.accountTab.SuspendLayout();
		this.threadsGroup.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.threadCountUpDown)).BeginInit();
		this.accountGroup.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.portUpDown)).BeginInit();
		this.updatesTab.SuspendLayout();
		this.transferTab.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.repeatUpDown)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.filesUpDown)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.partsUpDown)).BeginInit();
		this.detailsTab.SuspendLayout();
		this.detailsGroup.SuspendLayout();
		this.requestsGroup.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.requestsUpDown)).BeginInit();
		this.advancedTab.SuspendLayout();
		this.multiRequestGroup.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.multiRequestSecondsUpDown)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.multiRequestCountUpDown)).BeginInit();
		this.encodingGroup.SuspendLayout();
		this.workFolderTab.SuspendLayout();
		this.SuspendLayout();

		this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
					| System.Windows.Forms.AnchorStyles.Right)));
		this.tabControl.Controls.Add(this.generalTab);
		this.tabControl.Controls.Add(this.accountTab);
		this.tabControl.Controls.Add(this.updatesTab);
		this.tabControl.Controls.Add(this.transferTab);
		this.tabControl.Controls.Add(this.detailsTab);
		this.tabControl.Controls.Add(this.advancedTab);
		this.tabControl.Controls.Add(this.workFolderTab);
		this.tabControl.ImageList = this.tabImages;
		this.tabControl.ImeMode = System.Windows.Forms.ImeMode.Disable;
		this.tabControl.ItemSize = new System.Drawing.Size(96, 36);
		this.tabControl.Location = new System.Drawing.Point(12, 12);
		this.tabControl.Multiline = true;
		this.tabControl.Name = "tc";
		this.tabControl.Padding = new System.Drawing.Point(6, 6);
		this.tabControl.SelectedIndex = 0;
		this.tabControl.Size = new System.Drawing.Size(635, 506);
		this.tabControl.SizeMode = System.Windows.Forms.TabSizeMode.FillToRight;
		this.tabControl.TabIndex = 0;

		this.generalTab.Controls.Add(this.maxFileSizeUpDown);
		this.generalTab.Controls.Add(this.maxFileSizeHintLabel);
		this.generalTab.Controls.Add(this.maxFileSizeCheckBox);
		this.generalTab.Controls.Add(this.productNameHintLabel);
		this.generalTab.Controls.Add(this.productNameCheckBox);
		this.generalTab.Controls.Add(this.statusBarHintLabel);
		this.generalTab.Controls.Add(this.statusBarCheckBox);
		this.generalTab.Controls.Add(this.multipleInstancesHintLabel);
		this.generalTab.Controls.Add(this.multipleInstancesCheckBox);
		this.generalTab.Controls.Add(this.bufferSizeUpDown);
		this.generalTab.Controls.Add(this.transferModeHintLabel);
		this.generalTab.Controls.Add(this.transferModeComboBox);
		this.generalTab.Controls.Add(this.transferModeLabel);
		this.generalTab.Controls.Add(this.bufferSizeHintLabel);
		this.generalTab.Controls.Add(this.bufferSizeCheckBox);
		this.generalTab.Controls.Add(this.wizardHintLabel);
		this.generalTab.Controls.Add(this.wizardCheckBox);
		this.generalTab.ImageIndex = 0;
		this.generalTab.Location = new System.Drawing.Point(4, 76);
		this.generalTab.Name = "tu";
		this.generalTab.Padding = new System.Windows.Forms.Padding(3);
		this.generalTab.Size = new System.Drawing.Size(627, 426);
		this.generalTab.TabIndex = 0;
		this.generalTab.Text = "Allgemeine Einstellungen";
		this.generalTab.UseVisualStyleBackColor = true;

		this.maxFileSizeUpDown.Location = new System.Drawing.Point(528, 243);
		this.maxFileSizeUpDown.Maximum = new decimal(new int[] {
						5120,
						0,
						0,
						0});
		this.maxFileSizeUpDown.Minimum = new decimal(new int[] {
						1,
						0,
						0,
						0});
		this.maxFileSizeUpDown.Name = "ne";
		this.maxFileSizeUpDown.Size = new System.Drawing.Size(79, 22);
		this.maxFileSizeUpDown.TabIndex = 74;
		this.maxFileSizeUpDown.Value = new decimal(new int[] {
						1,
						0,
						0,
						0});

		this.maxFileSizeHintLabel.AutoSize = true;
		this.maxFileSizeHintLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
		this.maxFileSizeHintLabel.Location = new System.Drawing.Point(20, 267);
		this.maxFileSizeHintLabel.Name = "ko";
		this.maxFileSizeHintLabel.Size = new System.Drawing.Size(446, 16);
		this.maxFileSizeHintLabel.TabIndex = 73;
		this.maxFileSizeHintLabel.Text = "Zeitüberschreitung bezogen auf ein einzelnes Objekt (wie Upload eines einzelnen B" +
				"lock).";

		this.maxFileSizeCheckBox.AutoSize = true;
		this.maxFileSizeCheckBox.Location = new System.Drawing.Point(23, 244);
		this.maxFileSizeCheckBox.Name = "kp";
		this.maxFileSizeCheckBox.Size = new System.Drawing.Size(365, 20);
		this.maxFileSizeCheckBox.TabIndex = 72;
		this.maxFileSizeCheckBox.Text = "Zeitf&&ameterüberschreitung für einzelne Objekte (Sekunden)";
		this.maxFileSizeCheckBox.UseVisualStyleBackColor = true;

		this.productNameHintLabel.AutoSize = true;
		this.productNameHintLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
		this.productNameHintLabel.Location = new System.Drawing.Point(20, 43);
		this.productNameHintLabel.Name = "jp";
		this.productNameHintLabel.Size = new System.Drawing.Size(292, 16);
		this.productNameHintLabel.TabIndex = 71;
		this.productNameHintLabel.Text = "(%1 wird in allen Fenstertiteln genutzt)";

		this.productNameCheckBox.AutoSize = true;
		this.productNameCheckBox.Location = new System.Drawing.Point(23, 20);
		this.productNameCheckBox.Name = "jw";
		this.productNameCheckBox.Size = new System.Drawing.Size(275, 20);
		this.productNameCheckBox.TabIndex = 0;
		this.productNameCheckBox.Text = "%1 anstelle von \'Amazon S3\' nutzen";
		this.productNameCheckBox.UseVisualStyleBackColor = true;

		this.statusBarHintLabel.AutoSize = true;
		this.statusBarHintLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
		this.statusBarHintLabel.Location = new System.Drawing.Point(20, 379);
		this.statusBarHintLabel.Name = "kt";
		this.statusBarHintLabel.Size = new System.Drawing.Size(482, 16);
		this.statusBarHintLabel.TabIndex = 69;
		this.statusBarHintLabel.Text = "Falls \'Nein\' selektiert wird, wird der Statusbar im Hauptfenster ausgeblendet.";

		this.statusBarCheckBox.AutoSize = true;
		this.statusBarCheckBox.Location = new System.Drawing.Point(23, 356);
		this.statusBarCheckBox.Name = "kx";
		this.statusBarCheckBox.Size = new System.Drawing.Size(334, 20);
		this.statusBarCheckBox.TabIndex = 7;
		this.statusBarCheckBox.Text = "Statusbar am unteren Rand des Hauptfensters zeigen";
		this.statusBarCheckBox.UseVisualStyleBackColor = true;

		this.multipleInstancesHintLabel.AutoSize = true;
		this.multipleInstancesHintLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
		this.multipleInstancesHintLabel.Location = new System.Drawing.Point(20, 155);
		this.multipleInstancesHintLabel.Name = "lm";
		this.multipleInstancesHintLabel.Size = new System.Drawing.Size(462, 16);
		this.multipleInstancesHintLabel.TabIndex = 34;
		this.multipleInstancesHintLabel.Text = "Falls \'Ja\' selektiert wird, dann wird jedes mal einen neuen Fenster geöffnet.";

		this.multipleInstancesCheckBox.AutoSize = true;
		this.multipleInstancesCheckBox.Location = new System.Drawing.Point(23, 132);
		this.multipleInstancesCheckBox.Name = "cy";
		this.multipleInstancesCheckBox.Size = new System.Drawing.Size(277, 20);
		this.multipleInstancesCheckBox.TabIndex = 3;
		this.multipleInstancesCheckBox.Text = "Mehrere Instanzen von &&ameterwendung erlauben";
		this.multipleInstancesCheckBox.UseVisualStyleBackColor = true;

		this.bufferSizeUpDown.Location = new System.Drawing.Point(528, 187);
		this.bufferSizeUpDown.Maximum = new decimal(new int[] {
						5120,
						0,
						0,
						0});
		this.bufferSizeUpDown.Minimum = new decimal(new int[] {
						5,
						0,
						0,
						0});
		this.bufferSizeUpDown.Name = "la";
		this.bufferSizeUpDown.Size = new System.Drawing.Size(79, 22);
		this.bufferSizeUpDown.TabIndex = 5;
		this.bufferSizeUpDown.Value = new decimal(new int[] {
						5,
						0,
						0,
						0});

		this.transferModeHintLabel.AutoSize = true;
		this.transferModeHintLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
		this.transferModeHintLabel.Location = new System.Drawing.Point(20, 326);
		this.transferModeHintLabel.Name = "lc";
		this.transferModeHintLabel.Size = new System.Drawing.Size(439, 16);
		this.transferModeHintLabel.TabIndex = 31;
		this.transferModeHintLabel.Text = "Empfohlene Option ist \'Schnell\'. Sonstige Einstellungen brauchen Sie nur, falls " +
				"Fehlermeldungen erscheinen.";

		this.transferModeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.transferModeComboBox.FormattingEnabled = true;
		this.transferModeComboBox.Items.AddRange(new object[] {
						"Schnell",
						"Normal",
						"Vorsichtig"});
		this.transferModeComboBox.Location = new System.Drawing.Point(286, 297);
		this.transferModeComboBox.Name = "cf";
		this.transferModeComboBox.Size = new System.Drawing.Size(321, 24);
		this.transferModeComboBox.TabIndex = 6;

		this.transferModeLabel.AutoSize = true;
		this.transferModeLabel.Location = new System.Drawing.Point(20, 300);
		this.transferModeLabel.Name = "lt";
		this.transferModeLabel.Size = new System.Drawing.Size(207, 16);
		this.transferModeLabel.TabIndex = 29;
		this.transferModeLabel.Text = "&&ameterdung-Option nutzen:";

		this.bufferSizeHintLabel.AutoSize = true;
		this.bufferSizeHintLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
		this.bufferSizeHintLabel.Location = new System.Drawing.Point(20, 211);
		this.bufferSizeHintLabel.Name = "hw";
		this.bufferSizeHintLabel.Size = new System.Drawing.Size(429, 16);
		this.bufferSizeHintLabel.TabIndex = 28;
		this.bufferSizeHintLabel.Text = "Benutzen Sie diese Option, falls nicht-ASCII Zeichen im Dateinamen sind.";

		this.bufferSizeCheckBox.AutoSize = true;
		this.bufferSizeCheckBox.Location = new System.Drawing.Point(23, 188);
		this.bufferSizeCheckBox.Name = "hu";
		this.bufferSizeCheckBox.Size = new System.Drawing.Size(348, 20);
		this.bufferSizeCheckBox.TabIndex = 4;
		this.bufferSizeCheckBox.Text = "Nichtkonform-Unicode-Zeichencodierung verwenden";
		this.bufferSizeCheckBox.UseVisualStyleBackColor = true;

		this.wizardHintLabel.AutoSize = true;
		this.wizardHintLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
		this.wizardHintLabel.Location = new System.Drawing.Point(20, 99);
		this.wizardHintLabel.Name = "ke";
		this.wizardHintLabel.Size = new System.Drawing.Size(449, 16);
		this.wizardHintLabel.TabIndex = 9;
		this.wizardHintLabel.Text = "Falls \'Ja\' selektiert wird, dann werden nach der Anzeige des Dialogs nur Bearbei" +
				"tung nötig, die ein-Klick-Generierung bleibt sonst unverändert.";

		this.wizardCheckBox.AutoSize = true;
		this.wizardCheckBox.Location = new System.Drawing.Point(23, 76);
		this.wizardCheckBox.Name = "jo";
		this.wizardCheckBox.Size = new System.Drawing.Size(251, 20);
		this.wizardCheckBox.TabIndex = 1;
		this.wizardCheckBox.Text = "Presigned-URL-Wizard nach Anzeige öffnen";
		this.wizardCheckBox.UseVisualStyleBackColor = true;

		this.accountTab.Controls.Add(this.threadsGroup);
		this.accountTab.Controls.Add(this.accountGroup);
		this.accountTab.Controls.Add(this.addAccountHintLabel);
		this.accountTab.Controls.Add(this.addAccountCheckBox);
		this.accountTab.ImageIndex = 1;
		this.accountTab.Location = new System.Drawing.Point(4, 76);
		this.accountTab.Name = "tv";
		this.accountTab.Padding = new System.Windows.Forms.Padding(3);
		this.accountTab.RightToLeft = System.Windows.Forms.RightToLeft.No;
		this.accountTab.Size = new System.Drawing.Size(626, 428);
		this.accountTab.TabIndex = 1;
		this.accountTab.Text = "S3-Account";
		this.accountTab.UseVisualStyleBackColor = true;

		this.threadsGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
					| System.Windows.Forms.AnchorStyles.Right)));
		this.threadsGroup.Controls.Add(this.threadCountHintLabel);
		this.threadsGroup.Controls.Add(this.threadCountUpDown);
		this.threadsGroup.Controls.Add(this.threadCountLabel);
		this.threadsGroup.Controls.Add(this.threadCountCheckBox);
		this.threadsGroup.Location = new System.Drawing.Point(6, 284);
		this.threadsGroup.Name = "nj";
		this.threadsGroup.Size = new System.Drawing.Size(615, 117);
		this.threadsGroup.TabIndex = 10;
		this.threadsGroup.TabStop = false;
		this.threadsGroup.Text = "Proxy Einstellungen";

		this.threadCountHintLabel.AutoSize = true;
		this.threadCountHintLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
		this.threadCountHintLabel.Location = new System.Drawing.Point(33, 78);
		this.threadCountHintLabel.Name = "kt";
		this.threadCountHintLabel.Size = new System.Drawing.Size(481, 16);
		this.threadCountHintLabel.TabIndex = 11;
		this.threadCountHintLabel.Text = "Falls kein Port angegeben wird, wird der Standardwert 80 verwendet.";

		this.threadCountUpDown.Increment = new decimal(new int[] {
						4,
						0,
						0,
						0});
		this.threadCountUpDown.Location = new System.Drawing.Point(372, 51);
		this.threadCountUpDown.Maximum = new decimal(new int[] {
						100000,
						0,
						0,
						0});
		this.threadCountUpDown.Minimum = new decimal(new int[] {
						1,
						0,
						0,
						0});
		this.threadCountUpDown.Name = "ld";
		this.threadCountUpDown.Size = new System.Drawing.Size(83, 22);
		this.threadCountUpDown.TabIndex = 9;
		this.threadCountUpDown.Value = new decimal(new int[] {
						16,
						0,
						0,
						0});

		this.threadCountLabel.AutoSize = true;
		this.threadCountLabel.Location = new System.Drawing.Point(33, 53);
		this.threadCountLabel.Name = "le";
		this.threadCountLabel.Size = new System.Drawing.Size(244, 16);
		this.threadCountLabel.TabIndex = 2;
		this.threadCountLabel.Text = "Port des Proxy Servers (Standard Port: 80)";

		this.threadCountCheckBox.AutoSize = true;
		this.threadCountCheckBox.Location = new System.Drawing.Point(17, 24);
		this.threadCountCheckBox.Name = "lp";
		this.threadCountCheckBox.Size = new System.Drawing.Size(189, 20);
		this.threadCountCheckBox.TabIndex = 8;
		this.threadCountCheckBox.Text = "Browser Proxy Einstellungen nutzen";
		this.threadCountCheckBox.UseVisualStyleBackColor = true;

		this.accountGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
					| System.Windows.Forms.AnchorStyles.Right)));
		this.accountGroup.Controls.Add(this.portUpDown);
		this.accountGroup.Controls.Add(this.pinTextBox);
		this.accountGroup.Controls.Add(this.pinLabel);
		this.accountGroup.Controls.Add(this.credentialsCheckBox);
		this.accountGroup.Controls.Add(this.passwordTextBox);
		this.accountGroup.Controls.Add(this.passwordLabel);
		this.accountGroup.Controls.Add(this.keyTextBox);
		this.accountGroup.Controls.Add(this.keyLabel);
		this.accountGroup.Controls.Add(this.portLabel);
		this.accountGroup.Controls.Add(this.connectionCheckBox);
		this.accountGroup.Controls.Add(this.serverTextBox);
		this.accountGroup.Controls.Add(this.serverLabel);
		this.accountGroup.Location = new System.Drawing.Point(6, 69);
		this.accountGroup.Name = "lx";
		this.accountGroup.Size = new System.Drawing.Size(615, 197);
		this.accountGroup.TabIndex = 9;
		this.accountGroup.TabStop = false;
		this.accountGroup.Text = "S3-Konto";

		this.portUpDown.Location = new System.Drawing.Point(354, 54);
		this.portUpDown.Maximum = new decimal(new int[] {
						65535,
						0,
						0,
						0});
		this.portUpDown.Minimum = new decimal(new int[] {
						1,
						0,
						0,
						0});
		this.portUpDown.Name = "ly";
		this.portUpDown.Size = new System.Drawing.Size(101, 22);
		this.portUpDown.TabIndex = 3;
		this.portUpDown.Value = new decimal(new int[] {
						8080,
						0,
						0,
						0});

		this.pinTextBox.Location = new System.Drawing.Point(116, 148);
		this.pinTextBox.Name = "mb";
		this.pinTextBox.Size = new System.Drawing.Size(339, 22);
		this.pinTextBox.TabIndex = 7;

		this.pinLabel.AutoSize = true;
		this.pinLabel.Location = new System.Drawing.Point(33, 154);
		this.pinLabel.Name = "mc";
		this.pinLabel.Size = new System.Drawing.Size(58, 16);
		this.pinLabel.TabIndex = 10;
		this.pinLabel.Text = "PIN-Code";

		this.credentialsCheckBox.AutoSize = true;
		this.credentialsCheckBox.Location = new System.Drawing.Point(17, 87);
		this.credentialsCheckBox.Name = "md";
		this.credentialsCheckBox.Size = new System.Drawing.Size(110, 20);
		this.credentialsCheckBox.TabIndex = 4;
		this.credentialsCheckBox.Text = "S3-Konto nutzen";
		this.credentialsCheckBox.UseVisualStyleBackColor = true;

		this.passwordTextBox.Location = new System.Drawing.Point(354, 113);
		this.passwordTextBox.Name = "me";
		this.passwordTextBox.Size = new System.Drawing.Size(101, 22);
		this.passwordTextBox.TabIndex = 6;
		this.passwordTextBox.UseSystemPasswordChar = true;

		this.passwordLabel.AutoSize = true;
		this.passwordLabel.Location = new System.Drawing.Point(272, 117);
		this.passwordLabel.Name = "mf";
		this.passwordLabel.Size = new System.Drawing.Size(71, 16);
		this.passwordLabel.TabIndex = 7;
		this.passwordLabel.Text = "S3-Kol&&ametero";

		this.keyTextBox.Location = new System.Drawing.Point(116, 113);
		this.keyTextBox.Name = "mg";
		this.keyTextBox.Size = new System.Drawing.Size(134, 22);
		this.keyTextBox.TabIndex = 5;

		this.keyLabel.AutoSize = true;
		this.keyLabel.Location = new System.Drawing.Point(33, 117);
		this.keyLabel.Name = "mh";
		this.keyLabel.Size = new System.Drawing.Size(74, 16);
		this.keyLabel.TabIndex = 5;
		this.keyLabel.Text = "S3-Schlüssel";

		this.portLabel.AutoSize = true;
		this.portLabel.Location = new System.Drawing.Point(272, 54);
		this.portLabel.Name = "mi";
		this.portLabel.Size = new System.Drawing.Size(35, 16);
		this.portLabel.TabIndex = 3;
		this.portLabel.Text = "Port";

		this.connectionCheckBox.AutoSize = true;
		this.connectionCheckBox.Location = new System.Drawing.Point(17, 24);
		this.connectionCheckBox.Name = "mj";
		this.connectionCheckBox.Size = new System.Drawing.Size(88, 20);
		this.connectionCheckBox.TabIndex = 1;
		this.connectionCheckBox.Text = "Proxy nutzen";
		this.connectionCheckBox.UseVisualStyleBackColor = true;

		this.serverTextBox.Location = new System.Drawing.Point(116, 51);
		this.serverTextBox.Name = "mk";
		this.serverTextBox.Size = new System.Drawing.Size(134, 22);
		this.serverTextBox.TabIndex = 2;

		this.serverLabel.AutoSize = true;
		this.serverLabel.Location = new System.Drawing.Point(33, 54);
		this.serverLabel.Name = "ml";
		this.serverLabel.Size = new System.Drawing.Size(62, 16);
		this.serverLabel.TabIndex = 0;
		this.serverLabel.Text = "Server URL";

		this.addAccountHintLabel.AutoSize = true;
		this.addAccountHintLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
		this.addAccountHintLabel.Location = new System.Drawing.Point(20, 43);
		this.addAccountHintLabel.Name = "jb";
		this.addAccountHintLabel.Size = new System.Drawing.Size(391, 16);
		this.addAccountHintLabel.TabIndex = 1;
		this.addAccountHintLabel.Text = "Falls Sie keinen Konten haben, können Sie ihn erstellen unter \'www.amazon.com\'.";

		this.addAccountCheckBox.AutoSize = true;
		this.addAccountCheckBox.Location = new System.Drawing.Point(23, 20);
		this.addAccountCheckBox.Name = "jf";
		this.addAccountCheckBox.Size = new System.Drawing.Size(200, 20);
		this.addAccountCheckBox.TabIndex = 0;
		this.addAccountCheckBox.Text = "S3-Konto ist zuerst hinzuzufügen";
		this.addAccountCheckBox.UseVisualStyleBackColor = true;

		this.updatesTab.Controls.Add(this.updatesLink);
		this.updatesTab.Controls.Add(this.channelLabel);
		this.updatesTab.Controls.Add(this.betaRadioButton);
		this.updatesTab.Controls.Add(this.stableRadioButton);
		this.updatesTab.Controls.Add(this.autoUpdateHintLabel);
		this.updatesTab.Controls.Add(this.autoUpdateCheckBox);
		this.updatesTab.Controls.Add(this.updatesModeHintLabel);
		this.updatesTab.Controls.Add(this.updatesHintLabel);
		this.updatesTab.Controls.Add(this.updatesCheckBox);
		this.updatesTab.ImageIndex = 5;
		this.updatesTab.Location = new System.Drawing.Point(4, 76);
		this.updatesTab.Name = "tz";
		this.updatesTab.Padding = new System.Windows.Forms.Padding(3);
		this.updatesTab.Size = new System.Drawing.Size(626, 428);
		this.updatesTab.TabIndex = 5;
		this.updatesTab.Text = "Updates-Erkennung";
		this.updatesTab.UseVisualStyleBackColor = true;

		this.updatesLink.AutoSize = true;
		this.updatesLink.Location = new System.Drawing.Point(20, 255);
		this.updatesLink.Name = "mn";
		this.updatesLink.Size = new System.Drawing.Size(286, 16);
		this.updatesLink.TabIndex = 30;
		this.updatesLink.TabStop = true;
		this.updatesLink.Text = "Neueste Version aus dem Internet auswählen";

		this.channelLabel.AutoSize = true;
		this.channelLabel.Location = new System.Drawing.Point(20, 151);
		this.channelLabel.Name = "ms";
		this.channelLabel.Size = new System.Drawing.Size(289, 16);
		this.channelLabel.TabIndex = 29;
		this.channelLabel.Text = "Hier, können Sie falls gewünscht, die Berichte auschalten.";

		this.betaRadioButton.AutoSize = true;
		this.betaRadioButton.Location = new System.Drawing.Point(42, 211);
		this.betaRadioButton.Name = "mu";
		this.betaRadioButton.Size = new System.Drawing.Size(404, 20);
		this.betaRadioButton.TabIndex = 28;
		this.betaRadioButton.TabStop = true;
		this.betaRadioButton.Text = "Testversion &&ameterwendung zusammen mit Pro-Bericht (bis yy.04.20xx)";
		this.betaRadioButton.UseVisualStyleBackColor = true;

		this.stableRadioButton.AutoSize = true;
		this.stableRadioButton.Location = new System.Drawing.Point(42, 179);
		this.stableRadioButton.Name = "mv";
		this.stableRadioButton.Size = new System.Drawing.Size(394, 20);
		this.stableRadioButton.TabIndex = 27;
		this.stableRadioButton.TabStop = true;
		this.stableRadioButton.Text = "Testversion &&ameterwendung zusammen mit verbesserter Berichten";
		this.stableRadioButton.UseVisualStyleBackColor = true;

		this.autoUpdateHintLabel.AutoSize = true;
		this.autoUpdateHintLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
		this.autoUpdateHintLabel.Location = new System.Drawing.Point(20, 118);
		this.autoUpdateHintLabel.Name = "mx";
		this.autoUpdateHintLabel.Size = new System.Drawing.Size(532, 16);
		this.autoUpdateHintLabel.TabIndex = 26;
		this.autoUpdateHintLabel.Text = "Wenn \'Nein\' selektiert wird, wird es Sie nur nach Updates erinnern ohne es gedrü" +
				"ckt zu haben.";

		this.autoUpdateCheckBox.AutoSize = true;
		this.autoUpdateCheckBox.Location = new System.Drawing.Point(23, 95);
		this.autoUpdateCheckBox.Name = "my";
		this.autoUpdateCheckBox.Size = new System.Drawing.Size(333, 20);
		this.autoUpdateCheckBox.TabIndex = 25;
		this.autoUpdateCheckBox.Text = "&&ameterdate von &&ameterwendung selber suchen lassen";
		this.autoUpdateCheckBox.UseVisualStyleBackColor = true;

		this.updatesModeHintLabel.AutoSize = true;
		this.updatesModeHintLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
		this.updatesModeHintLabel.Location = new System.Drawing.Point(20, 62);
		this.updatesModeHintLabel.Name = "mz";
		this.updatesModeHintLabel.Size = new System.Drawing.Size(551, 16);
		this.updatesModeHintLabel.TabIndex = 24;
		this.updatesModeHintLabel.Text = "Wenn \'Nicht benutzen\' selektiert wird, kann es keine \'aktuellsten Version\' ers" +
				"ehen.";

		this.updatesHintLabel.AutoSize = true;
		this.updatesHintLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
		this.updatesHintLabel.Location = new System.Drawing.Point(20, 43);
		this.updatesHintLabel.Name = "jl";
		this.updatesHintLabel.Size = new System.Drawing.Size(515, 16);
		this.updatesHintLabel.TabIndex = 23;
		this.updatesHintLabel.Text = "Sie können ihre Meinung ändern als \'Testversion\' um nach der Aktualisierung zu l" +
				"eugnen.";

		this.updatesCheckBox.AutoSize = true;
		this.updatesCheckBox.Location = new System.Drawing.Point(23, 20);
		this.updatesCheckBox.Name = "jm";
		this.updatesCheckBox.Size = new System.Drawing.Size(316, 20);
		this.updatesCheckBox.TabIndex = 22;
		this.updatesCheckBox.Text = "Möchten Sie über neue &&ameterwendungsversion erinnert werden?";
		this.updatesCheckBox.UseVisualStyleBackColor = true;

		this.transferTab.Controls.Add(this.noticeTextBox);
		this.transferTab.Controls.Add(this.repeatHintLabel);
		this.transferTab.Controls.Add(this.repeatUpDown);
		this.transferTab.Controls.Add(this.repeatLabel);
		this.transferTab.Controls.Add(this.filesHintLabel);
		this.transferTab.Controls.Add(this.filesUpDown);
		this.transferTab.Controls.Add(this.filesLabel);
		this.transferTab.Controls.Add(this.partsHintLabel);
		this.transferTab.Controls.Add(this.partsUpDown);
		this.transferTab.Controls.Add(this.partsLabel);
		this.transferTab.ImageIndex = 2;
		this.transferTab.Location = new System.Drawing.Point(4, 76);
		this.transferTab.Name = "nc";
		this.transferTab.Padding = new System.Windows.Forms.Padding(3);
		this.transferTab.Size = new System.Drawing.Size(626, 428);
		this.transferTab.TabIndex = 3;
		this.transferTab.Text = "ASR (Entlastung des Webservers)";
		this.transferTab.UseVisualStyleBackColor = true;

		this.noticeTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
					| System.Windows.Forms.AnchorStyles.Right)));
		this.noticeTextBox.BackColor = System.Drawing.SystemColors.Window;
		this.noticeTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
		this.noticeTextBox.ForeColor = System.Drawing.Color.Tomato;
		this.noticeTextBox.Location = new System.Drawing.Point(23, 213);
		this.noticeTextBox.Multiline = true;
		this.noticeTextBox.Name = "jx";
		this.noticeTextBox.ReadOnly = true;
		this.noticeTextBox.Size = new System.Drawing.Size(530, 122);
		this.noticeTextBox.TabIndex = 3;
		this.noticeTextBox.TabStop = false;
		this.noticeTextBox.Text = resources.GetString("bi.Text");

		this.repeatHintLabel.AutoSize = true;
		this.repeatHintLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
		this.repeatHintLabel.Location = new System.Drawing.Point(20, 164);
		this.repeatHintLabel.Name = "jy";
		this.repeatHintLabel.Size = new System.Drawing.Size(476, 16);
		this.repeatHintLabel.TabIndex = 20;
		this.repeatHintLabel.Text = "2-der-Macht verwendet wird, desto schneller müssen ihre Dateien verschlüsseln.";

		this.repeatUpDown.Location = new System.Drawing.Point(474, 138);
		this.repeatUpDown.Minimum = new decimal(new int[] {
						1,
						0,
						0,
						0});
		this.repeatUpDown.Name = "jz";
		this.repeatUpDown.Size = new System.Drawing.Size(57, 22);
		this.repeatUpDown.TabIndex = 2;
		this.repeatUpDown.Value = new decimal(new int[] {
						1,
						0,
						0,
						0});

		this.repeatLabel.AutoSize = true;
		this.repeatLabel.Location = new System.Drawing.Point(20, 140);
		this.repeatLabel.Name = "ka";
		this.repeatLabel.Size = new System.Drawing.Size(263, 16);
		this.repeatLabel.TabIndex = 18;
		this.repeatLabel.Text = "Wie oft muss die Datei von 2-der-Macht gefeilt";

		this.filesHintLabel.AutoSize = true;
		this.filesHintLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
		this.filesHintLabel.Location = new System.Drawing.Point(20, 104);
		this.filesHintLabel.Name = "kb";
		this.filesHintLabel.Size = new System.Drawing.Size(383, 16);
		this.filesHintLabel.TabIndex = 17;
		this.filesHintLabel.Text = "verschlüsseln. Wenn die Datei größer ist als das doppelte ASR Parts Wert, da";

		this.filesUpDown.Location = new System.Drawing.Point(474, 78);
		this.filesUpDown.Minimum = new decimal(new int[] {
						1,
						0,
						0,
						0});
		this.filesUpDown.Name = "kd";
		this.filesUpDown.Size = new System.Drawing.Size(57, 22);
		this.filesUpDown.TabIndex = 1;
		this.filesUpDown.Value = new decimal(new int[] {
						1,
						0,
						0,
						0});

		this.filesLabel.AutoSize = true;
		this.filesLabel.Location = new System.Drawing.Point(20, 80);
		this.filesLabel.Name = "kg";
		this.filesLabel.Size = new System.Drawing.Size(264, 16);
		this.filesLabel.TabIndex = 15;
		this.filesLabel.Text = "Wie viele Dateien müssen die Clients gleichzeitig";

		this.partsHintLabel.AutoSize = true;
		this.partsHintLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
		this.partsHintLabel.Location = new System.Drawing.Point(20, 44);
		this.partsHintLabel.Name = "kh";
		this.partsHintLabel.Size = new System.Drawing.Size(366, 16);
		this.partsHintLabel.TabIndex = 14;
		this.partsHintLabel.Text = "teilen, damit schnellere Verteilung möglichst nah an der Idealität erreicht wird.";

		this.partsUpDown.Location = new System.Drawing.Point(474, 18);
		this.partsUpDown.Minimum = new decimal(new int[] {
						1,
						0,
						0,
						0});
		this.partsUpDown.Name = "ki";
		this.partsUpDown.Size = new System.Drawing.Size(57, 22);
		this.partsUpDown.TabIndex = 0;
		this.partsUpDown.Value = new decimal(new int[] {
						1,
						0,
						0,
						0});

		this.partsLabel.AutoSize = true;
		this.partsLabel.Location = new System.Drawing.Point(20, 20);
		this.partsLabel.Name = "kj";
		this.partsLabel.Size = new System.Drawing.Size(247, 16);
		this.partsLabel.TabIndex = 12;
		this.partsLabel.Text = "Damit die Kommunikation schnell klappt,";

		this.detailsTab.Controls.Add(this.disableDetailsHintLabel);
		this.detailsTab.Controls.Add(this.disableDetailsCheckBox);
		this.detailsTab.Controls.Add(this.detailsGroup);
		this.detailsTab.Controls.Add(this.requestsGroup);
		this.detailsTab.ImageIndex = 3;
		this.detailsTab.Location = new System.Drawing.Point(4, 76);
		this.detailsTab.Name = "nd";
		this.detailsTab.Padding = new System.Windows.Forms.Padding(3);
		this.detailsTab.Size = new System.Drawing.Size(626, 428);
		this.detailsTab.TabIndex = 2;
		this.detailsTab.Text = "S3-Objekt-Berichte";
		this.detailsTab.UseVisualStyleBackColor = true;

		this.disableDetailsHintLabel.AutoSize = true;
		this.disableDetailsHintLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
		this.disableDetailsHintLabel.Location = new System.Drawing.Point(20, 278);
		this.disableDetailsHintLabel.Name = "aav";
		this.disableDetailsHintLabel.Size = new System.Drawing.Size(340, 16);
		this.disableDetailsHintLabel.TabIndex = 28;
		this.disableDetailsHintLabel.Text = "Dies wird die \'Freigeben:\', \'S3 MD5:\' und \'ETag:\' Felder ausschalten.";

		this.disableDetailsCheckBox.AutoSize = true;
		this.disableDetailsCheckBox.Location = new System.Drawing.Point(23, 255);
		this.disableDetailsCheckBox.Name = "kz";
		this.disableDetailsCheckBox.Size = new System.Drawing.Size(182, 20);
		this.disableDetailsCheckBox.TabIndex = 3;
		this.disableDetailsCheckBox.Text = "Deaktiviere S3-Objekt-Berichte";
		this.disableDetailsCheckBox.UseVisualStyleBackColor = true;

		this.detailsGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
					| System.Windows.Forms.AnchorStyles.Right)));
		this.detailsGroup.Controls.Add(this.detailsLimitHintLabel);
		this.detailsGroup.Controls.Add(this.detailsHintLabel);
		this.detailsGroup.Controls.Add(this.detailsLimitCheckBox);
		this.detailsGroup.Controls.Add(this.sessionOnlyCheckBox);
		this.detailsGroup.Location = new System.Drawing.Point(6, 97);
		this.detailsGroup.Name = "kn";
		this.detailsGroup.Size = new System.Drawing.Size(615, 141);
		this.detailsGroup.TabIndex = 13;
		this.detailsGroup.TabStop = false;
		this.detailsGroup.Text = "ADV (S3-Objekt-Berichte Details)";

		this.detailsLimitHintLabel.AutoSize = true;
		this.detailsLimitHintLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
		this.detailsLimitHintLabel.Location = new System.Drawing.Point(14, 103);
		this.detailsLimitHintLabel.Name = "ho";
		this.detailsLimitHintLabel.Size = new System.Drawing.Size(290, 16);
		this.detailsLimitHintLabel.TabIndex = 29;
		this.detailsLimitHintLabel.Text = "Freigeben, ETag and S3 MD5 ausschalten bis...";

		this.detailsHintLabel.AutoSize = true;
		this.detailsHintLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
		this.detailsHintLabel.Location = new System.Drawing.Point(14, 47);
		this.detailsHintLabel.Name = "hp";
		this.detailsHintLabel.Size = new System.Drawing.Size(396, 16);
		this.detailsHintLabel.TabIndex = 28;
		this.detailsHintLabel.Text = "Freigeben, ETag, S3 MD5 ausschalten falls die Objekten mehr Datei als...";

		this.detailsLimitCheckBox.AutoSize = true;
		this.detailsLimitCheckBox.Location = new System.Drawing.Point(17, 24);
		this.detailsLimitCheckBox.Name = "la";
		this.detailsLimitCheckBox.Size = new System.Drawing.Size(287, 20);
		this.detailsLimitCheckBox.TabIndex = 1;
		this.detailsLimitCheckBox.Text = "Freigeben, ETag and S3 MD5 ausschalten wenn";
		this.detailsLimitCheckBox.UseVisualStyleBackColor = true;

		this.sessionOnlyCheckBox.AutoSize = true;
		this.sessionOnlyCheckBox.Location = new System.Drawing.Point(17, 80);
		this.sessionOnlyCheckBox.Name = "lb";
		this.sessionOnlyCheckBox.Size = new System.Drawing.Size(164, 20);
		this.sessionOnlyCheckBox.TabIndex = 2;
		this.sessionOnlyCheckBox.Text = "Freigabe-Link nur auf Sitzung";
		this.sessionOnlyCheckBox.UseVisualStyleBackColor = true;

		this.requestsGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
					| System.Windows.Forms.AnchorStyles.Right)));
		this.requestsGroup.Controls.Add(this.requestsHintLabel);
		this.requestsGroup.Controls.Add(this.requestsUpDown);
		this.requestsGroup.Controls.Add(this.requestsLabel);
		this.requestsGroup.Location = new System.Drawing.Point(6, 11);
		this.requestsGroup.Name = "requestsGroup";
		this.requestsGroup.Size = new System.Drawing.Size(615, 80);
		this.requestsGroup.TabIndex = 12;
		this.requestsGroup.TabStop = false;
		this.requestsGroup.Text = "Details-Anforderungen";

		this.requestsHintLabel.AutoSize = true;
		this.requestsHintLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
		this.requestsHintLabel.Location = new System.Drawing.Point(17, 48);
		this.requestsHintLabel.Name = "requestsHintLabel";
		this.requestsHintLabel.Size = new System.Drawing.Size(361, 16);
		this.requestsHintLabel.TabIndex = 17;
		this.requestsHintLabel.Text = "Anzahl der gleichzeitig angeforderten Objektdetails.";

		this.requestsUpDown.Location = new System.Drawing.Point(354, 22);
		this.requestsUpDown.Maximum = new decimal(new int[] {
						1000,
						0,
						0,
						0});
		this.requestsUpDown.Minimum = new decimal(new int[] {
						1,
						0,
						0,
						0});
		this.requestsUpDown.Name = "lw";
		this.requestsUpDown.Size = new System.Drawing.Size(56, 22);
		this.requestsUpDown.TabIndex = 0;
		this.requestsUpDown.Value = new decimal(new int[] {
						1,
						0,
						0,
						0});

		this.requestsLabel.AutoSize = true;
		this.requestsLabel.Location = new System.Drawing.Point(17, 24);
		this.requestsLabel.Name = "lx";
		this.requestsLabel.Size = new System.Drawing.Size(280, 16);
		this.requestsLabel.TabIndex = 15;
		this.requestsLabel.Text = "Max. Anzahl von alle S3-Objektes Details angefordert";

		this.advancedTab.Controls.Add(this.multiRequestGroup);
		this.advancedTab.Controls.Add(this.logLink);
		this.advancedTab.Controls.Add(this.utf8HintLabel);
		this.advancedTab.Controls.Add(this.utf8CheckBox);
		this.advancedTab.Controls.Add(this.encodingGroup);
		this.advancedTab.ImageIndex = 4;
		this.advancedTab.Location = new System.Drawing.Point(4, 76);
		this.advancedTab.Name = "nz";
		this.advancedTab.Padding = new System.Windows.Forms.Padding(3);
		this.advancedTab.Size = new System.Drawing.Size(626, 428);
		this.advancedTab.TabIndex = 4;
		this.advancedTab.Text = "Erweiterte Einstellungen";
		this.advancedTab.UseVisualStyleBackColor = true;

		this.multiRequestGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
					| System.Windows.Forms.AnchorStyles.Right)));
		this.multiRequestGroup.Controls.Add(this.multiRequestSecondsUpDown);
		this.multiRequestGroup.Controls.Add(this.multiRequestSecondsLabel);
		this.multiRequestGroup.Controls.Add(this.multiRequestCountUpDown);
		this.multiRequestGroup.Controls.Add(this.multiRequestCountLabel);
		this.multiRequestGroup.Controls.Add(this.multiRequestCheckBox);
		this.multiRequestGroup.Location = new System.Drawing.Point(6, 206);
		this.multiRequestGroup.Name = "na";
		this.multiRequestGroup.Size = new System.Drawing.Size(615, 118);
		this.multiRequestGroup.TabIndex = 46;
		this.multiRequestGroup.TabStop = false;
		this.multiRequestGroup.Text = "Mehrere S3-Mengen";

		this.multiRequestSecondsUpDown.Location = new System.Drawing.Point(336, 80);
		this.multiRequestSecondsUpDown.Maximum = new decimal(new int[] {
						60,
						0,
						0,
						0});
		this.multiRequestSecondsUpDown.Minimum = new decimal(new int[] {
						1,
						0,
						0,
						0});
		this.multiRequestSecondsUpDown.Name = "mg";
		this.multiRequestSecondsUpDown.Size = new System.Drawing.Size(64, 22);
		this.multiRequestSecondsUpDown.TabIndex = 2;
		this.multiRequestSecondsUpDown.Value = new decimal(new int[] {
						1,
						0,
						0,
						0});

		this.multiRequestSecondsLabel.AutoSize = true;
		this.multiRequestSecondsLabel.Location = new System.Drawing.Point(33, 80);
		this.multiRequestSecondsLabel.Name = "mh";
		this.multiRequestSecondsLabel.Size = new System.Drawing.Size(186, 16);
		this.multiRequestSecondsLabel.TabIndex = 4;
		this.multiRequestSecondsLabel.Text = "Max. Anzahl der angespielten S3-H&&ametero";

		this.multiRequestCountUpDown.Location = new System.Drawing.Point(336, 49);
		this.multiRequestCountUpDown.Minimum = new decimal(new int[] {
						1,
						0,
						0,
						0});
		this.multiRequestCountUpDown.Name = "lz";
		this.multiRequestCountUpDown.Size = new System.Drawing.Size(64, 22);
		this.multiRequestCountUpDown.TabIndex = 1;
		this.multiRequestCountUpDown.Value = new decimal(new int[] {
						1,
						0,
						0,
						0});

		this.multiRequestCountLabel.AutoSize = true;
		this.multiRequestCountLabel.Location = new System.Drawing.Point(33, 51);
		this.multiRequestCountLabel.Name = "ma";
		this.multiRequestCountLabel.Size = new System.Drawing.Size(213, 16);
		this.multiRequestCountLabel.TabIndex = 2;
		this.multiRequestCountLabel.Text = "Max. Anzahl von VDir Objekten angefertig";

		this.multiRequestCheckBox.AutoSize = true;
		this.multiRequestCheckBox.Location = new System.Drawing.Point(17, 24);
		this.multiRequestCheckBox.Name = "mb";
		this.multiRequestCheckBox.Size = new System.Drawing.Size(132, 20);
		this.multiRequestCheckBox.TabIndex = 0;
		this.multiRequestCheckBox.Text = "Mehrere S3-Me&&ametero";
		this.multiRequestCheckBox.UseVisualStyleBackColor = true;

		this.logLink.AutoSize = true;
		this.logLink.Location = new System.Drawing.Point(20, 167);
		this.logLink.Name = "kx";
		this.logLink.Size = new System.Drawing.Size(92, 16);
		this.logLink.TabIndex = 3;
		this.logLink.TabStop = true;
		this.logLink.Text = "ASR Testseite";

		this.utf8HintLabel.AutoSize = true;
		this.utf8HintLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
		this.utf8HintLabel.Location = new System.Drawing.Point(20, 142);
		this.utf8HintLabel.Name = "ks";
		this.utf8HintLabel.Size = new System.Drawing.Size(408, 16);
		this.utf8HintLabel.TabIndex = 45;
		this.utf8HintLabel.Text = "&&ameterdungsbeschreibungen, Zeitplan und Antworten enthalten Umlaute";

		this.utf8CheckBox.AutoSize = true;
		this.utf8CheckBox.Location = new System.Drawing.Point(23, 119);
		this.utf8CheckBox.Name = "kt";
		this.utf8CheckBox.Size = new System.Drawing.Size(150, 20);
		this.utf8CheckBox.TabIndex = 2;
		this.utf8CheckBox.Text = "Nutze UTF-8 Codierung";
		this.utf8CheckBox.UseVisualStyleBackColor = true;

		this.encodingGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
					| System.Windows.Forms.AnchorStyles.Right)));
		this.encodingGroup.Controls.Add(this.utf8RadioButton);
		this.encodingGroup.Controls.Add(this.utf16RadioButton);
		this.encodingGroup.Location = new System.Drawing.Point(6, 11);
		this.encodingGroup.Name = "ny";
		this.encodingGroup.Size = new System.Drawing.Size(615, 92);
		this.encodingGroup.TabIndex = 43;
		this.encodingGroup.TabStop = false;
		this.encodingGroup.Text = "XML-Dokumenten Codierung";

		this.utf8RadioButton.AutoSize = true;
		this.utf8RadioButton.Location = new System.Drawing.Point(17, 54);
		this.utf8RadioButton.Name = "lg";
		this.utf8RadioButton.Size = new System.Drawing.Size(176, 20);
		this.utf8RadioButton.TabIndex = 1;
		this.utf8RadioButton.TabStop = true;
		this.utf8RadioButton.Text = "Nichtkonform-Unicode (UTF-8)";
		this.utf8RadioButton.UseVisualStyleBackColor = true;

		this.utf16RadioButton.AutoSize = true;
		this.utf16RadioButton.Location = new System.Drawing.Point(17, 26);
		this.utf16RadioButton.Name = "lh";
		this.utf16RadioButton.Size = new System.Drawing.Size(108, 20);
		this.utf16RadioButton.TabIndex = 0;
		this.utf16RadioButton.TabStop = true;
		this.utf16RadioButton.Text = "Konformes Unicode-16";
		this.utf16RadioButton.UseVisualStyleBackColor = true;

		this.workFolderTab.Controls.Add(this.workFolderHintLabel);
		this.workFolderTab.Controls.Add(this.browseFolderButton);
		this.workFolderTab.Controls.Add(this.workFolderTextBox);
		this.workFolderTab.Controls.Add(this.workFolderLabel);
		this.workFolderTab.ImageIndex = 6;
		this.workFolderTab.Location = new System.Drawing.Point(4, 76);
		this.workFolderTab.Name = "og";
		this.workFolderTab.Size = new System.Drawing.Size(626, 428);
		this.workFolderTab.TabIndex = 6;
		this.workFolderTab.Text = "Arbeitsverzeichnis";
		this.workFolderTab.UseVisualStyleBackColor = true;

		this.workFolderHintLabel.AutoSize = true;
		this.workFolderHintLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
		this.workFolderHintLabel.Location = new System.Drawing.Point(30, 71);
		this.workFolderHintLabel.Name = "lo";
		this.workFolderHintLabel.Size = new System.Drawing.Size(341, 16);
		this.workFolderHintLabel.TabIndex = 37;
		this.workFolderHintLabel.Text = "(Benutzen Sie \'&&ameterutzerinfo&&ameterpdateOption&&ameterutze&&ameterxtraerfo" +
				"rderungen&&ameterrweiterte&&ameterinstellungen&&ameterafen Sie die Options)";

		this.browseFolderButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
		this.browseFolderButton.Image = Resources.Image107;
		this.browseFolderButton.Location = new System.Drawing.Point(578, 45);
		this.browseFolderButton.Name = "lr";
		this.browseFolderButton.Size = new System.Drawing.Size(25, 25);
		this.browseFolderButton.TabIndex = 36;
		this.browseFolderButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
		this.browseFolderButton.UseVisualStyleBackColor = true;

		this.workFolderTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
					| System.Windows.Forms.AnchorStyles.Right)));
		this.workFolderTextBox.Location = new System.Drawing.Point(33, 46);
		this.workFolderTextBox.Name = "lq";
		this.workFolderTextBox.Size = new System.Drawing.Size(539, 22);
		this.workFolderTextBox.TabIndex = 35;

		this.workFolderLabel.AutoSize = true;
		this.workFolderLabel.Location = new System.Drawing.Point(20, 20);
		this.workFolderLabel.Name = "jr";
		this.workFolderLabel.Size = new System.Drawing.Size(159, 16);
		this.workFolderLabel.TabIndex = 34;
		this.workFolderLabel.Text = "Zwischenspeicher-Ordner";

		this.tabImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("bdb.ImageStream")));
		this.tabImages.TransparentColor = System.Drawing.Color.Transparent;
		this.tabImages.Images.SetKeyName(0, "nx");
		this.tabImages.Images.SetKeyName(1, "jn");
		this.tabImages.Images.SetKeyName(2, "kf");
		this.tabImages.Images.SetKeyName(3, "kw");
		this.tabImages.Images.SetKeyName(4, "mw");
		this.tabImages.Images.SetKeyName(5, "my");
		this.tabImages.Images.SetKeyName(6, "ow");

		this.applyButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		this.applyButton.Image = Resources.Image138;
		this.applyButton.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
		this.applyButton.Location = new System.Drawing.Point(383, 528);
		this.applyButton.Margin = new System.Windows.Forms.Padding(4);
		this.applyButton.Name = "oh";
		this.applyButton.Size = new System.Drawing.Size(155, 36);
		this.applyButton.TabIndex = 100;
		this.applyButton.Text = "Anwenden & Schliessen";
		this.applyButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
		this.applyButton.UseVisualStyleBackColor = true;

		this.closeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		this.closeButton.Image = Resources.Image29;
		this.closeButton.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
		this.closeButton.Location = new System.Drawing.Point(546, 528);
		this.closeButton.Margin = new System.Windows.Forms.Padding(4);
		this.closeButton.Name = "os";
		this.closeButton.Size = new System.Drawing.Size(100, 36);
		this.closeButton.TabIndex = 101;
		this.closeButton.Text = "Schliessen";
		this.closeButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
		this.closeButton.UseVisualStyleBackColor = true;

		this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.ClientSize = new System.Drawing.Size(659, 577);
		this.Controls.Add(this.applyButton);
		this.Controls.Add(this.closeButton);
		this.Controls.Add(this.tabControl);
		this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
		this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
		this.Name = "ow";
		this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
		this.Text = "%1 einstellen";
		this.tabControl.ResumeLayout(false);
		this.generalTab.ResumeLayout(false);
		this.generalTab.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this.maxFileSizeUpDown)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.bufferSizeUpDown)).EndInit();
		this.accountTab.ResumeLayout(false);
		this.accountTab.PerformLayout();
		this.threadsGroup.ResumeLayout(false);
		this.threadsGroup.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this.threadCountUpDown)).EndInit();
		this.accountGroup.ResumeLayout(false);
		this.accountGroup.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this.portUpDown)).EndInit();
		this.updatesTab.ResumeLayout(false);
		this.updatesTab.PerformLayout();
		this.transferTab.ResumeLayout(false);
		this.transferTab.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this.repeatUpDown)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.filesUpDown)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.partsUpDown)).EndInit();
		this.detailsTab.ResumeLayout(false);
		this.detailsTab.PerformLayout();
		this.detailsGroup.ResumeLayout(false);
		this.detailsGroup.PerformLayout();
		this.requestsGroup.ResumeLayout(false);
		this.requestsGroup.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this.requestsUpDown)).EndInit();
		this.advancedTab.ResumeLayout(false);
		this.advancedTab.PerformLayout();
		this.multiRequestGroup.ResumeLayout(false);
		this.multiRequestGroup.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this.multiRequestSecondsUpDown)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.multiRequestCountUpDown)).EndInit();
		this.encodingGroup.ResumeLayout(false);
		this.encodingGroup.PerformLayout();
		this.workFolderTab.ResumeLayout(false);
		this.workFolderTab.PerformLayout();
		this.ResumeLayout(false);
	}
	#endregion
}
