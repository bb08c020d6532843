/*
 * A base Windows Forms window that saves and restores its own layout in a section of
 * AppSettings.Instance.Endpoint keyed by the form's Name. The layout covers size, position,
 * maximized state, ListView and DataGridView column widths and splitter distances. The public
 * constructor wires the lifecycle: handle creation attaches a FormWatcher, showing restores column
 * widths and hooks key handlers through the control tree, and closing writes the layout back.
 * Escape and F1 click controls found by name through a recursive search. RestoreSizeAndPosition is
 * not called from these events, so callers must invoke it themselves.
 */
using System;
using Ionic.Zip;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel.Design;
using LinkLabel = System.Windows.Forms.LinkLabel;
using Newtonsoft.Json;

public class LayoutForm : System.Windows.Forms.Form
{
    private FormWatcher _formWatcher;
    /// <summary>
    /// An empty minimumSize falls back to 800x600; only this constructor subscribes the Shown,
    /// FormClosing and HandleCreated handlers.
    /// </summary>
    public LayoutForm(Size minimumSize)
    {
        Icon = s3browser_win32.Properties.Resources.Icon1;

        if (minimumSize.IsEmpty)
            MinimumSize = new Size(800, 600);
        else
            MinimumSize = minimumSize;

        Shown                += new EventHandler(Form_Shown);
        FormClosing          += new FormClosingEventHandler(Form_FormClosing);
        HandleCreated        += new EventHandler(Form_HandleCreated);
    }

    /// <summary>
    /// Forms built through this constructor get no icon, minimum size or event wiring, so their
    /// layout is not saved or restored automatically.
    /// </summary>
    protected LayoutForm()
    {
    }

    public void ShowOrFocus()
    {
        // Matches the exact runtime type, not subclasses; when an instance is already open it is
        // focused and this instance is never shown.
        foreach (Form form in Application.OpenForms)
            if (form.GetType() == GetType())
            {
                form.Focus();
                return;
            }
        Show();
    }

    protected void HookKeyDown(Control parent)
    {
        // Recurses through every nested container so that keys pressed in any focused child reach
        // OnKeyDown.
        foreach (Control control in parent.Controls)
        {
            control.KeyDown += new KeyEventHandler(OnKeyDown);
            if (control.HasChildren)
                HookKeyDown(control);
        }
        KeyDown += new KeyEventHandler(OnKeyDown);
    }

    private void OnKeyDown(object sender, KeyEventArgs e)
    {
        switch (e.KeyCode)
        {
            case System.Windows.Forms.Keys.Escape:
                bool handled = false;
                // Uses |= rather than ||, so every name is tried even after an earlier one was
                // clicked, and each matching control gets its click.
                handled |= ExecCommand(this, StringTable.a(54150));
                handled |= ExecCommand(this, StringTable.a(54121));
                handled |= ExecCommand(this, StringTable.a(54118));
                handled |= ExecCommand(this, StringTable.a(54173));
                // The form closes with Cancel only when no named control handled Escape; MainForm3
                // is excluded, so Escape never closes it.
                if (!handled && !(this is MainForm3))
                {
                    DialogResult = DialogResult.Cancel;
                    Close();
                }
                break;
            case System.Windows.Forms.Keys.F1:
                // Both names are tried and the results are ignored, so F1 does nothing when
                // neither exists.
                ExecCommand(this, StringTable.a(54152));
                ExecCommand(this, StringTable.a(54206));
                break;
        }
    }

    /// <summary>
    /// Depth-first search that returns on the first click. A control whose name matches but is
    /// neither a Button nor a HoverLinkLabel is not clicked, and the search goes on into its
    /// children. ToolStrip items are checked after the strip's child controls.
    /// </summary>
    private bool ExecCommand(Control parent, string name)
    {
        foreach (Control control in parent.Controls)
        {
            if (name == control.Name)
            {
                var button = control as Button;
                if (button != null)
                {
                    button.PerformClick();
                    return true;
                }
                if (control is HoverLinkLabel)
                {
                    ((HoverLinkLabel)control).SimulateClick();
                    return true;
                }
            }
            if (control.HasChildren)
                if (ExecCommand(control, name))
                    return true;
            if (control is ToolStrip)
            {
                var toolStrip = (ToolStrip)control;
                foreach (ToolStripItem item in toolStrip.Items)
                    if (name == item.Name)
                    {
                        item.PerformClick();
                        return true;
                    }
            }
        }
        return false;
    }

