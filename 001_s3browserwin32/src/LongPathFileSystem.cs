using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Web;

/// <summary>
/// Easy to use file system helper functions supporting unlimited file and path lengths.
/// </summary>
public static class LongPathFileSystem {
    #region Private data
    private static readonly string s_LongPathPrefix = StringTable.a(26782);
    private const uint GenericRead = 0x80000000u;
    private const uint GenericWrite = 0x40000000u;
    private const uint GenericAll = 0x10000000u;
    #endregion
    #region Public functions

    /// <summary>
    /// Combines two pats using the Path.Combine method handling
    /// the long path if needed.
    /// </summary>
    /// <param name="a_Path1Str">First, or the origin path.</param>
    /// <param name="a_Path2Str">Second, or additional path to combine.</param>
    /// <returns>Returns the combined file system path.</returns>
    public static string ResolveRelativePath( string a_Path1Str, string a_Path2Str ) {
        // Convert the paths into OS native ones.
        var path1Str = NormalizePath(a_Path1Str);
        // Process all separator chars from the end of the path; a leading one roots it.
        var path1ProcessedStr = path1Str.TrimEnd(Path.DirectorySeparatorChar);

        // Combine the paths and process all separator chars from the end of the result.
        var path2Str = NormalizePath(path1ProcessedStr + Path.DirectorySeparatorChar + a_Path2Str);
        var resultStr = path2Str.TrimEnd(Path.DirectorySeparatorChar);
        // The extended prefix is put back when the first path carried it and the result no longer
        // does.
        if ( a_Path1Str.StartsWith( s_LongPathPrefix ) &&
             ( !resultStr.StartsWith( s_LongPathPrefix ) ) ) {
            resultStr = resultStr.Insert( 0, s_LongPathPrefix );
        }

        return resultStr;
    } // ResolveRelativePath

    /// <summary>
    /// Gets the parent directory's path from the specified file path string.
    /// </summary>
    /// <param name="a_PathStr">Path string to get the parent from.</param>
    /// <returns>Returns the parent directory path.</returns>
    public static string GetDirectoryPath( string a_PathStr ) {
        var parentPathStr = NormalizePath(a_PathStr);
        // 248 is the length at which the standard directory APIs stop accepting a path on this
        // framework; at or above it the parent is cut off by hand. The loop body always returns,
        // so it runs at most once and acts as an if.
        while ( parentPathStr.Length >= 248 ) {
            var separatorPos = parentPathStr.LastIndexOf(Path.DirectorySeparatorChar);
            // A separator at index 0 or none at all means there is no parent to cut to; null is
            // returned after logging.
            if ( 0 >= separatorPos ) {
                Logger.Instance.LogError(StringTable.a(26979));
                return null;
            }

            return parentPathStr.Substring(0, separatorPos);
        }

        return Path.GetDirectoryName(parentPathStr);
    } // GetDirectoryPath

    /// <summary>
    /// Makes sure the specified directory exists, creating it and its parents if needed.
    /// </summary>
    /// <param name="a_PathStr">The directory path to ensure.</param>
    /// <returns>Returns true if the directory exists or was created, otherwise returns false.</returns>
    public static bool EnsureDirectoryExists( string a_PathStr ) {
        try {
            if ( DirectoryExists( a_PathStr ) ) {
                return true;
            }

            if ( CreateDirectory( a_PathStr ) ) {
                return true;
            }

            // Creation failed, so the parent is built first and then this directory is retried.
            // Each recursion step strips one trailing segment, and it stops when no separator
            // remains past index 0.
            var separatorPos = a_PathStr.LastIndexOf(Path.DirectorySeparatorChar);
            if ( 0 >= separatorPos ) {
                return false;
            }

            var parentPathStr = a_PathStr.Substring(0, separatorPos);
            // The parent must exist before the child is retried; the short-circuit skips the retry
            // when the parent could not be made.
            return EnsureDirectoryExists( parentPathStr ) && CreateDirectory( a_PathStr );
        } catch ( IOException exception ) {
            Logger.Instance.LogError(StringTable.a(27066) + exception );
        }

        return false;
    } // EnsureDirectoryExists

