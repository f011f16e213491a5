/*
 * Attached properties and small helpers for WPF control styles: visual-tree searches, a command
 * that wraps a delegate, and extensions for password boxes, text boxes, combo boxes, check boxes,
 * scroll viewers and list boxes. The properties that carry behaviour (HandleUtilsVisibility,
 * PreviewIsUsed and EnableHorizontalScrollWithWheel) hook events in their change callbacks. Each
 * callback first undoes any earlier hook and attaches new handlers only when the new value is
 * true, so an element never holds two copies. The combo box and scroll viewer handlers are
 * closures kept in private attached properties so they can be detached later. The static ICommand
 * fields expect the target control as the command parameter and ignore any other type.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Input;
using System;
using System.Linq;
using System.Windows.Controls;
using System.Threading.Tasks;
using System.Runtime.InteropServices;

namespace Alvavex.UI.CommonStyle
{
    /// <summary>
    /// Both searches walk the visual tree with VisualTreeHelper, so they also reach template parts,
    /// and neither one tests the starting object itself.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// Searches depth-first in pre-order: each child is tested before its own subtree, and a
        /// subtree is searched fully before the next sibling. Example: if the root's first child A
        /// holds ScrollViewer X deep inside and its second child is ScrollViewer Y, X is returned.
        /// Returns null for a null start or when nothing matches.
        /// </summary>
        public static T FindFirstDescendant<T>(DependencyObject d) where T : DependencyObject
        {
            if (d == null)
                return null;

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(d); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(d, i);
                if (child is T t)
                    return t;

                // Reuses t for the recursive result; null means this child's subtree has no match
                // and the loop moves on to the next sibling.
                t = FindFirstDescendant<T>(child);
                if (t != null)
                    return t;
            }

            return null;
        }

        /// <summary>
        /// A lazy iterator that yields every descendant of type T in the same depth-first pre-order
        /// as FindFirstDescendant, including matches nested inside other matches. A null start
        /// yields nothing. Nothing is walked until the result is enumerated, and each enumeration
        /// walks the tree again.
        /// </summary>
        public static IEnumerable<T> FindChildren<T>(this DependencyObject depObj) where T : DependencyObject
        {
            if (depObj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                    if (child is T t)
                        yield return t;

                    // The recursion flattens each child's subtree into this sequence right after
                    // the child itself.
                    if (FindChildren<T>(child) is IEnumerable<T> childOfChildren && childOfChildren.Count() > 0)
                        foreach (T t1 in childOfChildren)
                            yield return t1;
                }
            }
        }
    }

    /// <summary>
    /// An ICommand that forwards Execute to the delegate given at construction and passes the
    /// command parameter through; it is always executable.
    /// </summary>
    public class ExtensionCmd : ICommand
    {
        /// <summary>
        /// Must not be null, because Execute invokes it without a check.
        /// </summary>
        private Action<object> Cmd;

        public ExtensionCmd(Action<object> Cmd)
        {
            this.Cmd = Cmd;
        }

        /// <summary>
        /// Subscriptions are discarded because CanExecute never changes, so bound controls are
        /// never asked to query it again.
        /// </summary>
        public event EventHandler CanExecuteChanged { add { } remove { } }
        public bool CanExecute(object Parameter) => true;
        public void Execute(object Parameter) => Cmd.Invoke(Parameter);
    }

    /// <summary>
    /// Attached properties that a PasswordBox template can bind to for its show, copy and lock
    /// utilities, plus the commands that drive them; the commands take the PasswordBox as their
    /// parameter.
    /// </summary>
    public class PasswordBoxExtensions
    {
        public static readonly DependencyProperty HandleUtilsVisibilityProperty = DependencyProperty.RegisterAttached(
            "HandleUtilsVisibility", typeof(bool), typeof(PasswordBoxExtensions), new PropertyMetadata(false, PropertyChangedCallback));

        /// <summary>
        /// Has no metadata, so it defaults to Visibility.Visible until HandleUtilsVisibility is
        /// turned on and starts setting it.
        /// </summary>
        public static readonly DependencyProperty UtilsVisibilityProperty = DependencyProperty.RegisterAttached(
            "UtilsVisibility", typeof(Visibility), typeof(PasswordBoxExtensions));

        public static readonly DependencyProperty ShowPasswordProperty = DependencyProperty.RegisterAttached(
            "ShowPassword", typeof(bool), typeof(PasswordBoxExtensions), new PropertyMetadata(false));
        public static readonly DependencyProperty ClearPasswordProperty = DependencyProperty.RegisterAttached(
            "ClearPassword", typeof(string), typeof(PasswordBoxExtensions), new PropertyMetadata(string.Empty));

        /// <summary>
        /// The copy and view buttons default to true, unlike the other flags here.
        /// </summary>
        public static readonly DependencyProperty CopyPasswordButtonProperty = DependencyProperty.RegisterAttached(
            "CopyPasswordButton", typeof(bool), typeof(PasswordBoxExtensions), new PropertyMetadata(true));
        public static readonly DependencyProperty ViewPasswordButtonProperty = DependencyProperty.RegisterAttached(
            "ViewPasswordButton", typeof(bool), typeof(PasswordBoxExtensions), new PropertyMetadata(true));

        public static readonly DependencyProperty ShowLockProperty = DependencyProperty.RegisterAttached(
            "ShowLock", typeof(bool), typeof(PasswordBoxExtensions), new PropertyMetadata(false));
        /// <summary>
        /// CopyPass raises this for 900 ms after a successful copy, and only when CopyPopupContent
        /// is not empty.
        /// </summary>
        public static readonly DependencyProperty IsVisibleCopyPopupProperty = DependencyProperty.RegisterAttached(
        "IsVisibleCopyPopup", typeof(bool), typeof(PasswordBoxExtensions), new PropertyMetadata(false));

        public static readonly DependencyProperty CopyPopupContentProperty = DependencyProperty.RegisterAttached(
            "CopyPopupContent", typeof(string), typeof(PasswordBoxExtensions), new PropertyMetadata(string.Empty));

        public static void SetHandleUtilsVisibility(UIElement Element, bool Value)
        {
            Element.SetValue(HandleUtilsVisibilityProperty, Value); ;
        }

        public static bool GetHandleUtilsVisibility(UIElement Element)
        {
            return (bool)Element.GetValue(HandleUtilsVisibilityProperty);
        }

        /// <summary>
        /// The PasswordChanged handler is attached while HandleUtilsVisibility is true and detached
        /// when it turns false. The utilities are shown only while the password is not
        /// empty.
        /// </summary>
        public static void PropertyChangedCallback(DependencyObject DepObj, DependencyPropertyChangedEventArgs Args)
        {
            if (DepObj is PasswordBox PB)
            {
                // Removing first means the handler is never attached twice; removing a handler
                // that was never added does nothing.
                PB.PasswordChanged -= OnPasswordChanged;
                if (!(bool)Args.NewValue)
                    return;
                PB.PasswordChanged += OnPasswordChanged;
                // Sets the initial state at once instead of waiting for the first edit. Hidden,
                // unlike Collapsed, keeps the utilities' layout space while the box is empty.
                SetUtilsVisibility(PB, PB.SecurePassword.Length > 0 ? Visibility.Visible : Visibility.Hidden);
            }
        }

        /// <summary>
        /// Recomputes the visibility on every edit from SecurePassword.Length; for example,
        /// deleting the last character switches it to Hidden.
        /// </summary>
        private static void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            if (sender is PasswordBox PB)
                SetUtilsVisibility(PB, PB.SecurePassword.Length > 0 ? Visibility.Visible : Visibility.Hidden);
        }

        public static void SetUtilsVisibility(UIElement Element, Visibility Value)
        {
            Element.SetValue(UtilsVisibilityProperty, Value); ;
        }

        public static Visibility GetUtilsVisibility(UIElement Element)
        {
            return (Visibility)Element.GetValue(UtilsVisibilityProperty);
        }

        #region Buttons
        public static void SetShowPassword(UIElement Element, bool Value)
        {
            Element.SetValue(ShowPasswordProperty, Value);
        }

        /// <summary>
        /// The getters return the value boxed as object, so callers must cast it.
        /// </summary>
        public static object GetShowPassword(UIElement Element)
        {
            return (bool)Element.GetValue(ShowPasswordProperty);
        }

        public static void SetClearPassword(UIElement Element, string Value)
        {
            Element.SetValue(ClearPasswordProperty, Value);
        }

        public static object GetClearPassword(UIElement Element)
        {
            return (string)Element.GetValue(ClearPasswordProperty);
        }

        public static void SetCopyPasswordButton(UIElement Element, bool Value)
        {
            Element.SetValue(CopyPasswordButtonProperty, Value);
        }

        public static object GetCopyPasswordButton(UIElement Element)
        {
            return (bool)Element.GetValue(CopyPasswordButtonProperty);
        }

        public static void SetViewPasswordButton(UIElement Element, bool Value)
        {
            Element.SetValue(ViewPasswordButtonProperty, Value);
        }

        public static object GetViewPasswordButton(UIElement Element)
        {
            return (bool)Element.GetValue(ViewPasswordButtonProperty);
        }

        public static void SetShowLock(UIElement Element, bool Value)
        {
            Element.SetValue(ShowLockProperty, Value);
        }

        public static object GetShowLock(UIElement Element)
        {
            return (bool)Element.GetValue(ShowLockProperty);
        }

        public static void SetIsVisibleCopyPopup(UIElement Element, bool Value)
        {
            Element.SetValue(IsVisibleCopyPopupProperty, Value);
        }

        public static object GetIsVisibleCopyPopup(UIElement Element)
        {
            return (bool)Element.GetValue(IsVisibleCopyPopupProperty);
        }

        public static void SetCopyPopupContent(UIElement Element, string Value)
        {
            Element.SetValue(CopyPopupContentProperty, Value);
        }

        public static object GetCopyPopupContent(UIElement Element)
        {
            return (string)Element.GetValue(CopyPopupContentProperty);
        }

        /// <summary>
        /// Copies the current Password into ClearPassword at the moment of showing; this command
        /// does not copy later edits into it.
        /// </summary>
        public static ICommand ShowPass = new ExtensionCmd((object Param) =>
        {
            if (Param is PasswordBox PB)
            {
                SetShowPassword(PB, true);
                SetClearPassword(PB, PB.Password);
            }
        });

        public static ICommand HidePass = new ExtensionCmd((object Param) =>
        {
            if (Param is PasswordBox PB)
            {
                SetShowPassword(PB, false);
            }
        });

        /// <summary>
        /// The async lambda becomes an async void Action, so Execute returns at the first await;
        /// under the WPF dispatcher the code after the delay resumes on the UI thread. An empty
        /// password or a parameter that is not a PasswordBox does nothing.
        /// </summary>
        public static ICommand CopyPass = new ExtensionCmd(async (object Param) =>
        {
            if (Param is PasswordBox PB && !string.IsNullOrEmpty(PB.Password))
            {
                try
                {
                    Clipboard.SetText(PB.Password);
                }
                catch (COMException)
                {
                    // Clipboard.SetText can throw COMException when the clipboard cannot be
                    // opened; the copy is then abandoned and no popup is shown.
                    return;
                }

                if (!string.IsNullOrEmpty(GetCopyPopupContent(PB) as string))
                {
                    SetIsVisibleCopyPopup(PB, true);
                    // Each execution runs its own 900 ms delay. With two clicks 500 ms apart, the
                    // first delay ends first and hides the popup 400 ms after the second click.
                    await Task.Delay(900);
                    SetIsVisibleCopyPopup(PB, false);
                }
            }
        });
        #endregion
    }

    /// <summary>
    /// Attached placeholder text and a clear-button flag for TextBox templates, plus the command
    /// that clears the box passed as its parameter.
    /// </summary>
    public class TextBoxExtensions
    {
        #region Buttons
        /// <summary>
        /// Null by default, meaning no placeholder is set.
        /// </summary>
        public static readonly DependencyProperty PlaceholderProperty = DependencyProperty.RegisterAttached(
            "Placeholder", typeof(string), typeof(TextBoxExtensions), new PropertyMetadata(null));

        public static readonly DependencyProperty ShowClearButtonProperty = DependencyProperty.RegisterAttached(
            "ShowClearButton", typeof(bool), typeof(TextBoxExtensions), new PropertyMetadata(true));

        public static void SetPlaceholder(UIElement Element, string Value)
        {
            Element.SetValue(PlaceholderProperty, Value);
        }

        public static object GetPlaceholder(UIElement Element)
        {
            return (string)Element.GetValue(PlaceholderProperty);
        }

        public static void SetShowClearButton(UIElement Element, bool Value)
        {
            Element.SetValue(ShowClearButtonProperty, Value);
        }

        public static object GetShowClearButton(UIElement Element)
        {
            return (bool)Element.GetValue(ShowClearButtonProperty);
        }

        /// <summary>
        /// Clear empties Text; any parameter other than a TextBox is ignored.
        /// </summary>
        public static ICommand ClearCmd = new ExtensionCmd((object Param) =>
        {
            if (Param is TextBox TB)
            {
                TB.Clear();
            }
        });
        #endregion
    }

    /// <summary>
    /// Keeps a Preview value on a ComboBox, enabled through PreviewIsUsed. Preview shows the
    /// hovered item while the dropdown is open and the selected item otherwise.
    /// </summary>
    public class ComboBoxExtensions
    {
        /// <summary>
        /// Stays null after PreviewIsUsed is turned on, until a selection change, a hover or a
        /// close sets it.
        /// </summary>
        public static readonly DependencyProperty PreviewProperty = DependencyProperty.RegisterAttached(
        "Preview", typeof(object), typeof(ComboBoxExtensions), new PropertyMetadata(null));

        public static readonly DependencyProperty PreviewIsUsedProperty = DependencyProperty.RegisterAttached(
            "PreviewIsUsed", typeof(bool), typeof(ComboBoxExtensions),
            new PropertyMetadata(false, PropertyChangedCallback));

        /// <summary>
        /// A private slot that holds a cleanup Action removing the four handlers added by
        /// PropertyChangedCallback. The handlers are lambdas, so keeping this Action is the only
        /// way to detach them later.
        /// </summary>
        private static readonly DependencyProperty PreviewHandlersProperty = DependencyProperty.RegisterAttached(
            "PreviewHandlers", typeof(Action), typeof(ComboBoxExtensions), new PropertyMetadata(null));

        public static void SetPreview(UIElement Element, object Value)
        {
            // A ComboBoxItem is an element and can have only one parent, so a new item carrying
            // the same Content is stored instead of the item itself; other values are stored as
            // they are.
            if (Value is ComboBoxItem Item)
            {
                //Otherwise is a legacy item
                Element.SetValue(PreviewProperty, new ComboBoxItem() { Content = Item.Content });
            }
            else
                Element.SetValue(PreviewProperty, Value);
        }

        public static object GetPreview(UIElement Element)
        {
            return Element.GetValue(PreviewProperty);
        }

        public static void SetPreviewIsUsed(UIElement Element, bool Value)
        {
            Element.SetValue(PreviewIsUsedProperty, Value);
        }

        public static bool GetPreviewIsUsed(UIElement Element)
        {
            return (bool)Element.GetValue(PreviewIsUsedProperty);
        }

        /// <summary>
        /// Handlers are attached while PreviewIsUsed is true. While the dropdown is open, the
        /// preview follows the hovered item, and it goes back to the selection once the pointer
        /// leaves the items or the dropdown closes.
        /// </summary>
        public static void PropertyChangedCallback(DependencyObject DepObj, DependencyPropertyChangedEventArgs Args)
        {
            // Runs any earlier cleanup before clearing the slot, so switching the property off, or
            // setting it again, leaves no old handlers on the combo.
            if (DepObj is ComboBox Combo)
            {
                (Combo.GetValue(PreviewHandlersProperty) as Action)?.Invoke();
                Combo.ClearValue(PreviewHandlersProperty);
                if (!(bool)Args.NewValue)
                    return;

                // Each handler closes over this Combo, so every ComboBox gets its own set.
                // AddedItems is empty when the selection is only cleared, and the preview then
                // keeps its last value.
                SelectionChangedEventHandler Selected = (_, e) =>
                {
                    if (e.AddedItems.Count > 0)
                        ComboBoxExtensions.SetPreview(Combo, e.AddedItems[0]);
                };

                MouseEventHandler MouseMoved = (_, e) =>
                {
                    // ContainerFromElement finds the item container that holds the element under
                    // the pointer, or returns null when the pointer is not over an item;
                    // ItemFromContainer then maps that container back to its item.
                    if (Combo.ContainerFromElement((DependencyObject)e.OriginalSource) is DependencyObject Container)
                    {
                        object Hovered = Combo.ItemContainerGenerator.ItemFromContainer(Container);
                        // Over an item, the preview shows that item; anywhere else it falls back
                        // to SelectedItem.
                        if (GetPreview(Combo) != Hovered)
                            ComboBoxExtensions.SetPreview(Combo, Hovered);
                    }
                    else if (GetPreview(Combo) != Combo.SelectedItem)
                        ComboBoxExtensions.SetPreview(Combo, Combo.SelectedItem);
                };

                // MouseMove is listened to only while the dropdown is open.
                EventHandler Opened = (a, b) => Combo.MouseMove += MouseMoved;
                // Closing detaches hover tracking and restores the selection as the preview, so an
                // item that was hovered but not chosen does not stay shown.
                EventHandler Closed = (a, b) =>
                {
                    Combo.MouseMove -= MouseMoved;
                    if (GetPreview(Combo) != Combo.SelectedItem)
                        ComboBoxExtensions.SetPreview(Combo, Combo.SelectedItem);
                };
                Combo.SelectionChanged += Selected;
                Combo.DropDownOpened += Opened;
                Combo.DropDownClosed += Closed;
                // Stored so that the next PropertyChangedCallback call can detach exactly these
                // delegates.
                Combo.SetValue(PreviewHandlersProperty, (Action)(() =>
                {
                    Combo.SelectionChanged -= Selected;
                    Combo.DropDownOpened -= Opened;
                    Combo.DropDownClosed -= Closed;
                    Combo.MouseMove -= MouseMoved;
                }));
            }
        }
    }

    public class CheckBoxExtensions
    {
        /// <summary>
        /// Defaults to false and has no change callback here, so any effect comes from templates
        /// that bind to it.
        /// </summary>
        public static readonly DependencyProperty CloseButtonDropdownProperty = DependencyProperty.RegisterAttached("CloseButtonDropdown", typeof(bool), typeof(CheckBoxExtensions), new PropertyMetadata(default(bool)));

        public static void SetCloseButtonDropdown(UIElement Element, bool Value)
        {
            Element.SetValue(CloseButtonDropdownProperty, Value);
        }

        public static bool GetCloseButtonDropdownn(UIElement Element)
        {
            return (bool)Element.GetValue(CloseButtonDropdownProperty);
        }
    }

    /// <summary>
    /// Lets the mouse wheel scroll an element's inner ScrollViewer sideways, optionally only while
    /// Shift is held.
    /// </summary>
    public class ScrollViewerExtensions
    {
        // Using a DependencyProperty as the backing store for HorizontalScrollWithShift.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty HorizontalScrollWithShiftProperty =
            DependencyProperty.RegisterAttached("HorizontalScrollWithShift", typeof(bool),
                typeof(ScrollViewerExtensions));

        /// <summary>
        /// Only this property has a change callback. HorizontalScrollWithShift defaults to false
        /// and is read on each wheel event, so changing it takes effect without re-enabling this
        /// one.
        /// </summary>
        public static readonly DependencyProperty EnableHorizontalScrollWithWheelProperty =
            DependencyProperty.RegisterAttached("EnableHorizontalScrollWithWheel", typeof(bool),
                typeof(ScrollViewerExtensions), new PropertyMetadata(false, EnableHorizontalScrollWithWheelChangedCallback));

        /// <summary>
        /// A private slot holding the current wheel lambda, so a later change can remove it from
        /// PreviewMouseWheel.
        /// </summary>
        private static readonly DependencyProperty HorizontalWheelHandlerProperty =
            DependencyProperty.RegisterAttached("HorizontalWheelHandler", typeof(MouseWheelEventHandler),
                typeof(ScrollViewerExtensions), new PropertyMetadata(null));

        public static void SetHorizontalScrollWithShift(UIElement Element, bool Value)
        {
            Element.SetValue(HorizontalScrollWithShiftProperty, Value);
        }

        public static bool GetHorizontalScrollWithShift(UIElement Element)
        {
            return (bool)Element.GetValue(HorizontalScrollWithShiftProperty);
        }

        public static void SetEnableHorizontalScrollWithWheel(UIElement Element, bool Value)
        {
            Element.SetValue(EnableHorizontalScrollWithWheelProperty, Value);
        }

        public static bool GetEnableHorizontalScrollWithWheel(UIElement Element)
        {
            return (bool)Element.GetValue(EnableHorizontalScrollWithWheelProperty);
        }

        /// <summary>
        /// The PreviewMouseWheel handler is attached while the property is true and detached when it
        /// changes to false.
        /// </summary>
        private static void EnableHorizontalScrollWithWheelChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UIElement Element)
            {
                if (!(d is UIElement element))
                    return;

                // Detaches and forgets any earlier handler before checking the new value, so each
                // element has at most one handler and false leaves none.
                if (element.GetValue(HorizontalWheelHandlerProperty) is MouseWheelEventHandler Previous)
                    element.PreviewMouseWheel -= Previous;
                element.ClearValue(HorizontalWheelHandlerProperty);
                if (!(bool)e.NewValue)
                    return;

                MouseWheelEventHandler Handler =
                    (s, a) =>
                    {
                        // In Shift mode the modifiers must be exactly Shift. With Shift+Ctrl or no
                        // key held, the event returns unhandled and normal vertical scrolling
                        // runs.
                        if (GetHorizontalScrollWithShift(element) && Keyboard.Modifiers != ModifierKeys.Shift)
                            return;

                        // The search starts below the sender, so the sender is not used even if it
                        // is a ScrollViewer itself. Without a descendant ScrollViewer the event is
                        // left unhandled.
                        var scrollViewer = Utils.FindFirstDescendant<ScrollViewer>(s as UIElement);
                        if (scrollViewer == null)
                            return;

                        // A negative Delta (wheel turned toward the user) scrolls right. Each
                        // event moves one line, whatever the size of Delta.
                        if (a.Delta < 0) scrollViewer.LineRight();
                        else scrollViewer.LineLeft();

                        // Marking the preview event handled stops the bubbling MouseWheel event,
                        // so the content does not also scroll vertically.
                        a.Handled = true;
                    };
                element.SetValue(HorizontalWheelHandlerProperty, Handler);
                element.PreviewMouseWheel += Handler;
            }
        }
    }

    public class ListBoxExtensions
    {
        /// <summary>
        /// Defaults to a radius of 2 on all four corners.
        /// </summary>
        public static readonly DependencyProperty ListBoxItemCornerRadiusProperty =
            DependencyProperty.RegisterAttached("ListBoxItemCornerRadius", typeof(CornerRadius),
                typeof(ListBoxExtensions), new PropertyMetadata(new CornerRadius(2)));

        public static void SetListBoxItemCornerRadius(UIElement Element, CornerRadius Value)
        {
            Element.SetValue(ListBoxItemCornerRadiusProperty, Value);
        }

        public static CornerRadius GetListBoxItemCornerRadius(UIElement Element)
        {
            return (CornerRadius)Element.GetValue(ListBoxItemCornerRadiusProperty);
        }
    }
}
