partial class FolderBrowseForm
{
	/// <summary>
	/// Required designer variable.
	/// </summary>
	private System.ComponentModel.IContainer components = null;

	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
        this.Header_Pic = new System.Windows.Forms.PictureBox();
        this.info_label = new System.Windows.Forms.Label();
        this.Title_Label = new System.Windows.Forms.Label();
        this.Cancel_Btn = new System.Windows.Forms.Button();
        this.SearchButton = new System.Windows.Forms.Button();
        this.line1 = new BorderedUserControl();
        this.StatusBar = new System.Windows.Forms.StatusStrip();
        this.Status_Label = new System.Windows.Forms.ToolStripStatusLabel();
        this.NamePattern_Text = new System.Windows.Forms.TextBox();
        this.BucketToPrefix_Text = new System.Windows.Forms.TextBox();
        this.BucketAndPath_Label = new System.Windows.Forms.Label();
        this.BucketToPrefixPath_Example = new System.Windows.Forms.Label();
        this.NamePattern_Label = new System.Windows.Forms.Label();
        this.BucketToPrefixPath_Pathhierarchy = new System.Windows.Forms.Label();
        this.Help_Link = new HoverLinkLabel();
        this.Enabled_Check = new System.Windows.Forms.CheckBox();
        this.SettingInformation = new System.Windows.Forms.Label();
        this.Browse_Btn = new System.Windows.Forms.Button();
        this.TabPages = new System.Windows.Forms.TabControl();
        this.FilterTab = new System.Windows.Forms.TabPage();
        this.SmallerFileSize_Radio = new System.Windows.Forms.RadioButton();
        this.GreaterFileSize_Radio = new System.Windows.Forms.RadioButton();
        this.SizeDate_DTP = new System.Windows.Forms.DateTimePicker();
        this.SizeMore_Val = new System.Windows.Forms.NumericUpDown();
        this.BeforeCondition_Radio = new System.Windows.Forms.RadioButton();
        this.AfterCondition_Radio = new System.Windows.Forms.RadioButton();
        this.Size_Check = new System.Windows.Forms.CheckBox();
        this.LastUpdate_DTP = new System.Windows.Forms.DateTimePicker();
        this.LastUpdate_Check = new System.Windows.Forms.CheckBox();
        this.LastUpdate_N = new System.Windows.Forms.NumericUpDown();
        this.DeleteTab = new System.Windows.Forms.TabPage();
        this.DeleteLimit_Label = new System.Windows.Forms.Label();
        this.MaxKeys_Label = new System.Windows.Forms.Label();
        this.DeleteLimit_N = new System.Windows.Forms.NumericUpDown();
        this.DeleteRange_Check = new System.Windows.Forms.CheckBox();
        this.MaxKeys_Check = new System.Windows.Forms.CheckBox();
        this.MaxKeys_Val = new System.Windows.Forms.NumericUpDown();
        ((System.ComponentModel.ISupportInitialize)(this.Header_Pic)).BeginInit();
        this.StatusBar.SuspendLayout();
        this.TabPages.SuspendLayout();
        this.FilterTab.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.SizeMore_Val)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.LastUpdate_N)).BeginInit();
        this.DeleteTab.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.DeleteLimit_N)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.MaxKeys_Val)).BeginInit();
        this.SuspendLayout();
        // 
        // Header_Pic
        // 
        this.Header_Pic.Image = global::s3browser_win32.Properties.Resources.gg;
        this.Header_Pic.Location = new System.Drawing.Point(16, 15);
        this.Header_Pic.Margin = new System.Windows.Forms.Padding(4);
        this.Header_Pic.Name = "Header_Pic";
        this.Header_Pic.Size = new System.Drawing.Size(48, 48);
        this.Header_Pic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
        this.Header_Pic.TabIndex = 0;
        this.Header_Pic.TabStop = false;
        // 
        // info_label
        // 
        this.info_label.AutoSize = true;
        this.info_label.Location = new System.Drawing.Point(79, 47);
        this.info_label.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.info_label.Name = "info_label";
        this.info_label.Size = new System.Drawing.Size(163, 16);
        this.info_label.TabIndex = 4;
        this.info_label.Text = "Specify file selection query:";
        // 
        // Title_Label
        // 
        this.Title_Label.AutoSize = true;
        this.Title_Label.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
        this.Title_Label.Location = new System.Drawing.Point(79, 15);
        this.Title_Label.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.Title_Label.Name = "Title_Label";
        this.Title_Label.Size = new System.Drawing.Size(187, 16);
        this.Title_Label.TabIndex = 14;
        this.Title_Label.Text = "Folder settings";
        // 
        // Cancel_Btn
        // 
        this.Cancel_Btn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.Cancel_Btn.Image = global::s3browser_win32.Properties.Resources.ao;
        this.Cancel_Btn.Location = new System.Drawing.Point(511, 610);
        this.Cancel_Btn.Margin = new System.Windows.Forms.Padding(4);
        this.Cancel_Btn.Name = "Cancel_Btn";
        this.Cancel_Btn.Size = new System.Drawing.Size(100, 36);
        this.Cancel_Btn.TabIndex = 16;
        this.Cancel_Btn.Text = "Cancel";
        this.Cancel_Btn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.Cancel_Btn.UseVisualStyleBackColor = true;
        // 
        // SearchButton
        // 
        this.SearchButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.SearchButton.Image = global::s3browser_win32.Properties.Resources.gj;
        this.SearchButton.Location = new System.Drawing.Point(355, 610);
        this.SearchButton.Margin = new System.Windows.Forms.Padding(4);
        this.SearchButton.Name = "SearchButton";
        this.SearchButton.Size = new System.Drawing.Size(148, 36);
        this.SearchButton.TabIndex = 15;
        this.SearchButton.Text = "Delete";
        this.SearchButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.SearchButton.UseVisualStyleBackColor = true;
        // 
        // line1
        // 
        this.line1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
        this.line1.Location = new System.Drawing.Point(16, 81);
        this.line1.Name = "line1";
        this.line1.Size = new System.Drawing.Size(595, 2);
        this.line1.TabIndex = 35;
        this.line1.TabStop = false;
        // 
        // StatusBar
        // 
        this.StatusBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.Status_Label});
        this.StatusBar.Location = new System.Drawing.Point(0, 650);
        this.StatusBar.Name = "StatusBar";
        this.StatusBar.Size = new System.Drawing.Size(624, 22);
        this.StatusBar.TabIndex = 42;
        this.StatusBar.Text = "StatusBar";
        // 
        // Status_Label
        // 
        this.Status_Label.Name = "Status_Label";
        this.Status_Label.Size = new System.Drawing.Size(609, 17);
        this.Status_Label.Spring = true;
        this.Status_Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // NamePattern_Text
        // 
        this.NamePattern_Text.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
        this.NamePattern_Text.Location = new System.Drawing.Point(141, 99);
        this.NamePattern_Text.Name = "NamePattern_Text";
        this.NamePattern_Text.Size = new System.Drawing.Size(467, 22);
        this.NamePattern_Text.TabIndex = 0;
        // 
        // BucketToPrefix_Text
        // 
        this.BucketToPrefix_Text.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.BucketToPrefix_Text.Location = new System.Drawing.Point(141, 162);
        this.BucketToPrefix_Text.Name = "BucketToPrefix_Text";
        this.BucketToPrefix_Text.Size = new System.Drawing.Size(428, 22);
        this.BucketToPrefix_Text.TabIndex = 1;
        // 
        // BucketAndPath_Label
        // 
        this.BucketAndPath_Label.AutoSize = true;
        this.BucketAndPath_Label.Location = new System.Drawing.Point(16, 165);
        this.BucketAndPath_Label.Name = "BucketAndPath_Label";
        this.BucketAndPath_Label.Size = new System.Drawing.Size(38, 16);
        this.BucketAndPath_Label.TabIndex = 55;
        this.BucketAndPath_Label.Text = "Within bucket &&";
        // 
        // BucketToPrefixPath_Example
        // 
        this.BucketToPrefixPath_Example.AutoSize = true;
        this.BucketToPrefixPath_Example.ForeColor = System.Drawing.SystemColors.ControlDark;
        this.BucketToPrefixPath_Example.Location = new System.Drawing.Point(16, 190);
        this.BucketToPrefixPath_Example.Name = "BucketToPrefixPath_Example";
        this.BucketToPrefixPath_Example.Size = new System.Drawing.Size(582, 16);
        this.BucketToPrefixPath_Example.TabIndex = 54;
        this.BucketToPrefixPath_Example.Text = "= org/dir/*.txt";
        // 
        // NamePattern_Label
        // 
        this.NamePattern_Label.AutoSize = true;
        this.NamePattern_Label.Location = new System.Drawing.Point(16, 105);
        this.NamePattern_Label.Name = "NamePattern_Label";
        this.NamePattern_Label.Size = new System.Drawing.Size(76, 16);
        this.NamePattern_Label.TabIndex = 53;
        this.NamePattern_Label.Text = "File:";
        // 
        // BucketToPrefixPath_Pathhierarchy
        // 
        this.BucketToPrefixPath_Pathhierarchy.AutoSize = true;
        this.BucketToPrefixPath_Pathhierarchy.ForeColor = System.Drawing.SystemColors.ControlDark;
        this.BucketToPrefixPath_Pathhierarchy.Location = new System.Drawing.Point(16, 130);
        this.BucketToPrefixPath_Pathhierarchy.Name = "BucketToPrefixPath_Pathhierarchy";
        this.BucketToPrefixPath_Pathhierarchy.Size = new System.Drawing.Size(276, 16);
        this.BucketToPrefixPath_Pathhierarchy.TabIndex = 52;
        this.BucketToPrefixPath_Pathhierarchy.Text = "path hierarchy";
        // 
        // Help_Link
        // 
        this.Help_Link.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.Help_Link.AutoSize = true;
        this.Help_Link.Location = new System.Drawing.Point(539, 9);
        this.Help_Link.Name = "Help_Link";
        this.Help_Link.Size = new System.Drawing.Size(73, 16);
        this.Help_Link.TabIndex = 17;
        this.Help_Link.TabStop = true;
        this.Help_Link.Text = "Help";
        // 
        // Enabled_Check
        // 
        this.Enabled_Check.AutoSize = true;
        this.Enabled_Check.Location = new System.Drawing.Point(19, 545);
        this.Enabled_Check.Name = "Enabled_Check";
        this.Enabled_Check.Size = new System.Drawing.Size(78, 20);
        this.Enabled_Check.TabIndex = 14;
        this.Enabled_Check.Text = "Enabled";
        this.Enabled_Check.UseVisualStyleBackColor = true;
        // 
        // SettingInformation
        // 
        this.SettingInformation.AutoSize = true;
        this.SettingInformation.ForeColor = System.Drawing.SystemColors.ControlDark;
        this.SettingInformation.Location = new System.Drawing.Point(16, 570);
        this.SettingInformation.Name = "SettingInformation";
        this.SettingInformation.Size = new System.Drawing.Size(519, 16);
        this.SettingInformation.TabIndex = 66;
        this.SettingInformation.Text = "If you finish setting up the dialog of history management on multiple desktop PCs" +
            ", and use the folder which have been registered in the desktop folder management" +
            " tool, the automatic setting function linked with logon ID can be used.";
        // 
        // Browse_Btn
        // 
        this.Browse_Btn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.Browse_Btn.Image = global::s3browser_win32.Properties.Resources.u;
        this.Browse_Btn.Location = new System.Drawing.Point(576, 160);
        this.Browse_Btn.Margin = new System.Windows.Forms.Padding(4);
        this.Browse_Btn.Name = "Browse_Btn";
        this.Browse_Btn.Size = new System.Drawing.Size(32, 27);
        this.Browse_Btn.TabIndex = 2;
        this.Browse_Btn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.Browse_Btn.UseVisualStyleBackColor = true;
        // 
        // TabPages
        // 
        this.TabPages.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.TabPages.Controls.Add(this.FilterTab);
        this.TabPages.Controls.Add(this.DeleteTab);
        this.TabPages.Location = new System.Drawing.Point(19, 228);
        this.TabPages.Name = "TabPages";
        this.TabPages.SelectedIndex = 0;
        this.TabPages.Size = new System.Drawing.Size(589, 301);
        this.TabPages.TabIndex = 3;
        // 
        // FilterTab
        // 
        this.FilterTab.BackColor = System.Drawing.SystemColors.Control;
        this.FilterTab.Controls.Add(this.SmallerFileSize_Radio);
        this.FilterTab.Controls.Add(this.GreaterFileSize_Radio);
        this.FilterTab.Controls.Add(this.SizeDate_DTP);
        this.FilterTab.Controls.Add(this.SizeMore_Val);
        this.FilterTab.Controls.Add(this.BeforeCondition_Radio);
        this.FilterTab.Controls.Add(this.AfterCondition_Radio);
        this.FilterTab.Controls.Add(this.Size_Check);
        this.FilterTab.Controls.Add(this.LastUpdate_DTP);
        this.FilterTab.Controls.Add(this.LastUpdate_Check);
        this.FilterTab.Controls.Add(this.LastUpdate_N);
        this.FilterTab.Location = new System.Drawing.Point(4, 25);
        this.FilterTab.Name = "FilterTab";
        this.FilterTab.Padding = new System.Windows.Forms.Padding(3);
        this.FilterTab.Size = new System.Drawing.Size(581, 272);
        this.FilterTab.TabIndex = 0;
        this.FilterTab.Text = "Deselect";
        // 
        // SmallerFileSize_Radio
        // 
        this.SmallerFileSize_Radio.AutoCheck = false;
        this.SmallerFileSize_Radio.AutoSize = true;
        this.SmallerFileSize_Radio.Location = new System.Drawing.Point(31, 215);
        this.SmallerFileSize_Radio.Name = "SmallerFileSize_Radio";
        this.SmallerFileSize_Radio.Size = new System.Drawing.Size(145, 20);
        this.SmallerFileSize_Radio.TabIndex = 12;
        this.SmallerFileSize_Radio.TabStop = true;
        this.SmallerFileSize_Radio.Text = "Date:";
        this.SmallerFileSize_Radio.UseVisualStyleBackColor = true;
        // 
        // GreaterFileSize_Radio
        // 
        this.GreaterFileSize_Radio.AutoCheck = false;
        this.GreaterFileSize_Radio.AutoSize = true;
        this.GreaterFileSize_Radio.Location = new System.Drawing.Point(31, 180);
        this.GreaterFileSize_Radio.Name = "GreaterFileSize_Radio";
        this.GreaterFileSize_Radio.Size = new System.Drawing.Size(280, 20);
        this.GreaterFileSize_Radio.TabIndex = 10;
        this.GreaterFileSize_Radio.TabStop = true;
        this.GreaterFileSize_Radio.Text = "Number:";
        this.GreaterFileSize_Radio.UseVisualStyleBackColor = true;
        // 
        // SizeDate_DTP
        // 
        this.SizeDate_DTP.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.SizeDate_DTP.Location = new System.Drawing.Point(379, 213);
        this.SizeDate_DTP.Name = "SizeDate_DTP";
        this.SizeDate_DTP.Size = new System.Drawing.Size(181, 22);
        this.SizeDate_DTP.TabIndex = 13;
        // 
        // SizeMore_Val
        // 
        this.SizeMore_Val.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.SizeMore_Val.Location = new System.Drawing.Point(379, 178);
        this.SizeMore_Val.Maximum = new decimal(new int[] {
        276447232,
        23283,
        0,
        0});
        this.SizeMore_Val.Name = "SizeMore_Val";
        this.SizeMore_Val.Size = new System.Drawing.Size(181, 22);
        this.SizeMore_Val.TabIndex = 11;
        this.SizeMore_Val.Value = new decimal(new int[] {
        1,
        0,
        0,
        0});
        // 
        // BeforeCondition_Radio
        // 
        this.BeforeCondition_Radio.AutoCheck = false;
        this.BeforeCondition_Radio.AutoSize = true;
        this.BeforeCondition_Radio.Location = new System.Drawing.Point(31, 90);
        this.BeforeCondition_Radio.Name = "BeforeCondition_Radio";
        this.BeforeCondition_Radio.Size = new System.Drawing.Size(145, 20);
        this.BeforeCondition_Radio.TabIndex = 7;
        this.BeforeCondition_Radio.TabStop = true;
        this.BeforeCondition_Radio.Text = "Date:";
        this.BeforeCondition_Radio.UseVisualStyleBackColor = true;
        // 
        // AfterCondition_Radio
        // 
        this.AfterCondition_Radio.AutoCheck = false;
        this.AfterCondition_Radio.AutoSize = true;
        this.AfterCondition_Radio.Location = new System.Drawing.Point(31, 55);
        this.AfterCondition_Radio.Name = "AfterCondition_Radio";
        this.AfterCondition_Radio.Size = new System.Drawing.Size(280, 20);
        this.AfterCondition_Radio.TabIndex = 5;
        this.AfterCondition_Radio.TabStop = true;
        this.AfterCondition_Radio.Text = "Number:";
        this.AfterCondition_Radio.UseVisualStyleBackColor = true;
        // 
        // Size_Check
        // 
        this.Size_Check.AutoSize = true;
        this.Size_Check.Location = new System.Drawing.Point(18, 145);
        this.Size_Check.Name = "Size_Check";
        this.Size_Check.Size = new System.Drawing.Size(245, 20);
        this.Size_Check.TabIndex = 9;
        this.Size_Check.Text = "limit size of file to be found and deselected, bytes or KB, MB, GB factor";
        this.Size_Check.UseVisualStyleBackColor = true;
        // 
        // LastUpdate_DTP
        // 
        this.LastUpdate_DTP.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.LastUpdate_DTP.Location = new System.Drawing.Point(379, 88);
        this.LastUpdate_DTP.Name = "LastUpdate_DTP";
        this.LastUpdate_DTP.Size = new System.Drawing.Size(181, 22);
        this.LastUpdate_DTP.TabIndex = 8;
        // 
        // LastUpdate_Check
        // 
        this.LastUpdate_Check.AutoSize = true;
        this.LastUpdate_Check.Location = new System.Drawing.Point(18, 20);
        this.LastUpdate_Check.Name = "LastUpdate_Check";
        this.LastUpdate_Check.Size = new System.Drawing.Size(353, 20);
        this.LastUpdate_Check.TabIndex = 4;
        this.LastUpdate_Check.Text = "File to be selected for all sessions on this PC";
        this.LastUpdate_Check.UseVisualStyleBackColor = true;
        // 
        // LastUpdate_N
        // 
        this.LastUpdate_N.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.LastUpdate_N.Location = new System.Drawing.Point(379, 53);
        this.LastUpdate_N.Maximum = new decimal(new int[] {
        276447232,
        23283,
        0,
        0});
        this.LastUpdate_N.Name = "LastUpdate_N";
        this.LastUpdate_N.Size = new System.Drawing.Size(181, 22);
        this.LastUpdate_N.TabIndex = 6;
        this.LastUpdate_N.Value = new decimal(new int[] {
        1,
        0,
        0,
        0});
        // 
        // DeleteTab
        // 
        this.DeleteTab.BackColor = System.Drawing.SystemColors.Control;
        this.DeleteTab.Controls.Add(this.DeleteLimit_Label);
        this.DeleteTab.Controls.Add(this.MaxKeys_Label);
        this.DeleteTab.Controls.Add(this.DeleteLimit_N);
        this.DeleteTab.Controls.Add(this.DeleteRange_Check);
        this.DeleteTab.Controls.Add(this.MaxKeys_Check);
        this.DeleteTab.Controls.Add(this.MaxKeys_Val);
        this.DeleteTab.Location = new System.Drawing.Point(4, 25);
        this.DeleteTab.Name = "DeleteTab";
        this.DeleteTab.Padding = new System.Windows.Forms.Padding(3);
        this.DeleteTab.Size = new System.Drawing.Size(581, 272);
        this.DeleteTab.TabIndex = 1;
        this.DeleteTab.Text = "Delete";
        // 
        // DeleteLimit_Label
        // 
        this.DeleteLimit_Label.AutoSize = true;
        this.DeleteLimit_Label.Location = new System.Drawing.Point(35, 145);
        this.DeleteLimit_Label.Name = "DeleteLimit_Label";
        this.DeleteLimit_Label.Size = new System.Drawing.Size(262, 16);
        this.DeleteLimit_Label.TabIndex = 25;
        this.DeleteLimit_Label.Text = "Number:";
        // 
        // MaxKeys_Label
        // 
        this.MaxKeys_Label.AutoSize = true;
        this.MaxKeys_Label.Location = new System.Drawing.Point(35, 55);
        this.MaxKeys_Label.Name = "MaxKeys_Label";
        this.MaxKeys_Label.Size = new System.Drawing.Size(262, 16);
        this.MaxKeys_Label.TabIndex = 24;
        this.MaxKeys_Label.Text = "Number:";
        // 
        // DeleteLimit_N
        // 
        this.DeleteLimit_N.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.DeleteLimit_N.Location = new System.Drawing.Point(379, 143);
        this.DeleteLimit_N.Maximum = new decimal(new int[] {
        276447232,
        23283,
        0,
        0});
        this.DeleteLimit_N.Name = "DeleteLimit_N";
        this.DeleteLimit_N.Size = new System.Drawing.Size(181, 22);
        this.DeleteLimit_N.TabIndex = 21;
        this.DeleteLimit_N.Value = new decimal(new int[] {
        1,
        0,
        0,
        0});
        // 
        // DeleteRange_Check
        // 
        this.DeleteRange_Check.AutoSize = true;
        this.DeleteRange_Check.Location = new System.Drawing.Point(18, 110);
        this.DeleteRange_Check.Name = "DeleteRange_Check";
        this.DeleteRange_Check.Size = new System.Drawing.Size(272, 20);
        this.DeleteRange_Check.TabIndex = 19;
        this.DeleteRange_Check.Text = "specify date and/or time filter upon deleting an item";
        this.DeleteRange_Check.UseVisualStyleBackColor = true;
        // 
        // MaxKeys_Check
        // 
        this.MaxKeys_Check.AutoSize = true;
        this.MaxKeys_Check.Location = new System.Drawing.Point(18, 20);
        this.MaxKeys_Check.Name = "MaxKeys_Check";
        this.MaxKeys_Check.Size = new System.Drawing.Size(380, 20);
        this.MaxKeys_Check.TabIndex = 14;
        this.MaxKeys_Check.Text = "One session:";
        this.MaxKeys_Check.UseVisualStyleBackColor = true;
        // 
        // MaxKeys_Val
        // 
        this.MaxKeys_Val.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.MaxKeys_Val.Location = new System.Drawing.Point(379, 53);
        this.MaxKeys_Val.Maximum = new decimal(new int[] {
        276447232,
        23283,
        0,
        0});
        this.MaxKeys_Val.Name = "MaxKeys_Val";
        this.MaxKeys_Val.Size = new System.Drawing.Size(181, 22);
        this.MaxKeys_Val.TabIndex = 16;
        this.MaxKeys_Val.Value = new decimal(new int[] {
        1,
        0,
        0,
        0});
        // 
        // FolderBrowseForm
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(624, 672);
        this.Controls.Add(this.TabPages);
        this.Controls.Add(this.Browse_Btn);
        this.Controls.Add(this.SettingInformation);
        this.Controls.Add(this.Enabled_Check);
        this.Controls.Add(this.Help_Link);
        this.Controls.Add(this.NamePattern_Text);
        this.Controls.Add(this.BucketToPrefix_Text);
        this.Controls.Add(this.BucketAndPath_Label);
        this.Controls.Add(this.BucketToPrefixPath_Example);
        this.Controls.Add(this.NamePattern_Label);
        this.Controls.Add(this.BucketToPrefixPath_Pathhierarchy);
        this.Controls.Add(this.StatusBar);
        this.Controls.Add(this.line1);
        this.Controls.Add(this.SearchButton);
        this.Controls.Add(this.Cancel_Btn);
        this.Controls.Add(this.Title_Label);
        this.Controls.Add(this.info_label);
        this.Controls.Add(this.Header_Pic);
        this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
        this.Margin = new System.Windows.Forms.Padding(4);
        this.Name = "FolderBrowseForm";
        this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
        this.Text = "Select Files";
        ((System.ComponentModel.ISupportInitialize)(this.Header_Pic)).EndInit();
        this.StatusBar.ResumeLayout(false);
        this.StatusBar.PerformLayout();
        this.TabPages.ResumeLayout(false);
        this.FilterTab.ResumeLayout(false);
        this.FilterTab.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.SizeMore_Val)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.LastUpdate_N)).EndInit();
        this.DeleteTab.ResumeLayout(false);
        this.DeleteTab.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.DeleteLimit_N)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.MaxKeys_Val)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();

	}
    private System.Windows.Forms.PictureBox Header_Pic;
    private System.Windows.Forms.Label info_label;
    private System.Windows.Forms.Label Title_Label;
    private System.Windows.Forms.Button Cancel_Btn;
    private System.Windows.Forms.Button SearchButton;
    private BorderedUserControl line1;
    private System.Windows.Forms.StatusStrip StatusBar;
    private System.Windows.Forms.ToolStripStatusLabel Status_Label;
    private System.Windows.Forms.TextBox NamePattern_Text;
    private System.Windows.Forms.TextBox BucketToPrefix_Text;
    private System.Windows.Forms.Label BucketAndPath_Label;
    private System.Windows.Forms.Label BucketToPrefixPath_Example;
    private System.Windows.Forms.Label NamePattern_Label;
    private System.Windows.Forms.Label BucketToPrefixPath_Pathhierarchy;
    private HoverLinkLabel Help_Link;
    private System.Windows.Forms.CheckBox Enabled_Check;
    private System.Windows.Forms.Label SettingInformation;
    private System.Windows.Forms.Button Browse_Btn;
    private System.Windows.Forms.TabControl TabPages;
    private System.Windows.Forms.TabPage FilterTab;
    private System.Windows.Forms.CheckBox Size_Check;
    private System.Windows.Forms.DateTimePicker LastUpdate_DTP;
    private System.Windows.Forms.CheckBox LastUpdate_Check;
    private System.Windows.Forms.NumericUpDown LastUpdate_N;
    private System.Windows.Forms.TabPage DeleteTab;
    private System.Windows.Forms.RadioButton AfterCondition_Radio;
    private System.Windows.Forms.RadioButton BeforeCondition_Radio;
    private System.Windows.Forms.RadioButton SmallerFileSize_Radio;
    private System.Windows.Forms.RadioButton GreaterFileSize_Radio;
    private System.Windows.Forms.DateTimePicker SizeDate_DTP;
    private System.Windows.Forms.NumericUpDown SizeMore_Val;
    private System.Windows.Forms.Label DeleteLimit_Label;
    private System.Windows.Forms.Label MaxKeys_Label;
    private System.Windows.Forms.NumericUpDown DeleteLimit_N;
    private System.Windows.Forms.CheckBox DeleteRange_Check;
    private System.Windows.Forms.CheckBox MaxKeys_Check;
    private System.Windows.Forms.NumericUpDown MaxKeys_Val;
}
