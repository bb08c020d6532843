// Stand-in for the string table of the tool that hid this program's strings.
// The real table is not part of the sources and is never decoded here: each id
// gives a distinct placeholder made from the id alone ("s" + the id in eight
// digits), which is also a valid name, so dictionaries, XML element names, file
// names and format strings built from it still work, and a salt made from it
// has the eight bytes that key derivation asks for.
internal static class StringTable
{
    public static string a(int id) => "s" + id.ToString("D8");

    public static string Get(int id) => "s" + id.ToString("D8");

    public static string Decode(int id) => "s" + id.ToString("D8");
}
