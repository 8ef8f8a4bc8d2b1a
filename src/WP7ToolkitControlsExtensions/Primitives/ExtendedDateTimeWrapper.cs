using System;
using System.Globalization;

namespace Microsoft.Phone.Controls.Primitives
{
    public class ExtendedDateTimeWrapper : DateTimeWrapper
    {
        public ExtendedDateTimeWrapper(DateTime dateTime)
            : base(dateTime)
        {
        }

        /// <summary>
        /// Gets the date in the long date format of the current culture.
        /// </summary>
        public string LongDate
        {
            // "D" is the culture's long date pattern, so the text follows CurrentCulture.
            get { return DateTime.ToString("D",CultureInfo.CurrentCulture); }
        }
    }
}
