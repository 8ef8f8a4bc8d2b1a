using System.Globalization;

namespace System.Windows.Data
{
    /// <summary>
    /// Converts true/false to a direct and an opposite value, and those values back to true/false.
    /// </summary>
    public abstract class RevertibleBooleanToAnythingConverter : IValueConverter
    {
        protected abstract object DirectValue { get; }

        protected abstract object OppositeValue { get; }

        protected abstract bool IsDirectValue(object value);

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // value must be a boolean; null or any other type makes this cast throw.
            return (bool)value ? DirectValue : OppositeValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Subclasses decide which values count as true.
            return IsDirectValue(value);
        }
    }
}