    public virtual void RestoreSizeAndPosition()
    {
        // Manual placement is needed so that the Left and Top set below are not overridden when
        // the form is shown.
        if (FormStartPosition.Manual != this.StartPosition)
            this.StartPosition = FormStartPosition.Manual;

        Rectangle screenRect = SystemInformation.VirtualScreen;

        int width = this.Width;
        int height = this.Height;
        // The default centers the form on the primary monitor; for a 1920x1080 monitor and an
        // 800x600 form this gives (560, 240).
        Point location = new Point(SystemInformation.PrimaryMonitorSize.Width / 2 - this.Width / 2,
                                   SystemInformation.PrimaryMonitorSize.Height / 2 - this.Height / 2);
        int left = location.X;
        int top = location.Y;
        bool isMaximized = false;

        // When the section or a single entry is missing, the defaults stay in place: the current
        // size, the centered location and a normal window state.
        SettingEntry section = AppSettings.Instance.Endpoint.FindChild(this.Name);
        if (null != section)
        {
            SettingEntry entry;
            entry = section.FindChild("PrevWidth"); if (null != entry) width = entry.IntValue;
            entry = section.FindChild("PrevHeight"); if (null != entry) height = entry.IntValue;
            entry = section.FindChild("PrevLeft"); if (null != entry) left = entry.IntValue;
            entry = section.FindChild("PrevTop"); if (null != entry) top = entry.IntValue;
            entry = section.FindChild("Maximized"); if (null != entry) isMaximized = entry.BoolValue;
        }

        // A saved size smaller than MinimumSize or larger than the virtual screen is ignored, and
        // the current size is kept.
        if (width >= this.MinimumSize.Width && width <= screenRect.Width)
            this.Width = width;
        if (height >= this.MinimumSize.Height && height <= screenRect.Height)
            this.Height = height;
        // A saved left is kept only within [screenRect.Left, screenRect.Width); otherwise the
        // centered X is used.
        if (left >= screenRect.Left && left < screenRect.Width)
            this.Left = left;
        else
            this.Left = location.X;
        // Allows up to 4 pixels above the screen top; with Top 0, a saved -4 is kept and a saved
        // -5 is replaced by the centered Y.
        if ((top < screenRect.Top - 4) || (top >= screenRect.Height))
            this.Top = location.Y;
        else
            this.Top = top;

        this.WindowState = (isMaximized ? FormWindowState.Maximized : FormWindowState.Normal);

        TryToCorrectFormWidth();
    }

    /// <summary>
    /// Only grows the form, never shrinks it, and looks only at direct child Labels.
    /// </summary>
    public virtual void TryToCorrectFormWidth()
    {
        int left = 0;
        foreach (Control control in this.Controls)
        {
            Label label = control as Label;

            if (null == label)
                continue;

            // Required width is the label's right edge plus two 3D border widths plus 15; for
            // example, Left 20, Width 300 and border 2 give 20+300+4+15=339.
            int width = label.Left + label.Width + SystemInformation.Border3DSize.Width * 2 + 15;

            left = label.Left;

            if (this.Width < width)
                this.Width = width;

            if (!(control is LinkLabel))
                continue;

            if (control.Left > left)
                control.Left = left;
        }
    }

    /// <summary>
    /// Column and splitter values are looked up by the control's own Name, so these names must
    /// match the ones SaveControlLayout wrote. Unnamed columns and unnamed split containers are
    /// skipped.
    /// </summary>
    public void RestoreColumnWidths(Control.ControlCollection controls)
    {
        if (null == controls)
            return;

        if (0 == controls.Count)
            return; 
        
        SettingEntry section = AppSettings.Instance.Endpoint.FindChild(this.Name);
        if (null == section)
            return;

        foreach (Control control in controls)
        {
            if (control is ListView)
            {
                foreach (ColumnHeader column in (control as ListView).Columns)
                {
                    if (!String.IsNullOrEmpty(column.Name))
                    {
                        SettingEntry entry = section.FindChild(column.Name);
                        if (null != entry)
                            column.Width = entry.IntValue;
                    }
                }
            }
            if (control is DataGridView)
            {
                foreach (DataGridViewColumn column in (control as DataGridView).Columns)
                {
                    if (!String.IsNullOrEmpty(column.Name))
                    {
                        SettingEntry entry = section.FindChild(column.Name);
                        if (null != entry)
                            column.Width = entry.IntValue;
                    }
                }
            }
            if (control is SplitContainer)
            {
                if (!String.IsNullOrEmpty(control.Name))
                {
                    SplitContainer splitContainer = control as SplitContainer;
                    // A stored distance that the container rejects with InvalidOperationException
                    // is logged as a warning and skipped, which leaves its current distance.
                    try
                    {
                        SettingEntry entry = section.FindChild(control.Name);
                        if (null != entry)
                            splitContainer.SplitterDistance = entry.IntValue;
                    }
                    catch(System.InvalidOperationException exc)
                    {
                        Logger.Instance.LogWarning(exc.ToString());
                    }
                }
            }
            // Recursion reaches grids and lists nested inside panels and splitter panes.
            RestoreColumnWidths(control.Controls);
        }
    }

