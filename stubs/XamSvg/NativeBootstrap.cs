// Stand-in for the SVG library's native start (compiled into XamSvg): these machines have no
// native part to load, so it keeps what the start hands it (the app's package name and the native
// library's name).
namespace SchemeHandlers
{
    internal static class NativeBootstrap
    {
        public static string PackageName { get; private set; }
        public static string LibraryName { get; private set; }

        public static void A(string packageName) => PackageName = packageName;
        public static void a(string libraryName) => LibraryName = libraryName;
    }
}
