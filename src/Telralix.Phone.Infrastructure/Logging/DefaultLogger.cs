/*
 * Writes log lines to the debug output, each stamped with the local time, the level and the name
 * of the logging source. The factory creates one instance for each name or type. Every overload
 * checks IsEnabled, which always returns true, so no level is filtered out. The format-string
 * overload builds its text and passes it to the plain-message overload.
 */
namespace Telralix.Phone.Infrastructure.Logging
{
    using System;
    using System.Diagnostics;
    using System.Reflection;

    internal sealed class DefaultLogger : ILogger
    {
        /// <summary>
        /// The level text is left-aligned in seven characters. For example, "[INFO]" gains one
        /// trailing space, while "[ERROR]" fills the field exactly.
        /// </summary>
        private const string Template = "[{0:yyyy-MM-dd HH-mm-ss.ffff}]{1,-7}[{2}] - {3}";

        /// <summary>
        /// Kept as the source name when the constructor gets a null or blank name, or a null
        /// member.
        /// </summary>
        private readonly string _type = "EMPTY";

        internal DefaultLogger(string type)
        {
            if (!string.IsNullOrWhiteSpace(type))
            {
                this._type = type;
            }
        }

        internal DefaultLogger(MemberInfo type)
        {
            if (type != null)
            {
                this._type = type.Name;
            }
        }

        private static string CreateLevelPattern(Level level)
        {
            // For example, Level.Warn becomes "[WARN]".
            return string.Format("[{0}]", Enum.GetName(typeof(Level), level).ToUpperInvariant());
        }

        #region Implementation of ILogger

        public bool IsEnabled(Level level)
        {
            return true;
        }

        public void Write(Level level, string message)
        {
            if (!this.IsEnabled(level))
            {
                return;
            }

            Debug.WriteLine(Template, DateTime.Now, CreateLevelPattern(level), this._type, message);
        }

        public void Write(Level level, string format, params object[] args)
        {
            if (!this.IsEnabled(level))
            {
                return;
            }

            string message;

            // A bad format string or too few arguments makes string.Format throw. The error is
            // logged at Error level along with the current method's name, and the entry is then
            // written with an empty message, so the exception does not reach the caller.
            try
            {
                message = string.Format(format, args);
            }
            catch (Exception ex)
            {
                Debug.WriteLine(Template, DateTime.Now, CreateLevelPattern(Level.Error), this._type, MethodBase.GetCurrentMethod());
                Debug.WriteLine(ex);
                message = string.Empty;
            }

            this.Write(level, message);
        }

        public void Write(Level level, Exception exception)
        {
            this.Write(level, string.Empty, exception);
        }

        public void Write(Level level, string message, Exception exception)
        {
            if (!this.IsEnabled(level))
            {
                return;
            }

            // A blank or null message becomes empty, and the exception follows on its own line.
            Debug.WriteLine(Template, DateTime.Now, CreateLevelPattern(level), this._type, string.IsNullOrWhiteSpace(message) ? string.Empty : message);
            Debug.WriteLine(exception);
        }

        #endregion
    }
}
