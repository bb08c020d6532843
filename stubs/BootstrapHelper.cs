// Stand-in for the start-up hook that the tool which hid this program's strings
// injected into static constructors. It has nothing to set up here: a no-op.
internal static class BootstrapHelper
{
    public static void Initialize()
    {
    }
}
