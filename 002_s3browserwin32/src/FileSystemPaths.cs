/*
 * Wraps file and directory operations so callers can pass paths of any length. Most methods first
 * run the path through NormalizePath. When the result is shorter than MAX_PATH they use the .NET
 * File, Directory and Path APIs; otherwise they call NativeFileMethods with a path prefixed by
 * ToNativePath. NormalizePath turns link delimiters into local separators, replaces colons past
 * the drive position and encodes characters .NET rejects, so both branches see the same text.
 * Failures surface as exceptions, null or false depending on the method, and the only shared state
 * is the read-only prefix loaded from StringTable.
 */
using System;
using System.IO;

using System.Collections.Generic;
using System.ComponentModel;

using System.Threading;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using System.Web;

public static class FileSystemPaths {
    /// <summary>
    /// Length threshold for every short/long branch here: a normalized path of 248 or more
    /// characters takes the native route, one of 247 stays on the managed API.
    /// </summary>
    private const int MAX_PATH = 248;
    private const uint GENERIC_READ = 0x80000000;
    private const uint GENERIC_WRITE = 0x40000000;
    private const uint GENERIC_ALL = 0x10000000;
    private const long FILE_ATTRIBUTE_DIRECTORY = 0x10;
    /// <summary>
    /// Win32 code that FindNextFile leaves when a listing simply ran out of entries, so it is not
    /// treated as a failure.
    /// </summary>
    private const int ERROR_NO_MORE_FILES = 18;

    public static string CombinePath(string basePath, string relativePath) {
        // Trailing separators are trimmed so the join adds exactly one separator between the
        // parts.
        string trimmedBase = NormalizePath(basePath).TrimEnd(Path.DirectorySeparatorChar);
        // The relative part is normalized together with the base, so delimiters, colons and
        // invalid characters in it are rewritten too.
        string combined = NormalizePath(trimmedBase + Path.DirectorySeparatorChar + relativePath).TrimEnd(Path.DirectorySeparatorChar);
        string result = combined;
        // If normalizing and trimming dropped the long-path prefix the base started with, it is
        // put back at the front so later calls still see the path as prefixed.
        if (basePath.StartsWith(LongPathPrefix) && !result.StartsWith(LongPathPrefix))
            result = result.Insert(0, LongPathPrefix);
        return result;
    }

    /// <summary>
    /// Read once when the class is first used. HasLongPathPrefix, CombinePath and ToNativePath
    /// compare against it.
    /// </summary>
    private static readonly String LongPathPrefix = StringTable.Get(25283);

    public static string GetParentDirectory(string path) {
        string normalized = NormalizePath(path);
        // The while body always returns, so it acts as an if. Long paths are cut by hand because
        // the managed Path helpers are not used above the threshold.
        while (normalized.Length >= MAX_PATH) {
            int separatorIndex = normalized.LastIndexOf(Path.DirectorySeparatorChar);
            // A separator at index 0, or none at all, leaves no parent to return, so a warning is
            // logged and null comes back instead.
            if (separatorIndex > 0) {
                return normalized.Substring(0, separatorIndex);
            }
            Logger.Instance.Warn(StringTable.Get(25528));
            return null;
        }
        return Path.GetDirectoryName(normalized);
    }

    public static bool EnsureDirectoryExists(string path) {
        try {
            // Recursive: if the directory is missing and cannot be made directly, the parent chain
            // is ensured first and then this directory is created. For example, for A\B\C with
            // only A present, C fails, the call recurses to B, which is created, and then C is
            // created.
            if (DirectoryExists(path)) {
                return true;
            }
            else if (TryCreateDirectory(path)) {
                return true;
            }
            int separatorIndex = path.LastIndexOf(Path.DirectorySeparatorChar);
            // A path with no separator past index 0 has no parent to climb to, so the method falls
            // through to false.
            if (separatorIndex > 0) {
                string parent = path.Substring(0, separatorIndex);
                return EnsureDirectoryExists(parent) ? TryCreateDirectory(path) : false;
            }
        }
        catch (IOException ex) {
            // Only IOException is caught here; other exceptions thrown while creating the
            // directory reach the caller.
            Logger.Instance.Warn(StringTable.Get(25575) + ex.ToString());
            return false;
        }
        return false;
    }

