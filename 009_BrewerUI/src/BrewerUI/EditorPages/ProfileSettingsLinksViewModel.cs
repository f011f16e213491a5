/*
 * Backs a settings card that edits how links are drawn, reading and writing every value through
 * the shared SettingsModel rather than keeping its own copies. The colour, line-type and width
 * setters store into the model and then call RecalcThichnessAndDash, which rebuilds the preview's
 * BorderThickness and Dashes; their setters raise the change notifications. Handles is asked with
 * an output format to decide whether the card applies, toggling IsEnabled and recording text for
 * the rejection message. A theme change re-raises the Background notification, and the view is
 * built lazily and only once.
 */
using Alvavex.UI.Neo;
using System;
using System.Collections.Generic;
using System.Windows.Media;
using BrewerUI.Utils;
using System.Windows.Controls;
using System.Windows;
using BrewerUI.ProfileEditor;
using BrewerUI.Localization;

namespace BrewerUI.EditorPages
{
    public class ProfileSettingsLinksViewModel : ViewModelBase, ICard
    {
        public bool IsEnabled { get; set; } = true;
        public const string TitleKey = "ProfileLinksName";
        public const string DescriptionKey = "ZUGFeRDErrorsHeader";
        private readonly SettingsModel Model;
        private DoubleCollection dashesValue_;
        private Thickness borderThicknessValue_;
        /// <summary>
        /// Filled only by Handles when it rejects a format, and read by CurrentUnhandledFormat; it
        /// stays empty until the first rejection.
        /// </summary>
        string UnhandledFormat { get; set; } = "";
        private PageLinks InternalView;


        public ProfileSettingsLinksViewModel(SettingsModel Model)
        {
            this.Model = Model;
            // Computing the preview here ensures BorderThickness and Dashes are non-null before
            // the view first binds to them.
            RecalcThichnessAndDash();
            // Subscribe theme updates
            Theme.ThemeChanged += (object sender, System.ComponentModel.PropertyChangedEventArgs e) => { OnPropertyChanged(nameof(Background)); };
        }


        /// <summary>
        /// Built anew on every read, so the description always reflects the current switch, line
        /// type and width.
        /// </summary>
        public Setting Setting =>
        new Setting(TitleKey, GetLocalizedDescription(), '\uE71B', false, true, null);

        public bool IsActive
        {
            get => Model.GetProperty(SettingsModel.AddLink).asBool();
            // Recalculating after the write makes the preview follow the new state through the
            // BorderThickness and Dashes setter notifications.
            set { Model.SetProperty(SettingsModel.AddLink, value); RecalcThichnessAndDash(); }
        }
        /// <summary>
        /// Inserts UnhandledFormat into a localized template, so the message only makes sense after
        /// Handles has returned false.
        /// </summary>
        public string CurrentUnhandledFormat => string.Format((string)PublicVoidProxyElements.Peek("ZUGFeRDInvalidSourceFile"), UnhandledFormat);

        /// <summary>
        /// Checks run in order: a profile-wide flag read by full path rejects regardless of format,
        /// then the three invoice variants, then any image output. A later accepting call resets
        /// IsEnabled to true but leaves UnhandledFormat as it was.
        /// </summary>
        public bool Handles(Enum format)
        {
            // Not PDF settings
            if (Model.GetPropertyFullPath(ProfileSettingsParameters.RemainIdentical).asBool())
            {
                UnhandledFormat = (string)PublicVoidProxyElements.Peek("ZUGFeRDMainSource");
                IsEnabled = false;
                return false;
            }

            // ZUG invoice
            if(format is FormatInvoice invoice && (invoice == FormatInvoice.ZUGFeRD || invoice == FormatInvoice.ZUGFeRDFacturX ||  invoice == FormatInvoice.ZUGFeRDXrechung))
            {
                UnhandledFormat = EnumUtils.GetEnumDescription(format);
                IsEnabled = false;
                return false;
            }

            // Screenshot output format
            if (format is FormatImageOutput imageOutput)
            {
                UnhandledFormat = EnumUtils.GetEnumDescription(format);
                IsEnabled = false;
                return false;
            }

            IsEnabled = true;
            return true;
        }

        private string GetLocalizedDescription()
        {
            // When links are on, the text reads as the type description, a dash, then the width
            // description, both taken from the current indices.
            if (!IsActive) return (string)PublicVoidProxyElements.Peek("ProfileLinksDescription");
            else
                return "" + EnumUtils.GetEnumDescription((LineType)LinkTypeIndex) + " – " + EnumUtils.GetEnumDescription((LineWidth)LinkWidthIndex);
        }
        public IEnumerable<string> GetLineWidthStrings
        {
            get => EnumUtils.GetEnumerableOf<LineWidth>();
        }

        public IEnumerable<string> GetLineTypeStrings
        {
            get => EnumUtils.GetEnumerableOf<LineType>();
        }

