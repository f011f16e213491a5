using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using AddinRibbon.Utils;
using App.Strings;

namespace AddinRibbon.Native
{

	/// <summary>Wraps a <see cref="Accessibility.IAccessible"/></summary>
	internal class AccessibleNode
	{
		/// <summary>Source of all data</summary>
		private Accessibility.IAccessible accessible;

		/// <summary>Contains an effective result of <see cref="Parent"/></summary>
		private AccessibleNode parent;

		/// <summary>Exported for <see cref="Children"/></summary>
		/// <param name="Source">Source of the children</param>
		/// <param name="Start">Index of the first child</param>
		/// <param name="Count">Maximum of returned children</param>
		/// <param name="Defaults">Receives the children</param>
		/// <param name="Returned">Actual Number of elements that were placed in <paramref name="Defaults"/>. This value is never greater than <paramref name="Count"/></param>
		/// <returns>The HRESULT of the call</returns>
		[DllImport("oleacc.dll")]
		static extern uint AccessibleChildren(Accessibility.IAccessible Source, int Start, int Count, [Out] object[] Defaults, out int Returned);

		/// <summary>Contains an effective result of <see cref="Children"/></summary>
		private List<AccessibleNode> children = null;

		/// <summary>Contains an effective result of <see cref="ChildCount"/></summary>
		private int childrenCount = -1 /* Non-initialized */;

		/// <summary>Contains an effective result of <see cref="Name"/></summary>
		private string nameText = null;

		/// <summary>Contains an effective result of <see cref="Value"/></summary>
		private string valueText = null;

		/// <summary>Contains an effective result of <see cref="Role"/></summary>
		private AccessibilityRole roleFlags = AccessibilityRole.ROLE_UNSET;

		/// <summary>Contains an effective result of <see cref="KeyboardShortcut"/></summary>
		private string shortcutKeyText = null;

		/// <summary>Implicitly wraps its generic interface</summary>
		/// <param name="IAccessible">Source of all data</param>
		/// <param name="Parent">Optional parent</param>
		public AccessibleNode(Accessibility.IAccessible IAccessible, AccessibleNode Parent = null)
		{
			accessible = IAccessible;
			SetParent(Parent);
		}

		/// <summary>Gets the parent of the accessibility instance or NULL</summary>
		public AccessibleNode Parent() { return parent; } private void SetParent(AccessibleNode Parent) { this.parent = Parent; }

		/// <summary>Gets the number of direct children elements contained by the object.</summary>
		/// <returns>Number of children, or 0 if the object has no child objects or the call fails.</returns>
		public int ChildCount()
		{
			// -1 marks an unread count, since 0 is a valid cached result and is also the value
			// stored when the call fails.
			if (childrenCount == -1 /* Non-initialized */)
			{
				ExecuteSafe(() => childrenCount = accessible.accChildCount, () => childrenCount = 0);
			}
			return childrenCount;
		}

		/// <summary>Yields the direct children of this element</summary>
		/// <returns>A list of child elements</returns>
		/// <seealso cref="ChildCount"/>
		public List<AccessibleNode> Children()
		{
			if (children == null)
			{
				// The list is created before the native call, so a node with no children or a
				// failed read still caches an empty list and is not queried again.
				children = new List<AccessibleNode>() /* Empty always works */;
				if (ChildCount() > 0)
				{
					object[] children = new object[ChildCount()];
					// Only the returned slots are read, and only entries that are accessible objects
					// are wrapped; simple child ids and empty slots are skipped.
					AccessibleChildren(accessible, 0, ChildCount(), children, out int returned);

					for (int i = 0; i < returned; i++)
					{
						if (children[i] is Accessibility.IAccessible child)
							this.children.Add(new AccessibleNode(child, this));
					}
				}
			}
			return children;
		}

		/// <summary>Returns the Microsoft Active Accessibility entity's label, if any.</summary>
		/// <returns>The label, or a fallback text if it cannot be read.</returns>
		/// <remarks>
		/// This method does not work in many types of controls because the controls don't provide the labels this method looks for.
		/// </remarks>
		public string Name()
		{
			if (nameText == null)
			{
				// Child id 0 refers to the object itself rather than one of its children; on
				// failure a fallback text is cached so the failing call is not repeated.
				ExecuteSafe(() => nameText = accessible.get_accName(0), () => nameText = StringTable.Text1());
			}
			return nameText;
		}

		/// <summary>Obtains the value (if any) contained by the object.
		/// The value is information about the object that is dynamic, such as the text in an editable text control,
		/// the position of a slider control, or the state of child controls in a panel.
		/// </summary>
		/// <returns>The value of the object, or a fallback text if it cannot be read.</returns>
		public string Value()
		{
			if (valueText == null)
			{
				ExecuteSafe(() => valueText = accessible.get_accValue(0), () => valueText = StringTable.Text1());
			}
			return valueText;
		}

