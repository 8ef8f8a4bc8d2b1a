/*
 * When the attached text box changes size, scrolls an enclosing ScrollViewer down to the box's new
 * height, so growing text stays in view.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace Telralix.Phone.Interactivity
{
	public class AutoScrollTextBoxBehavior<T> : Behavior<T>
		where T : TextBox
	{
	}

	public partial class AutoScrollTextBoxBehavior : AutoScrollTextBoxBehavior<TextBox>
	{
		private ScrollViewer _externalScrollViewer;

		protected override void OnAttached()
		{
			base.OnAttached();
			AssociatedObject.SizeChanged += TextBoxSizeChanged;
		}

		protected override void OnDetaching()
		{
			base.OnDetaching();
			AssociatedObject.SizeChanged -= TextBoxSizeChanged;
		}

		private void TextBoxSizeChanged(object sender, SizeChangedEventArgs e)
		{
			if (_externalScrollViewer == null)
			{
				// Looked up on each resize until one is found, then cached; with none, resizes do
				// nothing.
				_externalScrollViewer = AssociatedObject.FindVisualParent<ScrollViewer>(null);
			}
			if (_externalScrollViewer != null)
			{
				// Only scrolls forward: a box whose new height is at or below the current offset
				// leaves the position unchanged.
				if (e.NewSize.Height > _externalScrollViewer.VerticalOffset)
				{
					_externalScrollViewer.ScrollToVerticalOffset(e.NewSize.Height);
				}
			}
		}
	}
}
