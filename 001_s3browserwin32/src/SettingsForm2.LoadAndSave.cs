/*
 * Moves settings between the shared AppSettings instance and the dialog's controls, and enables
 * dependent controls only while their checkbox is ticked. The constructor runs CompleteUi, then
 * HookEvents, then LoadSettings; SaveSettings runs from the apply handler and ends by writing to
 * disk. LoadSettings turns byte counts into whole megabytes and numeric codes into combo and radio
 * selections, and SaveSettings applies the reverse mapping. The Update*State helpers serve both
 * loading and the click handlers, and OnLimitValueChanged caps three limits at 2 in trial mode.
 */
using System;
using System.Windows.Forms;
using s3browser_win32.Properties;

partial class SettingsForm2 : LayoutForm {

	#region Completing UI

	/// <summary>
	/// Must run after InitializeComponent because it reads the designer texts. Each text goes
	/// through string.Format with the product name as argument 0, so a {0} is replaced, text
	/// without braces comes back unchanged, and a lone brace would throw FormatException.
	/// </summary>
	private void CompleteUi() {
		Text = string.Format(Text, AppStrings.ProductName);
		productNameHintLabel.Text = string.Format(productNameHintLabel.Text, AppStrings.ProductName);
		bufferSizeHintLabel.Text = string.Format(bufferSizeHintLabel.Text, AppStrings.ProductName);
		transferModeHintLabel.Text = string.Format(transferModeHintLabel.Text, AppStrings.ProductName);
		maxFileSizeHintLabel.Text = string.Format(maxFileSizeHintLabel.Text, AppStrings.ProductName);

		// The notice on the transfer tab shows only when LicenseActivator.IsLicensed is true.
		noticeTextBox.Visible = LicenseActivator.IsLicensed;
	}

	#endregion


	#region Events

	/// <summary>
	/// Must run exactly once, because each call adds another subscription and a second call would
	/// run every handler twice per event.
	/// </summary>
	private void HookEvents() {
		autoUpdateCheckBox.CheckedChanged += new EventHandler(OnAutoUpdateChanged);
		updatesLink.Click += new EventHandler(OnUpdatesLinkClick);
		logLink.Click += new EventHandler(OnLogLinkClick);
		applyButton.Click += new EventHandler(OnApplyClick);
		closeButton.Click += new EventHandler(OnCloseClick);
		browseFolderButton.Click += new EventHandler(OnBrowseFolderClick);

		// Pressing Enter in any of these fields presses the apply button, which saves and closes
		// the dialog.
		portUpDown.KeyPress += new KeyPressEventHandler(OnEnterKeyPress);
		serverTextBox.KeyPress += new KeyPressEventHandler(OnEnterKeyPress);
		keyTextBox.KeyPress += new KeyPressEventHandler(OnEnterKeyPress);
		pinTextBox.KeyPress += new KeyPressEventHandler(OnEnterKeyPress);
		threadCountUpDown.KeyPress += new KeyPressEventHandler(OnEnterKeyPress);
		requestsUpDown.KeyPress += new KeyPressEventHandler(OnEnterKeyPress);
		bufferSizeUpDown.KeyPress += new KeyPressEventHandler(OnEnterKeyPress);
		multiRequestSecondsUpDown.KeyPress += new KeyPressEventHandler(OnEnterKeyPress);
		multiRequestCountUpDown.KeyPress += new KeyPressEventHandler(OnEnterKeyPress);
		maxFileSizeUpDown.KeyPress += new KeyPressEventHandler(OnEnterKeyPress);
		passwordTextBox.KeyPress += new KeyPressEventHandler(OnEnterKeyPress);
		partsUpDown.KeyPress += new KeyPressEventHandler(OnEnterKeyPress);
		filesUpDown.KeyPress += new KeyPressEventHandler(OnEnterKeyPress);
		repeatUpDown.KeyPress += new KeyPressEventHandler(OnEnterKeyPress);
		// These checkboxes use Click rather than CheckedChanged, and setting Checked from code
		// does not raise Click, so LoadSettings calls the matching Update*State helper itself.
		connectionCheckBox.Click += new EventHandler(OnConnectionClick);
		credentialsCheckBox.Click += new EventHandler(OnCredentialsClick);
		bufferSizeCheckBox.Click += new EventHandler(OnBufferSizeClick);
		maxFileSizeCheckBox.Click += new EventHandler(OnMaxFileSizeClick);
		threadCountCheckBox.Click += new EventHandler(OnThreadsClick);
		multiRequestCheckBox.Click += new EventHandler(OnMultiRequestClick);
		// All three limit fields share one handler, which checks all three values together.
		partsUpDown.ValueChanged += new EventHandler(OnLimitValueChanged);
		filesUpDown.ValueChanged += new EventHandler(OnLimitValueChanged);
		repeatUpDown.ValueChanged += new EventHandler(OnLimitValueChanged);
	}

