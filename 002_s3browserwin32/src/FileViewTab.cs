/*
 * Shows a preview of the one selected document entry inside a tab page, as read-only text, a
 * scaled image or a hex dump. Selecting the tab or calling Activate queues a download into a local
 * cache file through a lazily created AccountController. OnLoadFinished then picks the view from
 * the file's content and deletes the file. The imageSize field is filled as a side effect of
 * IsImageFile and read by the picture box's context-menu commands. The log strip's height offsets
 * the image vertically and is taken off the height given for thumbnails.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

internal sealed class FileViewTab : TabPage
{
	private LogToolStrip logStrip;

	private Size imageSize;

	private string shareUrl;

	private DocumentEntry currentEntry;

	private TextBox textBox;

	private PictureBox pictureBox;

	private AccountController controller;

	private TabControl tabs;

	private TabPage returnTab;

	/// <summary>
	/// Created on first access and added to Controls at once, so ShowText works before any explicit
	/// setup.
	/// </summary>
	private TextBox TextView
	{
		get
		{
			if (textBox == null)
			{
				textBox = new TextBox();
				textBox.Dock = DockStyle.Fill;
				textBox.Multiline = true;
				textBox.ReadOnly = true;
				textBox.ScrollBars = ScrollBars.Both;
				textBox.WordWrap = false;
				textBox.Font = new Font(StringTable.a(64261), 7.95f);
				textBox.BackColor = SystemColors.Window;
				textBox.KeyUp += new KeyEventHandler(OnTextKeyUp);
				Controls.Add(textBox);
			}
			return textBox;
		}
	}

	/// <summary>
	/// Built lazily like TextView; the context menu's copy commands read shareUrl and imageSize at
	/// click time, so they reflect whatever entry was loaded last.
	/// </summary>
	private PictureBox ImageView
	{
		get
		{
			if (pictureBox == null)
			{
				pictureBox = new PictureBox();
				pictureBox.Location = new Point(3, 3);
				SizeMenuHandler menuHandler = new SizeMenuHandler();
				menuHandler.owner = this;
				menuHandler.contextMenu = new ContextMenuStrip();
				ToolStripMenuItem toolStripMenuItem = new ToolStripMenuItem(StringTable.a(18975));
				ToolStripMenuItem toolStripMenuItem2 = new ToolStripMenuItem(StringTable.a(18984));
				ToolStripMenuItem toolStripMenuItem3 = new ToolStripMenuItem(StringTable.a(18994));
				ToolStripSeparator toolStripSeparator = new ToolStripSeparator();
				ToolStripMenuItem toolStripMenuItem4 = new ToolStripMenuItem();
				pictureBox.Dock = DockStyle.None;
				// The size-display item must stay at index 4, because
				// SizeMenuHandler.UpdateSizeText addresses it by that position.
				menuHandler.contextMenu.Items.AddRange(new ToolStripItem[5]
				{
					toolStripMenuItem,
					toolStripMenuItem2,
					toolStripMenuItem3,
					toolStripSeparator,
					toolStripMenuItem4
				});
				menuHandler.contextMenu.Opened += new EventHandler(menuHandler.UpdateSizeText);
				toolStripMenuItem.Image = s3browser_win32.Properties.Resources.bz;
				toolStripMenuItem2.Image = s3browser_win32.Properties.Resources.bz;
				toolStripMenuItem3.Image = s3browser_win32.Properties.Resources.bz;
				toolStripMenuItem4.Enabled = false;
				toolStripMenuItem4.Image = s3browser_win32.Properties.Resources.fk;
				pictureBox.ContextMenuStrip = menuHandler.contextMenu;
				toolStripMenuItem.Click += new EventHandler(CopyUrl);
				toolStripMenuItem2.Click += new EventHandler(CopySize);
				toolStripMenuItem3.Click += new EventHandler(CopyUrlWithSize);
				Controls.Add(pictureBox);
			}
			return pictureBox;
		}
	}

	private AccountController Controller
	{
		get
		{
			if (controller == null)
			{
				controller = new AccountController(1);
			}
			return controller;
		}
	}

	public FileViewTab(TabControl a)
	{
		logStrip = new LogToolStrip();
		imageSize = default(Size);
		tabs = a;
		TabControl tabControl = a;
		tabControl.SelectedIndexChanged += new EventHandler(OnTabsSelectedIndexChanged);
		Text = StringTable.a(19011);
		AutoScroll = true;
		BackColor = SystemColors.ControlDark;
		Padding = new Padding(3);
		SizeChanged += new EventHandler(OnSizeChanged);
		// Reading ImageView here creates the picture box before ShowDefaultText creates the text
		// box, and the log strip is added after both.
		ImageView.Visible = false;
		ShowDefaultText();
		AddLogStrip();
	}

	/// <summary>
	/// Centers the picture box inside the tab on each axis, or pins it 2 pixels from the edge once
	/// the image is at least as large as the tab; for example, a 300-wide image in a 500-wide tab
	/// gets Left = (500 - 300) / 2 = 100.
	/// </summary>
	private void CenterImage()
	{
		Size size = ImageView.Size;
		int width = size.Width;
		int num = Width;
		int num2 = ((width >= num) ? 2 : ((Width - ImageView.Width) / 2));
		int left = num2;
		int height = ImageView.Height;
		int height2 = Height;
		int top = ((height >= height2) ? 2 : ((Height - ImageView.Height) / 2));
		ImageView.Left = left;
		ImageView.Top = top + logStrip.Height;
	}

	private void AddLogStrip()
	{
		Controls.Add(logStrip);
	}

	private void ShowDefaultText()
	{
		ShowText(StringTable.a(19035));
	}

	private void ShowText(string a)
	{
		TextView.Text = a;
		TextView.Visible = true;
		ImageView.Visible = false;
	}

	/// <summary>
	/// Scales the image to fit the tab below the log strip, writes the thumbnail to a temp file and
	/// loads that; if any step throws, the original file at path a is loaded unscaled instead.
	/// </summary>
	private void ShowImage(string a)
	{
		string tempFileName = Path.GetTempFileName();
		Stream stream = null;
		Image image = null;
		bool flag = false;
		try
		{
			stream = File.OpenRead(a);
			image = ImageResizer.CreateThumbnail(stream, Width, Height - logStrip.Height);
			stream.Close();
			image.Save(tempFileName);
			flag = true;
		}
		catch (Exception ex)
		{
			Logger.Instance.Error(StringTable.a(19042) + ex.ToString());
		}
		finally
		{
			if (stream != null)
			{
				stream.Close();
				stream = null;
			}
			if (image != null)
			{
				image.Dispose();
				image = null;
			}
		}
		ImageView.Load(flag ? tempFileName : a);
		ImageView.Size = ImageView.Image.Size;
		CenterImage();
		TextView.Visible = false;
		ImageView.Visible = true;
		// The temp file is removed only after Load has run, and a failed delete is just logged.
		try
		{
			if (File.Exists(tempFileName))
			{
				File.Delete(tempFileName);
			}
		}
		catch (Exception ex)
		{
			Logger.Instance.Error(StringTable.a(18837) + ex.ToString());
		}
	}

	/// <summary>
	/// Ignored unless this page is the selected tab and an endpoint is set.
	/// </summary>
	public void OnTabSelected()
	{
		if (Parent == null || this != (Parent as TabControl).SelectedTab)
		{
			return;
		}
		if (string.IsNullOrEmpty(LinkHelper.Endpoint))
		{
			return;
		}
		// With no selection or with several entries, only the log is updated; currentEntry is
		// cleared so that a later single selection loads again even if it is the same entry.
		if (!LinkHelper.HasSelection || LinkHelper.HasMultiple)
		{
			currentEntry = null;
			logStrip.AddEntries(LinkHelper.Endpoint, LinkHelper.SelectedArray);
			return;
		}
		string endpoint = LinkHelper.Endpoint;
		DocumentEntry entry = LinkHelper.FirstSelected;
		logStrip.AddEntry(endpoint, entry);
		// Reference comparison: reselecting the entry already shown skips the download.
		if (currentEntry == entry)
		{
			return;
		}
		currentEntry = entry;
		ShowDefaultText();
		shareUrl = LinkHelper.BuildShareUrl(LinkHelper.Endpoint, entry);
		// Entries with HasSuffix get a share URL but keep the default text and are not downloaded.
		if (entry.HasSuffix)
		{
			return;
		}
		LoadEntry(LinkHelper.Endpoint, entry);
	}

	/// <summary>
	/// Forces this tab to the front and loads entry a, and remembers tab on so that Backspace in
	/// the text view can return to it.
	/// </summary>
	public void Activate(DocumentEntry a, TabPage on)
	{
		if (Parent == null)
		{
			return;
		}
		(Parent as TabControl).SelectedTab = this;
		logStrip.AddEntry(LinkHelper.Endpoint, a);
		currentEntry = a;
		returnTab = on;
		ShowDefaultText();
		shareUrl = LinkHelper.BuildShareUrl(LinkHelper.Endpoint, a);
		LoadEntry(LinkHelper.Endpoint, a);
	}

	private void LoadEntry(string a, DocumentEntry on)
	{
		if (!Controller.c)
		{
			Controller.g();
		}
		// Entries over 10485760 bytes (10 MiB) are not downloaded; a fixed message is shown
		// instead.
		if (on.Size > 10485760L)
		{
			ShowText(StringTable.a(18910));
			return;
		}
		// The cache file name is the MD5 hash of the entry name, so entries with the same name map
		// to the same local file.
		string path = Path.Combine(AppSettings.hc_.h, Md5Hasher.ComputeMd5Hash(on.Name));
		TransferTaskBase task = new ItemLoadRequest(a, on, path);
		ConfigurableFilter filter = new ConfigurableFilter();
		((ProcessingFilter)filter).Mode = 1;
		task.Context = filter;
		// The completion handler is attached before the task is handed to the controller, and the
		// task's initial Status is shown until it finishes.
		task.a += new AsyncOperation.OperationHandler(OnLoadFinished);
		Controller.h(task);
		ShowText(task.Status);
	}

	private void OnLoadFinished(AsyncOperation a)
	{
		// Completion can arrive on a worker thread, so the call is re-posted to the UI thread
		// before any control is touched.
		if (InvokeRequired)
		{
			BeginInvoke(new AsyncOperation.OperationHandler(OnLoadFinished), new object[1] { a });
			return;
		}
		// Any state other than 7 is shown as an error line holding the code and message.
		if (a.State != 7)
		{
			ShowText(StringTable.a(18689) + a.ErrorCode + StringTable.a(56461) + a.ErrorMessage);
			return;
		}
		ItemLoadRequest request = (ItemLoadRequest)a;
		if (IsTextFile(request.AuxiliaryText))
		{
			string text = File.ReadAllText(request.AuxiliaryText);
			// When the text lacks one marker string, every occurrence of a second string is
			// replaced by it before display.
			if (-1 == text.IndexOf(StringTable.a(34746)))
			{
				text = text.Replace(StringTable.a(59224), StringTable.a(34746));
			}
			ShowText(text);
		}
		else if (IsImageFile(request.AuxiliaryText))
		{
			ShowImage(request.AuxiliaryText);
		}
		else
		{
			ShowText(FormatHexDump(File.ReadAllBytes(request.AuxiliaryText)));
		}
		try
		{
			File.Delete(request.AuxiliaryText);
		}
		catch (Exception ex)
		{
			Logger.Instance.Error(StringTable.a(18734) + ex.ToString());
		}
	}

	/// <summary>
	/// Builds rows of 16 bytes: each row starts with its offset (row * 16), an extra separator
	/// follows the 8th byte, and the row's character column is appended after the 16th byte. For 20
	/// bytes, the first row is full and the second starts at offset 16.
	/// </summary>
	private static string FormatHexDump(byte[] a)
	{
		StringBuilder stringBuilder = new StringBuilder();
		StringBuilder stringBuilder2 = new StringBuilder();
		int column = 0;
		int row = 0;
		for (int i = 0; i < a.Length; i++)
		{
			byte b = a[i];
			if (column == 0)
			{
				stringBuilder.AppendFormat(StringTable.a(18779), (object)(row * 16));
			}
			stringBuilder.AppendFormat(StringTable.a(18770), (object)b);
			// Bytes below 32 or above 128 are shown as a fixed placeholder character in the
			// character column.
			stringBuilder2.Append((char)((b < 32 || b > 128) ? 46 : b));
			if (7 == column)
			{
				stringBuilder.Append(StringTable.a(39072));
			}
			if (15 != column++)
			{
				continue;
			}
			stringBuilder.AppendFormat(StringTable.a(18792), (object)stringBuilder2.ToString());
			stringBuilder2.Length = 0;
			column = 0;
			row++;
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Three extensions count as text without reading the file; otherwise the whole file is read
	/// and any zero byte makes it binary, so an empty file counts as text.
	/// </summary>
	private static bool IsTextFile(string a)
	{
		string s = FileSystemPaths.GetExtension(a);
		if (StringTable.a(18785) == s || StringTable.a(18788) == s || StringTable.a(18815) == s)
		{
			return true;
		}
		byte[] array = File.ReadAllBytes(a);
		for (int i = 0; i < array.Length; i++)
		{
			if (array[i] == 0)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Files whose first three bytes match a fixed signature are rejected, so they fall through to
	/// the hex dump; errors from this check are swallowed.
	/// </summary>
	private bool IsImageFile(string a)
	{
		byte[] header = new byte[3];
		FileStream fileStream = null;
		try
		{
			fileStream = File.OpenRead(a);
			fileStream.Read(header, 0, 3);
			if (header[0] == 71 && header[1] == 73 && header[2] == 70)
			{
				return false;
			}
		}
		catch
		{
		}
		finally
		{
			if (fileStream != null)
			{
				fileStream.Close();
				fileStream = null;
			}
		}
		Image image = null;
		try
		{
			// GDI+ reports unrecognised formats with OutOfMemoryException, which is the only
			// exception mapped to "not an image"; on success the dimensions are kept for the copy
			// commands.
			image = Image.FromFile(a);
			imageSize = new Size(image.Width, image.Height);
		}
		catch (OutOfMemoryException)
		{
			return false;
		}
		finally
		{
			if (image != null)
			{
				image.Dispose();
			}
		}
		return true;
	}

	private void OnTextKeyUp(object a, KeyEventArgs on)
	{
		Keys keyCode = on.KeyCode;
		if (keyCode == Keys.Back && returnTab != null)
		{
			tabs.SelectedTab = returnTab;
		}
	}

	private void CopyUrl(object a, EventArgs on)
	{
		ClipboardHelper.CopyToClipboard(shareUrl);
	}

	private void CopySize(object a, EventArgs on)
	{
		ClipboardHelper.CopyToClipboard(string.Format(StringTable.a(18801), (object)imageSize.Width, (object)imageSize.Height));
	}

	private void CopyUrlWithSize(object a, EventArgs on)
	{
		ClipboardHelper.CopyToClipboard(string.Format(StringTable.a(18584), (object)shareUrl, (object)imageSize.Width, (object)imageSize.Height));
	}

	private void OnTabsSelectedIndexChanged(object a, EventArgs on)
	{
		OnTabSelected();
	}

	private void OnSizeChanged(object a, EventArgs on)
	{
		CenterImage();
	}

	private sealed class SizeMenuHandler
	{
		public ContextMenuStrip contextMenu;

		public FileViewTab owner;

		/// <summary>
		/// Runs each time the menu opens, so the disabled size item shows the dimensions recorded
		/// by the most recent IsImageFile call.
		/// </summary>
		public void UpdateSizeText(object a, EventArgs on)
		{
			contextMenu.Items[4].Text = string.Format(StringTable.a(18631), (object)owner.imageSize.Width, (object)owner.imageSize.Height);
		}
	}
}
