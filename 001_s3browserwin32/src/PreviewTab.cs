/*
 * Shows a preview of one selected remote file inside a tab: the file is downloaded into a local
 * cache, then shown as text, as a thumbnail image, or as a hex dump. OnTabActivated and ShowFile
 * both lead to RefreshImageCacheAndPreview, which queues a FullFileTransfer on a one-worker pool.
 * Its completion comes back through RefreshPreviewEvent, which moves to the UI thread and hands
 * off to RedrawResource. The text box and picture box share the tab, and only one of them is
 * visible at a time. imageSize_ is filled in when a file is checked as an image, and the image
 * context menu reads it.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

internal sealed class PreviewTab : TabPage
{
    readonly LogToolStrip toolStrip_ = new LogToolStrip();

    /// <summary>
    /// Set as a side effect of IsImageFile and read by the context menu's info item and the
    /// clipboard handlers, so it keeps the last successfully probed image's size.
    /// </summary>
    Size imageSize_;

    string currentUrl_;

    /// <summary>
    /// Lets OnTabActivated skip a repeat download when the same file is still selected.
    /// </summary>
    FileItem currentFile_;

    TextBox textBox_;

    PictureBox pictureBox_;

    WorkerPool workers_;

    TabControl tabControl_;

    /// <summary>
    /// Remembered by ShowFile so Backspace in the text view can return to the tab the user came
    /// from.
    /// </summary>
    TabPage previousTab_;

    /// <summary>
    /// Created lazily on first access and added to Controls once; every later access returns the
    /// same read-only, non-wrapping, fixed-font text box.
    /// </summary>
    TextBox TextView
    {
        get
        {
            if (textBox_ == null)
            {
                textBox_ = new TextBox();
                textBox_.Dock = DockStyle.Fill;
                textBox_.BackColor = SystemColors.Window;
                textBox_.ReadOnly = true;
                textBox_.Multiline = true;
                textBox_.Font = new Font(StringTable.a(61594), 7.950000f);
                textBox_.WordWrap = false;
                textBox_.ScrollBars = ScrollBars.Both;
                textBox_.KeyUp += KeyUpEvent;

                Controls.Add(textBox_);
            }
            return textBox_;
        }
    }

    /// <summary>
    /// Created lazily with a context menu of three clipboard actions and a disabled info item. Its
    /// text is rebuilt from imageSize_ each time the menu opens, so it shows the most recently
    /// probed size.
    /// </summary>
    PictureBox ImageView
    {
        get
        {
            if (null == pictureBox_)
            {
                ContextMenuStrip menu = new ContextMenuStrip();

                ToolStripMenuItem linkItem = new ToolStripMenuItem(StringTable.a(16578));
                linkItem.Image = s3browser_win32.Properties.Resources.Image64;
                linkItem.Click += LinkButtonClickEvent;

                ToolStripMenuItem sizeItem = new ToolStripMenuItem(StringTable.a(16627));
                sizeItem.Image = s3browser_win32.Properties.Resources.Image64;
                sizeItem.Click += DebugButtonClickEvent;

                ToolStripMenuItem tagItem = new ToolStripMenuItem(StringTable.a(16617));
                tagItem.Image = s3browser_win32.Properties.Resources.Image64;
                tagItem.Click += DownloadButtonClickEvent;

                ToolStripSeparator separator = new ToolStripSeparator();

                ToolStripMenuItem infoItem = new ToolStripMenuItem();
                infoItem.Image = s3browser_win32.Properties.Resources.Image121;
                infoItem.Enabled = false;

                menu.Items.AddRange(new ToolStripItem[] { linkItem, sizeItem, tagItem, separator, infoItem });
                menu.Opened += delegate(object sender, EventArgs args)
                {
                    menu.Items[4].Text = string.Format(StringTable.a(17050), imageSize_.Width, imageSize_.Height);
                };

                pictureBox_ = new PictureBox();
                pictureBox_.ContextMenuStrip = menu;
                pictureBox_.Dock = DockStyle.None;
                pictureBox_.Location = new Point(3, 3);
                Controls.Add(pictureBox_);
            }
            return pictureBox_;
        }
    }

    /// <summary>
    /// A pool limited to one worker, so downloads for previews run one at a time.
    /// </summary>
    WorkerPool Workers
    {
        get
        {
            if (null == workers_)
            {
                workers_ = new WorkerPool(1);
            }
            return workers_;
        }
    }

    public PreviewTab(TabControl tc)
    {
        tabControl_ = tc;
        // Any tab switch in the control re-checks whether this tab is now selected and refreshes
        // the preview if so.
        tabControl_.SelectedIndexChanged +=
            delegate(object sender, EventArgs args)
            {
                OnTabActivated();
            };

        AutoScroll = true;
        BackColor = SystemColors.ControlDark;
        Text = StringTable.a(17182);
        Padding = new Padding(3);

        SizeChanged += delegate(object sender, EventArgs args)
        {
            ResizeImage();
        };

        // Touching ImageView here creates the picture box before the text box. ShowTextWhereImage
        // then creates the text box and shows the placeholder text, and the tool strip is added
        // last.
        ImageView.Visible = false;

        ShowTextWhereImage();
        AddTextWhereImage();
    }

    /// <summary>
    /// Centres the picture box inside the tab and pushes it below the tool strip. For example, a
    /// 500-wide tab and a 300-wide image give dx = (500 - 300) / 2 = 100. An image as wide as the
    /// tab or wider is pinned 2 pixels from the edge so scrolling starts at its corner.
    /// </summary>
    void ResizeImage()
    {
        Size imageSize = ImageView.Size;

        int dx;
        if (imageSize.Width < Width)
        {
            dx = (Width - imageSize.Width) / 2;
        }
        else
        {
            dx = 2;
        }

        int dy;
        if (imageSize.Height < Height)
        {
            dy = (Height - imageSize.Height) / 2;
        }
        else
        {
            dy = 2;
        }

        ImageView.Left = dx;
        ImageView.Top = dy + toolStrip_.Height;
    }

    void AddTextWhereImage()
    {
        Controls.Add(toolStrip_);
    }

    void ShowTextWhereImage()
    {
        ShowTextWhereImage(StringTable.a(17158));
    }

    /// <summary>
    /// Every non-image result goes through here, and it always hides the picture box.
    /// </summary>
    void ShowTextWhereImage(string text)
    {
        TextView.Text = text;
        TextView.Visible = true;

        ImageView.Visible = false;
    }

    /// <summary>
    /// Builds a thumbnail that fits the tab's width and its height minus the tool strip, then
    /// writes it to a temp file. If any step throws, the warning is logged and the original file is
    /// loaded at full size instead. The temp file is deleted after the picture box has loaded it,
    /// whether or not the save succeeded.
    /// </summary>
    void ShowImageFromFile(string path)
    {
        string tempFile = System.IO.Path.GetTempFileName();

        System.Drawing.Image image = null;
        System.IO.Stream stream = null;
        bool saved = false;

        try
        {
            stream = System.IO.File.OpenRead(path);

            image = ImageResizer.CreateThumbnail(stream, Width, Height - toolStrip_.Height);

            stream.Close();

            image.Save(tempFile);
            saved = true;
        }
        catch (System.Exception ex)
        {
            Logger.Instance.LogWarning(StringTable.a(17209) + ex.ToString());
        }
        finally
        {
            if (null != stream)
            {
                stream.Close();
                stream = null;
            }
            if (null != image)
            {
                image.Dispose();
                image = null;
            }
        }

        ImageView.Load(saved ? tempFile : path);

        TextView.Visible = false;
        ImageView.Visible = true;

        // Sizing the box to the loaded image must happen before ResizeImage, which centres by
        // ImageView.Size.
        ImageView.Size = ImageView.Image.Size;

        ResizeImage();

        try
        {
            if (File.Exists(tempFile))
            {
                File.Delete(tempFile);
            }
        }
        catch (System.Exception ex)
        {
            Logger.Instance.LogWarning(StringTable.a(17268) + ex.ToString());
        }
    }

    public void OnTabActivated()
    {
        // Does nothing unless this page is the selected tab of its parent and an endpoint is set.
        if (Parent == null || this != ((TabControl)Parent).SelectedTab)
        {
            return;
        }
        else if (string.IsNullOrEmpty(ApiContext.EndpointUrl))
        {
            return;
        }
        else if (!ApiContext.HasSelection || ApiContext.HasMultipleSelections)
        {
            currentFile_ = null;
            toolStrip_.AddItems(ApiContext.EndpointUrl, ApiContext.SelectedServers);
            return;
        }

        string url = ApiContext.EndpointUrl;

        FileItem file = ApiContext.FirstSelected;

        toolStrip_.AddItem(url, file);

        // Re-activating the tab on the same file object keeps the current preview without
        // downloading it again.
        if (currentFile_ == file)
        {
            return;
        }

        currentFile_ = file;

        currentUrl_ = ApiContext.BuildUrl(ApiContext.EndpointUrl, file);
        ShowTextWhereImage();

        // Files for which HasSuffix is true keep the placeholder text and are never downloaded.
        if (file.HasSuffix)
        {
            return;
        }

        RefreshImageCacheAndPreview(ApiContext.EndpointUrl, file);
    }

    /// <summary>
    /// Setting SelectedTab can raise SelectedIndexChanged and so run OnTabActivated. The state set
    /// afterwards, and the refresh that first stops busy workers, make this file the one that is
    /// shown.
    /// </summary>
    public void ShowFile(FileItem file, TabPage previousTab)
    {
        if (Parent == null)
        {
            return;
        }

        ((TabControl)Parent).SelectedTab = this;

        currentFile_ = file;

        previousTab_ = previousTab;

        currentUrl_ = ApiContext.BuildUrl(ApiContext.EndpointUrl, file);

        ShowTextWhereImage();

        toolStrip_.AddItem(ApiContext.EndpointUrl, file);

        RefreshImageCacheAndPreview(ApiContext.EndpointUrl, file);
    }

    /// <summary>
    /// Files larger than 10485760 bytes (10 × 1024 × 1024) get a message instead of a download.
    /// Other files are fetched to a cache path named by the MD5 of the file name, so the same name
    /// always maps to the same local file.
    /// </summary>
    void RefreshImageCacheAndPreview(string url, FileItem file)
    {
        if (!Workers.IsIdle)
        {
            Workers.StopAll();
        }

        if (file.Size > 10485760L)
        {
            ShowTextWhereImage(StringTable.a(17293));
            return;
        }

        string localPath = System.IO.Path.Combine(AppSettings.Instance.Directory, Md5Hasher.ComputeMd5Hash(file.Name));

        CallbackFileFilter filter = new CallbackFileFilter();
        filter.ResultCode = 1;

        FileTransferTask task = new FullFileTransfer(url, file, localPath);
        task.Context = filter;
        task.Completed += new AsyncOperation.OperationHandler(RefreshPreviewEvent);

        // The task's status text stands in as the preview until the transfer completes.
        ShowTextWhereImage(task.Status);

        Workers.Enqueue(task);
    }

    /// <summary>
    /// Completion may be raised on a worker thread, so the call is re-posted to the UI thread with
    /// BeginInvoke before any control is touched.
    /// </summary>
    void RefreshPreviewEvent(AsyncOperation a)
    {
        if (InvokeRequired)
        {
            BeginInvoke(new AsyncOperation.OperationHandler(RefreshPreviewEvent), new object[] { a });
            return;
        }

        // Only state 7 is treated as a usable download. Any other state shows the error code and
        // message.
        if (7 == a.State)
        {
            RedrawResource((FullFileTransfer)a);
        }
        else
        {
            ShowTextWhereImage(StringTable.a(17368) + a.ErrorCode + StringTable.a(54876) + a.ErrorMessage);
        }
    }

    /// <summary>
    /// AuxiliaryText holds the local path of the downloaded file. Text is checked first, then
    /// image, and anything else becomes a hex dump. The file is deleted afterwards, and a failed
    /// delete is only logged.
    /// </summary>
    void RedrawResource(FullFileTransfer task)
    {
        // ui
        if (IsTextFile(task.AuxiliaryText))
        {
            string preview = System.IO.File.ReadAllText(task.AuxiliaryText);

            // When the text lacks the first string, every occurrence of the second is replaced
            // with it before display.
            if (-1 == preview.IndexOf(StringTable.a(36193)))
            {
                preview = preview.Replace(StringTable.a(60476), StringTable.a(36193));
            }

            ShowTextWhereImage(preview);
        }
        else if (IsImageFile(task.AuxiliaryText))
        {
            ShowImageFromFile(task.AuxiliaryText);
        }
        else
        {
            ShowTextWhereImage(GetHex(System.IO.File.ReadAllBytes(task.AuxiliaryText)));
        }

        // cleanup
        try
        {
            File.Delete(task.AuxiliaryText);
        }
        catch (System.Exception ex)
        {
            Logger.Instance.LogWarning(StringTable.a(17405) + ex.ToString());
        }
    }

    /// <summary>
    /// Lays out 16 bytes per row, each row opening with its offset (line * 16, so the row holding
    /// byte 20 starts at offset 16). An extra separator follows the eighth byte, and the ASCII
    /// column is appended after the sixteenth. Bytes below 32 or above 128 show as a dot in that
    /// column.
    /// </summary>
    static string GetHex(byte[] a)
    {
        int gap = 0;
        int line = 0;
        StringBuilder hex = new StringBuilder();
        StringBuilder ascii = new StringBuilder();

        for (int i = 0; i < a.Length; i++)
        {
            byte value = a[i];

            if (0 == gap)
            {
                hex.AppendFormat(StringTable.a(16902), line * 16);
            }

            // Convert the byte to display and append the byte to the string.
            hex.AppendFormat(StringTable.a(16905), value);

            // Convert the byte to text-display and append it.
            ascii.Append((value < 32 || value > 128) ? '.' : (char)value);

            // The gap for the gutter
            if (7 == gap)
            {
                hex.Append(StringTable.a(37499));
            }

            if (15 == gap++)
            {
                // ASCII
                hex.AppendFormat(StringTable.a(16947), ascii.ToString());
                ascii.Length = 0;
                gap = 0;
                line++;
            }
        }

        // Return the complete string.
        return hex.ToString();
    }

    /// <summary>
    /// A file is text if its extension matches one of three fixed values. Otherwise it is text when
    /// it contains no zero byte, which makes an empty file text.
    /// </summary>
    static bool IsTextFile(string a)
    {
        string extension = LongPathFileSystem.GetExtension(a);
        if (extension == StringTable.a(16952)
            || extension == StringTable.a(16935)
            || extension == StringTable.a(16930))
        {
            return true;
        }

        byte[] data = File.ReadAllBytes(a);

        for (int i = 0; i < data.Length; i++)
        {
            if (0 == data[i])
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Files whose first three bytes match one fixed signature are rejected before decoding.
    /// Otherwise the file is decoded once to record imageSize_. GDI+ reports an unreadable image
    /// format as OutOfMemoryException, which means not an image, while other exceptions from
    /// FromFile reach the caller.
    /// </summary>
    bool IsImageFile(string fileName)
    {
        byte[] buff = new byte[3];
        System.IO.FileStream fs = null;
        try
        {
            fs = File.OpenRead(fileName);
            fs.Read(buff, 0, 3);
            if (71 == buff[0]
            && 73 == buff[1]
            && 70 == buff[2])
            {
                return false;
            }
        }
        catch
        {
        }
        finally
        {
            if (null != fs)
            {
                fs.Close();
                fs = null;
            }
        }

        System.Drawing.Image image = null;
        try
        {
            image = System.Drawing.Image.FromFile(fileName);
            imageSize_ = new Size(image.Width, image.Height);
        }
        catch (System.OutOfMemoryException)
        {
            return false;
        }
        finally
        {
            if (null != image)
            {
                image.Dispose();
            }
        }
        return true;
    }

    /// <summary>
    /// Backspace only navigates back after ShowFile has recorded a previous tab.
    /// </summary>
    void KeyUpEvent(object sender, KeyEventArgs args)
    {
        if (Keys.Back == args.KeyCode)
        {
            if (null != previousTab_)
            {
                tabControl_.SelectedTab = previousTab_;
            }
        }
    }

    void LinkButtonClickEvent(object sender, EventArgs args)
    {
        ClipboardHelper.CopyToClipboard(currentUrl_);
    }

    /// <summary>
    /// Copies the recorded image size, so it reflects the last probed image rather than the
    /// thumbnail that is shown.
    /// </summary>
    void DebugButtonClickEvent(object sender, EventArgs args)
    {
        ClipboardHelper.CopyToClipboard(string.Format(StringTable.a(16936), imageSize_.Width, imageSize_.Height));
    }

    void DownloadButtonClickEvent(object sender, EventArgs args)
    {
        ClipboardHelper.CopyToClipboard(string.Format(StringTable.a(16963),
            currentUrl_, imageSize_.Width, imageSize_.Height));
    }
}
