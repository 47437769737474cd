/*
 * Runs AppStartup.Initialize once, from the static constructor, before any member of Setup is
 * first used. InitSvgLib then registers AndroidColor as the colour factory for the shared code.
 */
namespace XamSvg
{
    using SchemeHandlers;
    using Android.App;
    using Android.Content;
    using Android.Content.Res;
    using Microsoft.Extensions.Logging;
    using Microsoft.Extensions.Logging.Abstractions;
    using XamSvg.Shared;
    using XamSvg.Shared.Cross;

    public static class Setup
    {
        static Setup()
        {
            AppStartup.Initialize();
        }

        public static void InitSvgLib()
        {
            // ??= assigns only when no factory is set yet, so a factory registered earlier is
            // kept.
            CxColor.CreateColor ??= () => new AndroidColor();
        }
    }
}
