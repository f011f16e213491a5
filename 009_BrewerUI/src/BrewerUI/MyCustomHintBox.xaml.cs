/*
 * Shows a note, help, hint or warning box whose closing is remembered through a settings
 * connector. Closing writes the box's ID into the next "ClosedHintBox[n]" slot and raises
 * "HintBoxCount". Assigning a Connector later scans those slots and collapses the box when its ID
 * is found, so ID has to be set before Connector for the check to run. The automation name is
 * built from the localized box type plus a suffix. A string given as CustomContent becomes a
 * wrapped, styled TextBlock, and its text also becomes the help text.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Automation.Peers;
using System.Windows.Automation;
using System.Windows.Markup;
using System.ComponentModel;
using System.Windows.Data;
using System.Globalization;
using System.Windows.Media;

namespace BrewerUI
{
    /// <summary>
    /// Interaction logic for MyCustomHintBox.xaml
    /// </summary>
    public partial class MyCustomHintBox : UserControl
    {
        public enum BoxType
        {
            Note,
            Help,
            Hint,
            Warning
        }

        public static readonly DependencyProperty CloseableProperty = DependencyProperty.Register("Closeable", typeof(bool), typeof(MyCustomHintBox), new PropertyMetadata(false));
        /// <summary>
        /// The change callback renames the control for automation. It does not run for the default
        /// Help, which keeps the constructor's name.
        /// </summary>
        public static readonly DependencyProperty TypeProperty = DependencyProperty.Register("Type", typeof(BoxType), typeof(MyCustomHintBox), new PropertyMetadata(BoxType.Help, OnTypeChanged));
        /// <summary>
        /// The scan for closed boxes runs only when this value changes.
        /// </summary>
        public static readonly DependencyProperty ConnectorProperty = DependencyProperty.Register("Connector", typeof(SettingsConnector), typeof(MyCustomHintBox), new PropertyMetadata(null, ConnectionChanged));
        public static readonly DependencyProperty IDProperty = DependencyProperty.Register("ID", typeof(string), typeof(MyCustomHintBox));
        /// <summary>
        /// The default is read from the application's resources when the type is first initialized,
        /// so Application.Current must exist and hold "SecondaryAccentColor" by then.
        /// </summary>
        public static readonly DependencyProperty BackgroundColorProperty = DependencyProperty.Register("BackgroundColor", typeof(Color), typeof(MyCustomHintBox), new PropertyMetadata((Color)Application.Current.Resources["SecondaryAccentColor"]));
        public static readonly DependencyProperty BackgroundColorOpacityProperty = DependencyProperty.Register("BackgroundColorOpacity", typeof(double), typeof(MyCustomHintBox), new PropertyMetadata(0.2d));
        public static readonly DependencyProperty CustomContentProperty = DependencyProperty.Register("CustomContent", typeof(object), typeof(MyCustomHintBox), new PropertyMetadata(CustomContentPropertyChanged));
        public static readonly DependencyProperty AutomationContentProperty = DependencyProperty.Register("AutomationContent", typeof(string), typeof(MyCustomHintBox), new PropertyMetadata(AutomationContentPropertyChanged));

        public MyCustomHintBox()
        {
            InitializeComponent();
            // Starting automation name from two localized entries, kept until Type is changed.
            AutomationProperties.SetName(this, (string)Localization.PublicVoidProxyElements.Peek("HintBox_DefaultName") + (string)Localization.PublicVoidProxyElements.Peek("HintBox_AutomationName"));
        }

        [Bindable(true)]
        public bool Closeable
        {
            get { return (bool)GetValue(CloseableProperty); }
            set { SetValue(CloseableProperty, value); }
        }

        private static void OnTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only BoxType values are handled; anything else leaves the automation name unchanged.
            if (e.NewValue != null && e.NewValue is BoxType Type)
            {
                if (d is MyCustomHintBox hintBox)
                {
                    string value = string.Empty;
                    // The box type is fed to the resource named "InvoiceErrorType_Converter". If
                    // that resource is not a converter, the type part of the name stays empty.
                    // FindResource itself throws when the key is missing.
                    if (((d as FrameworkElement)?.FindResource("InvoiceErrorType_Converter") as IValueConverter) is IValueConverter localized)
                    {
                        value = localized.Convert(Type, typeof(string), null, CultureInfo.CurrentCulture).ToString();
                    }
                    AutomationProperties.SetName(hintBox, value + (string)Localization.PublicVoidProxyElements.Peek("HintBox_AutomationName"));
                }
            }
        }

        [Bindable(true)]
        public BoxType Type
        {
            get { return (BoxType)GetValue(TypeProperty); }
            set { SetValue(TypeProperty, value); }
        }

        [Bindable(true)]
        public SettingsConnector Connector
        {
            get { return (SettingsConnector)GetValue(ConnectorProperty); }
            set { SetValue(ConnectorProperty, value); }
        }

        [Bindable(true)]
        public string ID
        {
            get { return (string)GetValue(IDProperty); }
            set { SetValue(IDProperty, value); }
        }


        [Bindable(true)]
        public Color BackgroundColor
        {
            get { return (Color)GetValue(BackgroundColorProperty); }
            set { SetValue(BackgroundColorProperty, value); }
        }

        [Bindable(true)]
        public double BackgroundColorOpacity
        {
            get { return (double)GetValue(BackgroundColorOpacityProperty); }
            set { SetValue(BackgroundColorOpacityProperty, value); }
        }

        private void CloseClick(object sender, RoutedEventArgs e)
        {
            // Hides the element named CustomHintBoxName. Remembering the closing below needs both
            // a connector and an ID.
            CustomHintBoxName.Visibility = Visibility.Collapsed;
            if (Connector != null && ID != null)
            {
                int HintBoxCount = 0;
                string count = Connector.getProperty("HintBoxCount");
                // A missing or blank count starts at slot 0; for example, a stored "2" writes
                // ClosedHintBox[2] and stores "3".
                if (!string.IsNullOrWhiteSpace(count))
                {
                    HintBoxCount = int.Parse(count);
                }

                // The slot is written and "HintBoxCount" is raised past it, since
                // ConnectionChanged only scans slots below the stored count.
                Connector.setProperty(string.Format("ClosedHintBox[{0}]", HintBoxCount), ID);
                Connector.setProperty("HintBoxCount", (HintBoxCount + 1).ToString());
            }
        }

        private static void ConnectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MyCustomHintBox HintBox)
            {
                // Boxes that are already collapsed, or that lack a connector or ID, skip the scan.
                if (HintBox.Visibility != Visibility.Collapsed && HintBox.Connector != null && HintBox.ID != null)
                {
                    string count = HintBox.Connector.getProperty("HintBoxCount");
                    if (!string.IsNullOrWhiteSpace(count))
                    {
                        int HintBoxCount = int.Parse(count);
                        // With a count of 3, slots 0 to 2 are compared to ID, and the first match
                        // collapses the control.
                        for (int i = 0; i < HintBoxCount; i++)
                        {
                            if (HintBox.Connector.getProperty(string.Format("ClosedHintBox[{0}]", i)) == HintBox.ID)
                            {
                                HintBox.Visibility = Visibility.Collapsed;
                                break;
                            }
                        }
                    }
                }
            }
        }

        [Bindable(true)]
        public object CustomContent
        {
            get { return GetValue(CustomContentProperty); }
            set { SetValue(CustomContentProperty, value); }
        }

        private static void CustomContentPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (obj is MyCustomHintBox hintBox)
            {
                if (e.NewValue is string str)
                {
                    // The style comes from the control's own resources; a missing key leaves the
                    // TextBlock unstyled.
                    var textBlock = new TextBlock
                    {
                        Text = str,
                        TextWrapping = TextWrapping.Wrap,
                        Style = hintBox.Resources["HintBox_TextBlock"] as Style
                    };
                    // Re-entering this callback with the TextBlock does nothing, since only string
                    // values are handled.
                    hintBox.CustomContent = textBlock;

                    // Both this and AutomationContent set the help text, so the later assignment
                    // wins.
                    AutomationProperties.SetHelpText(hintBox, str);
                }
            }
        }

        [Bindable(true)]
        public string AutomationContent
        {
            get { return (string)GetValue(AutomationContentProperty); }
            set { SetValue(AutomationContentProperty, value); }
        }

        private static void AutomationContentPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (obj is MyCustomHintBox hintBox)
            {
                if (e.NewValue is string str)
                {
                    AutomationProperties.SetHelpText(hintBox, str);
                }
            }
        }
    }
}
