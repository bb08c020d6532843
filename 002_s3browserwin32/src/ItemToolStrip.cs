/*
 * A bottom-docked toolbar whose buttons forward to AppController actions, plus right-aligned add
 * and remove buttons and a status label. Owners switch buttons on and off through the write-only
 * properties and the two Set methods. Every left-hand button and the drop-down start disabled,
 * while add and remove start hidden. The add and remove handlers push or pop ApiContext.PageToken
 * on ApiContext.Messages and then ask AppController.RaiseMessage to reload. Both buttons are
 * disabled first, so the owner must re-enable them afterwards.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

internal sealed class FooterPanel : ToolStrip
{
	private ToolStripButton firstButton;
	private ToolStripDropDownButton menuButton;
	private ToolStripButton secondButton;
	private ToolStripButton thirdButton;
	private ToolStripButton fourthButton;
	private ToolStripButton addButton;
	private ToolStripButton removeButton;
	private ToolStripLabel statusLabel;

	public FooterPanel()
	{
		this.Dock = DockStyle.Bottom;
		// Icons are scaled to 32 by 32 unless an item opts out, as the add and remove buttons do.
		this.ImageScalingSize = new Size(32, 32);
		this.Padding = new Padding(0, 2, 0, 0);
		this.GripStyle = ToolStripGripStyle.Hidden;
		this.InitializeButtons();
	}

	/// <summary>
	/// Setter-only: the state cannot be read back through these properties.
	/// </summary>
	public bool AddButtonEnabled
	{
		set
		{
			this.addButton.Enabled = value;
		}
	}

	public bool AddButtonVisible
	{
		set
		{
			this.addButton.Visible = value;
		}
	}

	public bool RemoveButtonEnabled
	{
		set
		{
			this.removeButton.Enabled = value;
		}
	}

	public bool RemoveButtonVisible
	{
		set
		{
			this.removeButton.Visible = value;
		}
	}

	public bool FourthButtonEnabled
	{
		set
		{
			this.fourthButton.Enabled = value;
		}
	}

	public string StatusText
	{
		set
		{
			this.statusLabel.Text = value;
		}
	}

	/// <summary>
	/// Toggles the BrowseFolder and ConfirmDelete buttons together.
	/// </summary>
	public void SetPrimaryButtonsEnabled(bool enabled)
	{
		this.firstButton.Enabled = enabled;
		this.secondButton.Enabled = enabled;
	}

	/// <summary>
	/// Besides the drop-down and the third button, this also sets the fourth button, which
	/// FourthButtonEnabled can change on its own.
	/// </summary>
	public void SetMenuAndThirdButtonsEnabled(bool enabled)
	{
		this.menuButton.Enabled = enabled;
		this.fourthButton.Enabled = enabled;
		this.thirdButton.Enabled = enabled;
	}

	/// <summary>
	/// Items are created in display order. Right-aligned ones are placed from the right edge, so
	/// the add button ends up rightmost, then remove, then the status label.
	/// </summary>
	private void InitializeButtons()
	{
		this.menuButton = new ToolStripDropDownButton();
		this.menuButton.DropDown = this.CreateDropDownMenu();
		this.menuButton.DropDown.OwnerItem = this.menuButton;
		this.menuButton.Enabled = false;
		this.menuButton.Image = global::s3browser_win32.Properties.Resources.Image93;
		this.menuButton.ImageTransparentColor = System.Drawing.Color.Magenta;
		this.menuButton.Text = StringTable.a(30546);
		this.menuButton.ToolTipText = StringTable.a(30571);
		this.Items.Add(this.menuButton);
		this.firstButton = new ToolStripButton();
		this.firstButton.Enabled = false;
		this.firstButton.Image = global::s3browser_win32.Properties.Resources.Image90;
		this.firstButton.ImageTransparentColor = System.Drawing.Color.Magenta;
		this.firstButton.Text = StringTable.a(44576);
		this.firstButton.ToolTipText = StringTable.a(30501);
		// Each button only forwards its click to a static AppController action; none of these
		// handlers reads toolbar state.
		this.firstButton.Click += delegate(object sender, EventArgs e)
		{
			AppController.BrowseFolder();
		};
		this.Items.Add(this.firstButton);
		this.secondButton = new ToolStripButton();
		this.secondButton.Enabled = false;
		this.secondButton.Image = global::s3browser_win32.Properties.Resources.Image89;
		this.secondButton.ImageTransparentColor = System.Drawing.Color.Magenta;
		this.secondButton.Text = StringTable.a(63815);
		this.secondButton.ToolTipText = StringTable.a(30578);
		this.secondButton.Click += delegate(object sender, EventArgs e)
		{
			AppController.ConfirmDelete();
		};
		this.Items.Add(this.secondButton);
		this.thirdButton = new ToolStripButton();
		this.thirdButton.Enabled = false;
		this.thirdButton.Image = global::s3browser_win32.Properties.Resources.Image99;
		this.thirdButton.ImageTransparentColor = System.Drawing.Color.Magenta;
		this.thirdButton.Text = StringTable.a(280);
		this.thirdButton.ToolTipText = StringTable.a(62483);
		this.thirdButton.Click += delegate(object sender, EventArgs e)
		{
			AppController.ShowDialogAndRefresh();
		};
		this.Items.Add(this.thirdButton);
		this.fourthButton = new ToolStripButton();
		this.fourthButton.Enabled = false;
		this.fourthButton.Image = global::s3browser_win32.Properties.Resources.Image91;
		this.fourthButton.ImageTransparentColor = System.Drawing.Color.Magenta;
		this.fourthButton.Text = StringTable.a(49220);
		this.fourthButton.ToolTipText = StringTable.a(30377);
		this.fourthButton.Click += delegate(object sender, EventArgs e)
		{
			AppController.ClearMessage();
		};
		this.Items.Add(this.fourthButton);
		this.addButton = new ToolStripButton();
		this.addButton.Alignment = ToolStripItemAlignment.Right;
		this.addButton.Image = global::s3browser_win32.Properties.Resources.Image110;
		// Shown at the image's own size rather than the strip's 32-pixel scaling.
		this.addButton.ImageScaling = ToolStripItemImageScaling.None;
		this.addButton.ImageTransparentColor = System.Drawing.Color.Magenta;
		this.addButton.Text = StringTable.a(30428);
		this.addButton.ToolTipText = StringTable.a(30442);
		// Hidden until the owner sets AddButtonVisible; the same holds for the remove button
		// below.
		this.addButton.Visible = false;
		this.addButton.Click += new EventHandler(this.OnAddClick);
		this.addButton.Margin = new Padding(0, 0, 2, 0);
		this.Items.Add(this.addButton);
		this.removeButton = new ToolStripButton();
		this.removeButton.Alignment = ToolStripItemAlignment.Right;
		this.removeButton.Image = global::s3browser_win32.Properties.Resources.Image17;
		this.removeButton.ImageScaling = ToolStripItemImageScaling.None;
		this.removeButton.ImageTransparentColor = System.Drawing.Color.Magenta;
		this.removeButton.Text = StringTable.a(30398);
		this.removeButton.ToolTipText = StringTable.a(30408);
		this.removeButton.Visible = false;
		this.removeButton.Click += new EventHandler(this.OnRemoveClick);
		this.Items.Add(this.removeButton);
		this.statusLabel = new ToolStripLabel();
		this.statusLabel.Alignment = ToolStripItemAlignment.Right;
		// Uses its own smaller font and a muted colour, independent of the strip's font.
		this.statusLabel.Font = new Font(StringTable.a(50799), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 204);
		this.statusLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
		this.Items.Add(this.statusLabel);
	}

	/// <summary>
	/// Builds the menu for menuButton: one entry runs BrowseFiles, the other BrowseAndSaveFolder,
	/// with the same 32-pixel image scaling as the strip.
	/// </summary>
	private ContextMenuStrip CreateDropDownMenu()
	{
		ContextMenuStrip contextMenuStrip = new ContextMenuStrip();
		contextMenuStrip.ImageScalingSize = new Size(32, 32);
		ToolStripMenuItem toolStripMenuItem = new ToolStripMenuItem();
		toolStripMenuItem.Image = global::s3browser_win32.Properties.Resources.Image93;
		toolStripMenuItem.Text = StringTable.a(15222);
		toolStripMenuItem.Click += delegate(object sender, EventArgs e)
		{
			AppController.BrowseFiles();
		};
		contextMenuStrip.Items.Add(toolStripMenuItem);
		ToolStripMenuItem toolStripMenuItem2 = new ToolStripMenuItem();
		toolStripMenuItem2.Image = global::s3browser_win32.Properties.Resources.Image106;
		toolStripMenuItem2.Text = StringTable.a(30458);
		toolStripMenuItem2.Click += delegate(object sender, EventArgs e)
		{
			AppController.BrowseAndSaveFolder();
		};
		contextMenuStrip.Items.Add(toolStripMenuItem2);
		return contextMenuStrip;
	}

	/// <summary>
	/// Both buttons are disabled before the list changes so a second click cannot act again before
	/// AppController.RaiseMessage reloads with the new page token.
	/// </summary>
	private void OnAddClick(object sender, EventArgs e)
	{
		this.removeButton.Enabled = false;
		this.addButton.Enabled = false;
		// Pushes the current page token, so ApiContext.Messages grows by one per click, for
		// example from two entries to three.
		ApiContext.Messages.Add(ApiContext.PageToken);
		AppController.RaiseMessage(ApiContext.PageToken);
	}

	private void OnRemoveClick(object sender, EventArgs e)
	{
		this.removeButton.Enabled = false;
		this.addButton.Enabled = false;
		// On an empty list nothing is removed, but the reload below still runs with the current
		// token.
		if (ApiContext.Messages.Count > 0)
		{
			// Removes only the most recently added entry, so add and remove act as push and pop.
			ApiContext.Messages.RemoveAt(ApiContext.Messages.Count - 1);
		}
		// Reloads with ApiContext.PageToken just as OnAddClick does; both buttons stay disabled
		// until the owner re-enables them.
		AppController.RaiseMessage(ApiContext.PageToken);
	}
}