        public Color Background
        {
            get => ColorConverter.fromInt(Model.GetProperty(SettingsModel.AddLinkColor).asInt());
            set
            {
                // The colour is kept in the model as an int, so it is converted on both read and
                // write.
                Model.SetProperty(SettingsModel.AddLinkColor, ColorConverter.toInt(value));
                RecalcThichnessAndDash();
                OnPropertyChanged(nameof(BorderThickness));
                OnPropertyChanged(nameof(Background));
            }
        }
        public SolidColorBrush BestContrastedColor
        {
            get
            {
                // Scores five theme colours by contrast ratio against the link colour and returns
                // a brush of the highest scorer.
                Color choosen = Background;
                Color background = Theme.CurrentTheme.BackgroundColor;
                Color white = Theme.CurrentTheme.WhiteColor;
                Color lightGrey = Theme.CurrentTheme.LightGreyColor;
                Color middleLightGrey = Theme.CurrentTheme.MiddleLightGreyColor;
                Color darkGrey = Theme.CurrentTheme.DarkGreyColor;
                Color middleDarkGrey = Theme.CurrentTheme.MiddleDarkGreyColor;

                Dictionary<double, Color> Colors = new Dictionary<double, Color>();
                double whiteContrast = BitmapUtils.ContrastRatio(white, choosen);
                Colors.Add(whiteContrast, white);
                double lightGreyContrast = BitmapUtils.ContrastRatio(lightGrey, choosen);
                Colors.Add(lightGreyContrast, lightGrey);
                double mLightGreyContrast = BitmapUtils.ContrastRatio(middleLightGrey, choosen);
                Colors.Add(mLightGreyContrast, middleLightGrey);
                double darkGreyContrast = BitmapUtils.ContrastRatio(darkGrey, choosen);
                Colors.Add(darkGreyContrast, darkGrey);
                double mDarkGreyContrast = BitmapUtils.ContrastRatio(middleDarkGrey, choosen);
                Colors.Add(mDarkGreyContrast, middleDarkGrey);
                
                // Because the ratios are used as dictionary keys, the largest key found here is
                // looked up exactly to return its colour.
                double max = 0;
                foreach(var c in Colors)
                {
                    if (max < c.Key) max = c.Key;
                }

                return new SolidColorBrush(Colors[max]);
            }
            private set { }
        }

        public int LinkTypeIndex
        {
            // Exposes the stored LineType as an int index for list binding, so enum order must
            // match the order of GetLineTypeStrings.
            get => (int)Model.GetProperty(SettingsModel.AddLinkType).asEnum<LineType>();
            set
            {
                Model.SetProperty<LineType>(SettingsModel.AddLinkType, (LineType)value);
                RecalcThichnessAndDash();
                OnPropertyChanged(nameof(Dashes));
            }
        }
        public int LinkWidthIndex
        {
            get {
                // Stored widths map to index by threshold: above 100 gives 2, 51 to 100 gives 1,
                // and 50 or less gives 0.
                int val = Model.GetProperty(SettingsModel.AddLinkWidth).asInt();
                if(val > 100)
                {
                    // Wide
                    return 2;
                } else if(val > 50)
                {
                    // Medium
                    return 1;
                } else
                {
                    // Thin
                    return 0;
                }
            }
            set
            {
                // Writes 50, 100 or 200, so a round trip is stable: index 1 stores 100, which
                // reads back as 1. Any other index stores 50.
                Model.SetProperty(SettingsModel.AddLinkWidth, (value == 2? 200 : (value == 1? 100 : 50)));
                RecalcThichnessAndDash();
                OnPropertyChanged(nameof(BorderThickness));
            }
        }

        /// <summary>
        /// Turns the 0–2 index into a preview width of 1–3; for example, a stored 200 gives index 2
        /// and a width of 3.
        /// </summary>
        public int LinkWidthCorrected => LinkWidthIndex + 1;

        public Thickness BorderThickness
        {
            get => borderThicknessValue_;

            set
            {
                borderThicknessValue_ = value;
                OnPropertyChanged(nameof(BorderThickness));
            }
        }
        public DoubleCollection Dashes
        {
            get => dashesValue_;

            set
            {
                dashesValue_ = value;
                OnPropertyChanged(nameof(Dashes));
            }
        }
        public UserControl View
        {
            get
            {
                if (InternalView == null)
                {
                    // Created on first access with this view model; later reads return the same
                    // instance.
                    InternalView = new PageLinks(this);
                }
                return InternalView;
            }
        }
        private void RecalcThichnessAndDash()
        {
            // Starts from a solid pattern {1,0} and an even frame of the corrected width, then
            // adjusts per type. Types without a case keep that full solid frame.
            int linkWidth = LinkWidthCorrected;
            Dashes = new DoubleCollection() { 1, 0 };
            BorderThickness = new Thickness(linkWidth, linkWidth, linkWidth, linkWidth);

            switch ((LineType)LinkTypeIndex)
            {
                case LineType.None:
                    // None hides the preview border entirely.
                    BorderThickness = new Thickness(0,0,0,0);
                    break;
                case LineType.Underlined:
                    // Underlined keeps only the bottom edge at the link width.
                    BorderThickness = new Thickness(0, 0, 0, linkWidth);
                    break;
                case LineType.DashedFrame:
                    Dashes = new DoubleCollection() { 4, 4 };
                    break;
                case LineType.DottedFrame:
                    Dashes = new DoubleCollection() { 1, 1 };
                    break;
            }
        }
        public override string LocalizedTitle => (string)PublicVoidProxyElements.Peek(TitleKey);
    }
}
