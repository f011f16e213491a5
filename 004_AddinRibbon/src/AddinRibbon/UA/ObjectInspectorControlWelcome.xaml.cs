namespace AddinRibbon.UA {
    using System.Diagnostics;
    using System.Windows;
    using AddinRibbon.Utils;

    /// <summary>
    /// A panel that is displayed when we start a new page, to provide an overview of what might be 
    /// need to fix
    /// </summary>
    public partial class ObjectInspectorControlWelcome
        : ObjectInspectorControl {

        /// <summary>
        /// Shared with the creator of this page, which reads Value after the wizard ends; this page
        /// only writes it.
        /// </summary>
        private PrimitiveWrapper<bool> WCAGToggleStatus; // We will change this based on the checkbox press

        public ObjectInspectorControlWelcome(
            bool ShowWCAGCheck,
            PrimitiveWrapper<bool> WCAGToggleStatus) {

            this.WCAGToggleStatus = WCAGToggleStatus;

            this.InitializeComponent();

            // Do not show this button
            if (!ShowWCAGCheck) {
                this.WCAGToggle.Visibility = Visibility.Collapsed;
                this.ButtonLinkWCAG.Visibility = Visibility.Collapsed;
            }
        }

        public override string ElementName { get; protected set; } = "Welcome Panel";
        
        public override void Customize(CustomResourceManager ResourceManager) {
            this.ElementName = ResourceManager.GetString("UAWelcome_Title");
            this.Logo.Source = ResourceManager.GetBitmapSource("LogoAccessibilityChecker");
            this.Body.Text = ResourceManager.GetString("UAWelcome_Body");
            this.Link.Text = ResourceManager.GetString("UAWelcome_Link");
            this.LinkWCAG.Text = ResourceManager.GetString("UAWelcome_LinkDesc");
            this.WCAGText.Text = ResourceManager.GetString("UAWelcome_WCAGText");
        }

        private void LinkClick(object Sender, RoutedEventArgs Args) {
            Process.Start(@"https://webaim.org/techniques/acrobat/usingtags");
        }

        private void LinkWCAGClick(object Sender, RoutedEventArgs Args) {
            Process.Start(@"https://www.w3.org/TR/WCAG21/#qr-visual-audio-contrast");
        }

        private void WCAGToggleClick(object Sender, RoutedEventArgs Args) {
            // An indeterminate checkbox state is stored as false.
            this.WCAGToggleStatus.Value = this.WCAGToggle.IsChecked ?? false;
        }
    }
}
