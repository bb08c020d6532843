/*
 * Hosts a wizard: WizardPage controls stacked in the middle panel, with the current page's texts
 * in the header and Back, Next and Cancel below. SetPages adds and wires the pages, then shows the
 * first one. Button clicks go through ShowPage, which asks the page being left to accept before
 * switching. On the last page Next calls Finish on that page. Pages can close the form with a
 * chosen result through CloseRequested.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using s3browser_win32.Properties;

public class WizardForm : LayoutForm
{
	public Image IconImage
	{
		set
		{
			iconPictureBox.Image = value;
		}
	}

	public string HelpUrl
	{
		set
		{
			helpUrl = value;
		}
	}

	private List<WizardPage> pages = new List<WizardPage>();

	private int currentIndex;

	private IContainer components;

	private Panel headerPanel;

	private Panel buttonPanel;

	private Panel pagePanel;

	private Button cancelButton;

	private Button backButton;

	private Button nextButton;

	private SunkenBorderControl headerSeparator;

	private Label titleLabel;

	private Label subtitleLabel;

	private PictureBox iconPictureBox;

	private HoverLinkLabel helpLink;

	private SunkenBorderControl footerSeparator;

	/// <summary>
	/// Help target used until HelpUrl is set.
	/// </summary>
	private string helpUrl = AppStrings.Message46;

	public WizardForm()
		: base(new Size(800, 600))
	{
		InitializeComponent();
		RestoreSizeAndPosition();
		nextButton.Click += OnNextClick;
		backButton.Click += OnBackClick;
		cancelButton.Click += OnCancelClick;
		helpLink.Click += OnHelpClick;
	}

	/// <summary>
	/// Closes without asking the current page to accept.
	/// </summary>
	private void OnCancelClick(object sender, EventArgs e)
	{
		DialogResult = DialogResult.Cancel;
		Close();
	}

	/// <summary>
	/// An empty array leaves pages empty, so ShowPage(0) indexes an empty list and throws. A second
	/// call appends to the existing pages.
	/// </summary>
	public void SetPages(WizardPage[] newPages)
	{
		foreach (WizardPage page in newPages)
		{
			// ActiveChanged drives the Back button and EnabledChanged drives the Next button.
			page.ActiveChanged += OnBackEnabledChanged;
			page.EnabledChanged += OnNextEnabledChanged;
			page.CloseRequested += OnPageClosed;
			pagePanel.Controls.Add(page);
			page.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			page.Visible = false;
			page.Left = 0;
			page.Top = 0;
			// Sized to the panel once here; the anchors keep it matching as the form resizes.
			page.Width = pagePanel.Width;
			page.Height = pagePanel.Height;
			pages.Add(page);
		}
		ShowPage(0);
	}

	private void OnNextEnabledChanged(bool enabled)
	{
		nextButton.Enabled = enabled;
	}

	private void OnBackEnabledChanged(bool enabled)
	{
		backButton.Enabled = enabled;
	}

	private void OnPageClosed(DialogResult result)
	{
		DialogResult = result;
		Close();
	}

	/// <summary>
	/// The page being left must accept via Next() before any switch, and this applies to Back as
	/// well as Next. On the first call currentIndex and index are both 0, so no page is left and none is asked.
	/// </summary>
	private void ShowPage(int index)
	{
		if (index != currentIndex && !pages[currentIndex].Next())
		{
			return;
		}
		// On the first call this hides page 0 and then shows it again below.
		pages[currentIndex].Visible = false;
		currentIndex = index;
		nextButton.Enabled = pages[currentIndex].CanGoNext;
		backButton.Enabled = pages[currentIndex].CanGoBack;
		titleLabel.Text = pages[currentIndex].headerText;
		subtitleLabel.Text = pages[currentIndex].footerText;
		pages[currentIndex].Visible = true;
		// With 3 pages, index 2 gives 3 == 3, so Next gets its last-page text and image.
		if (pages.Count == currentIndex + 1)
		{
			nextButton.Text = StringTable.a(16565);
			nextButton.Image = Resources.Image138;
		}
		else
		{
			nextButton.Text = StringTable.a(16590);
			nextButton.Image = Resources.ez;
		}
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			if (components != null)
			{
				components.Dispose();
			}
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(WizardForm));
		headerPanel = new Panel();
		headerSeparator = new SunkenBorderControl();
		titleLabel = new Label();
		subtitleLabel = new Label();
		iconPictureBox = new PictureBox();
		helpLink = new HoverLinkLabel();
		buttonPanel = new Panel();
		footerSeparator = new SunkenBorderControl();
		backButton = new Button();
		nextButton = new Button();
		cancelButton = new Button();
		pagePanel = new Panel();
		headerPanel.SuspendLayout();
		((ISupportInitialize)iconPictureBox).BeginInit();
		buttonPanel.SuspendLayout();
		SuspendLayout();
		headerPanel.BackColor = SystemColors.Control;
		headerPanel.Controls.Add(headerSeparator);
		headerPanel.Controls.Add(titleLabel);
		headerPanel.Controls.Add(subtitleLabel);
		headerPanel.Controls.Add(iconPictureBox);
		headerPanel.Controls.Add(helpLink);
		headerPanel.Dock = DockStyle.Top;
		headerPanel.Location = new Point(0, 0);
		headerPanel.Margin = new Padding(4);
		headerPanel.Name = StringTable.a(16616);
		headerPanel.Size = new Size(624, 88);
		headerPanel.TabIndex = 1;
		headerSeparator.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
		headerSeparator.Location = new Point(2, 81);
		headerSeparator.Name = StringTable.a(55364);
		headerSeparator.Size = new Size(622, 2);
		headerSeparator.TabIndex = 48;
		headerSeparator.TabStop = false;
		titleLabel.AutoSize = true;
		titleLabel.Font = new Font(StringTable.a(44661), 9.75f, FontStyle.Bold, GraphicsUnit.Point, 204);
		titleLabel.Location = new Point(79, 15);
		titleLabel.Margin = new Padding(4, 0, 4, 0);
		titleLabel.Name = StringTable.a(52603);
		titleLabel.Size = new Size(162, 16);
		titleLabel.TabIndex = 47;
		titleLabel.Text = StringTable.a(52561);
		subtitleLabel.AutoSize = true;
		subtitleLabel.Location = new Point(79, 47);
		subtitleLabel.Margin = new Padding(4, 0, 4, 0);
		subtitleLabel.Name = StringTable.a(62081);
		subtitleLabel.Size = new Size(168, 16);
		subtitleLabel.TabIndex = 46;
		subtitleLabel.Text = StringTable.a(62096);
		iconPictureBox.Location = new Point(16, 15);
		iconPictureBox.Margin = new Padding(4);
		iconPictureBox.Name = StringTable.a(55516);
		iconPictureBox.Size = new Size(48, 48);
		iconPictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
		iconPictureBox.TabIndex = 45;
		iconPictureBox.TabStop = false;
		helpLink.Anchor = AnchorStyles.Top | AnchorStyles.Right;
		helpLink.AutoSize = true;
		helpLink.Location = new Point(539, 9);
		helpLink.Name = StringTable.a(55761);
		helpLink.RightToLeft = RightToLeft.No;
		helpLink.Size = new Size(73, 16);
		helpLink.TabIndex = 44;
		helpLink.TabStop = true;
		helpLink.Text = StringTable.a(55332);
		buttonPanel.BackColor = SystemColors.Control;
		buttonPanel.Controls.Add(footerSeparator);
		buttonPanel.Controls.Add(backButton);
		buttonPanel.Controls.Add(nextButton);
		buttonPanel.Controls.Add(cancelButton);
		buttonPanel.Dock = DockStyle.Bottom;
		buttonPanel.Location = new Point(0, 419);
		buttonPanel.Margin = new Padding(4);
		buttonPanel.Name = StringTable.a(16399);
		buttonPanel.Size = new Size(624, 63);
		buttonPanel.TabIndex = 2;
		footerSeparator.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
		footerSeparator.Location = new Point(2, 0);
		footerSeparator.Name = StringTable.a(16577);
		footerSeparator.TabIndex = 49;
		footerSeparator.TabStop = false;
		backButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		backButton.Image = Resources.t;
		backButton.Location = new Point(285, 14);
		backButton.Margin = new Padding(4);
		backButton.Name = StringTable.a(16609);
		backButton.Size = new Size(100, 36);
		backButton.TabIndex = 11;
		backButton.Text = StringTable.a(16639);
		backButton.TextAlign = ContentAlignment.MiddleRight;
		backButton.TextImageRelation = TextImageRelation.ImageBeforeText;
		backButton.UseVisualStyleBackColor = true;
		nextButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		nextButton.Image = Resources.ez;
		nextButton.ImageAlign = ContentAlignment.MiddleRight;
		nextButton.Location = new Point(393, 14);
		nextButton.Margin = new Padding(4);
		nextButton.Name = StringTable.a(16384);
		nextButton.Padding = new Padding(0, 0, 20, 0);
		nextButton.Size = new Size(100, 36);
		nextButton.TabIndex = 10;
		nextButton.Text = StringTable.a(16590);
		nextButton.TextAlign = ContentAlignment.MiddleRight;
		nextButton.TextImageRelation = TextImageRelation.TextBeforeImage;
		nextButton.UseVisualStyleBackColor = true;
		cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		cancelButton.Image = Resources.Image29;
		cancelButton.Location = new Point(511, 14);
		cancelButton.Margin = new Padding(4);
		cancelButton.Name = StringTable.a(55728);
		cancelButton.Size = new Size(100, 36);
		cancelButton.TabIndex = 9;
		cancelButton.Text = StringTable.a(55363);
		cancelButton.TextAlign = ContentAlignment.MiddleRight;
		cancelButton.TextImageRelation = TextImageRelation.ImageBeforeText;
		cancelButton.UseVisualStyleBackColor = true;
		pagePanel.BackColor = SystemColors.Control;
		pagePanel.Dock = DockStyle.Fill;
		pagePanel.Location = new Point(0, 88);
		pagePanel.Margin = new Padding(4);
		pagePanel.Name = StringTable.a(16594);
		pagePanel.Size = new Size(624, 331);
		pagePanel.TabIndex = 3;
		AutoScaleDimensions = new SizeF(8f, 16f);
		AutoScaleMode = AutoScaleMode.Font;
		ClientSize = new Size(624, 482);
		Controls.Add(pagePanel);
		Controls.Add(buttonPanel);
		Controls.Add(headerPanel);
		Font = new Font(StringTable.a(44661), 9.75f, FontStyle.Regular, GraphicsUnit.Point, 204);
		Margin = new Padding(4);
		MinimumSize = new Size(800, 600);
		Name = StringTable.a(16626);
		StartPosition = FormStartPosition.CenterScreen;
		Text = StringTable.a(16626);
		headerPanel.ResumeLayout(false);
		headerPanel.PerformLayout();
		((ISupportInitialize)iconPictureBox).EndInit();
		buttonPanel.ResumeLayout(false);
		ResumeLayout(false);
	}

	private void OnNextClick(object sender, EventArgs e)
	{
		if (pages.Count == currentIndex + 1)
		{
			// Finish does not close the form here; closing comes from the page raising
			// CloseRequested.
			pages[currentIndex].Finish();
		}
		else
		{
			ShowPage(currentIndex + 1);
		}
	}

	private void OnBackClick(object sender, EventArgs e)
	{
		ShowPage(currentIndex - 1);
	}

	private void OnHelpClick(object sender, EventArgs e)
	{
		// Uses helpUrl as it stands when the link is clicked.
		HelpLauncher.ShowHelpTopic(helpUrl);
	}
}
