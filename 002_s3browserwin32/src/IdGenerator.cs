/// <summary>
/// Returns the first eight hex digits of a new random GUID's text form.
/// </summary>
public static class IdGenerator {
    public static string NewShortId() {
        return System.Guid.NewGuid().ToString().Substring(0, 8);
    }
}
