/// <summary>
/// Orders strings so that null and empty count as equal and sort before any other string. Otherwise
/// it compares char codes one by one, so a string sorts right after its own prefixes.
/// </summary>
public class NullSafeStringComparer : System.Collections.Generic.IComparer<string> {
    public int Compare(string x, string y) {
        if (string.IsNullOrEmpty(x) && string.IsNullOrEmpty(y)) {
            return 0;
        }
        if (string.IsNullOrEmpty(x) && !string.IsNullOrEmpty(y)) {
            return -1;
        }
        if (!string.IsNullOrEmpty(x) && string.IsNullOrEmpty(y)) {
            return 1;
        }
        if (x == y) {
            return 0;
        }
        // For "ab" against "abc", the loop reaches index 2, which is past the end of x, and
        // returns -1. For "b" against "abc", it returns 1 at index 0.
        int maxLength = System.Math.Max(x.Length, y.Length);
        for (int i = 0; i < maxLength; i++) {
            if (i >= x.Length) {
                return -1;
            }
            if (i >= y.Length) {
                return 1;
            }
            if (x[i] > y[i]) {
                return 1;
            }
            if (y[i] > x[i]) {
                return -1;
            }
        }
        return 0;
    }
    public NullSafeStringComparer() {
    }
}
