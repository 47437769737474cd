using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace XamSvg.Shared
{
    public static class Config
    {
        /// <summary>Where the library logs; nothing is logged until it is set.</summary>
        public static ILogger NativeLogger { get; set; } = NullLogger.Instance;
    }
}
