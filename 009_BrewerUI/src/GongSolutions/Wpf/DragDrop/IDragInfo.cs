/*
 * Describes one drag in progress for the drag-and-drop helpers: what is being dragged, where it
 * started, and how it may be dropped. The settable members (DataFormat, Data, Effects, DataObject,
 * DragDropHandler) are the ones a drag source can fill in. The get-only members report the source
 * control, the item and the start position.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace GongSolutions.Wpf.DragDrop
{
    public interface IDragInfo
    {
        /// <summary>
        /// Gets or sets the data format to use for the drag operation.
        /// </summary>
        DataFormat DataFormat { get; set; }

        /// <summary>
        /// Gets or sets the data to associate with the drag operation.
        /// </summary>
        object Data { get; set; }
        
        /// <summary>
        /// Gets the position of the drag start with respect to the items
        /// panel the drag is originating from.
        /// </summary>
        Point DragStartPosition { get; }

        /// <summary>
        /// Gets the position of the drag start with respect to the dragged
        /// item. This is useful for certain visual effects when dragging.
        /// </summary>
        /// <remarks>The items container is the container of the item
        /// being dragged which contains the drag start position.
        /// </remarks>
        Point PositionInDraggedItem { get; }

        /// <summary>
        /// Gets or sets allowed drag/drop effects.
        /// </summary>
        DragDropEffects Effects { get; set; }

        MouseButton MouseButton { get; }

        IEnumerable SourceCollection { get; }
        int SourceIndex { get; }
        object SourceItem { get; }
        IEnumerable SourceItems { get; }

        CollectionViewGroup SourceGroup { get; }

        UIElement VisualSource { get; }
        UIElement VisualSourceItem { get; }

        FlowDirection VisualSourceFlowDirection { get; }


        /// <summary>
        /// The data/item the drop was made on was wrapped in a DataObject
        /// explicitly (in the DragOver or Drop methods of the DropHandler)
        /// to simulate allowing drops between different models when the target
        /// type of the ItemsControl is object.  Because of the way this works
        /// the DropTargetItem property in the DropInfo cannot be assigned to,
        /// so to allow passing these caveats to the DropHandler, the DataObject
        /// is exposed here
        /// </summary>
        object DataObject { get; set; }

        /// <summary>
        /// Its parameter and return types match
        /// System.Windows.DragDrop.DoDragDrop(DependencyObject, object, DragDropEffects), so that
        /// method fits here unchanged. A replacement must take the source element, the data and the
        /// allowed effects, and return the resulting effect.
        /// </summary>
        Func<DependencyObject, object, DragDropEffects, DragDropEffects> DragDropHandler { get; set; }

        /// <summary>
        /// Uses the WPF DragDropKeyStates flags, so it can hold a single key such as ControlKey or
        /// a combination such as ControlKey | ShiftKey. It has no setter on this interface.
        /// </summary>
        DragDropKeyStates DragDropCopyKeyState { get; }
    }
}
