// Stand-in for Silverlight's data binding (the phone platform): a binding of an element's property to a
// property of a source object, and its expression, which writes the element's value into the source.
namespace System.Windows.Data
{
    public class Binding
    {
        public Binding(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }

        public object Source { get; set; }
    }

    public class BindingExpression
    {
        private readonly DependencyObject _target;
        private readonly DependencyProperty _property;
        private readonly Binding _binding;

        internal BindingExpression(DependencyObject target, DependencyProperty property, Binding binding)
        {
            _target = target;
            _property = property;
            _binding = binding;
        }

        public void UpdateSource()
        {
            _binding.Source.GetType().GetProperty(_binding.Path).SetValue(_binding.Source, _target.GetValue(_property));
        }
    }
}
