/*
 * Gives the log levels. Their numeric values do not follow severity, since Info and Warn are
 * higher than Error and Fatal.
 */
namespace Telralix.Phone.Infrastructure.Logging
{
    public enum Level
    {
        Trace = 0,

        Debug = 1,

        Error = 2,

        Fatal = 3,

        Info = 4,

        Warn = 5
    }
}
