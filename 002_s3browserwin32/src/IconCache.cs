/// <summary>
/// Hands out, for each file extension, the index of that extension's icon in one shared ImageList
/// that starts with two resource images. Index 1 is the fallback whenever no icon is found, added
/// or cached.
/// </summary>
public static class IconCache {
    /// <summary>
    /// Built on first use, so the two resource images take indexes 0 and 1 before any extension
    /// icon is added.
    /// </summary>
    private static System.Windows.Forms.ImageList IconList {
        get {
            if (imageList == null) {
                imageList = new System.Windows.Forms.ImageList();
                imageList.Images.Add(s3browser_win32.Properties.Resources.dt);
                imageList.Images.Add(s3browser_win32.Properties.Resources.cr);
            }
            return imageList;
        }
    }
    public static System.Windows.Forms.ImageList Icons {
        get {
            return IconList;
        }
    }
    public static int GetIconIndex(string fileName) {
        lock (indexCache) {
            int index = 1;
            // This check runs before the cache lookup, so once more than 256 extensions are
            // cached, every call returns 1, even for extensions already in the cache.
            if (indexCache.Count > 256) {
                return index;
            }
            string extension = null;
            try {
                extension = LongPathFileSystem.GetExtension(fileName);
            } catch (System.Exception ex) {
                Logger.Instance.LogError(StringTable.a(35237) + ex.ToString());
                return index;
            }
            if (string.IsNullOrEmpty(extension)) {
                return index;
            }
            if (indexCache.ContainsKey(extension)) {
                return indexCache[extension];
            }
            System.Drawing.Icon icon = NativeFileApi.GetExtensionIcon(extension);
            if (icon == null) {
                return index;
            }
            try {
                IconList.Images.Add(icon);
            } catch (System.InvalidOperationException ex) {
                Logger.Instance.LogWarning(ex.ToString());
                return index;
            }
            // The new icon is the last image, so its index is Count - 1. Holding the lock keeps
            // other calls here from adding an image in between.
            index = IconList.Images.Count - 1;
            indexCache.Add(extension, index);
            return index;
        }
    }
    private static System.Collections.Generic.Dictionary<string, int> indexCache = new System.Collections.Generic.Dictionary<string, int>();
    private static System.Windows.Forms.ImageList imageList = null;
}
