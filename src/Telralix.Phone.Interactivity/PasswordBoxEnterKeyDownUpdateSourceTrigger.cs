/*
 * On Enter, pushes the typed password into its bound source first, then runs the trigger's
 * actions, so they see the current value.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace Telralix.Phone.Interactivity
{
	public class PasswordBoxEnterKeyDownUpdateSourceTrigger : EnterKeyDownUpdateSourceTrigger<PasswordBox>
	{
		protected override void Trigger()
		{
			var b = AssociatedObject.GetBindingExpression(PasswordBox.PasswordProperty);
			if (b != null)
				b.UpdateSource();
			base.Trigger();
		}
	}
}