    /// <summary>
    /// Creates the specified directory.
    /// </summary>
    /// <param name="a_PathStr">The directory path to create.</param>
    /// <returns>Returns true if the directory exists or was created, otherwise returns false.</returns>
    public static bool CreateDirectory( string a_PathStr ) {
        var dirPathStr = NormalizePath(a_PathStr);
        if ( DirectoryExists( dirPathStr ) ) {
            return true;
        }

        // Paths of 248 characters or more go to the native call with the long-path prefix; shorter
        // ones use Directory.CreateDirectory. The loop returns on its first pass.
        while ( dirPathStr.Length >= 248 ) {
            return NativeFileApi.CreateDirectory( PrepareLongPath( dirPathStr ), IntPtr.Zero );
        }

        return null != Directory.CreateDirectory( dirPathStr );
    } // CreateDirectory

    /// <summary>
    /// Checks if the directory at the specified path exists.
    /// </summary>
    /// <param name="a_PathStr">The directory path to check.</param>
    /// <returns>Returns true if the directory exists, otherwise returns false.</returns>
    public static bool DirectoryExists( string a_PathStr ) {
        var dirPathStr = NormalizePath(a_PathStr);
        // The native attribute lookup returns a negative value when the item is missing, so any
        // non-negative result counts as existing, whether it is a file or a directory.
        while ( dirPathStr.Length >= 248 ) {
            return NativeFileApi.GetFileAttributes( PrepareLongPath( dirPathStr ) ) >= 0;
        }

        return Directory.Exists( dirPathStr );
    } // DirectoryExists

    /// <summary>
    /// Checks if the file at the specified path exists.
    /// </summary>
    /// <param name="a_PathStr">The file path to check.</param>
    /// <returns>Returns true if the file exists, otherwise returns false.</returns>
    public static bool FileExists( string a_PathStr ) {
        var filePathStr = NormalizePath(a_PathStr);
        // This test accepts any existing item, including a directory, unlike File.Exists for short
        // paths.
        while ( filePathStr.Length >= 248 ) {
            return NativeFileApi.GetFileAttributes( PrepareLongPath( filePathStr ) ) >= 0;
        }

        return File.Exists( filePathStr );
    } // FileExists

    /// <summary>
    /// Checks if the specified path points to a directory.
    /// </summary>
    /// <param name="a_PathStr">The path to check.</param>
    /// <returns>Returns true if the path is a directory, otherwise returns false.</returns>
    public static bool IsDirectory( string a_PathStr ) {
        try {
            var itemPathStr = NormalizePath(a_PathStr);
            while ( itemPathStr.Length >= 248 ) {
                // 16 is the directory bit of the file attributes, the same value as
                // FileAttributes.Directory.
                var attributes = NativeFileApi.GetFileAttributes( PrepareLongPath( itemPathStr ) );
                return ( attributes >= 0 ) && ( 0L != ( attributes & 16L ) );
            }

            return 0 != ( File.GetAttributes( itemPathStr ) & FileAttributes.Directory );
        } catch ( ArgumentException ) {
            return false;
        } catch ( Exception exception ) {
            Logger.Instance.LogWarning(StringTable.a(27079) + exception );
            return false;
        }
    } // IsDirectory

    /// <summary>
    /// Checks if the specified path has the long path prefix.
    /// </summary>
    /// <param name="a_PathStr">The path to check.</param>
    /// <returns>Returns true if prefixed, false otherwise.</returns>
    public static bool HasExtendedPathPrefix( string a_PathStr ) {
        return a_PathStr.StartsWith( s_LongPathPrefix );
    } // HasExtendedPathPrefix

    /// <summary>
    /// Checks if the specified path has the special root of the following form:
    /// c:\
    /// </summary>
    /// <param name="a_PathStr">The path string to check.</param>
    /// <returns>Returns true if the specified path has a special root, false otherwise.</returns>
    public static bool IsRootedPath( string a_PathStr ) {
        // The caller must pass at least three characters; shorter input makes the indexing throw.
        if ( ( char.IsLetter( a_PathStr[ 0 ] ) ) &&
             ( ':' == a_PathStr[ 1 ] ) &&
             ( '\\' == a_PathStr[ 2 ] ) ) {
            return true;
        }

        return false;
    } // IsRootedPath

