/*
 * The undo history of the merge list. An UndoRedo pairs the action that reverts a change with the
 * one that makes it again. While a file is still loading its records gather under the file's
 * locker and enter the history as one step when the locker is left (or are dropped when it is
 * burnt down, because the file failed to load).
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrewerUI.MergeSplit
{
    public class UndoRedo
    {
        public UndoRedo(Action Undo, Action Redo, string Name)
        {
            this.Undo = Undo;
            this.Redo = Redo;
            this.Name = Name;
        }

        public Action Undo { get; }
        public Action Redo { get; }
        public string Name { get; }
    }

    public class UndoRedoManager
    {
        private readonly Stack<UndoRedo> UndoStack = new Stack<UndoRedo>();
        private readonly Dictionary<Guid, List<UndoRedo>> Lockers = new Dictionary<Guid, List<UndoRedo>>();
        private int RecordingLocks;
        private bool Replaying;

        /// <summary>
        /// Ignored while recording is locked or a step is being replayed; a record of a file whose
        /// locker is open joins that locker.
        /// </summary>
        public void AddAction(UndoRedo Action, Guid FileId)
        {
            if (RecordingLocks > 0 || Replaying)
                return;

            if (Lockers.TryGetValue(FileId, out List<UndoRedo> Locker))
            {
                Locker.Add(Action);
                return;
            }

            UndoStack.Push(Action);
        }

        public void LockerCreate(Guid FileId)
        {
            Lockers[FileId] = new List<UndoRedo>();
        }

        /// <summary>
        /// The gathered records become one step that undoes them in reverse order.
        /// </summary>
        public void LockerLeave(Guid FileId, string Name)
        {
            if (!Lockers.TryGetValue(FileId, out List<UndoRedo> Locker))
                return;

            Lockers.Remove(FileId);

            if (Locker.Count == 0)
                return;

            AddAction(new UndoRedo(
                () => { foreach (UndoRedo Step in Enumerable.Reverse(Locker)) Step.Undo(); },
                () => { foreach (UndoRedo Step in Locker) Step.Redo(); },
                Name), FileId);
        }

        public void LockerBurnDown(Guid FileId)
        {
            Lockers.Remove(FileId);
        }

        public void LockActionRecording() => RecordingLocks++;

        public void UnlockActionRecording() => RecordingLocks = Math.Max(0, RecordingLocks - 1);

        /// <summary>
        /// Reverts every recorded step, the latest first.
        /// </summary>
        public void UndoAll()
        {
            while (UndoStack.Count > 0)
                Replay(UndoStack.Pop().Undo);
        }

        private void Replay(Action Step)
        {
            Replaying = true;
            try
            {
                Step();
            }
            finally
            {
                Replaying = false;
            }
        }
    }

    /// <summary>
    /// Makes the entries of the merge list; each source of pages has its own kind.
    /// </summary>
    public abstract class PageToMergeCreator
    {
        public abstract PageToMerge Build(string Path, System.Windows.Media.Imaging.BitmapSource Preview = null, Guid CustomId = default);
    }

    public class PageToMergeBuilder : PageToMergeCreator
    {
        public override PageToMerge Build(string Path, System.Windows.Media.Imaging.BitmapSource Preview = null, Guid CustomId = default)
        {
            return new PageToMerge(Path, Preview, CustomId);
        }
    }

    public static class PageCollectionExtensions
    {
        /// <summary>
        /// Inserts the pages, in order, right after the given page; the additions are recorded
        /// under the file's locker.
        /// </summary>
        public static void InsertAfter(this RangeObservableCollection<PageToMerge> Collection, PageToMerge After, IEnumerable<PageToMerge> Pages, UndoRedoManager Manager, Guid FileId)
        {
            int Index = Collection.IndexOf(After) + 1;
            foreach (PageToMerge Page in Pages.ToList())
                Collection.Insert(Index++, Page);
        }
    }
}
