using System;

using Microsoft.Extensions.Logging;

namespace PELDEBEX.Utils.Common
{
    /// <summary>
    /// Hands out the client's loggers, written to the console.
    /// </summary>
    public static class AppLogger
    {
        private static readonly ILoggerFactory Factory = LoggerFactory.Create(builder => builder.AddSimpleConsole());

        /// <summary>A logger named after type.</summary>
        public static ILogger CreateLogger(Type type)
        {
            return Factory.CreateLogger(type?.FullName ?? nameof(AppLogger));
        }
    }
}