	#endregion


	#region Settings

	/// <summary>
	/// Runs after HookEvents, so assigning autoUpdateCheckBox.Checked and the three limit values
	/// raises their handlers during construction. Each NumericUpDown.Value assignment throws
	/// ArgumentOutOfRangeException if the stored value is outside that control's Minimum and
	/// Maximum. For example, a stored ServerPort of 0 fails against portUpDown's minimum of 1.
	/// </summary>
	private void LoadSettings() {

		#region General

		productNameCheckBox.Checked = AppSettings.Instance.Notify.BoolValue;
		multipleInstancesCheckBox.Checked = AppSettings.Instance.Debug.BoolValue;
		wizardCheckBox.Checked = AppSettings.Instance.Indexed.BoolValue;
		bufferSizeCheckBox.Checked = AppSettings.Instance.UseCustomBufferSize.BoolValue;
		maxFileSizeCheckBox.Checked = AppSettings.Instance.Overwrite.BoolValue;
		// BufferSize is kept in bytes and shown in whole megabytes. Integer division truncates, so
		// 5767168 bytes (5.5 MB) shows as 5, and anything under 5 MB falls below the control's
		// minimum of 5.
		bufferSizeUpDown.Value = AppSettings.Instance.BufferSize.LongValue / 1024 / 1024;
		bufferSizeUpDown.Enabled = bufferSizeCheckBox.Checked;
		// Uses the same conversion; a stored value under 1 MB gives 0, which is below this
		// control's minimum of 1.
		maxFileSizeUpDown.Value = AppSettings.Instance.MaxFileSize.LongValue / 1024 / 1024;
		maxFileSizeUpDown.Enabled = maxFileSizeCheckBox.Checked;
		addAccountCheckBox.Checked = AppSettings.Instance.Compressed.BoolValue;
		// Levels 0, 1 and 2 select the matching combo entry. Any other level leaves SelectedIndex
		// at -1, and SaveSettings then leaves Level unchanged.
		if (0 == AppSettings.Instance.Level) {
			transferModeComboBox.SelectedIndex = 0;
		} else if (1 == AppSettings.Instance.Level) {
			transferModeComboBox.SelectedIndex = 1;
		} else if (2 == AppSettings.Instance.Level) {
			transferModeComboBox.SelectedIndex = 2;
		} else {
			Logger.Instance.LogWarning("Unexpected transfer option value");
		}
		statusBarCheckBox.Checked = AppSettings.Instance.Cached.BoolValue;

		#endregion


		#region S3 Account

		threadCountCheckBox.Checked = AppSettings.Instance.UseCustomThreadCount.BoolValue;
		threadCountUpDown.Value = AppSettings.Instance.ThreadCount.IntValue;
		// Needed because assigning Checked above does not raise the Click handler that normally
		// refreshes these controls.
		UpdateThreadsState();
		connectionCheckBox.Checked = AppSettings.Instance.Sandboxed.BoolValue;
		serverTextBox.Text = AppSettings.Instance.ProxyHost.Value;
		keyTextBox.Text = AppSettings.Instance.ClientId.Value;
		passwordTextBox.Text = AppSettings.Instance.ClientSecret.Value;
		portUpDown.Value = AppSettings.Instance.ServerPort.IntValue;
		credentialsCheckBox.Checked = AppSettings.Instance.Silent.BoolValue;
		pinTextBox.Text = AppSettings.Instance.Token.Value;
		// Called only after both connectionCheckBox and credentialsCheckBox are set, since the
		// credential fields depend on both.
		UpdateAccountState();

		#endregion


		#region Update-Checker

		updatesCheckBox.Checked = AppSettings.Instance.Locale.BoolValue;
		autoUpdateCheckBox.Checked = AppSettings.Instance.Strict.BoolValue;
		// Offset 0 selects the stable button and 1 the beta button. Any other value leaves both
		// unchecked, so SaveSettings logs a warning and keeps the stored Offset.
		if (0 == AppSettings.Instance.Offset) {
			stableRadioButton.Checked = true;
			betaRadioButton.Checked = false;
		} else if (1 == AppSettings.Instance.Offset) {
			stableRadioButton.Checked = false;
			betaRadioButton.Checked = true;
		} else {
			Logger.Instance.LogWarning("Unexpected update channel value");
		}
		// CheckedChanged fires only when the value actually changes, so this explicit call covers
		// a loaded value equal to the current one.
		UpdateAutoUpdateState();

		#endregion


		#region ASR

		// These three controls keep the default Maximum of 100. In trial mode, a loaded value
		// above 2 raises OnLimitValueChanged, which shows its message and lowers the value while
		// the form is still being built.
		partsUpDown.Value = AppSettings.Instance.MaxWidth;
		filesUpDown.Value = AppSettings.Instance.MaxHeight;
		repeatUpDown.Value = AppSettings.Instance.MaxDepth;
		disableDetailsCheckBox.Checked = AppSettings.Instance.Encrypted.BoolValue;
		// Modes 0 and 1 both select the UTF-16 button, and SaveSettings writes UTF-16 as 0, so a
		// stored 1 becomes 0 after Apply.
		if (0 == AppSettings.Instance.Mode) {
			utf16RadioButton.Checked = true;
		} else if (1 == AppSettings.Instance.Mode) {
			utf16RadioButton.Checked = true;
		} else if (2 == AppSettings.Instance.Mode) {
			utf8RadioButton.Checked = true;
		} else {
			Logger.Instance.LogWarning("Unexpected encoding value");
		}

		#endregion


		#region Advanced Settings

		utf8CheckBox.Checked = AppSettings.Instance.Enabled.BoolValue;
		detailsLimitCheckBox.Checked = AppSettings.Instance.Persist.BoolValue;
		sessionOnlyCheckBox.Checked = AppSettings.Instance.Legacy.BoolValue;
		requestsUpDown.Value = AppSettings.Instance.Revision.IntValue;
		multiRequestCheckBox.Checked = AppSettings.Instance.Autosave.BoolValue;
		multiRequestCountUpDown.Value = AppSettings.Instance.RetryLimit.IntValue;
		multiRequestSecondsUpDown.Value = AppSettings.Instance.Format.IntValue;
		UpdateMultiRequestState();
		workFolderTextBox.Text = AppSettings.Instance.Directory;

		#endregion
	}

