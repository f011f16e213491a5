/*
 * Lets a source announce each new UndoRedo record through an event.
 */
namespace BrewerUI.MergeSplit
{
    public delegate void NewUndoRedoRecordHandler(UndoRedo Action);

    public interface INewUndoRedoRecordNotifier
    {
        event NewUndoRedoRecordHandler NewUndoRedoRecord;
    }
}
