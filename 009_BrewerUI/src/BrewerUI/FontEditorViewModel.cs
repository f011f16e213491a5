/*
 * What the font editor edits: colour, style, family and size, and the sizes its list offers (a
 * typed size is added to them).
 */
using System.Collections.ObjectModel;
using System.Drawing;

namespace BrewerUI
{
    public class FontEditorViewModel : ViewModelBase
    {
        public System.Windows.Media.Color Color { get; set; }

        public Utils.FontStyle Style { get; set; }

        public FontFamily Family { get; set; }

        public float Size { get; set; }

        public ObservableCollection<int> Sizes { get; } = new ObservableCollection<int> { 8, 9, 10, 11, 12, 14, 16, 18, 20, 24, 28, 36, 48, 72 };
    }
}