	#endregion


	#region Control states

	/// <summary>
	/// Copies each control back into AppSettings.Instance in the same groups LoadSettings reads,
	/// then persists everything once at the end. In the shown code it is called only from
	/// OnApplyClick.
	/// </summary>
	private void SaveSettings() {

		#region General

		AppSettings.Instance.Notify.BoolValue = productNameCheckBox.Checked;
		AppSettings.Instance.Indexed.BoolValue = wizardCheckBox.Checked;
		AppSettings.Instance.Debug.BoolValue = multipleInstancesCheckBox.Checked;
		AppSettings.Instance.UseCustomBufferSize.BoolValue = bufferSizeCheckBox.Checked;
		AppSettings.Instance.Overwrite.BoolValue = maxFileSizeCheckBox.Checked;
		// The decimal is cast to long before multiplying, so the byte count uses 64-bit
		// arithmetic: the maximum of 5120 MB gives 5368709120, which is beyond the int range.
		AppSettings.Instance.BufferSize.LongValue = (long)bufferSizeUpDown.Value * 1024 * 1024;
		AppSettings.Instance.MaxFileSize.LongValue = (long)maxFileSizeUpDown.Value * 1024 * 1024;
		AppSettings.Instance.Compressed.BoolValue = addAccountCheckBox.Checked;
		// When nothing is selected (SelectedIndex -1), no branch matches and Level keeps its
		// previous value.
		if (0 == transferModeComboBox.SelectedIndex) {
			AppSettings.Instance.Level = 0;
		} else if (1 == transferModeComboBox.SelectedIndex) {
			AppSettings.Instance.Level = 1;
		} else if (2 == transferModeComboBox.SelectedIndex) {
			AppSettings.Instance.Level = 2;
		} else {
			Logger.Instance.LogWarning("Unexpected transfer option selection");
		}
		AppSettings.Instance.Cached.BoolValue = statusBarCheckBox.Checked;

		#endregion


		#region S3 Account

		AppSettings.Instance.UseCustomThreadCount.BoolValue = threadCountCheckBox.Checked;
		// These (int) casts are exact because the controls use no decimal places.
		AppSettings.Instance.ThreadCount.IntValue = (int)threadCountUpDown.Value;
		AppSettings.Instance.Sandboxed.BoolValue = connectionCheckBox.Checked;
		AppSettings.Instance.ProxyHost.Value = serverTextBox.Text;
		AppSettings.Instance.ClientId.Value = keyTextBox.Text;
		AppSettings.Instance.ClientSecret.Value = passwordTextBox.Text;
		AppSettings.Instance.ServerPort.IntValue = (int)portUpDown.Value;
		AppSettings.Instance.Silent.BoolValue = credentialsCheckBox.Checked;
		AppSettings.Instance.Token.Value = pinTextBox.Text;

		#endregion


		#region Update-Checker

		AppSettings.Instance.Locale.BoolValue = updatesCheckBox.Checked;
		AppSettings.Instance.Strict.BoolValue = autoUpdateCheckBox.Checked;
		if (stableRadioButton.Checked) {
			AppSettings.Instance.Offset = 0;
		} else if (betaRadioButton.Checked) {
			AppSettings.Instance.Offset = 1;
		} else {
			Logger.Instance.LogWarning("Unexpected update channel selection");
		}

		#endregion


		#region ASR

		AppSettings.Instance.MaxWidth = (int)partsUpDown.Value;
		AppSettings.Instance.MaxHeight = (int)filesUpDown.Value;
		AppSettings.Instance.MaxDepth = (int)repeatUpDown.Value;
		AppSettings.Instance.Encrypted.BoolValue = disableDetailsCheckBox.Checked;
		// Only codes 0 and 2 are ever written here.
		if (utf16RadioButton.Checked) {
			AppSettings.Instance.Mode = 0;
		} else if (utf8RadioButton.Checked) {
			AppSettings.Instance.Mode = 2;
		} else {
			Logger.Instance.LogWarning("Unexpected encoding selection");
		}

		#endregion


		#region Advanced Settings

		AppSettings.Instance.Enabled.BoolValue = utf8CheckBox.Checked;
		AppSettings.Instance.Persist.BoolValue = detailsLimitCheckBox.Checked;
		AppSettings.Instance.Legacy.BoolValue = sessionOnlyCheckBox.Checked;
		AppSettings.Instance.Revision.IntValue = (int)requestsUpDown.Value;
		AppSettings.Instance.Autosave.BoolValue = multiRequestCheckBox.Checked;
		AppSettings.Instance.RetryLimit.IntValue = (int)multiRequestCountUpDown.Value;
		AppSettings.Instance.Format.IntValue = (int)multiRequestSecondsUpDown.Value;

		#endregion


		#region Work folder

		AppSettings.Instance.Directory = workFolderTextBox.Text;

		#endregion


		// Persists all the values above in a single step, after every assignment.
		AppSettings.Instance.WriteToDisk();

	}

