/// <summary>
/// Holder of hidden strings read by MessageTable, StorageTypeRegistry and HashHelper. The ids are
/// those that the twin code of the other part (TextTable, StorageRegistry, HashHelper) passes to
/// StringTable for the same entries.
/// </summary>
internal static class ScriptResources
{
    public static readonly string san = StringTable.a(37660);
    public static readonly string ail = StringTable.a(37784);
    public static readonly string ain = StringTable.a(37714);
    public static readonly string aio = StringTable.a(37823);
    public static readonly string aim = StringTable.a(37885);
    public static readonly string aik = StringTable.a(37683);
    public static readonly string ais = StringTable.a(37854);

    public static readonly string aia = StringTable.a(37750);
    public static readonly string ahw = StringTable.a(37579);
    public static readonly string ahv = StringTable.a(37508);
    public static readonly string ahz = StringTable.a(37597);
    public static readonly string ahx = StringTable.a(37545);
    public static readonly string ahy = StringTable.a(37626);

    public static readonly string ads = StringTable.a(37745);
}
