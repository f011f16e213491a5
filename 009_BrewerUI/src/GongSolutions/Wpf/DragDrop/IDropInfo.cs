/*
 * Defines what a drop target learns about a drop and the enums that describe it. IDropInfo links
 * the drag side (Data, DragInfo) with where the drop lands: the target collection, the target
 * item, the insert index and the relative position. It also exposes a few settable members that a
 * handler writes back. RelativeInsertPosition is a Flags enum with bit values 1, 2 and 4, so
 * positions can be combined and tested by bit. For example, BeforeTargetItem | TargetItemCenter is
 * 5, and (5 & TargetItemCenter) != 0 is true.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace GongSolutions.Wpf.DragDrop
{
    /// <summary>
    /// The event the drop is occurring in (see DropInfo.EventType).
    /// </summary>
    public enum EventType
    {
        /// <summary>
        /// The InputElement under the cursor doesn't specify whether things should be handled
        /// in the tunneling or bubbling phase. The current phase will be used.
        /// </summary>
        Auto,

        /// <summary>
        /// The operation (DragOver or Drop) is occurring in the tunneling phase.
        /// </summary>
        Tunneled,

        /// <summary>
        /// The operation (DragOver or Drop) is occurring in the bubbling phase.
        /// </summary>
        Bubbled,

        /// <summary>
        /// The operation (DragOver or Drop) is occurring in both the tunneling and bubbling phase.
        /// </summary>
        TunneledBubbled
    }

    /// <summary>
    /// Relative position where to insert a dropped item.
    ///
    /// In a list control each item spans the whole width or height of the
    /// list. For dropping something in a list it's sufficient to specify
    /// the item the data is dropped on; the insert index will be its index.
    ///
    /// In a treeview items are hierarchically nested and there are multiple
    /// ways to drop data. The ordering of the values is important: each
    /// relative position/insert index can be converted to a target
    /// item/target collection/insert index and back.
    /// </summary>
    [System.Flags]
    public enum RelativeInsertPosition
    {
        /// <summary>
        /// No valid insert position.
        /// </summary>
        None = 0,

        /// <summary>
        /// Insert before the target item (insert index = target item index).
        /// </summary>
        BeforeTargetItem = 1,

        /// <summary>
        /// Insert after the target item (insert index = target item index + 1).
        /// </summary>
        AfterTargetItem = 2,

        /// <summary>
        /// Insert into the target item. The target item is a collection (insert index = 0)
        /// or an item that has a collection parent (insert index = target item index + 1;
        /// target collection = parent item .ItemsSource).
        /// </summary>
        TargetItemCenter = 4,
    }

    /// <summary>
    /// Selects scroll axes by bit even though the enum is not marked Flags. Both equals
    /// HorizontalOnly | VerticalOnly (1 | 2 = 3), so a test like (mode &amp; VerticalOnly) != 0 is
    /// true for VerticalOnly and Both. The same test is false for None and HorizontalOnly.
    /// </summary>
    public enum ScrollingMode
    {
        /// <summary>
        /// Zero, and therefore also default(ScrollingMode), so an unassigned field of this type
        /// reads as None.
        /// </summary>
        None            = 0x00,
        HorizontalOnly  = 0x01,
        VerticalOnly    = 0x02,
        /// <summary>
        /// Must stay equal to the OR of the two single-axis values, because a bit test against
        /// either axis depends on it.
        /// </summary>
        Both            = 0x03
    }

    /// <summary>
    /// Only DropTargetAdorner, Effects, DestinationText, EffectText and NotHandled have setters
    /// here. Every other member is read-only to a handler and describes the drag and the spot under
    /// the cursor. InsertPosition can hold combined bits, so compare it with a bit mask rather than
    /// ==. For example, a value of 5 (BeforeTargetItem | TargetItemCenter) is not equal to
    /// BeforeTargetItem, although it contains that bit.
    /// </summary>
    public interface IDropInfo
    {
        /// <summary>
        /// Gets the data being dropped.
        /// </summary>
        object Data { get; }

        /// <summary>
        /// Gets drag info.
        /// </summary>
        IDragInfo DragInfo { get; }

        /// <summary>
        /// Gets the position of the drop with respect to the items panel
        ///  the drop is occurring in.
        /// </summary>
        Point DropPosition { get; }

        /// <summary>
        /// Gets or set the type of the drop target adorner.
        /// </summary>
        System.Type DropTargetAdorner { get; set; }

        /// <summary>
        /// Gets or sets the allowed drag-drop effects.
        /// </summary>
        DragDropEffects Effects { get; set; }

        /// <summary>
        /// Gets the index to insert the dragged items at.
        /// </summary>
        int InsertIndex { get; }

        /// <summary>
        /// Specifically retrieves the index to insert the dragged items at
        /// which may have nothing to do with the index of the drop target item.
        /// Is needed for correct collection operations in grid controls.
        /// </summary>
        int UnfilteredInsertIndex { get; }

        /// <summary>
        /// Gets the target collection of the drop.
        /// </summary>
        IEnumerable TargetCollection { get; }

        /// <summary>
        /// Gets the item under the cursor that is the drop target.
        /// </summary>
        object TargetItem { get; }

        /// <summary>
        /// Gets collection view group for group drop target.
        /// </summary>
        CollectionViewGroup TargetGroup { get; }

        /// <summary>
        /// Gets the visual under the cursor that is the drop target.
        /// </summary>
        UIElement VisualTarget { get; }

        /// <summary>
        /// Gets the item container under the cursor that is the drop target.
        /// </summary>
        UIElement VisualTargetItem { get; }

        /// <summary>
        /// Gets the orientation of the visual target.
        /// </summary>
        Orientation VisualTargetOrientation { get; }

        /// <summary>
        /// Gets the flow direction of the visual target.
        /// </summary>
        FlowDirection VisualTargetFlowDirection { get; }

        /// <summary>
        /// Gets or sets the destination text.
        /// </summary>
        string DestinationText { get; set; }

        /// <summary>
        /// Gets or sets the effect text.
        /// </summary>
        string EffectText { get; set; }

        /// <summary>
        /// Gets the position with respect to the target item
        /// the drop is occurring in.
        /// </summary>
        RelativeInsertPosition InsertPosition { get; }

        /// <summary>
        /// Gets the keyboard state.
        /// </summary>
        DragDropKeyStates KeyStates { get; }

        /// <summary>
        /// Gets or sets whether the drag event is not be handled. The default is false.
        /// The semantic is the same as RoutedEventArgs.Handled.
        /// </summary>
        bool NotHandled { get; set; }

        /// <summary>
        /// Gets a value indicating whether the drop is within the same drag drop context as
        /// the drop source.
        /// </summary>
        bool IsSameDragDropContextAsSource { get; }

        /// <summary>
        /// Gets the event (Tunneled/Bubbled) the operation (DragOver or Drop) is occurring in.
        /// </summary>
        EventType EventType { get; }
    }
}