		/// <summary>Obtains the Role of the accessible object.</summary>
		/// <returns>Returns the role of the accessible object. If it cannot be determined, the return value is <see cref="AccessibilityRole.ROLE_UNKNOWN"/></returns>
		public AccessibilityRole Role()
		{
			if (roleFlags == AccessibilityRole.ROLE_UNSET)
			{
				ExecuteSafe(() =>
				{
					object Role = accessible.get_accRole(0);
					if (Role is int RoleNumeric)
					{
						// Only numbers from 1 to 64 are cast to a role; anything else, including a
						// non-integer result, becomes ROLE_UNKNOWN.
						if (RoleNumeric > 0 && RoleNumeric <= 64)
						{
							roleFlags = (AccessibilityRole)RoleNumeric;
							return; // Exit ExecuteSafe()
						}
					}
					roleFlags = AccessibilityRole.ROLE_UNKNOWN;
				},
				() => roleFlags = AccessibilityRole.ROLE_UNKNOWN);
			}
			return roleFlags;
		}

		/// <summary>Obtains the shortcut key, if any, associated with an object,
		/// which is either the character that the user presses in combination
		/// with the ALT key to select the object, or a string containing the
		/// name of the key reserved for direct invocation of an action.
		/// </summary>
		/// <returns>Shortcut if available</returns>
		public string KeyboardShortcut()
		{
			if (shortcutKeyText == null)
			{
				ExecuteSafe(() => shortcutKeyText = accessible.get_accKeyboardShortcut(0), () => shortcutKeyText = StringTable.Text1());
			}
			return shortcutKeyText;
		}

		/// <summary>Finds the first element with a name matching <paramref name="Name"/></summary>
		/// <param name="Name">Wanted identifier</param>
		/// <returns>An element matching <paramref name="Name"/> or NULL</returns>
		public AccessibleNode FindByName(string Name)
		{
			return ElementByTraverse(traverse => traverse.Name() == Name);
		}

		/// <summary>Finds the first element with a value matching <paramref name="Value"/></summary>
		/// <param name="Value">Wanted value</param>
		/// <returns>An element matching <paramref name="Value"/> or NULL</returns>
		public AccessibleNode FindByValue(string Value)
		{
			return ElementByTraverse(traverse => traverse.Value() == Value);
		}

		/// <summary>Finds the first element with a keyboard shortcut matching <paramref name="Shortcut"/></summary>
		/// <param name="Shortcut">Wanted shortcut</param>
		/// <returns>An element matching <paramref name="Shortcut"/> or NULL</returns>
		public AccessibleNode FindByShortcut(string Shortcut)
		{
			return ElementByTraverse(traverse => traverse.KeyboardShortcut() == Shortcut);
		}

		/// <summary>Performs the default action associated with this accessible object.</summary>
		public void DoDefaultAction()
		{
			try
			{
				// Failures are swallowed, so the caller cannot tell whether the action was
				// performed.
				accessible.accDoDefaultAction(0);
			}
			catch
			{

			}
		}

		/// <summary>Shows the properties of this element</summary>
		/// <returns><inheritdoc cref="object.ToString()"/></returns>
		public override string ToString()
		{
			return string.Format(StringTable.Text181(), Name(), Value(), Role(), KeyboardShortcut(), ChildCount());
		}

		/// <summary>Strategy for selected execution</summary>
		/// <param name="Execute">Operation to proceed with</param>
		/// <param name="Error">Callback on error</param>
		private void ExecuteSafe(Action Execute, Action Error)
		{
			try
			{
				Execute();
			}
			catch
			{
				Error();
			}
		}

		/// <summary>Locates this element or a descendant in breadth-first order</summary>
		/// <param name="Choose">Selection rule of the returned element</param>
		/// <returns>An element matching <paramref name="Choose"/> or NULL</returns>
		private AccessibleNode ElementByTraverse(Func<AccessibleNode, bool> Choose)
		{
			// The starting node is checked first, then its descendants level by level, so the
			// closest match to this node wins.
			if (Choose(this))
				return this;

			Queue<AccessibleNode> Crawler = new Queue<AccessibleNode>();
			foreach (AccessibleNode direct in Children())
				Crawler.Enqueue(direct);
			while (Crawler.Count > 0)
			{
				AccessibleNode Traverse = Crawler.Dequeue();
				if (Choose(Traverse))
					return Traverse;

				// Every visited node reads and caches its children, so a search that finds nothing
				// builds and keeps the whole tree in memory.
				foreach (AccessibleNode child in Traverse.Children())
					Crawler.Enqueue(child);
			}
			return null;
		}
	}
}