    public static bool TryCreateDirectory(string path) {
        string normalized = NormalizePath(path);
        if (DirectoryExists(normalized))
            return true;
        while (normalized.Length >= MAX_PATH)
            return NativeFileMethods.CreateDirectory(ToNativePath(normalized), IntPtr.Zero);
        return Directory.CreateDirectory(normalized) != null;
    }

    public static bool DirectoryExists(string path) {
        string normalized = NormalizePath(path);
        while (normalized.Length >= MAX_PATH)
            return NativeFileMethods.GetFileAttributes(ToNativePath(normalized)) >= 0;
        return Directory.Exists(normalized);
    }

    public static bool FileExists(string path) {
        string normalized = NormalizePath(path);
        while (normalized.Length >= MAX_PATH)
            return NativeFileMethods.GetFileAttributes(ToNativePath(normalized)) >= 0;
        return File.Exists(normalized);
    }

    public static bool IsDirectoryPath(string path) {
        try {
            string normalized = NormalizePath(path);
            while (normalized.Length >= MAX_PATH)
            {
                long attributes = NativeFileMethods.GetFileAttributes(ToNativePath(normalized));
                // A directory needs both a valid (non-negative) attribute value and the directory
                // bit set.
                return attributes >= 0 && (attributes & FILE_ATTRIBUTE_DIRECTORY) != 0;
            }

            return (File.GetAttributes(normalized) & FileAttributes.Directory) != 0;
        }
        catch (ArgumentException)
        {
            // An ArgumentException from File.GetAttributes means a path the API will not accept,
            // and is reported as not a directory without logging. Any other failure, such as a
            // missing path, is logged as an error and also gives false.
            return false;
        }
        catch (Exception ex)
        {
            Logger.Instance.Error(StringTable.Get(25348) + ex);
            return false;
        }
    }

    public static bool HasLongPathPrefix(string path) {
        return path.StartsWith(LongPathPrefix);
    }

    public static bool IsAbsolutePath(string path) {
        // Only drive-letter form counts, e.g. C:\data gives true, while C:data, \\server\share and
        // a path with the long-path prefix give false.
        return path.Length >= 3 && Char.IsLetter(path[0]) && ':' == path[1] && '\\' == path[2];
    }

    public static string[] GetAllEntries(string path) {
        return GetEntriesMatching(path, StringTable.Get(36361));
    }

    public static string[] GetEntriesMatching(string path, string filter) {
        string safe_path = NormalizePath(path);
        // Short paths use the managed listing. Long paths are enumerated with
        // FindFirstFile/FindNextFile, and each hit is joined back onto the normalized directory to
        // give full paths, just as the managed listing returns.
        while (safe_path.Length < MAX_PATH)
            return Directory.GetFileSystemEntries(safe_path, filter);
        NativeFileMethods.FindData fd;
        NativeFileMethods.FindHandle dirHandle = NativeFileMethods.FindFirstFile(ToNativePath($"{safe_path}{Path.DirectorySeparatorChar}{filter}"), out fd);
        // An invalid first handle throws a Win32Exception built from the last Win32 error.
        if (dirHandle.IsInvalid)
            throw new Win32Exception();

        var results = new List<String>();
        try {
            do {
                // Two names taken from the string table are left out of the results; every other
                // entry is added.
                if (!fd.FileName.Equals(StringTable.Get(35620)) && !fd.FileName.Equals(StringTable.Get(25478)))
                    results.Add(safe_path + Path.DirectorySeparatorChar + fd.FileName);
            } while (NativeFileMethods.FindNextFile(dirHandle, out fd));

            // The loop ends when FindNextFile returns false. Only an error other than
            // ERROR_NO_MORE_FILES is raised, after the finally block has closed the search handle.
            int err = Marshal.GetLastWin32Error();
            if (err > 0 && err != ERROR_NO_MORE_FILES)
                throw new Win32Exception(err);

        } finally
        {
            dirHandle.Close();
        }

        return results.ToArray();
    }

