/*
 * Settings tile whose shipping options are dependency properties: Priority, ReceiptNotification,
 * DeliveryAttempts, Features and Certified. Mouse-up handlers toggle these values through their
 * setters, so bindings on the properties see each change. The delivery-attempt handlers act only
 * while Certified is STANDARD.
 */
using Alvavex.Wrappers;
using FensaTo.UI;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace FensaTo.UI.GridSettings
{
    /// <summary>
    /// Interaction logic for ShipServicesSettingsTile.xaml
    /// </summary>
    public partial class ShipServicesSettingsTile : UserControl
    {
        /// <summary>
        /// Registered without metadata, so the value-type properties start at their type's default;
        /// DeliveryAttempts starts at 0.
        /// </summary>
        [Bindable(true)]
        public static readonly DependencyProperty PriorityProperty = DependencyProperty.Register("Priority", typeof(VellatixPrinterSettings.Priority), typeof(ShipServicesSettingsTile));

        public VellatixPrinterSettings.Priority Priority
        {
            get => (VellatixPrinterSettings.Priority)GetValue(PriorityProperty);
            set => SetValue(PriorityProperty, value);
        }

        [Bindable(true)]
        public static readonly DependencyProperty ReceiptNotificationProperty = DependencyProperty.Register("ReceiptNotification", typeof(VellatixPrinterSettings.ReceiptNotification), typeof(ShipServicesSettingsTile));

        public VellatixPrinterSettings.ReceiptNotification ReceiptNotification
        {
            get => (VellatixPrinterSettings.ReceiptNotification)GetValue(ReceiptNotificationProperty);
            set => SetValue(ReceiptNotificationProperty, value);
        }

        [Bindable(true)]
        public static readonly DependencyProperty DeliveryAttemptsProperty = DependencyProperty.Register("DeliveryAttempts", typeof(int), typeof(ShipServicesSettingsTile));

        public int DeliveryAttempts
        {
            get => (int)GetValue(DeliveryAttemptsProperty);
            set => SetValue(DeliveryAttemptsProperty, value);
        }

        [Bindable(true)]
        public static readonly DependencyProperty FeaturesProperty = DependencyProperty.Register("Features", typeof(IFeatures), typeof(ShipServicesSettingsTile));

        public IFeatures Features
        {
            get => (IFeatures)GetValue(FeaturesProperty);
            set => SetValue(FeaturesProperty, value);
        }

        public VellatixPrinterSettings.Certified Certified
        {
            get => (VellatixPrinterSettings.Certified)GetValue(CertifiedProperty);
            set => SetValue(CertifiedProperty, value);
        }
        [Bindable(true)]
        public static readonly DependencyProperty CertifiedProperty = DependencyProperty.Register("Certified", typeof(VellatixPrinterSettings.Certified), typeof(ShipServicesSettingsTile));

        public ShipServicesSettingsTile()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Toggles NORMAL and WITHIN_24H; any other Priority value is left unchanged.
        /// </summary>
        void PriorityMouseUp(object sender, MouseButtonEventArgs e)
        {
            switch (Priority)
            {
                case VellatixPrinterSettings.Priority.NORMAL:
                    Priority = VellatixPrinterSettings.Priority.WITHIN_24H;
                    break;

                case VellatixPrinterSettings.Priority.WITHIN_24H:
                    Priority = VellatixPrinterSettings.Priority.NORMAL;
                    break;
            }
        }

        /// <summary>
        /// Flips the paper part and keeps the digital part: BOTH becomes DIGITAL, NONE becomes
        /// PAPER, PAPER becomes NONE, and DIGITAL becomes BOTH.
        /// </summary>
        void ReceiptNotificationPaperMouseUp(object sender, MouseButtonEventArgs e)
        {
            switch (ReceiptNotification)
            {
                case VellatixPrinterSettings.ReceiptNotification.BOTH:
                    ReceiptNotification = VellatixPrinterSettings.ReceiptNotification.DIGITAL;
                    break;
                case VellatixPrinterSettings.ReceiptNotification.NONE:
                    ReceiptNotification = VellatixPrinterSettings.ReceiptNotification.PAPER;
                    break;
                case VellatixPrinterSettings.ReceiptNotification.PAPER:
                    ReceiptNotification = VellatixPrinterSettings.ReceiptNotification.NONE;
                    break;

                case VellatixPrinterSettings.ReceiptNotification.DIGITAL:
                    ReceiptNotification = VellatixPrinterSettings.ReceiptNotification.BOTH;
                    break;
            }
        }

        /// <summary>
        /// Mirror of the paper handler for the digital part: BOTH becomes PAPER, NONE becomes
        /// DIGITAL, PAPER becomes BOTH, and DIGITAL becomes NONE.
        /// </summary>
        void ReceiptNotificationDigitalMouseUp(object sender, MouseButtonEventArgs e)
        {
            switch (ReceiptNotification)
            {
                case VellatixPrinterSettings.ReceiptNotification.BOTH:
                    ReceiptNotification = VellatixPrinterSettings.ReceiptNotification.PAPER;
                    break;
                case VellatixPrinterSettings.ReceiptNotification.NONE:
                    ReceiptNotification = VellatixPrinterSettings.ReceiptNotification.DIGITAL;
                    break;
                case VellatixPrinterSettings.ReceiptNotification.PAPER:
                    ReceiptNotification = VellatixPrinterSettings.ReceiptNotification.BOTH;
                    break;

                case VellatixPrinterSettings.ReceiptNotification.DIGITAL:
                    ReceiptNotification = VellatixPrinterSettings.ReceiptNotification.NONE;
                    break;
            }
        }
       
        void OneDeliveryAttemptMouseUp(object sender, MouseButtonEventArgs e)
        {
            // 1 becomes 2, and any other value becomes 1; for example, the default 0 becomes 1.
            // For any other Certified value the click does nothing.
            if(Certified ==  VellatixPrinterSettings.Certified.STANDARD)
            {
                DeliveryAttempts = DeliveryAttempts == 1 ? 2 : 1;
            }
        }

        void TwoDeliveryAttemptMouseUp(object sender, MouseButtonEventArgs e)
        {
            // 2 becomes 1, and any other value becomes 2. Clicking the option not yet chosen
            // selects it, and clicking the chosen one switches to the other, so the value only
            // ever takes 1 or 2 after a click.
            if (Certified == VellatixPrinterSettings.Certified.STANDARD)
            {
                DeliveryAttempts = DeliveryAttempts == 2 ? 1 : 2;
            }
        }

    }
}
