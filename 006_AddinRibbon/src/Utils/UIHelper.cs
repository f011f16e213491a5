/*
 * Walks up WPF parent chains. FindAncestor returns the first ancestor of type T, skipping obj
 * itself, or null once the chain ends.
 */
using System.Windows;
using System.Windows.Media;

namespace AddinRibbon.Utils
{
	public static class UIHelper
	{
		public static T FindAncestor<T>(DependencyObject obj) where T : DependencyObject
		{
			if (obj == null)
				return null;

			DependencyObject parent = obj;
			do {
				parent = GetParent(parent);
				if (parent is T) {
					return parent as T;
				}
			} while (parent != null);

			return null;
		}

		public static DependencyObject GetParent(DependencyObject obj)
		{
			if (obj == null)
				return null;

			// Content elements such as a Run are not Visuals, and VisualTreeHelper.GetParent
			// throws for them, so they are resolved through ContentOperations and then their
			// logical Parent.
			if (obj is ContentElement) {
				DependencyObject parent = ContentOperations.GetParent(obj as ContentElement);
				if (parent != null) { return parent; }

				FrameworkContentElement fce = obj as FrameworkContentElement;
				return fce != null ? fce.Parent : null;
			}

			// If it's not a ContentElement, rely on VisualTreeHelper
			return VisualTreeHelper.GetParent(obj);
		}
	}
}