    public static String GetExtension(string path) {
        string normalized = NormalizePath(path);
        while (normalized.Length >= MAX_PATH) {
            int dotIndex = normalized.LastIndexOf('.');
            // The returned extension keeps its dot, e.g. ...\report.txt gives .txt. With no dot
            // past index 0, an error is logged and null is returned.
            if (dotIndex > 0) {
                return normalized.Substring(dotIndex, normalized.Length - dotIndex);
            }

            Logger.Instance.Error(StringTable.Get(25390));
            return null;
        }
        return Path.GetExtension(normalized);
    }

    public static string GetFileName(string path) {
        string normalized = NormalizePath(path);
        while (normalized.Length >= MAX_PATH) {
            int separatorIndex = normalized.LastIndexOf(Path.DirectorySeparatorChar);
            if (separatorIndex > 0) {
                // Everything after the last separator is returned, e.g. ...\dir\file.bin gives
                // file.bin.
                return normalized.Substring(separatorIndex + 1, normalized.Length - separatorIndex - 1);
            }

            Logger.Instance.Error(StringTable.Get(25437));
            return null;
        }
        return Path.GetFileName(normalized);
    }

    public static Int64 GetFileSize(string path) {
        var safe_path = NormalizePath(path);
        while (safe_path.Length >= MAX_PATH)
        {
            // The file is opened for reading, sharing read access with others. The size comes from
            // GetFileSizeEx as a 64-bit count, so files larger than 4 GB are reported correctly.
            SafeFileHandle fileHandle = NativeFileMethods.CreateFile(ToNativePath(safe_path), GENERIC_READ, FileShare.Read, System.IntPtr.Zero, FileMode.Open, FileAttributes.Normal, System.IntPtr.Zero);
            if (fileHandle.IsInvalid)
                throw new Win32Exception(StringTable.Get(25225));

            long result = 0;
            if (!NativeFileMethods.GetFileSizeEx(fileHandle, out result))
                throw new Win32Exception(StringTable.Get(25245));

            fileHandle.Close();
            return result;
        }

        return new FileInfo(safe_path).Length;
    }

    public static DateTime GetLastWriteTime(string path) {
        var safe_path = NormalizePath(path);
        while (safe_path.Length >= MAX_PATH)
        {
            SafeFileHandle fileHandle = NativeFileMethods.CreateFile(ToNativePath(safe_path), GENERIC_READ, FileShare.Read, System.IntPtr.Zero, FileMode.Open, FileAttributes.Normal, System.IntPtr.Zero);
            if (fileHandle.IsInvalid)
                throw new Win32Exception(StringTable.Get(25225));

            NativeFileMethods.FileTimePair Ctime, Atime;
            Ctime = new NativeFileMethods.FileTimePair();
            Atime = new NativeFileMethods.FileTimePair();
            // The time value read into the third slot, held in Atime, is the one turned into the
            // result. The two 32-bit halves are joined as High << 32 | Low, and
            // DateTime.FromFileTime converts the result to local time.
            if (!NativeFileMethods.GetFileTime(fileHandle, ref Ctime, IntPtr.Zero, ref Atime))
                throw new Win32Exception(StringTable.Get(25254));

            DateTime lastWriteTime = DateTime.FromFileTime(((long)Atime.High << 32) | Atime.Low);
            fileHandle.Close();
            return lastWriteTime;
        }
        // Short paths report local time, as the native branch above does.
        return new FileInfo(safe_path).LastWriteTime;
    }

