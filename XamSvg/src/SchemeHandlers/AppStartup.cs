/*
 * Calls NativeBootstrap.A with the app's package name, then NativeBootstrap.a with a string from
 * StringTable.GetString2, in that order.
 */
namespace SchemeHandlers {
    using TextResources;

    internal static class AppStartup {
        public static void Initialize() {
            NativeBootstrap.A(Android.App.Application.Context.PackageName);
            NativeBootstrap.a(StringTable.GetString2());
        }
    }
}
