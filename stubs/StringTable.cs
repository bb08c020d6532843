// Stand-in for the string table of the tool that hid this program's strings.
// The real table is not part of the sources and is never decoded here: each id
// gives a distinct placeholder made from the id alone ("s" + id), which is also
// a valid name, so dictionaries, XML element names, file names and format
// strings built from it still work.
internal static class StringTable
{
    public static string a(int id) => "s" + id;

    public static string Get(int id) => "s" + id;

    public static string Decode(int id) => "s" + id;
}