    public static DateTime GetCreationTime(string path) {
        var safe_path = NormalizePath(path);
        while (safe_path.Length >= MAX_PATH)
        {
            SafeFileHandle fileHandle = NativeFileMethods.CreateFile(ToNativePath(safe_path), GENERIC_READ, FileShare.Read, System.IntPtr.Zero, FileMode.Open, FileAttributes.Normal, System.IntPtr.Zero);
            if (fileHandle.IsInvalid)
                throw new Win32Exception(StringTable.Get(25225));

            NativeFileMethods.FileTimePair Ctime, Atime;
            Ctime = new NativeFileMethods.FileTimePair();
            Atime = new NativeFileMethods.FileTimePair();
            if (!NativeFileMethods.GetFileTime(fileHandle, ref Ctime, IntPtr.Zero, ref Atime))
                throw new Win32Exception(StringTable.Get(25254));

            // Ctime is the creation slot; this and the FileInfo path below both return local time.
            DateTime lastWriteTime = DateTime.FromFileTime(((long)Ctime.High << 32) | Ctime.Low);
            fileHandle.Close();
            return lastWriteTime;
        }
        return new FileInfo(safe_path).CreationTime;
    }

    public static FileAttributes GetFileAttributes(string path) {
        var safe_path = NormalizePath(path);
        while (safe_path.Length >= MAX_PATH)
            return (FileAttributes)NativeFileMethods.GetFileAttributes(ToNativePath(safe_path));
        return File.GetAttributes(safe_path);
    }

    public static FileStream OpenWrite(string path) {
        var safe_path = NormalizePath(path);
        while (safe_path.Length >= MAX_PATH)
        {
            SafeFileHandle handle = NativeFileMethods.CreateFile(ToNativePath(safe_path), GENERIC_WRITE, FileShare.Read,
                System.IntPtr.Zero, FileMode.OpenOrCreate, FileAttributes.Normal, System.IntPtr.Zero);
            if (handle.IsInvalid)
                throw new Win32Exception();

            // The FileStream takes over the handle, so disposing the stream closes it. The file is
            // created if missing and is not truncated.
            return new FileStream(handle, FileAccess.Write);
        }

        return new FileStream(safe_path, FileMode.OpenOrCreate, FileAccess.Write, FileShare.Read);
    }

