using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace Telralix.Phone.Interactivity
{
	/// <summary>
	/// Triggers when the enter key is down. You can use TextBox.InputScope="Text" in XAML to display enter key properly.
	/// </summary>
	public class EnterKeyDownUpdateSourceTrigger<T> : TriggerBase<T>
		where T : FrameworkElement
	{
		protected override void OnAttached()
		{
			base.OnAttached();
			AssociatedObject.KeyDown += OnKeyDown;
		}

		protected override void OnDetaching()
		{
			AssociatedObject.KeyDown -= OnKeyDown;
		}

		/// <summary>
		/// Subclasses override this to push binding values first, then call base so the actions see
		/// them. Actions always receive a null parameter.
		/// </summary>
		protected virtual void Trigger()
		{
			InvokeActions(null);
		}

		private void OnKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Enter)
			{
				Trigger();
			}
		}
	}
}
