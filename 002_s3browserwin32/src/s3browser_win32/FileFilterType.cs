/*
 * Selects which file property a filter examines, from name and size to timestamps.
 */
using s3browser_win32.Properties;

namespace s3browser_win32 {
	public enum FileFilterType {
		Name,
		Size,
		Attributes,
		CreationTime,
		ModificationTime
	}
}
