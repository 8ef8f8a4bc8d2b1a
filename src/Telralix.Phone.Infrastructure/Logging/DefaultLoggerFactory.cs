/*
 * Creates a new DefaultLogger on every call, named by either a string or a type.
 */
namespace Telralix.Phone.Infrastructure.Logging
{
    using System;

    public sealed class DefaultLoggerFactory : ILoggerFactory
    {
        #region ILoggerFactory Members

        public ILogger Get(string name)
        {
            return new DefaultLogger(name);
        }

        public ILogger Get(Type type)
        {
            // A Type is passed as a MemberInfo, so only its short Name is used, not the namespace.
            return new DefaultLogger(type);
        }

        #endregion
    }
}