    /// <summary>
    /// Lists the file system entries within the specified parent directory.
    /// </summary>
    /// <param name="a_PathStr">The full path to the parent directory.</param>
    /// <returns>An array of the full names (including paths) for the entries in the specified path, or an empty array if no entries are found.</returns>
    public static string[] ListEntries( string a_PathStr ) {
        return EnumerateEntries( a_PathStr, StringTable.a(34000) );
    } // ListEntries

    /// <summary>
    /// Lists the file system entries within the specified parent directory matching the filter.
    /// </summary>
    /// <param name="a_PathStr">The full path to the parent directory.</param>
    /// <param name="a_Filter">A filter string used to select entries to retrieve.</param>
    /// <returns>An array of the full names (including paths) for the entries in the specified path, or an empty array if no entries are found.</returns>
    public static string[] EnumerateEntries( string a_PathStr, string a_Filter ) {
        var parentPathStr = NormalizePath(a_PathStr);
        // Short paths go through Directory.GetFileSystemEntries. Long ones are enumerated natively
        // on the parent joined with the filter.
        while ( parentPathStr.Length < 248 ) {
            return Directory.GetFileSystemEntries( parentPathStr, a_Filter );
        }

        NativeFileApi.FindData findData;
        var findHandlePtr = NativeFileApi.FindFirstFile( PrepareLongPath( parentPathStr + Path.DirectorySeparatorChar + a_Filter ), out findData );
        if ( findHandlePtr.IsInvalid ) {
            throw new Win32Exception();
        }

        var directoriesList = new List<string>();
        try {
            do {
                // The two special entries for the current and parent directory are skipped; every
                // other name is returned joined to the parent path.
                if ( !findData.FileName.Equals( StringTable.a(32880) ) &&
                     !findData.FileName.Equals( StringTable.a(26949) ) ) {
                    directoriesList.Add( parentPathStr + Path.DirectorySeparatorChar + findData.FileName );
                }
            } while ( NativeFileApi.FindNextFile( findHandlePtr, out findData ) );

            // Enumeration stops when the next-file call returns false. Error 18 marks the normal
            // end of the list, so only other nonzero codes throw.
            var errorCode = Marshal.GetLastWin32Error();
            if ( ( 0 < errorCode ) && ( 18 != errorCode ) ) {
                throw new Win32Exception( errorCode );
            }
        } finally {
            // The find handle is closed even when an error is thrown mid-enumeration.
            findHandlePtr.Close();
        }

        return directoriesList.ToArray();
    } // EnumerateEntries

    /// <summary>
    /// Gets the file extension.
    /// </summary>
    /// <param name="a_PathStr">The full path to the file.</param>
    /// <returns>File extension as a string.</returns>
    public static string GetExtension( string a_PathStr ) {
        var parentPathStr = NormalizePath(a_PathStr);
        while ( parentPathStr.Length < 248 ) {
            return Path.GetExtension( parentPathStr );
        }

        // The last dot in the whole path is used, so for a long path a dot in a folder name can be
        // taken as the extension when the file name has none. The result includes the dot; for
        // example "...\\a.txt" gives ".txt".
        var separatorPos = parentPathStr.LastIndexOf('.');
        switch ( separatorPos ) {
            case 0:
            case -1:
                Logger.Instance.LogWarning(StringTable.a(27133));
                return null;

            default:
                return parentPathStr.Substring( separatorPos, parentPathStr.Length - separatorPos );
        }
    } // GetExtension

    /// <summary>
    /// Gets the file name and extension.
    /// </summary>
    /// <param name="a_PathStr">The full path to the file.</param>
    /// <returns>File name with the extension. If the path contains no file name, returns null.</returns>
    public static string GetFileName( string a_PathStr ) {
        var parentPathStr = NormalizePath(a_PathStr);
        while ( parentPathStr.Length < 248 ) {
            return Path.GetFileName( parentPathStr );
        }

        var separatorPos = parentPathStr.LastIndexOf(Path.DirectorySeparatorChar);
        switch ( separatorPos ) {
            case 0:
            case -1:
                Logger.Instance.LogWarning(StringTable.a(26636));
                return null;

            default:
                // The text after the last separator; a path ending in a separator gives an empty
                // string.
                return parentPathStr.Substring( separatorPos + 1, parentPathStr.Length - separatorPos - 1 );
        }
    } // GetFileName

