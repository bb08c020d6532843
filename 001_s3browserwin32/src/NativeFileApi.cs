/*
 * Declares the Win32, shell and COM entry points the program calls directly, together with the
 * structs they fill in. File and find calls take raw paths, so long paths work once a caller adds
 * one of the prefix constants. The two shell helpers ask shell32 about an extension by name alone,
 * without touching any file. The taskbar COM object is created once, initialised on first use and
 * then reused.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

/// <summary>
/// The Win32 calls the program makes directly: long-path file access (paths of 248 characters or
/// more, given the \\?\ prefix), list view header messages, window activation, the clipboard
/// owner and the taskbar progress bar.
/// </summary>
public static class NativeFileApi
{
    /// <summary>
    /// The prefix makes the wide-character file functions skip path normalisation and the MAX_PATH
    /// limit; the path must then be absolute.
    /// </summary>
    public const string LongPathPrefix = @"\\?\";
    /// <summary>
    /// For a \\server\share path, this form replaces the two leading backslashes.
    /// </summary>
    public const string UncPathPrefix = @"\\?\UNC\";

    /// <summary>
    /// A 64-bit count of 100-nanosecond intervals since 1601 UTC, split into two halves; the full
    /// value is ((long)High &lt;&lt; 32) | Low.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct FileTime
    {
        public uint Low;
        public uint High;
    }

    /// <summary>
    /// Mirrors WIN32_FIND_DATAW, so field order and the fixed character counts must match the
    /// native layout. The Unicode charset makes the 260 and 14 sizes count characters, not bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct FindData
    {
        public System.IO.FileAttributes Attributes;
        public FileTime CreationTime;
        public FileTime LastAccessTime;
        public FileTime LastWriteTime;
        /// <summary>
        /// The size is FileSizeHigh * 2^32 + FileSizeLow; for example High = 1 and Low = 0 gives
        /// 4294967296 bytes.
        /// </summary>
        public uint FileSizeHigh;
        public uint FileSizeLow;
        public uint Reserved0;
        public uint Reserved1;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string FileName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 14)]
        public string AlternateFileName;
    }

    /// <summary>
    /// Mirrors the native HDITEM struct for header messages, where mask selects the fields that are
    /// read or written. IntPtr fields keep the layout correct for both 32- and 64-bit processes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct HeaderItem
    {
        public int mask;
        public int cxy;
        public IntPtr pszText;
        public IntPtr hbm;
        public int cchTextMax;
        public int fmt;
        public IntPtr lParam;
        public int iImage;
        public int iOrder;
    }

    [DllImport("kernel32.dll", EntryPoint = "CreateDirectoryW", CharSet = CharSet.Unicode, SetLastError = true)]
    public static extern bool CreateDirectory(string path, IntPtr securityAttributes);

    /// <summary>
    /// Returns -1 (INVALID_FILE_ATTRIBUTES) when the path cannot be queried, for example when it
    /// does not exist.
    /// </summary>
    [DllImport("kernel32.dll", EntryPoint = "GetFileAttributesW", CharSet = CharSet.Unicode, SetLastError = true)]
    public static extern int GetFileAttributes(string path);

    /// <summary>
    /// The FileMode and FileShare values that overlap Win32 share its numbering, so they pass
    /// through unchanged. On failure the returned handle has IsInvalid set, and the cause comes
    /// from Marshal.GetLastWin32Error.
    /// </summary>
    [DllImport("kernel32.dll", EntryPoint = "CreateFileW", CharSet = CharSet.Unicode, SetLastError = true)]
    public static extern SafeFileHandle CreateFile(string path, uint access, System.IO.FileShare share, IntPtr securityAttributes, System.IO.FileMode mode, System.IO.FileAttributes flags, IntPtr template);

    [DllImport("kernel32.dll", EntryPoint = "GetFileSizeEx", SetLastError = true)]
    public static extern bool GetFileSizeEx(SafeFileHandle file, out long size);

    /// <summary>
    /// Last access is an IntPtr so that callers can pass IntPtr.Zero and skip it.
    /// </summary>
    [DllImport("kernel32.dll", EntryPoint = "GetFileTime", SetLastError = true)]
    public static extern bool GetFileTime(SafeFileHandle file, ref FileTime creationTime, IntPtr lastAccessTime, ref FileTime lastWriteTime);

    [DllImport("kernel32.dll", EntryPoint = "DeleteFileW", CharSet = CharSet.Unicode, SetLastError = true)]
    public static extern bool DeleteFile(string path);

    [DllImport("kernel32.dll", EntryPoint = "MoveFileW", CharSet = CharSet.Unicode, SetLastError = true)]
    public static extern bool MoveFile(string from, string to);

    /// <summary>
    /// A find handle must be closed with FindClose rather than CloseHandle, which is why it is
    /// wrapped in SafeFindHandle.
    /// </summary>
    [DllImport("kernel32.dll", EntryPoint = "FindFirstFileW", CharSet = CharSet.Unicode, SetLastError = true)]
    public static extern SafeFindHandle FindFirstFile(string pattern, out FindData data);

    [DllImport("kernel32.dll", EntryPoint = "FindNextFileW", CharSet = CharSet.Unicode, SetLastError = true)]
    public static extern bool FindNextFile(SafeFindHandle handle, out FindData data);

    [DllImport("kernel32.dll", SetLastError = true)]
    private static extern bool FindClose(IntPtr handle);

    [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
    public static extern bool SetForegroundWindow(IntPtr window);

    [DllImport("user32.dll", EntryPoint = "SendMessageW")]
    public static extern IntPtr SendMessage(IntPtr window, uint message, IntPtr wParam, IntPtr lParam);

    /// <summary>
    /// This overload marshals the struct by reference, so the header control can both read it and
    /// fill it in.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "SendMessageW")]
    public static extern IntPtr SendMessage(IntPtr window, uint message, IntPtr wParam, ref HeaderItem lParam);

    [DllImport("user32.dll")]
    private static extern IntPtr GetOpenClipboardWindow();

    [DllImport("user32.dll")]
    private static extern int GetWindowThreadProcessId(IntPtr window, out int processId);

    /// <summary>The process that holds the clipboard open, or null when none does.</summary>
    public static Process GetClipboardOwnerProcess()
    {
        IntPtr window = GetOpenClipboardWindow();
        // A zero window means no window has the clipboard open.
        if (window == IntPtr.Zero) return null;
        GetWindowThreadProcessId(window, out int processId);
        return Process.GetProcessById(processId);
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    private struct ShellFileInfo
    {
        public IntPtr Icon;
        public int IconIndex;
        public uint Attributes;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string DisplayName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string TypeName;
    }

    [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
    private static extern IntPtr SHGetFileInfo(string path, uint attributes, ref ShellFileInfo info, uint size, uint flags);

    [DllImport("user32.dll")]
    private static extern bool DestroyIcon(IntPtr icon);

    // SHGFI_ICON | SHGFI_SMALLICON | SHGFI_USEFILEATTRIBUTES, and SHGFI_TYPENAME | SHGFI_USEFILEATTRIBUTES;
    // 0x80 = FILE_ATTRIBUTE_NORMAL, so the file itself need not exist.
    /// <summary>The small shell icon of a file extension, or null (always null outside Windows, which has no shell32).</summary>
    public static System.Drawing.Icon GetExtensionIcon(string extension)
    {
        if (Environment.OSVersion.Platform != PlatformID.Win32NT) return null;
        ShellFileInfo info = new ShellFileInfo();
        // A zero return or a zero icon handle both mean no icon was produced.
        if (SHGetFileInfo(extension, 0x80, ref info, (uint)Marshal.SizeOf(info), 0x100 | 0x1 | 0x10) == IntPtr.Zero || info.Icon == IntPtr.Zero) return null;
        // Icon.FromHandle does not own the handle, so cloning makes an independent copy that
        // survives DestroyIcon freeing the shell's icon on the next line.
        System.Drawing.Icon icon = (System.Drawing.Icon)System.Drawing.Icon.FromHandle(info.Icon).Clone();
        DestroyIcon(info.Icon);
        return icon;
    }

    /// <summary>The shell type name of a file extension.</summary>
    public static string GetExtensionTypeName(string extension)
    {
        ShellFileInfo info = new ShellFileInfo();
        // The return value is ignored; the type name comes back only in the struct.
        SHGetFileInfo(extension, 0x80, ref info, (uint)Marshal.SizeOf(info), 0x400 | 0x10);
        return info.TypeName;
    }

    public static bool Is64BitOperatingSystem() => Environment.Is64BitOperatingSystem;

    /// <summary>The taskbar progress bar exists from Windows 7 (6.1) on, for a real window.</summary>
    public static bool IsTaskbarAvailable(IntPtr window) =>
        window != IntPtr.Zero && Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version >= new Version(6, 1);

    /// <summary>
    /// Shared by every caller through Taskbar and created on the first read.
    /// </summary>
    private static ITaskbarList3 taskbar;

    public static ITaskbarList3 Taskbar
    {
        get
        {
            if (taskbar == null)
            {
                taskbar = (ITaskbarList3)new TaskbarInstance();
                // ITaskbarList3 requires HrInit before any other method is used.
                taskbar.HrInit();
            }
            return taskbar;
        }
    }

    public sealed class SafeFindHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        /// <summary>
        /// The private constructor is used by the marshaller. Passing true makes the handle owned,
        /// so ReleaseHandle closes it exactly once.
        /// </summary>
        private SafeFindHandle() : base(true) { }

        protected override bool ReleaseHandle() => FindClose(handle);
    }

    /// <summary>
    /// Methods must be declared in the native vtable order, including those from the base
    /// interfaces; reordering or inserting members would call the wrong slots.
    /// </summary>
    [ComImport, Guid("ea1afb91-9e28-4b86-90e9-9e9f8a5eefaf"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ITaskbarList3
    {
        void HrInit();
        void AddTab(IntPtr window);
        void DeleteTab(IntPtr window);
        void ActivateTab(IntPtr window);
        void SetActiveAlt(IntPtr window);
        void MarkFullscreenWindow(IntPtr window, [MarshalAs(UnmanagedType.Bool)] bool fullscreen);
        void SetProgressValue(IntPtr window, ulong completed, ulong total);
        void SetProgressState(IntPtr window, int state);
    }

    /// <summary>
    /// Constructing this ComImport class creates the COM object through its CLSID, and casting it
    /// to ITaskbarList3 queries for that interface.
    /// </summary>
    [ComImport, Guid("56FDF344-FD6D-11d0-958A-006097C9A090"), ClassInterface(ClassInterfaceType.None)]
    private class TaskbarInstance { }
}
