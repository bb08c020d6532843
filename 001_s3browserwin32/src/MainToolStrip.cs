/*
 * Top tool strip with three buttons. The address and open buttons start disabled and are switched
 * by the owner through SetOptionsEnabled and SetOpenEnabled, while the notify button stays
 * enabled. The click handlers are static. Address opens a modal UrlInputDialog, open passes the
 * current ApiContext.EndpointUrl (set when a tree node is selected) to
 * AppController.ConfirmAndOpen, and notify calls AppController.NotifyChanged. ShowTooltip pops up
 * an information balloon near the address button.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

sealed class MainToolStrip : ToolStrip
{
	private ToolStripButton addressButton;
	private ToolStripButton openButton;
	private ToolStripButton notifyButton;
	
	public MainToolStrip()
	{
		this.GripStyle = ToolStripGripStyle.Hidden;
		this.Dock = DockStyle.Top;
		this.Padding = new Padding(0, 1, 0, 1);
		// Layout stays suspended while the buttons are added and is resumed and run once at the
		// end of the constructor.
		this.SuspendLayout();
		
		this.addressButton = new ToolStripButton();
		this.addressButton.Enabled = false;
		this.addressButton.Image = global::s3browser_win32.Properties.Resources.Image6;
		this.addressButton.Text = StringTable.Get(31405);
		this.addressButton.ToolTipText = StringTable.Get(2188);
		this.addressButton.Padding = new Padding(0, 2, 0, 2);
		// Magenta pixels in the button images are drawn as transparent.
		this.addressButton.ImageTransparentColor = System.Drawing.Color.Magenta;
		this.addressButton.Click += new EventHandler(OnAddressButtonClick);
		
		this.openButton = new ToolStripButton();
		this.openButton.Enabled = false;
		this.openButton.Image = global::s3browser_win32.Properties.Resources.Image76;
		this.openButton.Text = StringTable.Get(31439);
		this.openButton.ToolTipText = StringTable.Get(31446);
		this.openButton.Padding = new Padding(0, 2, 0, 2);
		this.openButton.ImageTransparentColor = System.Drawing.Color.Magenta;
		this.openButton.Click += new EventHandler(OnOpenButtonClick);
		
		this.notifyButton = new ToolStripButton();
		this.notifyButton.Enabled = true;
		this.notifyButton.Image = global::s3browser_win32.Properties.Resources.Image146;
		this.notifyButton.Text = StringTable.Get(51911);
		this.notifyButton.ToolTipText = StringTable.Get(31485);
		this.notifyButton.Padding = new Padding(0, 2, 0, 2);
		this.notifyButton.ImageTransparentColor = System.Drawing.Color.Magenta;
		this.notifyButton.Click += new EventHandler(OnNotifyButtonClick);
		
		this.Items.Add(this.addressButton);
		this.Items.Add(this.openButton);
		this.Items.Add(this.notifyButton);
		this.ResumeLayout();
		this.PerformLayout();
	}
	
	public void ShowTooltip(string title, string text)
	{
		// A new ToolTip is created on every call.
		ToolTip tip = new ToolTip();
		tip.ToolTipTitle = title;
		tip.ToolTipIcon = ToolTipIcon.Info;
		tip.IsBalloon = true;
		tip.UseAnimation = true;
		tip.UseFading = true;
		tip.Show(string.Empty, this, 0);
		// The offsets are half the address button's size, measured from the strip's top-left
		// corner; a button 80 by 24 pixels gives (40, 12). The balloon stays for 10000 ms.
		tip.Show(text, this, this.addressButton.Width / 2, this.addressButton.Height / 2, 10000);
	}
	
	public void SetOptionsEnabled(bool enabled)
	{
		// Only the address button follows this flag.
		this.addressButton.Enabled = enabled;
	}
	
	public void SetOpenEnabled(bool enabled)
	{
		this.openButton.Enabled = enabled;
	}
	
	private static void OnAddressButtonClick(object sender, EventArgs e)
	{
		new UrlInputDialog().ShowDialog();
	}
	
	private static void OnOpenButtonClick(object sender, EventArgs e)
	{
		// EndpointUrl is read when the button is clicked, so this uses whichever node was selected
		// last.
		AppController.ConfirmAndOpen(ApiContext.EndpointUrl);
	}
	
	private static void OnNotifyButtonClick(object sender, EventArgs e)
	{
		AppController.NotifyChanged();
	}
}
