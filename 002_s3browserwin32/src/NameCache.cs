/// <summary>
/// Turns a file name into a description of its file type by looking up the extension through the
/// native file API and caching the answer per extension. When the cache holds more than 256
/// entries, it builds a name from the extension instead. Any exception is logged and answered with
/// a default name.
/// </summary>
public class TranslationCache {
    public static string Resolve(string fileName) {
        try {
            lock (Cache) {
                if (Cache.Count > 256) {
                    return BuildFallbackName(fileName);
                }
            }
            string extension = LongPathFileSystem.GetExtension(fileName);
            lock (Cache) {
                if (Cache.ContainsKey(extension)) {
                    return Cache[extension];
                }
            }
            string typeName = NativeFileApi.GetExtensionTypeName(extension);
            lock (Cache) {
                Cache.Add(extension, typeName);
            }
            return typeName;
        } catch (System.Exception ex) {
            Logger.Instance.LogError(StringTable.a(35567) + ex.ToString());
            return DefaultName;
        }
    }
    private static string BuildFallbackName(string fileName) {
        try {
            string extension = LongPathFileSystem.GetExtension(fileName);
            // For ".jpg" this trims the dot and uppercases the rest to "JPG", then appends a fixed
            // suffix from the string table.
            return extension.Trim('.').ToUpper() + StringTable.a(35330);
        } catch (System.Exception ex) {
            Logger.Instance.LogError(StringTable.a(35567) + ex.ToString());
            return DefaultName;
        }
    }
    public TranslationCache() {
    }
    private static readonly string DefaultName = StringTable.a(35332);
    private static System.Collections.Generic.Dictionary<string, string> Cache = new System.Collections.Generic.Dictionary<string, string>();
}
