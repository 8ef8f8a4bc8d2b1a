/*
 * Writes the password to its binding source on every PasswordChanged, so the source follows each
 * keystroke.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace Telralix.Phone.Interactivity
{
	public class PasswordBoxUpdateBindingBehavior : Behavior<PasswordBox>
	{
		protected override void OnAttached()
		{
			base.OnAttached();
			AssociatedObject.PasswordChanged += OnPasswordChanged;
		}

		protected override void OnDetaching()
		{
			base.OnDetaching();
			AssociatedObject.PasswordChanged -= OnPasswordChanged;
		}

		private void OnPasswordChanged(object sender, RoutedEventArgs e)
		{
			// Returns quietly if no element is attached.
			if (AssociatedObject == null)
				return;

			var b = AssociatedObject.GetBindingExpression(PasswordBox.PasswordProperty);
			// A PasswordBox with no binding on Password is left alone.
			if (b != null)
				b.UpdateSource();
		}
	}
}
