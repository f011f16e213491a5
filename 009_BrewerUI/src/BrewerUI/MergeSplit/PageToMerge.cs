/*
 * One entry in the merge list: a source path with a 1-based page number, an optional password, an
 * alias and a preview bitmap. It also holds Removed and Rotation state, which the merge view model
 * collects for undo. Setting Removed or Rotation raises NewUndoRedoRecord with two lambdas that
 * call the same setter with the old or the new value, and then raises PropertyChanged for the
 * values that depend on it. Rotation is stored as given and is brought into 0–359 only by the
 * read-only views. Equality combines FileId, path or alias, and page number.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using ala;

namespace BrewerUI.MergeSplit
{
    public class PageToMerge : INotifyPropertyChanged, IEquatable<PageToMerge>, INewUndoRedoRecordNotifier
    {
        public string Password { get; set; } = bat.I();
        public int Page { get; set; } = 1;
        /// <summary>
        /// Without a CustomId each entry gets a fresh Guid, so pages share a FileId only when the
        /// caller passes the same id; FileId is never Guid.Empty.
        /// </summary>
        public PageToMerge(string Path, System.Windows.Media.Imaging.BitmapSource Preview = null, Guid CustomId = default)
        {
            FileId = CustomId != Guid.Empty ? CustomId : Guid.NewGuid();
            this.Path = Path;
            this.Preview = Preview;
        }
        public bool IsCoverPage => Page == 1;
        public string Path { get; set; }
        public string Alias { get; set; }

        /// <summary>
        /// Entries whose Path starts with bat.tR() count as empty and show a localized name instead
        /// of a file name.
        /// </summary>
        public bool IsEmpty => Path.StartsWith(bat.tR());

        /// <summary>
        /// Precedence is the empty marker, then Alias if it is set, then the file name of Path. For
        /// Path C:\docs\a.pdf with no alias this gives a.pdf, and FileNameWithoutExtension gives a.
        /// </summary>
        public string FileName => IsEmpty ? (string)BrewerUI.Localization.PublicVoidProxyElements.Peek(bat.ic()) : string.IsNullOrEmpty(Alias) ? System.IO.Path.GetFileName(Path) : Alias;
        public string FileNameWithoutExtension => System.IO.Path.GetFileNameWithoutExtension(FileName);
        /// <summary>
        /// Always taken from Path, even when an Alias is shown.
        /// </summary>
        public string Directory => System.IO.Path.GetDirectoryName(Path);

        public bool HasPassword => !string.IsNullOrWhiteSpace(Password);

        private bool RemovedInternal = false;
        public bool Removed
        {
            get => RemovedInternal;
            set
            {
                if (RemovedInternal != value)
                {
                    var OldRemoved = RemovedInternal;
                    // The record is raised before the field changes. Replaying it calls this
                    // setter again, and the equality check stops a repeated value from doing
                    // anything.
                    NewUndoRedoRecord?.Invoke(new UndoRedo(() => Removed = OldRemoved, () => Removed = value, bat.adw()));
                    RemovedInternal = value;
                    NotifyPropertyChange(bat.adx());
                    NotifyPropertyChange(bat.adY());
                    NotifyPropertyChange(bat.ady());
                    NotifyPropertyChange(bat.adZ());
                }
            }
        }

        public Visibility RemovedVisibility => RemovedInternal ? Visibility.Visible : Visibility.Collapsed;
        public Visibility RemovedInverseVisibility => RemovedInternal ? Visibility.Collapsed : Visibility.Visible;
        /// <summary>
        /// Removed pages stay in the list and are drawn at 35% opacity; these three values are
        /// refreshed by the notifications in the Removed setter.
        /// </summary>
        public double RemovedOpacity => RemovedInternal ? 0.35 : 1;

        /// <summary>
        /// Starts at 1, and a value of zero is what IsPrinting reports; changes are not recorded
        /// for undo.
        /// </summary>
        private int TotalPagesInternal = 1;

        public int TotalPages
        {
            get => TotalPagesInternal;
            set
            {
                if (TotalPagesInternal != value)
                {
                    TotalPagesInternal = value;
                    NotifyPropertyChange(bat.adz());
                    NotifyPropertyChange(bat.aEA());
                }
            }
        }
        public bool IsPrinting => TotalPages == 0;
        /// <summary>
        /// For Rotation -90, Rotation360 is 270 and the offset is 90. For Rotation 450, Rotation360
        /// is 90 and the offset is 270.
        /// </summary>
        public int RotationDrawingOffset => (360 - Rotation360);

        private int RotationInternal = 0;
        public int Rotation
        {
            get => RotationInternal;
            set
            {
                if (RotationInternal != value)
                {
                    var OldRotation = RotationInternal;
                    NewUndoRedoRecord?.Invoke(new UndoRedo(() => Rotation = OldRotation, () => Rotation = value, bat.aEa()));
                    RotationInternal = value;
                    NotifyPropertyChange(bat.Ga());
                }
            }
        }
        public int Rotation360
        {
            get
            {
                // C# % keeps the sign of the dividend, so -90 % 360 is -90, and adding 360 gives
                // 270.
                int rotation = this.RotationInternal % 360;
                return (rotation < 0) ? rotation + 360 : rotation;
            }
        }
        public int RotationOffset
        {
            get
            {
                // The turn relative to the original orientation. For RotationOriginal 90 and
                // Rotation 0, (0 - 90) % 360 is -90, which becomes 270.
                int rotation = (this.Rotation - RotationOriginal) % 360;
                return (rotation < 0) ? rotation + 360 : rotation;
            }
        }
        public int RotationOriginal { get; set; } = 0;
        public int RotationOriginal360
        {
            get
            {
                int rotation = this.RotationOriginal % 360;
                return (rotation < 0) ? rotation + 360 : rotation;
            }
        }

        private System.Windows.Media.Imaging.BitmapSource InternalPreview;
        /// <summary>
        /// ThumbnailNotReady and its visibility are computed from Preview, so their notifications
        /// are raised only from this setter.
        /// </summary>
        public System.Windows.Media.Imaging.BitmapSource Preview { get => InternalPreview; set { if (InternalPreview != value) { InternalPreview = value; NotifyPropertyChange(bat.tO()); NotifyPropertyChange(bat.aEB()); NotifyPropertyChange(bat.aEb()); } } }
        public bool ThumbnailNotReady => Preview is null;
        public Visibility ThumbnailNotReadyVisibility => Preview is null ? Visibility.Visible : Visibility.Collapsed;
        public Guid FileId { get; }

        public Action ThumbGenerationBumper { get; set; }

        /// <summary>
        /// Asks for a thumbnail only while none is set, and does nothing when no bumper is
        /// assigned.
        /// </summary>
        public void BumpThumbnailGeneration()
        {
            if (Preview is null)
                ThumbGenerationBumper?.Invoke();
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;


        #endregion

        public event NewUndoRedoRecordHandler NewUndoRedoRecord;
        public void NotifyPropertyChange(string Name = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(Name));
        }

        /// <summary>
        /// True when FileId and Page match and either the paths are equal or both aliases are
        /// non-empty and equal. Two entries with the same FileId and page 2 but different paths
        /// still match if both carry the alias Scan.
        /// </summary>
        public bool Equals(PageToMerge Other)
        {
            if (Other == null)
                return false;

            if (ReferenceEquals(this, Other))
                return true;

            if (FileId == Other.FileId)
                if (Path == Other.Path || (!string.IsNullOrEmpty(Alias) && !string.IsNullOrEmpty(Other.Alias) && Alias == Other.Alias))
                    if (Page == Other.Page)
                        return true;
            return false;
        }
    }
}
