/*
 * Settings tile for choosing the Certified shipment type. Each clickable StackPanel carries its
 * Certified value in Tag, and a click stores that value in the Certified dependency property for
 * bindings to pick up.
 */
using Alvavex.Wrappers;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace FensaTo.UI.GridSettings
{
    /// <summary>
    /// Interaction logic for ShipTypeSettingsTile.xaml
    /// </summary>
    public partial class ShipTypeSettingsTile : UserControl
    {
        [Bindable(true)]
        public static readonly DependencyProperty CertifiedProperty = DependencyProperty.Register("Certified", typeof(VellatixPrinterSettings.Certified), typeof(ShipTypeSettingsTile));

        public VellatixPrinterSettings.Certified Certified
        {
            get => (VellatixPrinterSettings.Certified)GetValue(CertifiedProperty);
            set => SetValue(CertifiedProperty, value);
        }

        [Bindable(true)]
        public static readonly DependencyProperty FeaturesProperty = DependencyProperty.Register("Features", typeof(IFeatures), typeof(ShipTypeSettingsTile));

        public IFeatures Features
        {
            get => (IFeatures)GetValue(FeaturesProperty);
            set => SetValue(FeaturesProperty, value);
        }

        public ShipTypeSettingsTile()
        {
            InitializeComponent();
        }
        
        private void PanelMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Clicks from anything other than a StackPanel, or from one whose Tag is not a
            // Certified value (for example, a plain string), are ignored.
            if (sender as StackPanel is StackPanel Bts && Bts.Tag is VellatixPrinterSettings.Certified)
            {
                VellatixPrinterSettings.Certified Selected = (VellatixPrinterSettings.Certified)Bts.Tag;
                Certified = Selected;
            }
        }
    }
}
