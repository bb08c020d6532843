/*
 * Three filter classes each wrap one WinForms control and expose it through the same members: a
 * readiness flag, a Pattern string that captures the control's state, the control itself, and two
 * forwarded events. The text filter's pattern is the textbox text. The attribute filter turns its
 * checkboxes into a FileAttributes bitmask written as a decimal string. The date filter writes the
 * picker's DateTime in binary form as a decimal Int64 string. Assigning a string read from Pattern
 * back to Pattern restores the control's state. Change events carry the filter as sender and null
 * args, while KeyUp passes on the control that raised it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;


public class TextFilter : FilterBase {
	TextBox m_filterControl;

	//raised when filter's params is changed
	public event EventHandler FilterChanged;
	//raised when a key is released in filter's textbox
	public event KeyEventHandler KeyUp;

	public bool FilterIsReady {
		get {
			// The filter is ready only when the textbox holds at least one character.
			return !String.IsNullOrEmpty (this.m_filterControl.Text);
		}
	}
	public string Name {
		get {
			return StringTable.a (13078);
		}
	}
	public string Hint {
		get {
			return StringTable.a (13091);
		}
	}
	public string Pattern {
		get {
			return this.m_filterControl.Text;
		}
		set {
			this.m_filterControl.Text = value;
		}
	}

	public Control Control {
		get {
			return this.m_filterControl;
		}
	}

	//constructor
	public TextFilter () {
		this.m_filterControl = new TextBox ();
		// Fires on every edit, so each keystroke raises FilterChanged.
		this.m_filterControl.TextChanged += delegate (Object o, EventArgs a) {
			if (FilterChanged != null) {
				this.FilterChanged (this, null);
			}
		};
		this.m_filterControl.KeyUp +=delegate ( object o, KeyEventArgs e) {
			if (this.KeyUp != null) {
				// The sender is the TextBox, not this filter.
				this.KeyUp (o, e);
			}
		};
	}
}
public class AttributeFilter : FilterBase {

	/// <summary>
	/// Inside this class the field System hides the System namespace, so reaching the namespace
	/// here needs global::System.
	/// </summary>
	CheckBox Normal, Directory, ReadOnly, Hidden, System, Archive, Compressed, Encrypted;
	Panel m_filterControl;
	public event EventHandler FilterChanged;
	public event KeyEventHandler KeyUp;

	public bool FilterIsReady {
		get {
			// Ready when at least one of the eight boxes is checked.
			return Normal.Checked || Directory.Checked || ReadOnly.Checked || Hidden.Checked || System.Checked || Archive.Checked || Compressed.Checked || Encrypted.Checked;
		}
	}

	public string Name {
		get {
			return StringTable.a (12824);
		}
	}

	public string Hint {
		get {
			return StringTable.a (12847);
		}
	}

	public string Pattern {
		get {
			// Example: with Hidden and Archive checked, 2 | 32 gives "34". With nothing checked
			// the result is "0".
			FileAttributes attr = 0;
			if (Normal.Checked) attr = attr | FileAttributes.Normal; //128
			if (Directory.Checked) attr = attr | FileAttributes.Directory; //16
			if (ReadOnly.Checked) attr = attr | FileAttributes.ReadOnly; //1
			if (Hidden.Checked) attr = attr | FileAttributes.Hidden; //2
			if (System.Checked) attr = attr | FileAttributes.System; //4
			if (Archive.Checked) attr = attr | FileAttributes.Archive; //32
			if (Compressed.Checked) attr = attr | FileAttributes.Compressed; //2048
			if (Encrypted.Checked) attr = attr | FileAttributes.Encrypted; //16384
			return ((uint)attr).ToString ();
		}
		set {
			// A null, non-numeric, negative or too-large string throws before any box changes.
			// "34" checks Hidden and Archive and clears the other six. Bits outside these eight
			// flags are dropped on the next read. Each box whose state changes raises
			// FilterChanged, so one assignment can fire it several times.
			uint num = uint.Parse (value);
			FileAttributes attr = (FileAttributes)num;
			Normal.Checked = (attr & FileAttributes.Normal) > 0;//128
			Directory.Checked = (attr & FileAttributes.Directory) > 0;//16
			ReadOnly.Checked = (attr & FileAttributes.ReadOnly) > 0; //1
			Hidden.Checked = (attr & FileAttributes.Hidden) > 0; //2
			System.Checked = (attr & FileAttributes.System) > 0; //4
			Archive.Checked = (attr & FileAttributes.Archive) > 0;//32
			Compressed.Checked = (attr & FileAttributes.Compressed) > 0;//2048
			Encrypted.Checked = (attr & FileAttributes.Encrypted) > 0;//16384
		}
	}

	public Control Control { 
		get {
			return this.m_filterControl;
		} 
	}

	public AttributeFilter () {
		this.m_filterControl = new Panel ();
		// One handler is shared by all eight checkboxes, so any toggle raises FilterChanged once.
		EventHandler tmpEvt = delegate (Object o, EventArgs a) {
			if (this.FilterChanged != null) {
				this.FilterChanged (this, null);
			}
		};

		this.m_filterControl.Margin = new Padding (0);
		this.m_filterControl.Padding = new Padding (0);

		this.Normal = new CheckBox ();
		this.Normal.Text = StringTable.a (35332);
		// All boxes keep Top at 0, so they sit in one row. Each later box starts 10 pixels past
		// the previous box's Right edge.
		this.Normal.Location = new Point (0, 0);
		this.Normal.AutoSize = true;
		this.Normal.CheckedChanged += tmpEvt;
		this.m_filterControl.Controls.Add (this.Normal);

		this.Directory = new CheckBox ();
		this.Directory.Text = StringTable.a (12871);
		this.Directory.Left = this.Normal.Right + 10;
		this.Directory.AutoSize = true;
		this.Directory.CheckedChanged += tmpEvt;
		this.m_filterControl.Controls.Add (this.Directory);

		this.ReadOnly = new CheckBox ();
		this.ReadOnly.Text = StringTable.a (12888);
		this.ReadOnly.Left = this.Directory.Right + 10;
		this.ReadOnly.AutoSize = true;
		this.ReadOnly.CheckedChanged += tmpEvt;
		this.m_filterControl.Controls.Add (this.ReadOnly);

		this.Hidden = new CheckBox ();
		this.Hidden.Text = StringTable.a (12887);
		this.Hidden.Left = this.ReadOnly.Right + 10;
		this.Hidden.AutoSize = true;
		this.Hidden.CheckedChanged += tmpEvt;
		this.m_filterControl.Controls.Add (this.Hidden);

		this.System = new CheckBox ();
		this.System.Text = StringTable.a (43835);
		this.System.Left = this.Hidden.Right + 10;
		this.System.AutoSize = true;
		this.System.CheckedChanged += tmpEvt;
		this.m_filterControl.Controls.Add (this.System);

		this.Archive = new CheckBox ();
		this.Archive.Text = StringTable.a (12904);
		this.Archive.Left = this.System.Right + 10;
		this.Archive.AutoSize = true;
		this.Archive.CheckedChanged += tmpEvt;
		this.m_filterControl.Controls.Add (this.Archive);

		this.Compressed = new CheckBox ();
		this.Compressed.Text = StringTable.a (12896);
		this.Compressed.Left = this.Archive.Right + 10;
		this.Compressed.AutoSize = true;
		this.Compressed.CheckedChanged += tmpEvt;
		this.m_filterControl.Controls.Add (this.Compressed);

		this.Encrypted = new CheckBox ();
		this.Encrypted.Text = StringTable.a (12925);
		// Encrypted gets a 15-pixel gap instead of 10.
		this.Encrypted.Left = this.Compressed.Right + 15;
		this.Encrypted.AutoSize = true;
		this.Encrypted.CheckedChanged += tmpEvt;
		this.m_filterControl.Controls.Add (this.Encrypted);

		// This runs after all eight boxes are added, so each one forwards KeyUp with itself as
		// sender.
		foreach (Control ctrl in this.m_filterControl.Controls) {
			ctrl.KeyUp +=delegate ( object o, KeyEventArgs e) {
				if (this.KeyUp != null) {
					this.KeyUp (o, e);
				}
			};
		}
	}
}
public class DateFilter : FilterBase {

	DateTimePicker m_filterControl;

	public event KeyEventHandler KeyUp;
	public event EventHandler FilterChanged;

	//'filter is ready' is always true, because the date picker always has a value
	public bool FilterIsReady {
		get {
			return true;
		}
	}
	public string Name {
		get {
			return StringTable.a (12683);
		}
	}
	public string Hint {
		get {
			return StringTable.a (12676);
		}
	}
	public string Pattern {
		get {
			// ToBinary packs the ticks and the DateTimeKind into one Int64, which FromBinary in
			// the setter reverses.
			return this.m_filterControl.Value.ToBinary().ToString();
		}
		set {
			// A malformed or out-of-range number throws here. A date outside the picker's MinDate
			// and MaxDate makes the Value assignment throw ArgumentOutOfRangeException. Setting a
			// different value raises ValueChanged, and through it FilterChanged.
			this.m_filterControl.Value = DateTime.FromBinary(Int64.Parse(value));
		}
	}

	public Control Control {
		get {
			return this.m_filterControl;
		}
	}

	public DateFilter () {
		//datetime
		this.m_filterControl = new DateTimePicker ();
		// Uses spin buttons instead of a drop-down calendar, and the display follows the custom
		// format string.
		this.m_filterControl.ShowUpDown = true;
		this.m_filterControl.Format = DateTimePickerFormat.Custom;
		this.m_filterControl.CustomFormat = StringTable.a (12705);
		this.m_filterControl.ValueChanged +=delegate (Object o, EventArgs a) {
			if (this.FilterChanged != null) {
				this.FilterChanged (this, null);
			}
		};
		this.m_filterControl.KeyUp +=delegate ( object o, KeyEventArgs e) {
			if (this.KeyUp != null) {
				this.KeyUp (o, e);
			}
		};
	}
}
