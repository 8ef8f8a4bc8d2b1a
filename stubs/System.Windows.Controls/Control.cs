// Stand-in for Silverlight's controls (the phone platform): Control with focus and its template,
// ContentControl, TextBox, PasswordBox and ScrollViewer. Values and events only, no rendering.
using System.Collections.Generic;
using System.Windows.Input;

namespace System.Windows.Controls
{
    public class Control : FrameworkElement
    {
        private Dictionary<string, DependencyObject> _templateChildren;

        protected object DefaultStyleKey { get; set; }

        internal DependencyObject TemplateRoot { get; private set; }

        /// <summary>
        /// Creates the template's elements, once: those of the ControlTemplate of the Style for DefaultStyleKey
        /// in the Themes/generic.xaml of its assembly. Then calls OnApplyTemplate.
        /// </summary>
        public bool ApplyTemplate()
        {
            if (_templateChildren != null || DefaultStyleKey == null) return false;
            DependencyObject root;
            _templateChildren = GenericTheme.CreateTemplate((Type)DefaultStyleKey, out root);
            TemplateRoot = root;
            OnApplyTemplate();
            return true;
        }

        public virtual void OnApplyTemplate()
        {
        }

        protected DependencyObject GetTemplateChild(string childName)
        {
            DependencyObject child;
            return _templateChildren != null && _templateChildren.TryGetValue(childName, out child) ? child : null;
        }

        public bool Focus()
        {
            FocusManager.FocusedElement = this;
            return true;
        }
    }

    public class ContentControl : Control
    {
        private object _content;

        /// <summary>
        /// Gets or sets the content; an element set as content gets this control as its parent.
        /// </summary>
        public object Content
        {
            get { return _content; }
            set
            {
                _content = value;
                var element = value as FrameworkElement;
                if (element != null) element.Parent = this;
            }
        }
    }

    public class TextBox : Control
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(TextBox), new PropertyMetadata(string.Empty));

        public event EventHandler<RoutedEventArgs> TextChanged;

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set
            {
                SetValue(TextProperty, value);
                var handler = TextChanged;
                if (handler != null) handler(this, new RoutedEventArgs());
            }
        }
    }

    public class PasswordBox : Control
    {
        public static readonly DependencyProperty PasswordProperty = DependencyProperty.Register("Password", typeof(string), typeof(PasswordBox), new PropertyMetadata(string.Empty));

        public event EventHandler<RoutedEventArgs> PasswordChanged;

        public string Password
        {
            get { return (string)GetValue(PasswordProperty); }
            set
            {
                SetValue(PasswordProperty, value);
                var handler = PasswordChanged;
                if (handler != null) handler(this, new RoutedEventArgs());
            }
        }
    }

    public class ScrollViewer : ContentControl
    {
        public double VerticalOffset { get; private set; }

        public void ScrollToVerticalOffset(double offset)
        {
            VerticalOffset = offset;
        }
    }
}
