/*
 * Marks an object whose logger can be set from outside.
 */
namespace Telralix.Phone.Infrastructure.Logging
{
    public interface ILoggerHost
    {
        ILogger Logger { get; set; }
    }
}
