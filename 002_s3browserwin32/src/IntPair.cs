/*
 * Groups two integers into one mutable value type with public fields.
 */
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using s3browser_win32.Properties;

struct IntPair {
    public int FirstValue;
    public int SecondValue;
}
