using System.ComponentModel;
using System.Drawing;

namespace BrewerUI.Utils
{
    /// <summary>
    /// Font settings for a text element; each setter raises PropertyChanged only when the value
    /// actually changes.
    /// </summary>
    public class FontModel : ModelBase, INotifyPropertyChanged
    {
        public FontModel() : base()
        {
            // Defaults give a black 14-point font with no style.
            this.Family = new FontFamily(ala.bat.aFb());
            this.Size = 14;
            this.Color = System.Windows.Media.Colors.Black;
            this.Style = FontStyle.None;
        }

        private FontFamily FamilyInternal;

        public FontFamily Family
        {
            get
            {
                return this.FamilyInternal;
            }
            set
            {
                // Compares FontFamily by reference or its equality, so assigning an equal new
                // instance may still notify.
                if (this.FamilyInternal != value)
                {
                    this.FamilyInternal = value;

                    OnPropertyChanged(ala.bat.fr());
                }
            }
        }

        private float SizeInternal;

        public float Size
        {
            get
            {
                return this.SizeInternal;
            }
            set
            {
                // Exact float comparison; any tiny difference counts as a change.
                if (this.SizeInternal != value)
                {
                    this.SizeInternal = value;

                    OnPropertyChanged(ala.bat.fR());
                }
            }
        }

        private System.Windows.Media.Color ColorInternal;

        public System.Windows.Media.Color Color
        {
            get
            {
                return this.ColorInternal;
            }
            set
            {
                if (this.ColorInternal != value)
                {
                    this.ColorInternal = value;

                    OnPropertyChanged(ala.bat.fS());
                }
            }
        }

        private FontStyle StyleInternal;

        public FontStyle Style
        {
            get
            {
                return this.StyleInternal;
            }
            set
            {
                if (this.StyleInternal != value)
                {
                    this.StyleInternal = value;

                    OnPropertyChanged(ala.bat.aHs());
                }
            }
        }

        /// <summary>
        /// Hides the base event, so handlers attached through a ModelBase reference do not receive
        /// these notifications.
        /// </summary>
        public new event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string Key)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(Key));
        }
    }
}
