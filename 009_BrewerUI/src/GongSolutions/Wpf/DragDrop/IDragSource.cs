/*
 * Lets an object act as the source of a drag: it decides whether a drag may start, fills in the
 * drag, and is told how the drag ended, was cancelled or threw.
 */
using System;
using System.Windows;

namespace GongSolutions.Wpf.DragDrop
{
    public interface IDragSource
    {
        /// <summary>
        /// Receives an IDragInfo whose Data, DataFormat and Effects are settable, so this is where
        /// a source can put what is dragged and which effects it allows.
        /// </summary>
        void StartDrag(IDragInfo dragInfo);

        bool CanStartDrag(IDragInfo dragInfo);

        void Dropped(IDropInfo dropInfo);

        /// <summary>
        /// Called after a drag-drop operation has completed.
        /// </summary>
        /// <param name="operationResult">The result of the drag-drop operation.
        /// </param>
        /// <param name="dragInfo">The drag info.</param>
        void DragDropOperationFinished(DragDropEffects operationResult, IDragInfo dragInfo);

        /// <summary>
        /// Called when a drag source needs to have any data passed to the potential
        /// drop target cleaned up
        /// </summary>
        void DragCancelled();

        /// <summary>
        /// Gives the implementer an opportunity to handle exceptions that occur
        /// when dragging or dropping.  If the exception isn't handled, rethrow it
        /// with the "throw;" statement.
        /// </summary>
        /// <param name="exception">The exception that occurred</param>
        /// <returns>True if the exception was handled, false otherwise</returns>
        bool TryCatchOccurredException(Exception exception);
    }
}