    /// <summary>
    /// Gets the file size from the specified path.
    /// </summary>
    /// <param name="a_PathStr">The path to the file.</param>
    /// <returns>Returns the size of the file represented by its path.</returns>
    public static long GetFileSize( string a_PathStr ) {
        var parentPathStr = NormalizePath(a_PathStr);
        while ( parentPathStr.Length < 248 ) {
            return new FileInfo(parentPathStr).Length;
        }

        var handleFile = NativeFileApi.CreateFile( PrepareLongPath( parentPathStr ), GenericRead, FileShare.Read, IntPtr.Zero, FileMode.Open, FileAttributes.Normal, IntPtr.Zero );
        if ( handleFile.IsInvalid ) {
            throw new Win32Exception( StringTable.a(26704) );
        }

        long fileLogicalSize = 0;
        // The size is read through the open handle; the handle is closed only on success, since
        // both checks throw before reaching the close.
        if (!NativeFileApi.GetFileSizeEx(handleFile, out fileLogicalSize)) {
            throw new Win32Exception( StringTable.a(26700) );
        }

        handleFile.Close();
        return fileLogicalSize;
    } // GetFileSize

    /// <summary>
    /// Gets the last write time of the file system item located at the specified path.
    /// </summary>
    /// <param name="a_PathStr">The file system path to get last write time from.</param>
    /// <returns>Returns the last write time.</returns>
    public static DateTime GetLastWriteTime( string a_PathStr ) {
        var parentPathStr = NormalizePath(a_PathStr);
        while ( parentPathStr.Length < 248 ) {
            return new FileInfo(parentPathStr).LastWriteTime;
        }

        var handleFile = NativeFileApi.CreateFile( PrepareLongPath( parentPathStr ), GenericRead, FileShare.Read, IntPtr.Zero, FileMode.Open, FileAttributes.Normal, IntPtr.Zero );
        if ( handleFile.IsInvalid ) {
            throw new Win32Exception( StringTable.a(26704) );
        }

        NativeFileApi.FileTime fileCreationTime = new NativeFileApi.FileTime();
        NativeFileApi.FileTime fileLastWriteTime = new NativeFileApi.FileTime();
        if (!NativeFileApi.GetFileTime(handleFile, ref fileCreationTime, IntPtr.Zero, ref fileLastWriteTime)) {
            throw new Win32Exception( StringTable.a(26725) );
        }

        // A file time is two 32-bit halves; the high part is shifted left 32 and combined with the
        // low part. The native branch returns local time, matching the short-path branch's
        // FileInfo result.
        var dateTime = DateTime.FromFileTime(( ( long )fileLastWriteTime.High << 32 ) | fileLastWriteTime.Low);
        handleFile.Close();
        return dateTime;
    } // GetLastWriteTime

    /// <summary>
    /// Gets the creation time of the file system item located at the specified path.
    /// </summary>
    /// <param name="a_PathStr">The file system item to get the creation time from.</param>
    /// <returns>Returns the file system item creation time.</returns>
    public static DateTime GetCreationTime( string a_PathStr ) {
        var parentPathStr = NormalizePath(a_PathStr);
        while ( parentPathStr.Length < 248 ) {
            return new FileInfo(parentPathStr).CreationTime;
        }

        var handleFile = NativeFileApi.CreateFile( PrepareLongPath( parentPathStr ), GenericRead, FileShare.Read, IntPtr.Zero, FileMode.Open, FileAttributes.Normal, IntPtr.Zero );
        if ( handleFile.IsInvalid ) {
            throw new Win32Exception( StringTable.a(26704) );
        }

        NativeFileApi.FileTime fileCreationTime = new NativeFileApi.FileTime();
        NativeFileApi.FileTime fileLastWriteTime = new NativeFileApi.FileTime();
        if (!NativeFileApi.GetFileTime(handleFile, ref fileCreationTime, IntPtr.Zero, ref fileLastWriteTime)) {
            throw new Win32Exception( StringTable.a(26725) );
        }

        // Same split file-time assembly as for the last write time, and likewise local time as for
        // short paths.
        var dateTime = DateTime.FromFileTime(((long)fileCreationTime.High << 32) | fileCreationTime.Low);
        handleFile.Close();
        return dateTime;
    } // GetCreationTime