    public void SaveSizeAndPosition()
    {
        // Builds a fresh section on every save, so values that are skipped below are not carried
        // over from earlier saves.
        SettingEntry section = new SettingEntry(this.Name, (string)null);
		
        // Position is not saved while minimized; size is saved only in the normal state. After a
        // save taken while maximized, restoring keeps the form's current size.
        if (FormWindowState.Minimized != WindowState)
        {
            section.AddChild(new SettingEntry("PrevTop",  this.Top));
            section.AddChild(new SettingEntry("PrevLeft", this.Left));
		}

		if (FormWindowState.Maximized != WindowState)
		{		
			if (FormWindowState.Minimized != WindowState)
        	{
				section.AddChild(new SettingEntry("PrevWidth", this.Width));
				section.AddChild(new SettingEntry("PrevHeight", this.Height));
			}
		}

        section.AddChild(new SettingEntry("Maximized", FormWindowState.Maximized == WindowState));
		// A failure while collecting control layout is logged, and the section holding size and
		// position is still stored.
		try
		{
            SaveControlLayout(section, this.Controls);
        }
		catch(Exception exc)
		{
			Logger.Instance.LogError(exc.ToString());
		}
			
		AppSettings.Instance.Endpoint.AddChild(section);
    }

    /// <summary>
    /// Writes into the same flat section as PrevTop and the other window values, using each
    /// column's or split container's Name as the key.
    /// </summary>
    public void SaveControlLayout(SettingEntry section, Control.ControlCollection controls)
    {
        if (null == controls)
            return;

        if (0 == controls.Count)
            return;

        foreach (Control control in controls)
        {

            if (control is ListView)
            {
                foreach (ColumnHeader column in (control as ListView).Columns)
                {
                    if (!String.IsNullOrEmpty(column.Name))
                    {
                        section.AddChild(new SettingEntry(column.Name, column.Width));
                    }
                }
            }
            if (control is DataGridView)
            {
                foreach (DataGridViewColumn column in (control as DataGridView).Columns)
                {
                    if (!String.IsNullOrEmpty(column.Name))
                    {
                        section.AddChild(new SettingEntry(column.Name, column.Width));
                    }
                }
            }
            if (control is SplitContainer)
            {
                if (!String.IsNullOrEmpty(control.Name))
				{
					SplitContainer splitContainer = control as SplitContainer;
                    section.AddChild(new SettingEntry(control.Name, splitContainer.SplitterDistance));
				}
            }
            SaveControlLayout(section, control.Controls);
        }
    }

    /// <summary>
    /// FindItemWithText matches by prefix, so the loop skips items that merely start with the text
    /// and returns only an exact match. For example, searching "log" first finds "logs" at index 3,
    /// then resumes at 4. Returns null when no item matches or the end of the list is reached.
    /// </summary>
    public static ListViewItem FindListViewItem(string text, ListView listView, int startIndex)
    {
        ListViewItem itemFound = null;

        while (true)
        {
            ListViewItem itemCurrent =
                (0 == startIndex ? listView.FindItemWithText(text) : listView.FindItemWithText(text, false, startIndex));

            if (null == itemCurrent)
                return null;

            if (itemCurrent.Text == text)
                return itemCurrent;

            // Start next search from the next item.
            startIndex = itemCurrent.Index + 1;
            if (startIndex >= listView.Items.Count)
                return null;
        }
    }

    private void Form_Shown(object sender, EventArgs args)
    {
        // Runs at Shown, after the designer has created the controls; controls added later are
        // neither restored nor hooked for keys.
        RestoreColumnWidths(Controls);
        HookKeyDown(this);
    }

    private void Form_FormClosing(object sender, FormClosingEventArgs e)
    {
        SaveSizeAndPosition();
    }

    private void Form_HandleCreated(object sender, EventArgs e)
    {
        // A new watcher is created each time the handle is created, replacing the previous one if
        // the handle is recreated.
        _formWatcher = new FormWatcher(this);
    }
}