	#endregion


	#region Control enabled states

	/// <summary>
	/// Enables the count and seconds inputs and their labels only while multiRequestCheckBox is
	/// ticked; the checkbox itself always stays enabled.
	/// </summary>
	private void UpdateMultiRequestState() {
		bool enabled = multiRequestCheckBox.Checked;
		multiRequestSecondsLabel.Enabled = enabled;
		multiRequestCountUpDown.Enabled = enabled;
		multiRequestCountLabel.Enabled = enabled;
		multiRequestSecondsUpDown.Enabled = enabled;
	}

	private void UpdateThreadsState() {
		bool enabled = threadCountCheckBox.Checked;
		threadCountLabel.Enabled = enabled;
		threadCountUpDown.Enabled = enabled;
	}

	/// <summary>
	/// The server, the port and the credentials checkbox follow connectionCheckBox, while key,
	/// password and PIN need both boxes ticked. For example, connection ticked and credentials
	/// unticked disables those three fields but keeps credentialsCheckBox clickable.
	/// </summary>
	private void UpdateAccountState() {
		bool enabled = connectionCheckBox.Checked;
		serverTextBox.Enabled = enabled;
		portUpDown.Enabled = enabled;
		credentialsCheckBox.Enabled = enabled;
		bool credentialsEnabled = credentialsCheckBox.Checked && enabled;
		keyTextBox.Enabled = credentialsEnabled;
		passwordTextBox.Enabled = credentialsEnabled;
		pinTextBox.Enabled = credentialsEnabled;
	}

