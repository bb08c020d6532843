/*
 * A dialog for entering a new key/value pair, or editing an existing one, and handing it back as a
 * BucketItem. The constructor picks the mode from whether an entry is passed: in edit mode it
 * fills both boxes and locks the key. Event handlers keep OK enabled only while both boxes hold
 * text. Leaving the key box refreshes value suggestions, and for one key it swaps the value box
 * for a date picker. When the picker loses focus, its date is written back into the hidden value
 * box, so Data always reads its result from the two text boxes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using s3browser_win32.Properties;

// ReSharper disable LocalizableElement

public class EntryForm : LayoutForm
{
    #region Fields

    // ReSharper disable FieldCanBeMadeReadOnly.Local
    // ReSharper disable InconsistentNaming

    private IContainer components;

    private Button okButton;

    private Button cancelButton;

    private TextBox keyTextBox;

    private Label keyLabel;

    private HoverLinkLabel helpLink;

    private SunkenBorderControl separator;

    private Label titleLabel;

    private Label descriptionLabel;

    private PictureBox iconPictureBox;

    private TextBox valueTextBox;

    private Label valueLabel;

    private Label keyHintLabel;

    private Label valueHintLabel;

    private DateTimePicker datePicker;

    // ReSharper restore FieldCanBeMadeReadOnly.Local

    #endregion

    #region Konstruktoren und Destruktoren


    [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
    public EntryForm(BucketItem entry)
        : base(new Size(580, 365))
    {
        // Controls must exist before the code below sets their text, images and read-only state.
        this.InitializeComponent();
        this.RestoreSizeAndPosition();

        if (entry == null)
        {
            this.iconPictureBox.Image = Resources.Image118;

            Text = StringTable.a(64103);
            titleLabel.Text = StringTable.a(64214);
            okButton.Text = StringTable.a(64147);
            // The description ends with the OK button's caption, so that caption must be set
            // first.
            descriptionLabel.Text = StringTable.a(64143) + okButton.Text;

            helpLink.Click += OnHelpLinkClickNew;
        }
        else
        {
            this.iconPictureBox.Image = Resources.Image119;

            // label anpassen
            this.Text = StringTable.a(64198);
            titleLabel.Text = this.Text;

            // buttons anpassen
            okButton.Text = StringTable.a(54330);
            descriptionLabel.Text = StringTable.a(64241) + okButton.Text;

            // This fills the boxes before any TextChanged handler is attached, so no handler runs
            // here. The OK state is set later by UpdateOkButton in WireEvents.
            this.Data = entry;
            keyTextBox.ReadOnly = true;
            // The key box's tab index drops from 0 to 99, so Tab reaches the value box before the
            // locked key.
            keyTextBox.TabIndex = 99;

            helpLink.Click += OnHelpLinkClickEdit;
        }

        this.WireEvents();
    }

    private void WireEvents()
    {
        okButton.Click += this.OnOkClick;
        cancelButton.Click += this.OnCancelClick;
        keyTextBox.TextChanged += this.OnKeyTextChanged;
        valueTextBox.TextChanged += this.OnValueTextChanged;
        keyTextBox.KeyPress += this.OnInputKeyPress;
        valueTextBox.KeyPress += this.OnInputKeyPress;
        // Sets the first OK state. For an edited entry with both fields filled, OK starts enabled.
        this.UpdateOkButton();

        keyTextBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
        keyTextBox.AutoCompleteSource = AutoCompleteSource.CustomSource;
        keyTextBox.AutoCompleteCustomSource.AddRange(BucketItem.ReservedWords.ToArray());
        keyTextBox.Leave += this.OnKeyLeave;

        this.datePicker.Leave += this.OnDatePickerLeave;
        // Runs at construction too. In new mode the key is empty, so value suggestions stay off.
        // In edit mode the matching editor is chosen at once.
        this.UpdateValueAutoComplete();
    }

    #endregion

    #region Öffentliche Eigenschaften

    /// <summary> 
    /// Die aktuellen Eingaben.
    /// </summary>
    public BucketItem Data
    {
        get
        {
            var key = this.keyTextBox.Text;
            // A key that is neither a reserved word nor already prefixed gets the string-table
            // prefix inserted at index 0. Reserved words pass through unchanged.
            if (!BucketItem.ReservedWords.Contains(key) && !key.StartsWith(StringTable.a(64074)))
            {
                key = key.Insert(0, StringTable.a(64074));
            }

            // Keys starting with this second prefix are lowercased whole, prefix included. Only
            // the value is trimmed; the key keeps its spacing.
            if (key.StartsWith(StringTable.a(64126)))
            {
                key = key.ToLower();
            }

            return new BucketItem(key, this.valueTextBox.Text.Trim());
        }
        set
        {
            if (value == null)
            {
                // A null entry clears both boxes instead of throwing.
                this.keyTextBox.Text = null;
                this.valueTextBox.Text = null;
                return;
            }

            this.keyTextBox.Text = value.Name;
            this.valueTextBox.Text = value.Title;
        }
    }

    #endregion

    #region Nicht-öffentliche Methoden

    private void UpdateValueAutoComplete()
    {
        if (string.IsNullOrEmpty(this.keyTextBox.Text))
        {
            this.valueTextBox.AutoCompleteMode = AutoCompleteMode.None;
            return;
        }

        // The editor is switched before the category check, so the date-picker swap also happens
        // for keys that have no suggestion list.
        this.UpdateValueEditor();

        if (!BucketItem.CategoryMap.ContainsKey(this.keyTextBox.Text))
        {
            this.valueTextBox.AutoCompleteMode = AutoCompleteMode.None;
            return;
        }

        this.valueTextBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
        this.valueTextBox.AutoCompleteSource = AutoCompleteSource.CustomSource;
        // Clearing first stops suggestions for an earlier key from mixing with the current key's
        // list.
        this.valueTextBox.AutoCompleteCustomSource.Clear();
        this.valueTextBox.AutoCompleteCustomSource.AddRange(BucketItem.CategoryMap[this.keyTextBox.Text]);
    }

    private void UpdateValueEditor()
    {
        if (StringTable.a(36841) == this.keyTextBox.Text)
        {
            this.valueTextBox.Visible = false;
            // The picker is designed elsewhere on the form, so it copies the value box's bounds to
            // sit exactly in its place.
            this.datePicker.Bounds = this.valueTextBox.Bounds;
            DateTime date;
            if (DateTime.TryParse(valueTextBox.Text, out date))
            {
                this.datePicker.Value = date;
            }
            else
            {
                // Text that does not parse as a date, including empty text, gives a default of
                // seven days from now.
                this.datePicker.Value = DateTime.Now.AddDays(7);
            }
            this.datePicker.Visible = true;
            this.datePicker.Focus();
        }
        else
        {
            this.datePicker.Visible = false;
            this.valueTextBox.Visible = true;
            this.valueTextBox.Focus();
        }
    }

    private void UpdateOkButton()
    {
        // Only null or empty text disables OK; text made of spaces still counts as input.
        this.okButton.Enabled = !string.IsNullOrEmpty(this.keyTextBox.Text) && !string.IsNullOrEmpty(valueTextBox.Text);
    }

    private void OnInputKeyPress(object sender, KeyPressEventArgs e)
    {
        if (e.KeyChar == '\r')
        {
            // PerformClick has no effect while OK is disabled, so Enter cannot submit an
            // incomplete entry.
            okButton.PerformClick();
        }
    }

    protected override void Dispose(bool disposing)
    {
        // InitializeComponent never assigns components, so the null check is what keeps this from
        // throwing.
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]

    #region Windows Form-Designer generierter Code

    private void InitializeComponent()
    {
        this.okButton = new Button();
        this.cancelButton = new Button();
        this.keyTextBox = new TextBox();
        this.keyLabel = new Label();
        this.helpLink = new HoverLinkLabel();
        this.separator = new SunkenBorderControl();
        this.titleLabel = new Label();
        this.descriptionLabel = new Label();
        this.iconPictureBox = new PictureBox();
        this.valueTextBox = new TextBox();
        this.valueLabel = new Label();
        this.keyHintLabel = new Label();
        this.valueHintLabel = new Label();
        this.datePicker = new DateTimePicker();
        ((System.ComponentModel.ISupportInitialize)(this.iconPictureBox)).BeginInit();
        this.SuspendLayout();
        // 
        // okButton
        // 
        this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.okButton.AutoSize = true;
        this.okButton.Enabled = false;
        this.okButton.Image = Resources.Image138;
        this.okButton.Location = new System.Drawing.Point(258, 278);
        this.okButton.Margin = new System.Windows.Forms.Padding(4);
        this.okButton.Name = StringTable.a(49564);
        this.okButton.Size = new System.Drawing.Size(185, 36);
        this.okButton.TabIndex = 5;
        this.okButton.Text = StringTable.a(63996);
        this.okButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.okButton.UseVisualStyleBackColor = true;
        // 
        // cancelButton
        // 
        this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.cancelButton.Image = Resources.Image29;
        this.cancelButton.Location = new System.Drawing.Point(451, 278);
        this.cancelButton.Margin = new System.Windows.Forms.Padding(4);
        this.cancelButton.Name = StringTable.a(54121);
        this.cancelButton.Size = new System.Drawing.Size(100, 36);
        this.cancelButton.TabIndex = 6;
        this.cancelButton.Text = StringTable.a(54572);
        this.cancelButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.cancelButton.UseVisualStyleBackColor = true;
        // 
        // keyTextBox
        // 
        this.keyTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
        this.keyTextBox.Location = new System.Drawing.Point(33, 123);
        this.keyTextBox.Margin = new System.Windows.Forms.Padding(5);
        this.keyTextBox.Name = StringTable.a(64789);
        this.keyTextBox.Size = new System.Drawing.Size(517, 22);
        this.keyTextBox.TabIndex = 0;
        // 
        // keyLabel
        // 
        this.keyLabel.AutoSize = true;
        this.keyLabel.Location = new System.Drawing.Point(13, 97);
        this.keyLabel.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
        this.keyLabel.Name = StringTable.a(64864);
        this.keyLabel.Size = new System.Drawing.Size(94, 16);
        this.keyLabel.TabIndex = 16;
        this.keyLabel.Text = StringTable.a(64839);
        // 
        // helpLink
        // 
        this.helpLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.helpLink.AutoSize = true;
        this.helpLink.Location = new System.Drawing.Point(479, 9);
        this.helpLink.Name = StringTable.a(54206);
        this.helpLink.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.helpLink.Size = new System.Drawing.Size(73, 16);
        this.helpLink.TabIndex = 7;
        this.helpLink.TabStop = true;
        this.helpLink.Text = StringTable.a(54552);
        this.helpLink.Visible = false;
        // 
        // separator
        // 
        this.separator.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
        this.separator.Location = new System.Drawing.Point(16, 81);
        this.separator.Name = StringTable.a(53958);
        this.separator.Size = new System.Drawing.Size(534, 2);
        this.separator.TabIndex = 43;
        this.separator.TabStop = false;
        // 
        // titleLabel
        // 
        this.titleLabel.AutoSize = true;
        this.titleLabel.Font = new System.Drawing.Font(StringTable.a(43007), 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
        this.titleLabel.Location = new System.Drawing.Point(79, 15);
        this.titleLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.titleLabel.Name = StringTable.a(63492);
        this.titleLabel.Size = new System.Drawing.Size(162, 16);
        this.titleLabel.TabIndex = 42;
        this.titleLabel.Text = StringTable.a(63982);
        // 
        // descriptionLabel
        // 
        this.descriptionLabel.AutoSize = true;
        this.descriptionLabel.Location = new System.Drawing.Point(79, 47);
        this.descriptionLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.descriptionLabel.Name = StringTable.a(64019);
        this.descriptionLabel.Size = new System.Drawing.Size(168, 16);
        this.descriptionLabel.TabIndex = 41;
        this.descriptionLabel.Text = StringTable.a(64002);
        // 
        // iconPictureBox
        // 
        this.iconPictureBox.Location = new System.Drawing.Point(16, 15);
        this.iconPictureBox.Margin = new System.Windows.Forms.Padding(4);
        this.iconPictureBox.Name = StringTable.a(54548);
        this.iconPictureBox.Size = new System.Drawing.Size(48, 48);
        this.iconPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
        this.iconPictureBox.TabIndex = 40;
        this.iconPictureBox.TabStop = false;
        // 
        // valueTextBox
        // 
        this.valueTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
        this.valueTextBox.Location = new System.Drawing.Point(33, 213);
        this.valueTextBox.Margin = new System.Windows.Forms.Padding(5);
        this.valueTextBox.Name = StringTable.a(64855);
        this.valueTextBox.Size = new System.Drawing.Size(517, 22);
        this.valueTextBox.TabIndex = 1;
        // 
        // valueLabel
        // 
        this.valueLabel.AutoSize = true;
        this.valueLabel.Location = new System.Drawing.Point(13, 187);
        this.valueLabel.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
        this.valueLabel.Name = StringTable.a(64912);
        this.valueLabel.Size = new System.Drawing.Size(90, 16);
        this.valueLabel.TabIndex = 51;
        this.valueLabel.Text = StringTable.a(64899);
        // 
        // keyHintLabel
        // 
        this.keyHintLabel.AutoSize = true;
        this.keyHintLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        this.keyHintLabel.Location = new System.Drawing.Point(30, 150);
        this.keyHintLabel.Name = StringTable.a(42203);
        this.keyHintLabel.Size = new System.Drawing.Size(323, 16);
        this.keyHintLabel.TabIndex = 96;
        this.keyHintLabel.Text = StringTable.a(64794);
        // 
        // valueHintLabel
        // 
        this.valueHintLabel.AutoSize = true;
        this.valueHintLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        this.valueHintLabel.Location = new System.Drawing.Point(30, 240);
        this.valueHintLabel.Name = StringTable.a(42850);
        this.valueHintLabel.Size = new System.Drawing.Size(294, 16);
        this.valueHintLabel.TabIndex = 97;
        this.valueHintLabel.Text = StringTable.a(64945);
        // 
        // datePicker
        // 
        this.datePicker.Location = new System.Drawing.Point(350, 41);
        this.datePicker.Name = StringTable.a(64963);
        this.datePicker.Size = new System.Drawing.Size(200, 22);
        this.datePicker.TabIndex = 98;
        this.datePicker.Visible = false;
        // 
        // EntryForm
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(564, 327);
        this.Controls.Add(this.datePicker);
        this.Controls.Add(this.valueHintLabel);
        this.Controls.Add(this.keyHintLabel);
        this.Controls.Add(this.valueTextBox);
        this.Controls.Add(this.valueLabel);
        this.Controls.Add(this.separator);
        this.Controls.Add(this.titleLabel);
        this.Controls.Add(this.descriptionLabel);
        this.Controls.Add(this.iconPictureBox);
        this.Controls.Add(this.helpLink);
        this.Controls.Add(this.keyTextBox);
        this.Controls.Add(this.keyLabel);
        this.Controls.Add(this.okButton);
        this.Controls.Add(this.cancelButton);
        this.Font = new System.Drawing.Font(StringTable.a(43007), 9.75F);
        this.Margin = new System.Windows.Forms.Padding(4);
        this.Name = StringTable.a(64842);
        this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
        this.Text = StringTable.a(64036);
        ((System.ComponentModel.ISupportInitialize)(this.iconPictureBox)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
    #endregion
    private static void OnHelpLinkClickNew(object sender, EventArgs e)
    {
    }

    private static void OnHelpLinkClickEdit(object sender, EventArgs e)
    {
    }

    private void OnOkClick(object sender, EventArgs e)
    {
        this.DialogResult = DialogResult.OK;
        this.Close();
    }

    private void OnCancelClick(object sender, EventArgs e)
    {
        this.DialogResult = DialogResult.Cancel;
        this.Close();
    }

    private void OnKeyTextChanged(object sender, EventArgs e)
    {
        this.UpdateOkButton();
    }

    private void OnValueTextChanged(object sender, EventArgs e)
    {
        this.UpdateOkButton();
    }

    private void OnKeyLeave(object sender, EventArgs e)
    {
        this.UpdateValueAutoComplete();
    }

    private void OnDatePickerLeave(object sender, EventArgs e)
    {
        // Writing into the hidden text box raises TextChanged, which re-runs UpdateOkButton. Data
        // then returns the date in this formatted form.
        valueTextBox.Text = DateTimeHelper.FormatAsUtc(this.datePicker.Value);
    }

    #endregion
}
