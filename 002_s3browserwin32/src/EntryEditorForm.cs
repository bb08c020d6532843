/*
 * A dialog that edits one Endpoint: Entry copies it into the name, label, key and value boxes and
 * the enabled check box, and builds a new Endpoint back from them. The constructor loads the
 * fields from the given entry or from defaults, picks one of two sets of captions, icon and help
 * target, then wires events. OK stays enabled only while key and value are non-empty. Depending on
 * the key, the value is edited in a text box or in a date picker.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using s3browser_win32;

public class EntryEditorForm : BaseForm
{
	private IContainer components = null;

	private PictureBox iconPictureBox;

	private Label descriptionLabel;

	private Label titleLabel;

	private Button cancelButton;

	private Button okButton;

	private BorderedUserControl separator;

	private TextBox keyTextBox;

	private Label keyLabel;

	private Label keyHintLabel;

	private TextBox nameTextBox;

	private Label nameLabel;

	private Label nameHintLabel;

	private TextBox valueTextBox;

	private Label valueLabel;

	private Label valueHintLabel;

	private DateTimePicker valueDatePicker;

	private HoverLinkLabel helpLink;

	private Button browseNameButton;

	private Button browseLabelButton;

	private TextBox labelTextBox;

	private Label labelCaptionLabel;

	private Label labelHintLabel;

	private Label noteLabel;

	private CheckBox enabledCheckBox;
    /// <summary>
    /// The getter puts StringTable.a(36361) in place of an empty name or label, and the setter
    /// turns that value back into an empty box, so a round trip keeps empty fields empty. The
    /// getter returns a new Endpoint on each read.
    /// </summary>
    public Endpoint Entry
    {
        get
        {
            bool nameEmpty = string.IsNullOrEmpty(nameTextBox.Text);
            string name = ((!nameEmpty) ? nameTextBox.Text : StringTable.a(36361));
            bool labelEmpty = string.IsNullOrEmpty(labelTextBox.Text);
            string label = ((!labelEmpty) ? labelTextBox.Text : StringTable.a(36361));
            Endpoint entry = new Endpoint(name, label, keyTextBox.Text, valueTextBox.Text);
            entry.Enabled = enabledCheckBox.Checked;
            return entry;
        }
        set
        {
            nameTextBox.Text = ((value.Name == StringTable.a(36361)) ? "" : value.Name);
            labelTextBox.Text = ((value.Label == StringTable.a(36361)) ? "" : value.Label);
            keyTextBox.Text = value.Address.Name;
            valueTextBox.Text = value.Address.Title;
            enabledCheckBox.Checked = value.Enabled;
        }
    }

    /// <summary>
    /// A null entry selects the default values and the second set of captions. Entry is assigned
    /// before WireEvents, so loading the fields fires none of the form's TextChanged handlers.
    /// </summary>
    public EntryEditorForm(Endpoint entry)
        : base(new Size(695, 615))
		{
            this.InitializeComponent();
            RestoreSizeAndPosition();
			if (entry != null)
			{
				Entry = entry;
				Text = StringTable.a(1423);
				iconPictureBox.Image = s3browser_win32.Properties.Resources.fi;
				okButton.Text = StringTable.a(57105);
				descriptionLabel.Text = StringTable.a(1430);
				titleLabel.Text = StringTable.a(1423);
				helpLink.Click += delegate
				{
					HelpLauncher.ShowHelp(Endpoints.ForumUrlAlternate);
				};
			}
			else
			{
				Entry = new Endpoint("", "", StringTable.a(1779), StringTable.a(1780));
				Text = StringTable.a(1550);
				iconPictureBox.Image = s3browser_win32.Properties.Resources.fh;
				okButton.Text = StringTable.a(1578);
				descriptionLabel.Text = StringTable.a(1595);
				titleLabel.Text = StringTable.a(1639);
				helpLink.Click += delegate
				{
					HelpLauncher.ShowHelp(Endpoints.ForumUrlNamed);
				};
			}
            this.WireEvents();
			this.UpdateOkButton();
			this.UpdateValueEditor();
		}

		private void WireEvents()
		{
			keyTextBox.KeyPress += OnFieldKeyPress;
			labelTextBox.KeyPress += OnFieldKeyPress;
			nameTextBox.KeyPress += OnFieldKeyPress;
			valueTextBox.KeyPress += OnFieldKeyPress;
			browseLabelButton.Click += delegate(object sender, EventArgs args)
			{
				BrowseLabel();
			};
			browseNameButton.Click += delegate(object sender, EventArgs args)
			{
				BrowseName();
			};
			// Entry reads only valueTextBox, so the picker's date must be written back as text
			// when the picker is left.
			valueDatePicker.Leave += delegate(object sender, EventArgs args)
			{
				valueTextBox.Text = DateFormatter.c(valueDatePicker.Value);
			};
			okButton.Click += delegate(object sender, EventArgs args)
			{
				DialogResult = DialogResult.OK;
				Close();
			};
			cancelButton.Click += delegate(object sender, EventArgs args)
			{
				DialogResult = DialogResult.Cancel;
				Close();
			};
			keyTextBox.TextChanged += delegate(object sender, EventArgs args)
			{
				UpdateOkButton();
			};
			labelTextBox.TextChanged += delegate(object sender, EventArgs args)
			{
				UpdateOkButton();
			};
			valueTextBox.TextChanged += delegate(object sender, EventArgs args)
			{
				UpdateOkButton();
			};
			nameTextBox.TextChanged += delegate(object sender, EventArgs args)
			{
				UpdateOkButton();
			};
			// Value suggestions come from NamedItem.CategoryMap under the exact key text. An empty
			// or unknown key turns them off, and an empty key leaves the current editor as it is.
			keyTextBox.Leave += delegate(object sender, EventArgs args)
			{
				if (string.IsNullOrEmpty(keyTextBox.Text))
				{
					valueTextBox.AutoCompleteMode = AutoCompleteMode.None;
				}
				else
				{
					UpdateValueEditor();
					if (NamedItem.CategoryMap.ContainsKey(keyTextBox.Text))
					{
						valueTextBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
						valueTextBox.AutoCompleteCustomSource.AddRange(NamedItem.CategoryMap[keyTextBox.Text]);
						valueTextBox.AutoCompleteSource = AutoCompleteSource.CustomSource;
					}
					else
					{
						valueTextBox.AutoCompleteMode = AutoCompleteMode.None;
					}
				}
			};
			keyTextBox.AutoCompleteCustomSource.AddRange(NamedItem.ReservedWords.ToArray());
			keyTextBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
			keyTextBox.AutoCompleteSource = AutoCompleteSource.CustomSource;
		}

		/// <summary>
		/// The date picker is used only when the key equals StringTable.a(35749); it is placed on
		/// the value box's bounds. Text that DateTime.TryParse accepts becomes its value; otherwise
		/// it starts at now plus 7 days, e.g. opened on a Monday at 10:00, it shows the next Monday
		/// at 10:00.
		/// </summary>
		private void UpdateValueEditor()
		{
			if (StringTable.a(35749) != keyTextBox.Text)
			{
				valueDatePicker.Visible = false;
				valueTextBox.Visible = true;
				valueTextBox.Focus();
                return;
			}
			valueTextBox.Visible = false;
			valueDatePicker.Bounds = valueTextBox.Bounds;
			DateTime parsed;
            DateTime now;
			if (DateTime.TryParse(valueTextBox.Text, out parsed))
			{
				valueDatePicker.Value = parsed;
			}
			else
			{
                now = DateTime.Now;
                valueDatePicker.Value = now.AddDays(7.0);
			}
			valueDatePicker.Visible = true;
			valueDatePicker.Focus();
		}

		private void UpdateOkButton()
		{
			// Name and label may stay empty because the Entry getter fills them in.
			okButton.Enabled = !string.IsNullOrEmpty(keyTextBox.Text) && !string.IsNullOrEmpty(valueTextBox.Text);
		}

		private void OnFieldKeyPress(object sender, KeyPressEventArgs args)
		{
			// Enter in any of the four text boxes acts like clicking OK, which does nothing while
			// OK is disabled.
			if (args.KeyChar == '\r')
			{
				okButton.PerformClick();
			}
		}

		private void BrowseName()
		{
			// Only the Name of br_ is taken back, and only on OK.
			ConnectionDialog dialog = new ConnectionDialog(new NameValuePair(nameTextBox.Text, null), true);
			if (DialogResult.OK == dialog.ShowDialog())
			{
				nameTextBox.Text = dialog.br_.Name;
			}
		}

		private void BrowseLabel()
		{
			// The label is passed with its trailing '*' characters trimmed. On OK, the box gets
			// br_'s Value followed by StringTable.a(36361).
			ConnectionDialog dialog = new ConnectionDialog(new NameValuePair(nameTextBox.Text, labelTextBox.Text.TrimEnd('*')), false);
			if (DialogResult.OK == dialog.ShowDialog())
			{
				labelTextBox.Text = dialog.br_.Value + StringTable.a(36361);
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

		/// <summary>
		/// valueDatePicker starts hidden and is moved by UpdateValueEditor. The tab order runs
		/// name, browse, label, browse, key, value, check box, OK, Cancel, help.
		/// </summary>
		private void InitializeComponent()
		{
			iconPictureBox = new PictureBox();
			descriptionLabel = new Label();
			titleLabel = new Label();
			cancelButton = new Button();
			okButton = new Button();
			separator = new BorderedUserControl();
			keyTextBox = new TextBox();
			keyLabel = new Label();
			keyHintLabel = new Label();
			nameTextBox = new TextBox();
			nameLabel = new Label();
			nameHintLabel = new Label();
			valueTextBox = new TextBox();
			valueLabel = new Label();
			valueHintLabel = new Label();
			valueDatePicker = new DateTimePicker();
			helpLink = new HoverLinkLabel();
			browseNameButton = new Button();
			browseLabelButton = new Button();
			labelTextBox = new TextBox();
			labelCaptionLabel = new Label();
			labelHintLabel = new Label();
			noteLabel = new Label();
			enabledCheckBox = new CheckBox();
			((System.ComponentModel.ISupportInitialize)iconPictureBox).BeginInit();
			SuspendLayout();
			iconPictureBox.Image = s3browser_win32.Properties.Resources.fh;
			iconPictureBox.Location = new Point(16, 15);
			iconPictureBox.Margin = new Padding(4);
			iconPictureBox.Name = StringTable.a(56788);
			iconPictureBox.Size = new Size(48, 48);
			iconPictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
			iconPictureBox.TabIndex = 0;
			iconPictureBox.TabStop = false;
			descriptionLabel.AutoSize = true;
			descriptionLabel.Location = new Point(79, 47);
			descriptionLabel.Margin = new Padding(4, 0, 4, 0);
			descriptionLabel.Name = StringTable.a(55525);
			descriptionLabel.Size = new Size(163, 16);
			descriptionLabel.TabIndex = 4;
			descriptionLabel.Text = StringTable.a(64572);
			titleLabel.AutoSize = true;
			titleLabel.Font = new Font(StringTable.a(44661), 9.75f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
			titleLabel.Location = new Point(79, 15);
			titleLabel.Margin = new Padding(4, 0, 4, 0);
			titleLabel.Name = StringTable.a(64602);
			titleLabel.Size = new Size(187, 16);
			titleLabel.TabIndex = 14;
			titleLabel.Text = StringTable.a(64597);
			cancelButton.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
			cancelButton.Image = s3browser_win32.Properties.Resources.ao;
			cancelButton.Location = new Point(566, 528);
			cancelButton.Margin = new Padding(4);
			cancelButton.Name = StringTable.a(55728);
			cancelButton.Size = new Size(100, 36);
			cancelButton.TabIndex = 8;
			cancelButton.Text = StringTable.a(55363);
			cancelButton.TextImageRelation = TextImageRelation.ImageBeforeText;
			cancelButton.UseVisualStyleBackColor = true;
			okButton.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
			okButton.Image = s3browser_win32.Properties.Resources.gj;
			okButton.Location = new Point(410, 528);
			okButton.Margin = new Padding(4);
			okButton.Name = StringTable.a(52029);
			okButton.Size = new Size(148, 36);
			okButton.TabIndex = 7;
			okButton.Text = StringTable.a(64842);
			okButton.TextImageRelation = TextImageRelation.ImageBeforeText;
			okButton.UseVisualStyleBackColor = true;
			separator.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			separator.Location = new Point(16, 81);
			separator.Name = StringTable.a(55364);
			separator.Size = new Size(650, 2);
			separator.TabIndex = 35;
			separator.TabStop = false;
			keyTextBox.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			keyTextBox.Location = new Point(34, 307);
			keyTextBox.Name = StringTable.a(61527);
			keyTextBox.Size = new Size(632, 22);
			keyTextBox.TabIndex = 4;
			keyLabel.AutoSize = true;
			keyLabel.Location = new Point(13, 281);
			keyLabel.Name = StringTable.a(1060);
			keyLabel.Size = new Size(94, 16);
			keyLabel.TabIndex = 58;
			keyLabel.Text = StringTable.a(61552);
			keyHintLabel.AutoSize = true;
			keyHintLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			keyHintLabel.Location = new Point(31, 337);
			keyHintLabel.Name = StringTable.a(44597);
			keyHintLabel.Size = new Size(604, 16);
			keyHintLabel.TabIndex = 57;
			keyHintLabel.Text = StringTable.a(1518);
			nameTextBox.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			nameTextBox.Location = new Point(34, 123);
			nameTextBox.Name = StringTable.a(8060);
			nameTextBox.Size = new Size(592, 22);
			nameTextBox.TabIndex = 0;
			nameLabel.AutoSize = true;
			nameLabel.Location = new Point(13, 97);
			nameLabel.Name = StringTable.a(65244);
			nameLabel.Size = new Size(140, 16);
			nameLabel.TabIndex = 53;
			nameLabel.Text = StringTable.a(6465);
			nameHintLabel.AutoSize = true;
			nameHintLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			nameHintLabel.Location = new Point(31, 153);
			nameHintLabel.Name = StringTable.a(44591);
			nameHintLabel.Size = new Size(596, 16);
			nameHintLabel.TabIndex = 52;
			nameHintLabel.Text = StringTable.a(1205);
			valueTextBox.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			valueTextBox.Location = new Point(34, 399);
			valueTextBox.Name = StringTable.a(61536);
			valueTextBox.Size = new Size(632, 22);
			valueTextBox.TabIndex = 5;
			valueLabel.AutoSize = true;
			valueLabel.Location = new Point(13, 373);
			valueLabel.Name = StringTable.a(1067);
			valueLabel.Size = new Size(93, 16);
			valueLabel.TabIndex = 61;
			valueLabel.Text = StringTable.a(61509);
			valueHintLabel.AutoSize = true;
			valueHintLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			valueHintLabel.Location = new Point(31, 429);
			valueHintLabel.Name = StringTable.a(60816);
			valueHintLabel.Size = new Size(135, 16);
			valueHintLabel.TabIndex = 60;
			valueHintLabel.Text = StringTable.a(2966);
			valueDatePicker.Location = new Point(306, 34);
			valueDatePicker.Name = StringTable.a(3001);
			valueDatePicker.Size = new Size(200, 22);
			valueDatePicker.TabIndex = 62;
			valueDatePicker.Visible = false;
			helpLink.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			helpLink.AutoSize = true;
			helpLink.Location = new Point(594, 9);
			helpLink.Name = StringTable.a(55779);
			helpLink.Size = new Size(73, 16);
			helpLink.TabIndex = 9;
			((Label)helpLink).TabStop = true;
			helpLink.Text = StringTable.a(55332);
			browseNameButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			browseNameButton.Image = s3browser_win32.Properties.Resources.u;
			browseNameButton.Location = new Point(634, 121);
			browseNameButton.Margin = new Padding(4);
			browseNameButton.Name = StringTable.a(1499);
			browseNameButton.Size = new Size(32, 27);
			browseNameButton.TabIndex = 1;
			browseNameButton.TextImageRelation = TextImageRelation.ImageBeforeText;
			browseNameButton.UseVisualStyleBackColor = true;
			browseLabelButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			browseLabelButton.Image = s3browser_win32.Properties.Resources.u;
			browseLabelButton.Location = new Point(634, 213);
			browseLabelButton.Margin = new Padding(4);
			browseLabelButton.Name = StringTable.a(64838);
			browseLabelButton.Size = new Size(32, 27);
			browseLabelButton.TabIndex = 3;
			browseLabelButton.TextImageRelation = TextImageRelation.ImageBeforeText;
			browseLabelButton.UseVisualStyleBackColor = true;
			labelTextBox.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			labelTextBox.Location = new Point(34, 215);
			labelTextBox.Name = StringTable.a(7817);
			labelTextBox.Size = new Size(592, 22);
			labelTextBox.TabIndex = 2;
			labelCaptionLabel.AutoSize = true;
			labelCaptionLabel.Location = new Point(13, 189);
			labelCaptionLabel.Name = StringTable.a(64770);
			labelCaptionLabel.Size = new Size(167, 16);
			labelCaptionLabel.TabIndex = 72;
			labelCaptionLabel.Text = StringTable.a(7881);
			labelHintLabel.AutoSize = true;
			labelHintLabel.ForeColor = SystemColors.ControlDarkDark;
			labelHintLabel.Location = new Point(31, 245);
			labelHintLabel.Name = StringTable.a(44440);
			labelHintLabel.Size = new Size(644, 16);
			labelHintLabel.TabIndex = 71;
			labelHintLabel.Text = StringTable.a(1344);
			noteLabel.AutoSize = true;
			noteLabel.ForeColor = SystemColors.ControlDarkDark;
			noteLabel.Location = new Point(13, 493);
			noteLabel.Name = StringTable.a(65384);
			noteLabel.Size = new Size(561, 16);
			noteLabel.TabIndex = 74;
			noteLabel.Text = StringTable.a(1078);
			enabledCheckBox.AutoSize = true;
			enabledCheckBox.Location = new Point(16, 468);
			enabledCheckBox.Name = StringTable.a(64709);
			enabledCheckBox.Size = new Size(78, 20);
			enabledCheckBox.TabIndex = 6;
			enabledCheckBox.Text = StringTable.a(36476);
			enabledCheckBox.UseVisualStyleBackColor = true;
			AutoScaleDimensions = new SizeF(8f, 16f);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(679, 577);
			Controls.Add(noteLabel);
			Controls.Add(enabledCheckBox);
			Controls.Add(browseLabelButton);
			Controls.Add(labelTextBox);
			Controls.Add(labelCaptionLabel);
			Controls.Add(labelHintLabel);
			Controls.Add(browseNameButton);
			Controls.Add(helpLink);
			Controls.Add(valueDatePicker);
			Controls.Add(valueTextBox);
			Controls.Add(valueLabel);
			Controls.Add(valueHintLabel);
			Controls.Add(keyTextBox);
			Controls.Add(keyLabel);
			Controls.Add(keyHintLabel);
			Controls.Add(nameTextBox);
			Controls.Add(nameLabel);
			Controls.Add(nameHintLabel);
			Controls.Add(separator);
			Controls.Add(okButton);
			Controls.Add(cancelButton);
			Controls.Add(titleLabel);
			Controls.Add(descriptionLabel);
			Controls.Add(iconPictureBox);
			Name = StringTable.a(3017);
			Font = new Font(StringTable.a(44661), 9.75f);
			Margin = new Padding(4);
			StartPosition = FormStartPosition.Manual;
			Text = StringTable.a(52561);
			((System.ComponentModel.ISupportInitialize)iconPictureBox).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
    }
