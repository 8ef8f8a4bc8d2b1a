/*
 * Defines a log sink with a level check and overloads for plain, formatted and exception messages.
 */
namespace Telralix.Phone.Infrastructure.Logging
{
    using System;

    public interface ILogger
    {
        bool IsEnabled(Level level);

        void Write(Level level, string message);

        /// <summary>
        /// The format and args follow string.Format rules.
        /// </summary>
        void Write(Level level, string format, params object[] args);

        void Write(Level level, Exception exception);

        void Write(Level level, string message, Exception exception);
    }
}
