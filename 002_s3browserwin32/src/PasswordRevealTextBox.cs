/*
 * Text box whose password shows in plain text while it has focus and is masked otherwise. A timer
 * checks the focus flag every 100 ms.
 */
using System;
using System.Windows.Forms;

public class PasswordTextBox : TextBox
{
	private bool isFocused;

	public PasswordTextBox()
	{
		UseSystemPasswordChar = true;
		Timer timer = new Timer();
		timer.Interval = 100;
		timer.Tick += UpdatePasswordMasking;
		// Disposing the timer with the control stops it from ticking afterwards.
		Disposed += (s, e) => timer.Dispose();
		timer.Start();
	}

	protected override void OnEnter(EventArgs e)
	{
		isFocused = true;
		base.OnEnter(e);
	}

	protected override void OnLeave(EventArgs e)
	{
		isFocused = false;
		base.OnLeave(e);
	}

	private void UpdatePasswordMasking(object sender, EventArgs e)
	{
		UseSystemPasswordChar = !isFocused;
	}
}
