// Stand-in for Silverlight's VisualTreeHelper (the phone platform): an element's parent in the visual tree.
namespace System.Windows.Media
{
    public static class VisualTreeHelper
    {
        public static DependencyObject GetParent(DependencyObject reference)
        {
            var element = reference as FrameworkElement;
            return element == null ? null : element.Parent;
        }
    }
}
