/// <summary>
/// Maps permission codes 0 to 4 to names and back using the same five strings, so valid values
/// round-trip. Unknown input is logged and given a fallback: a fixed string for codes, or 5 for
/// names.
/// </summary>
public static class PermissionConverter
{
    public static string PermissionName(int p)
    {
        switch (p)
        {
            case 0:
                return StringTable.a(25829);
            case 1:
                return StringTable.a(25848);
            case 2:
                return StringTable.a(25842);
            case 3:
                return StringTable.a(25609);
            case 4:
                return StringTable.a(25607);
            default:
                {
                    Logger.Instance.Error(StringTable.a(25618));
                }
                break;
        }
        // Reached only after the default branch has logged an unknown code.
        return StringTable.a(24928);
    }

    public static int PermissionFromName(string p)
    {
        if (p == StringTable.a(25829))
            return 0;
        if (p == StringTable.a(25848))
            return 1;
        if (p == StringTable.a(25842))
            return 2;
        if (p == StringTable.a(25609))
            return 3;
        if (p == StringTable.a(25607))
            return 4;
        Logger.Instance.Error(StringTable.a(25671) + p);
        // 5 lies outside 0 to 4, so passing it back to PermissionName logs it and returns the
        // fallback string.
        return 5;
    }
}
