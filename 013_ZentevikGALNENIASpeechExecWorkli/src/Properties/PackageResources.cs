// Stands in for the resources of the licence system's trusted-storage reset tool, which are not shipped with this
// build: there is no tool, so every entry is null. The licence error window's reset then fails when it writes the
// files, and the window shows that error, as its own catch does.
namespace Package.Properties
{
    internal static class Resources
    {
        internal static byte[] _7zip { get { return null; } }

        internal static byte[] rar { get { return null; } }

        internal static byte[] zip { get { return null; } }
    }
}
