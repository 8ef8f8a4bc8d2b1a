// Stand-in for Silverlight's VisualTreeHelper (the phone platform): an element's parent in the visual tree,
// and a control's child, the root of its applied template, which the phone would render.
using System.Windows.Controls;

namespace System.Windows.Media
{
    public static class VisualTreeHelper
    {
        public static DependencyObject GetParent(DependencyObject reference)
        {
            var element = reference as FrameworkElement;
            return element == null ? null : element.Parent;
        }

        public static DependencyObject GetChild(DependencyObject reference, int childIndex)
        {
            var control = reference as Control;
            return control == null || childIndex != 0 ? null : control.TemplateRoot;
        }
    }
}
