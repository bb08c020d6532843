/*
 * Enumerates the four comparisons a file filter can apply, numbered from zero.
 */
using s3browser_win32.Properties;

namespace s3browser_win32 {
	public enum FileFilterComparisonType {
		GreaterThan,
		LessThan,
		Equals,
		NotEquals
	}
}
