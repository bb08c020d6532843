/*
 * A top-docked toolbar that shows share links for a bucket or its entries. It has a label, a
 * read-only text box and a copy button. Each AddEntries call replaces the stored entries and
 * rebuilds one URL per entry through LinkHelper.BuildShareUrl. It then refreshes the box to show
 * the single URL or a count. The copy button puts every stored URL on the clipboard.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

internal sealed class LogToolStrip : ToolStrip
{
	public DocumentEntry[] Entries
	{
		get
		{
			return entries.ToArray();
		}
	}

	private ToolStripLabel label = new ToolStripLabel();

	private OverflowTextBox urlBox = new OverflowTextBox();

	private ToolStripButton copyButton = new ToolStripButton();

	private List<DocumentEntry> entries = new List<DocumentEntry>();

	private List<string> urls = new List<string>();

	public LogToolStrip()
	{
		Font = new Font(StringTable.a(50799), 9.75f);
		Padding = new Padding(0, 0, 0, 5);
		ImageScalingSize = new Size(32, 32);
		Dock = DockStyle.Top;
		GripStyle = ToolStripGripStyle.Hidden;

		label.Text = StringTable.a(32096);
		label.Padding = new Padding(4);
		label.Margin = new Padding(1, 1, 3, 1);
		Items.Add(label);

		urlBox.Font = new Font(StringTable.a(50799), 9.75f);
		urlBox.ReadOnly = true;
		urlBox.Padding = new Padding(4);
		urlBox.Margin = new Padding(1, 1, 3, 1);
		Items.Add(urlBox);

		copyButton.Text = StringTable.a(51152);
		copyButton.Alignment = ToolStripItemAlignment.Right;
		copyButton.Image = s3browser_win32.Properties.Resources.bz;
		copyButton.ImageScaling = ToolStripItemImageScaling.None;
		copyButton.Padding = new Padding(4);
		copyButton.Margin = new Padding(1, 1, 3, 1);
		copyButton.ToolTipText = StringTable.a(32123);
		copyButton.Click += OnCopyClick;
		Items.Add(copyButton);
	}

	/// <summary>
	/// A null entry produces the bucket-only link through AddEntries with a null array.
	/// </summary>
	public void AddEntry(string name, DocumentEntry entry)
	{
		if ((DocumentEntry)null == entry)
		{
			AddEntries(name, null);
		}
		else
		{
			AddEntries(name, new DocumentEntry[] { entry });
		}
	}

	/// <summary>
	/// The name check throws before anything is cleared, so a failed call keeps the previous links.
	/// A null array yields exactly one URL, for the bucket itself. An array yields one URL per
	/// entry, in order.
	/// </summary>
	public void AddEntries(string name, DocumentEntry[] newEntries)
	{
		if (string.IsNullOrEmpty(name))
		{
			throw new ArgumentNullException(StringTable.a(31902));
		}
		urls.Clear();
		entries.Clear();
		if (newEntries == null)
		{
			urls.Add(LinkHelper.BuildShareUrl(name, null));
		}
		else
		{
			entries.AddRange(newEntries);
			for (int i = 0; i < newEntries.Length; i++)
			{
				urls.Add(LinkHelper.BuildShareUrl(name, newEntries[i]));
			}
		}
		UpdateText();
	}

	/// <summary>
	/// Toggles both hosted controls and toolbar items, because the text box and the buttons are
	/// reached through different collections.
	/// </summary>
	public void SetEnabled(bool enabled)
	{
		foreach (Control control in Controls)
		{
			control.Enabled = enabled;
		}
		foreach (ToolStripItem item in Items)
		{
			item.Enabled = enabled;
		}
	}

	/// <summary>
	/// With no URLs the box shows placeholder text. With more than one it shows a count message, so
	/// three entries format the count 3. Only a single URL is shown in full.
	/// </summary>
	private void UpdateText()
	{
		if (urls.Count <= 0)
		{
			urlBox.Text = StringTable.a(31934);
			return;
		}
		if (urls.Count > 1)
		{
			urlBox.Text = string.Format(StringTable.a(31948), urls.Count);
			return;
		}
		urlBox.Text = urls[0];
	}

	/// <summary>
	/// Each URL is formatted with the table string. Carriage returns and line feeds at either end
	/// of the joined text are trimmed before copying.
	/// </summary>
	private void CopyUrls()
	{
		StringBuilder stringBuilder = new StringBuilder();
		foreach (string url in urls)
		{
			stringBuilder.AppendFormat(StringTable.a(22712), url);
		}
		ClipboardHelper.CopyToClipboard(stringBuilder.ToString().Trim(new char[] { '\r', '\n' }));
	}

	private void OnCopyClick(object sender, EventArgs e)
	{
		CopyUrls();
	}
}