    /// <summary>
    /// Gets the attributes from the specified file.
    /// </summary>
    /// <param name="a_PathStr">The path to the file, whose attributes are to be retrieved.</param>
    /// <returns>Returns the file attributes.</returns>
    public static FileAttributes GetFileAttributes( string a_PathStr ) {
        var parentPathStr = NormalizePath(a_PathStr);
        while ( parentPathStr.Length < 248 ) {
            return File.GetAttributes( parentPathStr );
        }

        // A missing item gives a negative native result, which is cast directly into the flags
        // enum rather than raised as an error.
        return (FileAttributes) NativeFileApi.GetFileAttributes( PrepareLongPath( parentPathStr ) );
    } // GetFileAttributes

    /// <summary>
    /// Opens a file stream for writing only.
    /// </summary>
    /// <param name="a_PathStr">The full path of the file to open.</param>
    /// <returns>File write stream.</returns>
    public static FileStream OpenWrite( string a_PathStr ) {
        var filePathStr = NormalizePath(a_PathStr);
        while ( filePathStr.Length < 248 ) {
            // OpenOrCreate does not truncate, so existing bytes past the new end remain unless the
            // caller sets the length.
            return new FileStream( filePathStr, FileMode.OpenOrCreate, FileAccess.Write, FileShare.Read );
        }

        var hFile = NativeFileApi.CreateFile( PrepareLongPath( filePathStr ), GenericWrite, FileShare.Read, IntPtr.Zero, FileMode.OpenOrCreate, FileAttributes.Normal, IntPtr.Zero );

        if ( hFile.IsInvalid ) {
            throw new Win32Exception();
        }

        // The FileStream takes ownership of the native handle and closes it when disposed.
        return new FileStream( hFile, FileAccess.Write );
    } // OpenWrite

    /// <summary>
    /// Opens a file stream for reading only.
    /// </summary>
    /// <param name="a_PathStr">The full path of the file to open.</param>
    /// <returns>File read stream.</returns>
    public static FileStream OpenRead( string a_PathStr ) {
        var filePathStr = NormalizePath(a_PathStr);
        while ( filePathStr.Length < 248 ) {
            // ReadWrite sharing lets the file be opened while another writer holds it.
            return new FileStream( filePathStr, FileMode.Open, FileAccess.Read, FileShare.ReadWrite );
        }

        var hFile = NativeFileApi.CreateFile( PrepareLongPath( filePathStr ), GenericRead, FileShare.ReadWrite, IntPtr.Zero, FileMode.Open, FileAttributes.Normal, IntPtr.Zero );

        if ( hFile.IsInvalid ) {
            throw new Win32Exception();
        }

        return new FileStream( hFile, FileAccess.Read );
    } // OpenRead

    /// <summary>
    /// Opens a FileStream on the specified path, having the specified mode with read, write, or read/write access.
    /// </summary>
    /// <param name="a_PathStr">A relative or absolute path for the file that the current FileStream object will encapsulate.</param>
    /// <param name="a_Mode">A constant that determines how to open or create the file.</param>
    /// <param name="a_Access">A constant that determines how the file can be accessed by the FileStream object. This also determines the values returned by the FileStream.CanRead and FileStream.CanWrite properties. CanSeek is true if path specifies a disk file.</param>
    /// <param name="a_Share">A constant that determines how the file will be shared by processes.</param>
    /// <returns>Returns the file stream.</returns>
    public static FileStream OpenFile( string a_PathStr, FileMode a_Mode, FileAccess a_Access, FileShare a_Share ) {
        var parentStr = NormalizePath(a_PathStr);
        while ( parentStr.Length < 248 ) {
            return new FileStream( parentStr, a_Mode, a_Access, a_Share );
        }

        // Any access value not matched below keeps the all-access right.
        var desiredAccess = GenericAll;
        switch ( a_Access ) {
            case FileAccess.Read:
                desiredAccess = GenericRead;
                break;

            case FileAccess.ReadWrite:
                desiredAccess = GenericRead | GenericWrite;
                break;

            case FileAccess.Write:
                desiredAccess = GenericWrite;
                break;
        }

        // FileMode and FileShare are passed straight to the native call, since their numeric
        // values line up with the native creation and sharing arguments.
        var fileHandle = NativeFileApi.CreateFile( PrepareLongPath( parentStr ), desiredAccess, a_Share, IntPtr.Zero, a_Mode, FileAttributes.Normal, IntPtr.Zero );
        if ( fileHandle.IsInvalid ) {
            throw new Win32Exception();
        }

        return new FileStream( fileHandle, a_Access );
    } // OpenFile

