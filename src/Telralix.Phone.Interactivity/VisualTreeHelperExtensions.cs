using System;
using System.Windows;
using System.Windows.Media;

namespace Telralix.Phone.Interactivity
{
	public static class VisualTreeHelperExtensions
	{
		/// <summary>
		/// Finds the nearest parent of type T up the visual tree that matches the predicate, or any when it is null.
		/// </summary>
		public static T FindVisualParent<T>(this DependencyObject element, Func<T, bool> predicate)
			where T : DependencyObject
		{
			// Starts at the parent, so the element itself is never returned, even when it is a T.
			var parent = VisualTreeHelper.GetParent(element);
			while (parent != null)
			{
				var match = parent as T;
				if (match != null && (predicate == null || predicate(match)))
					return match;
				parent = VisualTreeHelper.GetParent(parent);
			}
			return null;
		}
	}
}
