/*
 * Imports user32 functions for asynchronous key state and the desktop window handle, with helpers
 * that test whether a key is up and split an int into 16-bit halves.
 */
using System;
using System.Runtime.InteropServices;

public class NativeMethods
{
	[DllImport("user32.dll", EntryPoint = "GetAsyncKeyState", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Winapi)]
	public static extern short GetAsyncKeyState(int key);

	[DllImport("user32.dll", EntryPoint = "GetDesktopWindow", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Winapi)]
	public static extern IntPtr GetDesktopWindow();

	public class KeyUpCheck
	{
		public static bool IsKeyUp(int key)
		{
			// The high bit (0x8000) is set while the key is held down.
			return (NativeMethods.GetAsyncKeyState(key) & 0x8000) == 0;
		}
	}

	public class KeyStateBase
	{
	}

	public class ClipboardHelpers
	{
	}

	public class KeyCodeBits
	{
		public static int HighWord(int value)
		{
			// For example, 0x12345678 gives 0x1234. The mask removes the sign bits that the shift
			// spreads into negative values.
			return (value >> 16) & 0xFFFF;
		}

		public static int LowWord(int value)
		{
			return value & 0xFFFF;
		}
	}
}