    /// <summary>
    /// Deletes the specified file, retrying once after a short delay if the file is in use.
    /// </summary>
    /// <param name="a_PathStr">The name of the file to be deleted. Wildcard characters are not supported.</param>
    /// <exception cref="System.UnauthorizedAccessException">If the operation is not allowed by the OS.</exception>
    /// <exception cref="System.ArgumentException">If the path is a zero-length string, contains only white space, or contains one or more of the invalid characters defined in the InvalidPathChars array.</exception>
    /// <exception cref="System.ArgumentNullException">If path is null.</exception>
    /// <exception cref="System.IO.PathTooLongException">If the specified path, file name, or both exceed the system-defined maximum length.</exception>
    /// <exception cref="System.IO.DirectoryNotFoundException">If the specified path is invalid (for example, it is on an unmapped drive).</exception>
    /// <exception cref="System.IO.IOException">The specified file is in use.</exception>
    public static void DeleteFileWithRetry( string a_PathStr ) {
        try {
            DeleteFile(a_PathStr);
        }
        catch ( IOException ) {
            // A single retry after one second, for files briefly held by another process; a second
            // failure reaches the caller.
            Thread.Sleep(1000);
            DeleteFile(a_PathStr);
        }
    } // DeleteFileWithRetry

    /// <summary>
    /// Deletes the specified file.
    /// </summary>
    /// <param name="a_PathStr">The name of the file to be deleted. Wildcard characters are not supported.</param>
    /// <exception cref="System.UnauthorizedAccessException">If the operation is not allowed by the OS.</exception>
    /// <exception cref="System.ArgumentException">If the path is a zero-length string, contains only white space, or contains one or more of the invalid characters defined in the InvalidPathChars array.</exception>
    /// <exception cref="System.ArgumentNullException">If path is null.</exception>
    /// <exception cref="System.IO.PathTooLongException">If the specified path, file name, or both exceed the system-defined maximum length.</exception>
    /// <exception cref="System.IO.DirectoryNotFoundException">If the specified path is invalid (for example, it is on an unmapped drive).</exception>
    /// <exception cref="System.IO.IOException">The specified file is in use.</exception>
    public static void DeleteFile( string a_PathStr ) {
        var parentPathStr = NormalizePath(a_PathStr);
        while ( parentPathStr.Length < 248 ) {
            File.Delete( parentPathStr );
            return;
        }

        // A failed long-path delete is raised as an IOException, like the managed delete; a file
        // that is already gone (error 2) is no error, as for File.Delete.
        if ( !NativeFileApi.DeleteFile(PrepareLongPath(parentPathStr)) ) {
            var error = new Win32Exception();
            if ( 2 != error.NativeErrorCode ) {
                throw new IOException( error.Message, error );
            }
        }
    } // DeleteFile

