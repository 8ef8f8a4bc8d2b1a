// Stand-in for Silverlight's FrameworkElement and its event arguments (the phone platform): key presses,
// size changes raised when Height changes, bindings and the parent in the visual tree; TemplatePartAttribute.
// No layout, no rendering.
using System.Collections.Generic;
using System.Windows.Data;
using System.Windows.Input;

namespace System.Windows
{
    /// <summary>
    /// Imitates Silverlight's FrameworkElement: setting Height or calling PressKey raises
    /// SizeChanged or KeyDown at once, and bindings sit in a dictionary.
    /// </summary>
    public class FrameworkElement : DependencyObject
    {
        private readonly Dictionary<DependencyProperty, BindingExpression> _bindings = new Dictionary<DependencyProperty, BindingExpression>();
        private double _height;

        public event EventHandler<KeyEventArgs> KeyDown;

        public event EventHandler<SizeChangedEventArgs> SizeChanged;

        public DependencyObject Parent { get; internal set; }

        public double Height
        {
            get { return _height; }
            set
            {
                // Silverlight raises SizeChanged after layout changes the actual size, not when
                // Height is set.
                if (_height == value) return;
                _height = value;
                var handler = SizeChanged;
                if (handler != null) handler(this, new SizeChangedEventArgs(new Size(value)));
            }
        }

        public BindingExpression SetBinding(DependencyProperty dp, Binding binding)
        {
            return _bindings[dp] = new BindingExpression(this, dp, binding);
        }

        public BindingExpression GetBindingExpression(DependencyProperty dp)
        {
            BindingExpression expression;
            return _bindings.TryGetValue(dp, out expression) ? expression : null;
        }

        /// <summary>
        /// The phone's keyboard: presses a key on this element.
        /// </summary>
        public void PressKey(Key key)
        {
            var handler = KeyDown;
            if (handler != null) handler(this, new KeyEventArgs(key));
        }
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public class SizeChangedEventArgs : RoutedEventArgs
    {
        internal SizeChangedEventArgs(Size newSize)
        {
            NewSize = newSize;
        }

        public Size NewSize { get; private set; }
    }

    public struct Size
    {
        public Size(double height)
            : this()
        {
            Height = height;
        }

        public double Height { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class TemplatePartAttribute : Attribute
    {
        public string Name { get; set; }

        public Type Type { get; set; }
    }
}
