// Stand-in for the Windows Phone Toolkit's date picker contracts (Microsoft.Phone.Controls, not served for
// this platform): the picker page's Value, the DateTimeWrapper and the looping selector's data source.
using System;
using System.Windows.Controls;

namespace Microsoft.Phone.Controls
{
    public interface IDateTimePickerPage
    {
        DateTime? Value { get; set; }
    }
}

namespace Microsoft.Phone.Controls.Primitives
{
    public class DateTimeWrapper
    {
        public DateTimeWrapper(DateTime dateTime)
        {
            DateTime = dateTime;
        }

        public DateTime DateTime { get; private set; }
    }

    public interface ILoopingSelectorDataSource
    {
        object GetNext(object relativeTo);

        object GetPrevious(object relativeTo);

        object SelectedItem { get; set; }

        event EventHandler<SelectionChangedEventArgs> SelectionChanged;
    }
}