	/// <summary>
	/// The channel label and the stable and beta buttons are usable only while autoUpdateCheckBox
	/// is ticked.
	/// </summary>
	private void UpdateAutoUpdateState() {
		bool enabled = autoUpdateCheckBox.Checked;
		channelLabel.Enabled = enabled;
		stableRadioButton.Enabled = enabled;
		betaRadioButton.Enabled = enabled;
	}
	#endregion


	#region Events Methods

	/// <summary>
	/// Acts only in trial mode. If any limit exceeds 2, it shows a Yes/No message, opens a help
	/// topic on Yes, then lowers each value above 2 to 2. Setting Value to 2 raises this handler
	/// again, but no value is above 2 by then, so no second message appears.
	/// </summary>
	private void OnLimitValueChanged(object sender, EventArgs e) {
		if (LicenseActivator.IsTrial) {
			if (partsUpDown.Value > 2 || filesUpDown.Value > 2 || repeatUpDown.Value > 2) {
				if (DialogResult.Yes == MessageBox.Show(Resources.Text47 + "\r\n\r\n" + Resources.Text44, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk)) {
					HelpLauncher.ShowHelpTopic(AppStrings.BuildLink("10742"));
				}
				if (partsUpDown.Value > 2) {
					partsUpDown.Value = 2;
				}
				if (filesUpDown.Value > 2) {
					filesUpDown.Value = 2;
				}
				if (repeatUpDown.Value > 2) {
					repeatUpDown.Value = 2;
				}
			}
		}
	}

	/// <summary>
	/// Only a carriage return ('\r', the Enter key) triggers apply; other keys go to the control as
	/// usual.
	/// </summary>
	private void OnEnterKeyPress(object sender, KeyPressEventArgs e) {
		if ('\r' == e.KeyChar)
			applyButton.PerformClick();
	}
	#endregion


}
