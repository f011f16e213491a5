/*
 * Describes one bookmark heading level: a name, a level and a FontModel, plus derived WPF values
 * (brush, weight, italic style, underline, family, display size) that a list item can bind to.
 * Changing IsActive or the font raises PropertyChanged with an empty name, which refreshes every
 * binding, and also fires OnChange. The ChangeStyle command opens a modal font editor owned by the
 * view model's window. Once the editor closes, it takes the returned font and tells the view model
 * that Format changed.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using BrewerUI.EditorPages;
using BrewerUI.Utils;



namespace BrewerUI
{
    /// <summary>
    /// View- and Form-Specific Structs and View Model-Logics
    /// </summary>
    #region profile data structs
    public class HeaderStyle : INotifyPropertyChanged
    {
        private ProfileSettingsBookmarksViewModel VM;
        private bool InternalIsActive;
        private UIHelper.ShowAndWaitHelper WindowHelper;
        
        public string Name { get; set; }
        public FontModel Font { get; set; }
        /// <summary>
        /// A new brush is created on every read.
        /// </summary>
        public SolidColorBrush FontColor{get{return new SolidColorBrush(Font.Color);}}
        public int Level { get; private set; }
        public HeaderStyle(FontModel font, string name, int level, bool isActive, ProfileSettingsBookmarksViewModel VM)
        {
            this.VM = VM;
            Level = level;
            Font = font;
            Name = name;
            // Assigned through the property, but no handlers can be attached yet, so the raised
            // events reach no one.
            IsActive = isActive;
            ChangeStyle = new RelayCommand(ChangeStyleRelay);
        }

        public ICommand ChangeStyle { get; }
        public FontWeight Weight { get { return FontStyleMethods.IsBold(Font.Style) ? FontWeights.Bold : FontWeights.Regular; } }
        public bool IsActive { get { return InternalIsActive; } 
            set {
                    InternalIsActive = value;
                    OnPropertyChanged();
                } 
        }
        public TextDecorationCollection Decoration { get { return FontStyleMethods.IsUnderline(Font.Style) ? (TextDecorations.Underline) : null; } }
        public System.Windows.FontStyle Style { get { return FontStyleMethods.IsItalic(Font.Style) ? (FontStyles.Italic) : FontStyles.Normal; } }
        public System.Windows.Media.FontFamily Family { get { return new System.Windows.Media.FontFamily(Font.Family.Name); } }

        /// <summary>
        /// Scales the font size for display, e.g. size 12 gives (2.33 + 12) / 1.7 ≈ 8.43.
        /// </summary>
        public double RealSize { get { return (2.33 + Font.Size) / 1.7; } }
        public event PropertyChangedEventHandler PropertyChanged;
        public event MyEventHandler OnChange;
        protected void OnPropertyChanged()
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(""));
            OnChange?.Invoke(this);
        }

        public void ChangeStyleRelay(object Object)
        {
            // While an editor opened by this style is still showing, further calls return at once.
            if (WindowHelper!=null)
                return;
            var window = new FontEditor(Font);
            window.Owner = VM.GetParentWindow();
            WindowHelper = new UIHelper.ShowAndWaitHelper(window, window.Owner);
            // Blocks until the editor closes; the helper is cleared afterwards so the command can
            // run again.
            WindowHelper.ShowAndWait();
            WindowHelper = null;
            Font = window.ReturnModel;
            OnPropertyChanged();
            VM.OnPropertyChanged("Format");
        }


        public override string ToString()
        {
            return Name;
        }

    }

    #endregion
}
