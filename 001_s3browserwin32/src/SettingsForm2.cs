/*
 * Builds the dialog's controls, then completes texts, attaches handlers and loads stored settings,
 * in that order.
 */
using System.Drawing;

public partial class SettingsForm2 : LayoutForm {

	#region Constructor

	public SettingsForm2()
		: base(new Size(675, 615)) {

		InitializeComponent();

		RestoreSizeAndPosition();

		CompleteUi();

		HookEvents();

		LoadSettings();
	}

	#endregion
}
