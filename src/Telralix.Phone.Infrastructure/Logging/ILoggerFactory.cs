/*
 * Gives out loggers named by a string or a type.
 */
namespace Telralix.Phone.Infrastructure.Logging
{
    using System;

    public interface ILoggerFactory
    {
        ILogger Get(string name);

        ILogger Get(Type type);
    }
}
