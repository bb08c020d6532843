/*
 * Extends ListView so that scroll bar and mouse wheel messages raise Scrolled, items added through
 * AddItem or AddItems raise ItemsChanged, and selection changes reach handlers only after a 100 ms
 * quiet period. The constructor sets up buffered painting, with some of it left off in remote
 * sessions.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Windows.Forms;
using System.Drawing.Imaging;


/// <summary>
/// Double buffered list view that reports scrolling and added items and delays selection changes.
/// </summary>
public class BufferedListView : ListView
{
	private Timer _delay;

	public BufferedListView()
	{
		SetStyle(System.Windows.Forms.ControlStyles.AllPaintingInWmPaint |
			System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer, true); 

		// This style is what makes the control call OnNotifyMessage below, so the filtering there
		// depends on it.
		SetStyle(ControlStyles.EnableNotifyMessage, true);

        // In a remote desktop session DoubleBuffered and ResizeRedraw stay off, while the two
        // styles set above apply in every session.
        if (!SystemInformation.TerminalServerSession)
        {
			DoubleBuffered = true;
			SetStyle(ControlStyles.ResizeRedraw, true);
        }
	}
	
	protected override void OnNotifyMessage(System.Windows.Forms.Message m)
	{
		// Message 0x0014 is dropped here; every other notification goes to the base handler.
		if (m.Msg != 0x0014)
		{
			base.OnNotifyMessage(m);
		}
	}

	public event EventHandler Scrolled;

	protected void OnScrolled()
	{
		if (null != Scrolled)
		{
			Scrolled(this, EventArgs.Empty);
		}
	}

	[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags=System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
	protected override void WndProc(ref System.Windows.Forms.Message m)
	{
		// The base handler runs first, so the control has already scrolled when Scrolled handlers
		// run.
		base.WndProc(ref m);

		if (m.Msg == 0x0114 || //WM_HSCROLL
			m.Msg == 0x0115 || //WM_VSCROLL
			m.Msg == 0x020A)   //WM_MOUSEWHEEL
		{
			OnScrolled();
		}

    }

	public event EventHandler ItemsChanged;

	public void AddItem(ListViewItem item)
	{
		ListViewItem newItem = Items.Add(item);

		if (null != ItemsChanged)
		{
			ItemsChanged(this, new EventArgs());
		}
	}

    public void AddItems(ListViewItem[] items)
    {
        // ItemsChanged fires once for the whole batch, not once per item; items added straight
        // through Items raise nothing.
        Items.AddRange(items);

        if(null != ItemsChanged)
        {
            ItemsChanged(this, new EventArgs());
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (null != _delay))
        {
            _delay.Tick -= OnGotRealSelectedIndexChanged;
            _delay.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Each call turns the timer off and on again, restarting the 100 ms count, so a quick burst of
    /// selection changes raises a single event after the last one.
    /// </summary>
    protected override void OnSelectedIndexChanged(EventArgs e)
    {
        if (null == _delay)
        {
            _delay = new Timer();
            _delay.Tick += OnGotRealSelectedIndexChanged;
            _delay.Interval = 100;
        }

        _delay.Enabled = false;
        _delay.Enabled = true;
    }

    void OnGotRealSelectedIndexChanged(object sender, EventArgs e)
    {
        // Stopping the timer first makes each quiet period deliver the base event once.
        _delay.Enabled = false;
        base.OnSelectedIndexChanged(new EventArgs());
    }

    public bool HasSelected
    {
        get { return (null != SelectedItems && SelectedItems.Count > 0); }
    }

    public bool HasOneSelected
    {
        get { return (HasSelected && (1 == SelectedItems.Count)); }
    }
}
