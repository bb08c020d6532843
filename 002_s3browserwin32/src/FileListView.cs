/*
 * A ListView that buffers its painting, raises InfoDismissed when the view scrolls and
 * DirectoryOpened after items are added through AddItem or AddItems. It also merges bursts of
 * selection changes into a single SelectedIndexChanged event. Scrolling is detected in WndProc.
 * The selection timer is created on the first change and disposed with the control.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using System.Windows.Forms;

public class FileListView : ListView
{
	private EventHandler infoDismissedHandler;

	private EventHandler directoryOpenedHandler;

	/// <summary>
	/// Created on the first selection change and restarted on each later one, so
	/// SelectedIndexChanged reaches subscribers only after 100 ms with no further change.
	/// </summary>
	private Timer selectionTimer;

	public bool HasSelection
	{
		get
		{
			return base.SelectedItems != null && base.SelectedItems.Count > 0;
		}
	}

	public bool HasSingleSelection
	{
		get
		{
			return this.HasSelection && base.SelectedItems.Count == 1;
		}
	}

	public FileListView()
	{
		this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
		this.SetStyle(ControlStyles.EnableNotifyMessage, true);
		// Double buffering and resize redraw are turned on only for local sessions, not Terminal
		// Services sessions.
		if (!SystemInformation.TerminalServerSession)
		{
			this.DoubleBuffered = true;
			this.SetStyle(ControlStyles.ResizeRedraw, true);
		}
	}

	protected override void OnNotifyMessage(Message m)
	{
		// 20 is WM_ERASEBKGND; every other notification goes on to the base handler.
		if (20 != m.Msg)
		{
			base.OnNotifyMessage(m);
		}
	}

	public event EventHandler InfoDismissed
	{
		[MethodImpl(MethodImplOptions.Synchronized)]
		add
		{
			this.infoDismissedHandler = (EventHandler)Delegate.Combine(this.infoDismissedHandler, value);
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		remove
		{
			this.infoDismissedHandler = (EventHandler)Delegate.Remove(this.infoDismissedHandler, value);
		}
	}

	protected void OnScrolled()
	{
		if (this.infoDismissedHandler != null)
		{
			this.infoDismissedHandler(this, EventArgs.Empty);
		}
	}

	[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
	protected override void WndProc(ref Message m)
	{
		// Base processing runs first, so InfoDismissed subscribers see the view already scrolled.
		// 276, 277 and 522 are WM_HSCROLL, WM_VSCROLL and WM_MOUSEWHEEL.
		base.WndProc(ref m);
		
		if (276 == m.Msg || 277 == m.Msg || 522 == m.Msg)
		{
			this.OnScrolled();
		}
	}

	public event EventHandler DirectoryOpened
	{
		[MethodImpl(MethodImplOptions.Synchronized)]
		add
		{
			this.directoryOpenedHandler = (EventHandler)Delegate.Combine(this.directoryOpenedHandler, value);
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		remove
		{
			this.directoryOpenedHandler = (EventHandler)Delegate.Remove(this.directoryOpenedHandler, value);
		}
	}

	public void AddItem(ListViewItem item)
	{
		ListViewItem _ListViewItem = base.Items.Add(item);
		// Raised once per call, so adding items one at a time raises DirectoryOpened for each
		// item, while AddItems raises it once for the whole range.
		if (this.directoryOpenedHandler != null)
		{
			this.directoryOpenedHandler(this, new EventArgs());
		}
	}

	public void AddItems(ListViewItem[] items)
	{
		base.Items.AddRange(items);
		if (this.directoryOpenedHandler != null)
		{
			this.directoryOpenedHandler(this, new EventArgs());
		}
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && this.selectionTimer != null)
		{
			this.selectionTimer.Tick -= this.OnSelectionTimerTick;
			this.selectionTimer.Dispose();
		}
		base.Dispose(disposing);
	}

	protected override void OnSelectedIndexChanged(EventArgs e)
	{
		if (this.selectionTimer == null)
		{
			this.selectionTimer = new Timer();
			this.selectionTimer.Tick += this.OnSelectionTimerTick;
			this.selectionTimer.Interval = 100;
		}
		// Turning the timer off and on again restarts the countdown: five changes 30 ms apart give
		// one event about 100 ms after the last change.
		this.selectionTimer.Enabled = false;
		this.selectionTimer.Enabled = true;
	}

	private void OnSelectionTimerTick(object sender, EventArgs e)
	{
		// Stopping first means one event per burst instead of one every 100 ms.
		this.selectionTimer.Enabled = false;
		base.OnSelectedIndexChanged(new EventArgs());
	}
}