    public static FileStream OpenRead(string path) {
        var safe_path = NormalizePath(path);
        while (safe_path.Length >= MAX_PATH)
        {
            SafeFileHandle handle = NativeFileMethods.CreateFile(ToNativePath(safe_path), GENERIC_READ, FileShare.ReadWrite,
                System.IntPtr.Zero, FileMode.Open, FileAttributes.Normal, System.IntPtr.Zero);
            if (handle.IsInvalid)
                throw new Win32Exception();

            return new FileStream(handle, FileAccess.Read);
        }

        return new FileStream(safe_path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
    }

    public static FileStream OpenFile(string path, FileMode mode, FileAccess access, FileShare share) {
        var safe_path = NormalizePath(path);
        while (safe_path.Length >= MAX_PATH) {
            // FileAccess is mapped to generic rights, and GENERIC_ALL is kept only for values
            // outside Read, Write and ReadWrite. The mode and share values are passed to
            // CreateFile unchanged.
            uint desiredAccess = GENERIC_ALL;
            if (FileAccess.Read == access)
                desiredAccess = GENERIC_READ;
            else if (FileAccess.Write == access)
                desiredAccess = GENERIC_WRITE;
            else if (FileAccess.ReadWrite == access)
                desiredAccess = GENERIC_READ | GENERIC_WRITE;

            SafeFileHandle handle = NativeFileMethods.CreateFile(ToNativePath(safe_path), desiredAccess, share, IntPtr.Zero, mode, FileAttributes.Normal,
                IntPtr.Zero);
            if (handle.IsInvalid)
                throw new Win32Exception();

            return new FileStream(handle, access);
        }

        return new FileStream(safe_path, mode, access, share);
    }

    public static void DeleteFileWithRetry(string path) {
        try {
            // One retry, one second after an IOException, for a file that may still be held open
            // briefly. A second failure reaches the caller.
            DeleteFile(path);
        }
        catch (IOException) {
            Thread.Sleep(1000);
            DeleteFile(path);
        }
    }

    public static void DeleteFile(string path) {
        string normalized = NormalizePath(path);
        // A failed long-path delete raises an IOException, as File.Delete does; a file that is
        // already gone (error 2) is no error.
        if (normalized.Length >= MAX_PATH) {
            if (!NativeFileMethods.DeleteFile(ToNativePath(normalized))) {
                var error = new Win32Exception();
                if (2 != error.NativeErrorCode)
                    throw new IOException(error.Message, error);
            }
        } else
            File.Delete(normalized);
    }

    private static string ToNativePath(string path) {
        // Paths that already carry the long-path prefix get the UNC prefix added in front; all
        // others get the local prefix.
        if (!HasLongPathPrefix(path))
            return NativeFileMethods.LocalPathPrefix + path;
        else
            return NativeFileMethods.UncPathPrefix + path;
    }

    private static string ToLocalSeparators(string path) {
        if (path.IndexOf(LinkHelper.Delimiter) >= 0) {
            // The whole delimiter string is looked for, but only its first character is replaced,
            // at every position where that character occurs.
            return path.Replace(LinkHelper.Delimiter[0], Path.DirectorySeparatorChar);
        }
        return path;
    }

    public static void MoveFile(string source, string destination) {
        // The destination is cleared first because File.Move and the native move are both called
        // without an overwrite option.
        if (FileExists(destination))
            DeleteFileWithRetry(destination);
        string sourcePath = NormalizePath(source);
        string destinationPath = NormalizePath(destination);
        // A long source or a long destination sends the move through the native call. A failed
        // native move raises a Win32Exception.
        while (sourcePath.Length >= MAX_PATH || destinationPath.Length >= MAX_PATH)
        {
            if (!NativeFileMethods.MoveFile(ToNativePath(sourcePath), ToNativePath(destinationPath)))
                throw new Win32Exception();
            return;
        }

        try {
            File.Move(sourcePath, destinationPath);
        }
        catch (IOException) {
            if (FileExists(destination))
                DeleteFileWithRetry(destination);
            File.Move(sourcePath, destinationPath);
        }
    }

    public static string NormalizePath(string path) {
        string normalized = ToLocalSeparators(path);

        // Colons at index 0 or 1 are kept so a drive letter survives. Each later colon, found from
        // the end, is replaced by a string-table value until none remain past index 1, e.g. C:\a:b
        // keeps C: and rewrites the colon before b.
        if (normalized.Length > 2 && normalized.LastIndexOf(':') > 1)
        {
            for (int colonIndex = normalized.LastIndexOf(':'); colonIndex > 1; colonIndex = normalized.LastIndexOf(':'))
            {
                normalized = normalized.Remove(colonIndex, 1);
                normalized = normalized.Insert(colonIndex, StringTable.Get(25295));
            }
        }

        // Acts as an if: a path with no invalid characters is returned as it is after the colon
        // step.
        while (-1 == normalized.IndexOfAny(Path.GetInvalidPathChars()))
            return normalized;
        char[] invalidChars = Path.GetInvalidPathChars();
        for (int index = 0; index < invalidChars.Length; ++index) {
            char invalid;
            invalid = invalidChars[index];
            while (-1 != normalized.IndexOf(invalid)) {
                String original, encoded;
                char[] chars = new char[1];
                chars[0] = invalid;
                original = new String(chars);
                // Each invalid character is swapped for its URL-encoded form in upper case. For
                // example, a tab becomes %09, and char 0x1F becomes %1f from the encoder and then
                // %1F.
                encoded = System.Text.Encoding.ASCII.GetString(HttpUtility.UrlEncodeToBytes(original)).ToUpper();
                normalized = normalized.Replace(original, encoded);
            }
        }

        return normalized;
    }
}
