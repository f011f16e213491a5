/*
 * Welcome page of the wizard: shows localized intro text and a badge, opens help pages in the
 * default browser, and optionally shows a WCAG checkbox whose state is written straight into a
 * PrimitiveWrapper<bool> shared with the creator, so no Commit is needed to pass it back.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using AddinRibbon.Utils;
using App.Strings;

namespace AddinRibbon.UA
{
    public partial class ObjectInspectorControlWelcome : ObjectInspectorControl
    {
        private PrimitiveWrapper<bool> _wcagIgnore;

        public ObjectInspectorControlWelcome(bool ShowWCAGCheck, PrimitiveWrapper<bool> WCAGToggleStatus)
        {
            _wcagIgnore = WCAGToggleStatus;
            InitializeComponent();
            // When hidden, the checkbox cannot be toggled, so the wrapper keeps the value the
            // creator gave it.
            if (!ShowWCAGCheck) {
                wcagCheckBox.Visibility = Visibility.Collapsed;
                wcagHelpButton.Visibility = Visibility.Collapsed;
            }
        }

        string _elementName = StringTable.GetString823();
        public override string ElementName
        {
            get { return _elementName; }
            protected set { _elementName = value; }
        }

        public override void Customize(CustomResourceManager ResourceManager)
        {
            ElementName = ResourceManager.GetString("PageWelcome");
            logoImage.Source = ResourceManager.GetBitmapSource("PageWelcomeBadge");
            welcomeTitle.Text = ResourceManager.GetString("PageWelcomeInformation");
            welcomeBody.Text = ResourceManager.GetString("PageWelcomeInformationReadStandard");
            footerLabel.Text = ResourceManager.GetString("PageWelcomeWCAGVerapdfHint");
            wcagDescription.Text = ResourceManager.GetString("PageWelcomeWCAGVerapdfInfo");
        }

        private void VerifyClick(object _sender, RoutedEventArgs _e)
        {
            // Process.Start with a URL opens it in the system's default handler.
            Process.Start("https://www.pdfa.org/resource/pdfua-checker/?referer=verpdf");
        }

        private void ReadStandardClick(object _sender, RoutedEventArgs _e)
        {
            Process.Start("https://docs.vendor.example/wcag.html");
        }

        private void CheckToggled(object _sender, RoutedEventArgs _e)
        {
            // An indeterminate (null) check state is stored as false.
            _wcagIgnore.Value = wcagCheckBox.IsChecked.GetValueOrDefault();
        }
    }
}
