/*
 * Writes the text box's text to its binding source on every TextChanged, so the source tracks each
 * keystroke.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace Telralix.Phone.Interactivity
{
	public class TextBoxUpdateBindingBehavior : Behavior<TextBox>
	{
		protected override void OnAttached()
		{
			base.OnAttached();
			AssociatedObject.TextChanged += OnTextChanged;
		}

		protected override void OnDetaching()
		{
			base.OnDetaching();
			AssociatedObject.TextChanged -= OnTextChanged;
		}

		private void OnTextChanged(object sender, RoutedEventArgs e)
		{
			if (AssociatedObject == null)
				return;

			var b = AssociatedObject.GetBindingExpression(TextBox.TextProperty);
			// A text box with no binding on Text is left alone.
			if (b != null)
				b.UpdateSource();
		}
	}
}