    /// <summary>
    /// Moves a file to a new location, replacing an existing destination file.
    /// </summary>
    /// <param name="a_OriginPathStr">The path of the file to move.</param>
    /// <param name="a_DestinationPathStr">The path to the new location.</param>
    public static void MoveFile( string a_OriginPathStr, string a_DestinationPathStr ) {
        // The destination is removed first because File.Move does not overwrite an existing file.
        if ( FileExists( a_DestinationPathStr ) ) {
            DeleteFileWithRetry( a_DestinationPathStr );
        }

        var originPathStr = NormalizePath(a_OriginPathStr);
        var destPathStr = NormalizePath(a_DestinationPathStr);
        // The managed move is used only when both paths are short; if either is long, both go
        // through the native move.
        if ( ( originPathStr.Length < 248 ) && ( destPathStr.Length < 248 ) ) {
            try {
                File.Move( originPathStr, destPathStr );
            } catch ( IOException ) {
                // The destination may have reappeared between the delete and the move, so it is
                // deleted once more before a single retry.
                if ( FileExists( a_DestinationPathStr ) ) {
                    DeleteFileWithRetry( a_DestinationPathStr );
                }

                File.Move( originPathStr, destPathStr );
            }

            return;
        }

        if ( !NativeFileApi.MoveFile( PrepareLongPath( originPathStr ), PrepareLongPath( destPathStr ) ) ) {
            var error = new Win32Exception();
            throw new IOException( error.Message, error );
        }
    } // MoveFile

    /// <summary>
    /// Makes the path unified to be handled by
    /// the file system functions.
    /// </summary>
    /// <param name="a_PathStr">The path to make unified.</param>
    /// <returns>Returns a unified path string.</returns>
    public static string NormalizePath( string a_PathStr ) {
        string invalidCharStr;
        string encodedCharStr;
        char[] invalidPathChars;
        var unifiedPathStr = PrepareSeparators( a_PathStr );

        var colonPos = unifiedPathStr.LastIndexOf(':');
        // Only a colon at index 1 (the drive letter) is kept; every later colon is replaced,
        // scanning right to left so earlier positions stay valid after each edit. A colon at index
        // 0 is also left in place.
        while ( 1 < colonPos ) {
            unifiedPathStr = unifiedPathStr.Remove( colonPos, 1 );
            unifiedPathStr = unifiedPathStr.Insert( colonPos, StringTable.a(26770) );
            colonPos = unifiedPathStr.LastIndexOf(':');
        }

        // Fast path: when no invalid path character is present, the separator and colon handling
        // above is the whole result.
        if ( -1 == unifiedPathStr.IndexOfAny( Path.GetInvalidPathChars() ) ) {
            return unifiedPathStr;
        }

        foreach ( var invalidChar in Path.GetInvalidPathChars() ) {
            if ( -1 == unifiedPathStr.IndexOf( invalidChar ) ) {
                continue;
            }

            invalidPathChars = new char[1];
            invalidPathChars[ 0 ] = invalidChar;
            invalidCharStr = new string( invalidPathChars );
            // Each invalid character is URL-encoded and upper-cased, so the result is a percent
            // escape of the character's byte value in hex rather than the character itself.
            encodedCharStr = Encoding.ASCII.GetString( HttpUtility.UrlEncodeToBytes( invalidCharStr ) ).ToUpper();
            unifiedPathStr = unifiedPathStr.Replace( invalidCharStr, encodedCharStr );
        }

        return unifiedPathStr;
    } // NormalizePath

    /// <summary>
    /// Inserts the long path prefix into path if needed.
    /// </summary>
    /// <param name="a_PathStr">Path to prepare.</param>
    /// <returns>Returns the prepared path.</returns>
    static string PrepareLongPath( string a_PathStr ) {
        // Every long path receives a leading prefix; a path that already carries the extended
        // prefix gets a different one.
        return ( (!HasExtendedPathPrefix(a_PathStr)) ? ( NativeFileApi.LongPathPrefix + a_PathStr ) : ( NativeFileApi.UncPathPrefix + a_PathStr ) );
    } // PrepareLongPath

    /// <summary>
    /// Prepares the path converting all path separators into OS ones.
    /// </summary>
    /// <param name="a_PathStr">The path to prepare.</param>
    /// <returns>Returns the prepared path.</returns>
    static string PrepareSeparators( string a_PathStr ) {
        // Separators are rewritten only when the path contains the API suffix, and only its first
        // character is replaced throughout the path.
        var foundPos = a_PathStr.IndexOf(ApiContext.ApiSuffix);
        return ( 0 <= foundPos ) ? a_PathStr.Replace( ApiContext.ApiSuffix[ 0 ], Path.DirectorySeparatorChar ) : a_PathStr;
    } // PrepareSeparators
    #endregion
} // LongPathFileSystem
