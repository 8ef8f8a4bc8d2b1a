using System.Windows.Controls;
using System.Windows.Interactivity;

namespace Telralix.Phone.Interactivity
{
    public class ControlSetFocusAction : TriggerAction<Control>
    {
        protected override void Invoke(object parameter)
        {
            AssociatedObject.Focus();
        }
    }
}
