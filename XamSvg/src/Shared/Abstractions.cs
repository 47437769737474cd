using System.Threading;
using System.Threading.Tasks;

namespace XamSvg.Abstractions
{
    /// <summary>
    /// Where an <see cref="ISvgSource"/> comes from: a handler claims the source strings that start
    /// with its scheme and loads the SVG text for the path that follows.
    /// </summary>
    public interface ISchemeHandler
    {
        string Scheme { get; }
        bool IsAsync { get; }

        /// <summary>The path in the source string, or null when the string is not this handler's.</summary>
        string GetPath(string schemeString);

        string Load(ISvgSource source);
        Task<string> LoadAsync(ISvgSource source, CancellationToken cancel);
    }

    public interface ISvgSource
    {
        string Path { get; }
    }
}

namespace XamSvg
{
    /// <summary>Source string prefixes: "res:" or "resource:" and a raw resource id or name.</summary>
    public static class Scheme
    {
        public const string Embedded = "res";
        public const string ANDROID_ASSET = "res:///";
        public const string Resources = "resource:";
    }
}
