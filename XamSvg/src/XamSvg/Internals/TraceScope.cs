/*
 * Times a block of code from construction to Dispose and logs the elapsed milliseconds at trace
 * level. The log line is built from a format string in StringTable, filled with the scope's id,
 * its name and the time. The intended use is a using block, so that the stopwatch stops on exit.
 */
namespace XamSvg.Internals {
    using System.Diagnostics;
    using Microsoft.Extensions.Logging;
    using System;
    using TextResources;
    using XamSvg.Shared;

    internal sealed class TraceScope : IDisposable
    {
        private static int _nextId = 1;

        private readonly ILogger _logger = Config.NativeLogger;
        private readonly Stopwatch _stopwatch = new Stopwatch();
        private readonly string _name;
        /// <summary>
        /// Interlocked.Increment returns the new value, and the minus one hands out the old one, so
        /// the first scope gets id 1. Scopes made on different threads still get distinct ids.
        /// </summary>
        private readonly int _id = System.Threading.Interlocked.Increment(ref _nextId) - 1;

        public TraceScope(String name)
        {
            _name = name;
            _stopwatch.Start();
        }

        public void Dispose()
        {
            _stopwatch.Stop();
            _logger.LogTrace(String.Format(StringTable.GetString1(), _id, _name, _stopwatch.ElapsedMilliseconds));
        }
    }
}
