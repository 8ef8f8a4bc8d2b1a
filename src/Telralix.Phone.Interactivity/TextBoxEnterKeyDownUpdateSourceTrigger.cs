/*
 * On Enter, writes the text to its bound source and then runs the trigger's actions, so they act
 * on the latest text; the non-generic class fixes T to TextBox.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace Telralix.Phone.Interactivity
{
	public class TextBoxEnterKeyDownUpdateSourceTrigger<T> : EnterKeyDownUpdateSourceTrigger<T>
		where T : TextBox
	{
		protected override void Trigger()
		{
			var b = AssociatedObject.GetBindingExpression(TextBox.TextProperty);
			if (b != null)
				b.UpdateSource();
			base.Trigger();
		}
	}

	public class TextBoxEnterKeyDownUpdateSourceTrigger : TextBoxEnterKeyDownUpdateSourceTrigger<TextBox>
	{
	}
}
