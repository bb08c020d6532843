/*
 * Shows the transfer queue as a tab page: a details list view above a bottom tool strip. Five
 * toggle buttons pick a filter code that SetFilter passes to TransferQueue.p, and three right-hand
 * buttons call TransferQueue.s, r and q. Initialize builds both controls, hands the list view to
 * TransferQueue.a, and subscribes UpdateCounters and ClearStatus to TransferQueue's a and b
 * members, so labels refresh when the queue raises them. Both handlers re-post themselves through
 * BeginInvoke when raised off the UI thread.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using s3browser_win32.Properties;


public class TransferTabPage : TabPage
{
	/// <summary>
	/// Base labels read once in the static constructor; UpdateCounters resets each button to one of
	/// these before appending a count, so counts never accumulate across updates.
	/// </summary>
	private static readonly string TitleText;

	private FileListView listView;

	private static readonly string CompletedText;

	private static readonly string QueuedText;

	private static readonly string FailedText;

	private static readonly string CancelledText;

	private static readonly string ActiveText;

	/// <summary>
	/// Write-only: nothing is stored on the page, the value goes straight to
	/// TransferQueue.AutoRefresh.
	/// </summary>
	public bool SuppressConfirmation
	{
		set
		{
			TransferQueue.AutoRefresh = value;
		}
	}

	private ToolStrip toolStrip = new ToolStrip();

	private ToolStripButton completedButton = new ToolStripButton();

	private ToolStripButton queuedButton = new ToolStripButton();

	private ToolStripButton failedButton = new ToolStripButton();

	private ToolStripButton cancelledButton = new ToolStripButton();

	private ToolStripButton activeButton = new ToolStripButton();

	private ToolStripButton tertiaryActionButton = new ToolStripButton();

	private ToolStripButton secondaryActionButton = new ToolStripButton();

	private ToolStripButton primaryActionButton = new ToolStripButton();

	private ToolStripLabel statusLabel = new ToolStripLabel();

	public TransferTabPage()
	{
		this.Text = TransferTabPage.TitleText;
		this.Padding = new Padding(3);
		this.AutoScroll = true;
		this.Initialize();
	}

	private void Initialize()
	{
		// The list view must exist before TransferQueue.a receives it, and both controls must
		// exist before the handlers subscribed below can run and touch the buttons and status
		// label.
		this.InitializeListView();
		this.InitializeToolStrip();
		TransferQueue.a(this.listView);
		TransferQueue.a += new TransferQueue.ChangedHandler(this.UpdateCounters);
		TransferQueue.b += new TransferQueue.ChangedHandler(this.ClearStatus);
	}

	private void UpdateCounters()
	{
		// Queue notifications may arrive on another thread; then the same method is queued on the
		// UI thread and this call returns without touching any control.
		if (this.InvokeRequired)
		{
			this.BeginInvoke(new TransferQueue.ChangedHandler(this.UpdateCounters));
			return;
		}
		// Each button gets its base text, and a count is appended only when it is above zero,
		// using the format from StringTable.a(19733); with 3 completed transfers the count
		// formatted by it follows CompletedText, with 0 the bare text remains.
		this.completedButton.Text = TransferTabPage.CompletedText;
		if (TransferQueue.CompletedCount > 0)
		{
			this.completedButton.Text += string.Format(StringTable.a(19733), TransferQueue.CompletedCount);
		}
		this.queuedButton.Text = TransferTabPage.QueuedText;
		if (TransferQueue.QueuedCount > 0)
		{
			this.queuedButton.Text += string.Format(StringTable.a(19733), TransferQueue.QueuedCount);
		}
		this.failedButton.Text = TransferTabPage.FailedText;
		if (TransferQueue.FailedCount > 0)
		{
			this.failedButton.Text += string.Format(StringTable.a(19733), TransferQueue.FailedCount);
		}
		this.cancelledButton.Text = TransferTabPage.CancelledText;
		if (TransferQueue.CancelledCount > 0)
		{
			this.cancelledButton.Text += string.Format(StringTable.a(19733), TransferQueue.CancelledCount);
		}
		this.activeButton.Text = TransferTabPage.ActiveText;
		if (TransferQueue.buy > 0)
		{
			this.activeButton.Text += string.Format(StringTable.a(19733), TransferQueue.buy);
		}
		// The tab title carries the buy count too, and is assigned only when it differs, so
		// repeated updates with an unchanged count leave Text untouched.
		string title = TransferTabPage.TitleText;
		if (TransferQueue.buy > 0)
		{
			title += string.Format(StringTable.a(19733), TransferQueue.buy);
		}
		if (this.Text != title)
		{
			this.Text = title;
		}
		// Progress is shown only while buy is positive and ReceivedBytes is above zero; in every
		// other case the status label is blanked.
		if (TransferQueue.buy > 0 && TransferQueue.ReceivedBytes > 0L)
		{
			// remaining is ReceivedBytes minus SentBytes; the third argument divides it by
			// RemainingBytes in integer division and reads the quotient as seconds, so 5500 and
			// 1000 give 5, shown as 00:00:05, while a RemainingBytes of zero skips the division
			// and uses a fixed string.
			long remaining = TransferQueue.ReceivedBytes - TransferQueue.SentBytes;
			string status = string.Format(StringTable.a(19758), new object[]
			{
				SizeFormatter.e(remaining, false),
				SizeFormatter.e(TransferQueue.RemainingBytes, false),
				(TransferQueue.RemainingBytes > 0L) ? TimeSpan.FromSeconds((double)(remaining / TransferQueue.RemainingBytes)).ToString() : StringTable.a(19782)
			});
			this.SetStatus(status);
		}
		else
		{
			this.SetStatus(null);
		}
		// The cancelled button is tinted light red only while cancelled transfers exist and that
		// view is not selected; selecting it or reaching zero restores the system control color.
		if (TransferQueue.CancelledCount > 0 && !this.cancelledButton.Checked)
		{
			this.cancelledButton.BackColor = Color.FromArgb(255, 196, 196);
			return;
		}
		this.cancelledButton.BackColor = SystemColors.Control;
	}

	/// <summary>
	/// Handler for TransferQueue.b, with the same UI-thread marshalling as UpdateCounters, then
	/// blanks the status label.
	/// </summary>
	private void ClearStatus()
	{
		if (this.InvokeRequired)
		{
			this.BeginInvoke(new TransferQueue.ChangedHandler(this.ClearStatus));
			return;
		}
		this.SetStatus(null);
	}

	private void InitializeListView()
	{
		this.listView = new FileListView();
		this.listView.Dock = DockStyle.Fill;
		this.listView.FullRowSelect = true;
		this.listView.GridLines = true;
		this.listView.HideSelection = false;
		this.listView.ShowItemToolTips = true;
		// The add order fixes each icon's index, 0 through 10, so inserting or reordering images
		// changes which icon an item with a given image index shows.
		this.listView.SmallImageList = new ImageList();
		this.listView.SmallImageList.TransparentColor = Color.Transparent;
		this.listView.SmallImageList.Images.Add(Resources.cu);
		this.listView.SmallImageList.Images.Add(Resources.cv);
		this.listView.SmallImageList.Images.Add(Resources.hv);
		this.listView.SmallImageList.Images.Add(Resources.hw);
		this.listView.SmallImageList.Images.Add(Resources.dk);
		this.listView.SmallImageList.Images.Add(Resources.dn);
		this.listView.SmallImageList.Images.Add(Resources.co);
		this.listView.SmallImageList.Images.Add(Resources.hn);
		this.listView.SmallImageList.Images.Add(Resources.ho);
		this.listView.SmallImageList.Images.Add(Resources.gm);
		this.listView.SmallImageList.Images.Add(Resources.gn);
		this.listView.UseCompatibleStateImageBehavior = false;
		this.listView.View = View.Details;
		this.listView.AutoArrange = false;
		// No built-in sorting: items stay in insertion order until a column click installs a
		// sorter.
		this.listView.Sorting = SortOrder.None;

		// Six columns; their position in the AddRange array is the index OnColumnClick hands to
		// the sorter, so reordering them changes what each header click sorts by.
		ColumnHeader column1 = new ColumnHeader();
		column1.Name = StringTable.a(19588);
		column1.Text = StringTable.a(19793);
		column1.Width = 456;
		ColumnHeader column2 = new ColumnHeader();
		column2.Name = StringTable.a(19596);
		column2.Text = StringTable.a(14050);
		column2.Width = 86;
		ColumnHeader column3 = new ColumnHeader();
		column3.Name = StringTable.a(19825);
		column3.Text = StringTable.a(19598);
		column3.TextAlign = HorizontalAlignment.Center;
		column3.Width = 51;
		ColumnHeader column4 = new ColumnHeader();
		column4.Name = StringTable.a(19796);
		column4.Text = StringTable.a(19808);
		column4.Width = 116;
		ColumnHeader column5 = new ColumnHeader();
		column5.Name = StringTable.a(56859);
		column5.Text = StringTable.a(56849);
		column5.Width = 117;
		ColumnHeader column6 = new ColumnHeader();
		column6.Name = StringTable.a(19802);
		column6.Text = StringTable.a(19839);
		column6.TextAlign = HorizontalAlignment.Center;
		column6.Width = 53;
		this.listView.Columns.AddRange(new ColumnHeader[]
		{
			column1,
			column2,
			column3,
			column4,
			column5,
			column6
		});
		this.listView.ColumnClick += new ColumnClickEventHandler(this.OnColumnClick);
		// The list view is added before the bottom-docked tool strip; with this order the strip
		// keeps its strip of space and the filled list view takes the rest.
		this.Controls.Add(this.listView);
	}

	private void InitializeToolStrip()
	{
		this.toolStrip.Font = new Font(StringTable.a(50799), 9.75f);
		this.toolStrip.Padding = new Padding(0, 2, 0, 0);
		// Each button below sets ImageScaling to None, so images draw at their own size rather
		// than at this 32 by 32 setting.
		this.toolStrip.ImageScalingSize = new Size(32, 32);
		this.toolStrip.Dock = DockStyle.Bottom;
		this.toolStrip.GripStyle = ToolStripGripStyle.Hidden;
		this.Controls.Add(this.toolStrip);

		this.completedButton.Text = TransferTabPage.CompletedText;
		// Checked from the start to match filter 0, the view SetFilter also returns to when a
		// large set is declined.
		this.completedButton.Checked = true;
		this.completedButton.Image = Resources.gm;
		this.completedButton.ImageScaling = ToolStripItemImageScaling.None;
		this.completedButton.Padding = new Padding(4);
		this.completedButton.Margin = new Padding(0, 1, 3, 1);
		this.completedButton.Click += new EventHandler(this.OnCompletedClick);
		this.toolStrip.Items.Add(this.completedButton);

		this.queuedButton.Text = TransferTabPage.QueuedText;
		this.queuedButton.Image = Resources.il;
		this.queuedButton.ImageScaling = ToolStripItemImageScaling.None;
		this.queuedButton.Padding = new Padding(4);
		this.queuedButton.Margin = new Padding(1, 1, 3, 1);
		this.queuedButton.Click += new EventHandler(this.OnQueuedClick);
		this.toolStrip.Items.Add(this.queuedButton);

		this.failedButton.Text = TransferTabPage.FailedText;
		this.failedButton.Image = Resources.hl;
		this.failedButton.ImageScaling = ToolStripItemImageScaling.None;
		this.failedButton.Padding = new Padding(4);
		this.failedButton.Margin = new Padding(1, 1, 3, 1);
		this.failedButton.Click += new EventHandler(this.OnFailedClick);
		this.toolStrip.Items.Add(this.failedButton);

		this.cancelledButton.Text = TransferTabPage.CancelledText;
		this.cancelledButton.Image = Resources.gn;
		this.cancelledButton.ImageScaling = ToolStripItemImageScaling.None;
		this.cancelledButton.Padding = new Padding(4);
		this.cancelledButton.Margin = new Padding(1, 1, 3, 1);
		this.cancelledButton.Click += new EventHandler(this.OnCancelledClick);
		this.toolStrip.Items.Add(this.cancelledButton);

		this.activeButton.Text = TransferTabPage.ActiveText;
		this.activeButton.Image = Resources.hq;
		this.activeButton.ImageScaling = ToolStripItemImageScaling.None;
		this.activeButton.Padding = new Padding(4);
		this.activeButton.Margin = new Padding(1, 1, 3, 1);
		this.activeButton.Click += new EventHandler(this.OnActiveClick);
		this.toolStrip.Items.Add(this.activeButton);
		// Separates the filter buttons from the status label that UpdateCounters and SetFilter
		// write to.
		this.toolStrip.Items.Add(new ToolStripSeparator());

		this.statusLabel.Font = new Font(StringTable.a(50799), 8.25f);
		this.statusLabel.ForeColor = SystemColors.ControlDarkDark;
		this.statusLabel.TextAlign = ContentAlignment.MiddleLeft;
		this.toolStrip.Items.Add(this.statusLabel);

		this.primaryActionButton.Text = StringTable.a(19612);
		// The three action buttons sit at the right edge; their handlers are static since they
		// only call TransferQueue and use no page state.
		this.primaryActionButton.Alignment = ToolStripItemAlignment.Right;
		this.primaryActionButton.Image = Resources.an;
		this.primaryActionButton.ImageScaling = ToolStripItemImageScaling.None;
		this.primaryActionButton.Padding = new Padding(4);
		this.primaryActionButton.Margin = new Padding(1, 1, 3, 1);
		this.primaryActionButton.Click += new EventHandler(TransferTabPage.OnPrimaryActionClick);
		this.toolStrip.Items.Add(this.primaryActionButton);

		this.secondaryActionButton.Text = StringTable.a(19625);
		this.secondaryActionButton.Alignment = ToolStripItemAlignment.Right;
		this.secondaryActionButton.Image = Resources.gl;
		this.secondaryActionButton.ImageScaling = ToolStripItemImageScaling.None;
		this.secondaryActionButton.Padding = new Padding(4);
		this.secondaryActionButton.Margin = new Padding(1, 1, 3, 1);
		this.secondaryActionButton.Click += new EventHandler(TransferTabPage.OnSecondaryActionClick);
		this.toolStrip.Items.Add(this.secondaryActionButton);

		this.tertiaryActionButton.Text = StringTable.a(19623);
		this.tertiaryActionButton.Alignment = ToolStripItemAlignment.Right;
		this.tertiaryActionButton.Image = Resources.go;
		this.tertiaryActionButton.ImageScaling = ToolStripItemImageScaling.None;
		this.tertiaryActionButton.Padding = new Padding(4);
		this.tertiaryActionButton.Margin = new Padding(1, 1, 3, 1);
		this.tertiaryActionButton.Click += new EventHandler(TransferTabPage.OnTertiaryActionClick);
		this.toolStrip.Items.Add(this.tertiaryActionButton);
	}

	/// <summary>
	/// Codes are 0 completed, 1 queued, 2 failed, 3 cancelled, 4 active (buy); exactly one button
	/// ends up checked for codes 0 to 4. count holds the chosen set's size for the confirmation
	/// check, and stays 0 for code 0, so the completed view never prompts.
	/// </summary>
	private void SetFilter(int filter)
	{
		this.SetStatus(StringTable.a(64459));
		int count = 0;
		switch (filter)
		{
		case 0:
			this.completedButton.Checked = true;
			this.queuedButton.Checked = false;
			this.failedButton.Checked = false;
			this.cancelledButton.Checked = false;
			this.activeButton.Checked = false;
			break;
		case 1:
			this.completedButton.Checked = false;
			this.queuedButton.Checked = true;
			this.failedButton.Checked = false;
			this.cancelledButton.Checked = false;
			this.activeButton.Checked = false;
			count = TransferQueue.QueuedCount;
			break;
		case 2:
			this.completedButton.Checked = false;
			this.queuedButton.Checked = false;
			this.failedButton.Checked = true;
			this.cancelledButton.Checked = false;
			this.activeButton.Checked = false;
			count = TransferQueue.FailedCount;
			break;
		case 3:
			this.completedButton.Checked = false;
			this.queuedButton.Checked = false;
			this.failedButton.Checked = false;
			this.cancelledButton.Checked = true;
			this.activeButton.Checked = false;
			count = TransferQueue.CancelledCount;
			break;
		case 4:
			this.completedButton.Checked = false;
			this.queuedButton.Checked = false;
			this.failedButton.Checked = false;
			this.cancelledButton.Checked = false;
			this.activeButton.Checked = true;
			count = TransferQueue.buy;
			break;
		// An unknown code only logs an error: no button changes, count stays 0, and execution
		// still reaches TransferQueue.p with that code.
		default:
			Logger.Instance.Error(StringTable.a(19645));
			break;
		}
		// A set over 100000 entries prompts only while hb_ is true. Answering No stores the
		// inverse of RememberChoice, so ticking it stops later prompts, then switches to filter 0,
		// which cannot prompt since its count is 0, and clears the status; any other answer goes
		// on to TransferQueue.p with the chosen filter.
		if (count > 100000 && AppSettings.hc_.aj.hb_)
		{
			ConfirmDialog dialog = new ConfirmDialog();
			if (DialogResult.No == dialog.ShowDialog())
			{
				AppSettings.hc_.aj.hb_ = !dialog.RememberChoice;
				this.SetFilter(0);
				this.ClearStatus();
				return;
			}
		}
		TransferQueue.p(filter);
	}

	private void SetStatus(string a)
	{
		this.statusLabel.Text = a;
	}

	private void OnColumnClick(object a, ColumnClickEventArgs columnClickEventArgs)
	{
		// The sorter is created on the first header click and reused afterwards, so ColumnSorter2
		// keeps its state between clicks; CurrentSortOrder is read after Sort to set the indicator
		// on the clicked column.
		IComparer listViewItemSorter = this.listView.ListViewItemSorter;
		if (listViewItemSorter == null)
		{
			this.listView.ListViewItemSorter = new ColumnSorter2();
		}
		ColumnSorter2 sorter = this.listView.ListViewItemSorter as ColumnSorter2;
		sorter.ColumnIndex = columnClickEventArgs.Column;
		this.listView.Sort();
		ListViewSortHelper.SetColumnSortIndicator(this.listView, sorter.ColumnIndex, sorter.CurrentSortOrder);
	}

	private void OnCompletedClick(object a, EventArgs eventArgs)
	{
		// Each filter button maps to its SetFilter code: completed 0, queued 1, failed 2,
		// cancelled 3, active 4.
		this.SetFilter(0);
	}

	private void OnQueuedClick(object a, EventArgs eventArgs)
	{
		this.SetFilter(1);
	}

	private void OnFailedClick(object a, EventArgs eventArgs)
	{
		this.SetFilter(2);
	}

	private void OnCancelledClick(object a, EventArgs eventArgs)
	{
		this.SetFilter(3);
	}

	private void OnActiveClick(object a, EventArgs eventArgs)
	{
		this.SetFilter(4);
	}

	private static void OnPrimaryActionClick(object a, EventArgs eventArgs)
	{
		TransferQueue.s();
	}

	private static void OnSecondaryActionClick(object a, EventArgs eventArgs)
	{
		TransferQueue.r();
	}

	private static void OnTertiaryActionClick(object a, EventArgs eventArgs)
	{
		TransferQueue.q();
	}

	static TransferTabPage()
	{
		// Runs once before the type is first used, so every instance shares these label texts.
		TransferTabPage.TitleText = StringTable.a(19691);
		TransferTabPage.CompletedText = StringTable.a(19711);
		TransferTabPage.QueuedText = StringTable.a(19693);
		TransferTabPage.FailedText = StringTable.a(19703);
		TransferTabPage.CancelledText = StringTable.a(19686);
		TransferTabPage.ActiveText = StringTable.a(19471);
	}
}
