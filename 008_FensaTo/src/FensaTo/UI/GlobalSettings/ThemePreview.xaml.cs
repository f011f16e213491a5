/*
 * Shows a theme as five colour swatches. Setting the bindable Theme dependency property runs a
 * change callback, and that callback paints each named rectangle from the XAML with a solid brush
 * of one theme colour.
 */
using Alvavex.UI.Neo;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace FensaTo.UI.GlobalSettings
{
    /// <summary>
    /// Logique d'interaction pour ThemePreview.xaml
    /// </summary>
    public partial class ThemePreview : UserControl
    {
        [Bindable(true)]
        public static readonly DependencyProperty ThemeProperty =
            DependencyProperty.Register("Theme", typeof(Theme), typeof(ThemePreview), new PropertyMetadata(null, PropChanged));
        /// <summary>
        /// Runs on each change of Theme, including the first set away from the null default. It
        /// reads the new value back through the Theme property rather than from the event
        /// arguments, and fills the swatches in the order background, white, light grey, accent and
        /// black.
        /// </summary>
        private static void PropChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var Obj = d as ThemePreview;
            if (Obj != null)
            {
                Obj.Rect1.Background = new System.Windows.Media.SolidColorBrush(Obj.Theme.BackgroundColor);
                Obj.Rect2.Background = new System.Windows.Media.SolidColorBrush(Obj.Theme.WhiteColor);
                Obj.Rect3.Background = new System.Windows.Media.SolidColorBrush(Obj.Theme.LightGreyColor);
                Obj.Rect4.Background = new System.Windows.Media.SolidColorBrush(Obj.Theme.AccentBaseColor);
                Obj.Rect5.Background = new System.Windows.Media.SolidColorBrush(Obj.Theme.BlackColor);
            }
        }

        public Theme Theme
        {
            get { return (Theme)GetValue(ThemeProperty); }
            set { SetValue(ThemeProperty, value); }
        }
        public ThemePreview()
        {
            InitializeComponent();
        }
    }
}
