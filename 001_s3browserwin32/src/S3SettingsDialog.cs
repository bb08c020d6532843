/*
 * Edits one storage account in a dialog. The constructor builds a two-column table of labelled
 * fields and fills it from the given account, or picks AmazonS3 when adding. UpdateFields enables
 * only the fields the chosen type uses. The OK button does not close the form by itself: Save
 * checks the fields, then either shows the first problem in the red label or builds a new provider
 * of the selected type, stores it in Profile and closes with OK. The given account is only read
 * here.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using s3browser_win32;

/// <summary>
/// Adds or edits one account: its display name, type, keys, the endpoint of an S3-compatible
/// account, and the master password that the keys are encrypted with (empty for none). On OK,
/// Profile holds the account, a new one or the edited copy of the one given.
/// </summary>
public class S3SettingsDialog : LayoutForm
{
    /// <summary>
    /// These values fill the type list in this order; SelectedItem holds them, and SelectedType
    /// casts it back.
    /// </summary>
    private static readonly StorageType[] Types =
        { StorageType.AmazonS3, StorageType.S3Compatible, StorageType.AmazonChina, StorageType.AmazonGovCloud, StorageType.AmazonS3ViaIAMRole };

    /// <summary>
    /// The account being edited, or null when adding; Save copies its Name, Remarks and Description
    /// so that an edit keeps them.
    /// </summary>
    private readonly StorageProvider original;
    private readonly TextBox nameTextBox = new TextBox();
    private readonly ComboBox typeComboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
    private readonly TextBox accessKeyTextBox = new TextBox();
    private readonly TextBox secretKeyTextBox = new TextBox { UseSystemPasswordChar = true };
    private readonly TextBox endpointTextBox = new TextBox();
    private readonly CheckBox encryptCheckBox = new CheckBox { Text = "Encrypt the keys with a master password", AutoSize = true };
    private readonly TextBox passwordTextBox = new TextBox { UseSystemPasswordChar = true };
    private readonly Label errorLabel = new Label { ForeColor = Color.Red, AutoSize = true };

    public StorageProvider Profile { get; private set; }

    public S3SettingsDialog(StorageProvider account) : base(new Size(420, 330))
    {
        original = account;
        Text = account == null ? "Add account" : "Edit account";
        StartPosition = FormStartPosition.CenterParent;
        ClientSize = new Size(420, 330);
        foreach (StorageType type in Types) typeComboBox.Items.Add(type);
        var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(8) };
        table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
        table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
        AddRow(table, "Display name", nameTextBox);
        AddRow(table, "Account type", typeComboBox);
        AddRow(table, "Access key", accessKeyTextBox);
        AddRow(table, "Secret key", secretKeyTextBox);
        AddRow(table, "REST endpoint", endpointTextBox);
        AddRow(table, "", encryptCheckBox);
        AddRow(table, "Master password", passwordTextBox);
        AddRow(table, "", errorLabel);
        // DialogResult None keeps the form open when OK is pressed, Enter through AcceptButton
        // included, so Save can refuse invalid input; Save sets OK itself.
        var okButton = new Button { Text = "OK", DialogResult = DialogResult.None };
        var cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
        var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill, AutoSize = true };
        buttons.Controls.Add(cancelButton);
        buttons.Controls.Add(okButton);
        // RowCount++ puts the buttons in the row after the eight field rows.
        table.Controls.Add(buttons, 1, table.RowCount++);
        Controls.Add(table);
        AcceptButton = okButton;
        CancelButton = cancelButton;
        okButton.Click += (sender, e) => Save();
        // The handlers are hooked before the fields are filled, so the type assignment below
        // already runs UpdateFields.
        typeComboBox.SelectedIndexChanged += (sender, e) => UpdateFields();
        encryptCheckBox.CheckedChanged += (sender, e) => UpdateFields();

        typeComboBox.SelectedItem = account == null ? StorageType.AmazonS3 : account.StorageType;
        if (account != null)
        {
            nameTextBox.Text = account.AccountLabel;
            // An IAM-role account's key getters fetch temporary keys from the metadata service;
            // it has no keys of its own to edit.
            if (account.StorageType != StorageType.AmazonS3ViaIAMRole)
            {
                accessKeyTextBox.Text = account.AccessKey;
                secretKeyTextBox.Text = account.SecretKey;
            }
            endpointTextBox.Text = account.StorageType == StorageType.S3Compatible ? account.ApiEndpoint : null;
            encryptCheckBox.Checked = account.HasCustomMasterKey;
            passwordTextBox.Text = account.HasCustomMasterKey ? account.MasterKey : null;
        }
        // Called again after all values are loaded, since the check box assignment fires
        // CheckedChanged only when the value actually changes.
        UpdateFields();
    }

    /// <summary>
    /// Puts the label in column 0 and the control in column 1 of the next free row, then advances
    /// RowCount; an empty label text still takes its cell.
    /// </summary>
    private static void AddRow(TableLayoutPanel table, string label, Control control)
    {
        control.Dock = DockStyle.Fill;
        table.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left }, 0, table.RowCount);
        table.Controls.Add(control, 1, table.RowCount++);
    }

    private StorageType SelectedType => (StorageType)typeComboBox.SelectedItem;

    private void UpdateFields()
    {
        // For an IAM-role account, the keys, the encryption box and the password are all disabled;
        // the password also needs the encryption box ticked.
        bool keys = SelectedType != StorageType.AmazonS3ViaIAMRole;
        accessKeyTextBox.Enabled = keys;
        secretKeyTextBox.Enabled = keys;
        endpointTextBox.Enabled = SelectedType == StorageType.S3Compatible;
        encryptCheckBox.Enabled = keys;
        passwordTextBox.Enabled = keys && encryptCheckBox.Checked;
    }

    /// <summary>
    /// Refuses an empty name, missing keys, a missing endpoint or an empty master password;
    /// otherwise builds the account and closes with OK.
    /// </summary>
    private void Save()
    {
        // Checks run in order and only the first failure is shown: an empty name together with an
        // empty endpoint reports just the name. The master password uses IsNullOrEmpty, so a
        // password made only of spaces is accepted.
        string error = null;
        bool keys = SelectedType != StorageType.AmazonS3ViaIAMRole;
        if (string.IsNullOrWhiteSpace(nameTextBox.Text)) error = "Enter a display name.";
        else if (keys && (string.IsNullOrWhiteSpace(accessKeyTextBox.Text) || string.IsNullOrWhiteSpace(secretKeyTextBox.Text))) error = "Enter the access key and the secret key.";
        else if (SelectedType == StorageType.S3Compatible && string.IsNullOrWhiteSpace(endpointTextBox.Text)) error = "Enter the REST endpoint.";
        else if (keys && encryptCheckBox.Checked && string.IsNullOrEmpty(passwordTextBox.Text)) error = "Enter the master password.";
        // A null error clears any message left from an earlier attempt.
        errorLabel.Text = error;
        if (error != null) return;

        // A new provider of the selected type is built even on edit. Changing an account from
        // AmazonS3 to S3Compatible therefore yields an S3Compatible provider that carries the
        // original Name.
        StorageProvider profile = StorageProvider.Create(SelectedType);
        profile.Name = original != null ? original.Name : nameTextBox.Text.Trim();
        profile.AccountLabel = nameTextBox.Text.Trim();
        if (original != null)
        {
            profile.Remarks = original.Remarks;
            profile.Description = original.Description;
        }
        // The master password comes first: the key setters encrypt with it.
        profile.MasterKey = encryptCheckBox.Checked ? passwordTextBox.Text : null;
        if (keys)
        {
            // The keys are stored exactly as typed, while the name and the endpoint are trimmed.
            profile.AccessKey = accessKeyTextBox.Text;
            profile.SecretKey = secretKeyTextBox.Text;
        }
        if (SelectedType == StorageType.S3Compatible) profile.ApiEndpoint = endpointTextBox.Text.Trim();
        Profile = profile;
        DialogResult = DialogResult.OK;
        Close();
    }
}
