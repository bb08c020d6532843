/*
 * Handles the user's actions in the settings dialog. Each checkbox handler re-runs an enable
 * helper so the dependent inputs follow their checkbox. Apply saves the settings and closes with
 * OK, and Close closes with Cancel without saving. The two links open the log or a help topic, and
 * the folder button picks the work folder. HookEvents attaches every handler.
 */
using System;
using System.Windows.Forms;

partial class SettingsForm2 : LayoutForm {

	private void OnMultiRequestClick(object sender, EventArgs e) {
		UpdateMultiRequestState();
	}
	private void OnThreadsClick(object sender, EventArgs e) {
		UpdateThreadsState();
	}
	private void OnConnectionClick(object sender, EventArgs e) {
		UpdateAccountState();
	}
	private void OnCredentialsClick(object sender, EventArgs e) {
		UpdateAccountState();
	}
	private void OnBufferSizeClick(object sender, EventArgs e) {
		bufferSizeUpDown.Enabled = bufferSizeCheckBox.Checked;
	}
	private void OnMaxFileSizeClick(object sender, EventArgs e) {
		maxFileSizeUpDown.Enabled = maxFileSizeCheckBox.Checked;
	}
	private static void OnLogLinkClick(object sender, EventArgs e) {
		Logger.OpenLogFile();
	}
	private void OnAutoUpdateChanged(object sender, EventArgs e) {
		UpdateAutoUpdateState();
	}
	private static void OnUpdatesLinkClick(object sender, EventArgs e) {
		HelpLauncher.ShowHelpTopic(AppStrings.CodeHelper);
	}
	private void OnApplyClick(object sender, EventArgs e) {
		SaveSettings();
		DialogResult = DialogResult.OK;
		Close();
	}
	private void OnCloseClick(object sender, EventArgs e) {
		DialogResult = DialogResult.Cancel;
		Close();
	}
	private void OnBrowseFolderClick(object sender, EventArgs e) {
		FolderBrowserDialog dialog = new FolderBrowserDialog();
		// Seeding the dialog with the current text opens it at that folder; Cancel leaves the text
		// unchanged.
		dialog.SelectedPath = workFolderTextBox.Text;
		dialog.ShowNewFolderButton = true;
		if (DialogResult.OK == dialog.ShowDialog()) {
			workFolderTextBox.Text = dialog.SelectedPath;
		}
	}
}
