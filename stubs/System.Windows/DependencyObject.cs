// Stand-in for Silverlight's dependency properties (the phone platform): an object's values kept in a
// dictionary, a property's default and its changed callback from its metadata.
using System.Collections.Generic;

namespace System.Windows
{
    public class DependencyObject
    {
        private readonly Dictionary<DependencyProperty, object> _values = new Dictionary<DependencyProperty, object>();

        public object GetValue(DependencyProperty dp)
        {
            object value;
            return _values.TryGetValue(dp, out value) ? value : dp.DefaultValue;
        }

        public void SetValue(DependencyProperty dp, object value)
        {
            var oldValue = GetValue(dp);
            _values[dp] = value;
            if (dp.ChangedCallback != null && !Equals(oldValue, value)) dp.ChangedCallback(this, new DependencyPropertyChangedEventArgs());
        }
    }

    public sealed class DependencyProperty
    {
        private DependencyProperty(PropertyMetadata metadata)
        {
            DefaultValue = metadata == null ? null : metadata.DefaultValue;
            ChangedCallback = metadata == null ? null : metadata.ChangedCallback;
        }

        internal object DefaultValue { get; private set; }

        internal PropertyChangedCallback ChangedCallback { get; private set; }

        public static DependencyProperty Register(string name, Type propertyType, Type ownerType, PropertyMetadata typeMetadata)
        {
            return new DependencyProperty(typeMetadata);
        }
    }

    public class PropertyMetadata
    {
        public PropertyMetadata(object defaultValue)
        {
            DefaultValue = defaultValue;
        }

        public PropertyMetadata(object defaultValue, PropertyChangedCallback propertyChangedCallback)
            : this(defaultValue)
        {
            ChangedCallback = propertyChangedCallback;
        }

        public object DefaultValue { get; private set; }

        internal PropertyChangedCallback ChangedCallback { get; private set; }
    }

    public delegate void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e);

    /// <summary>
    /// The changed callback gets empty arguments here, unlike Silverlight, whose
    /// DependencyPropertyChangedEventArgs carry the property and its old and new values.
    /// </summary>
    public struct DependencyPropertyChangedEventArgs
    {
    }
}
