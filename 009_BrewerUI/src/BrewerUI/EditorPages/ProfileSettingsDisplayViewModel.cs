/*
 * Presents the document-opening display options of a profile as bindable properties over a shared
 * SettingsModel, reading and writing each value through Model.GetProperty and SetProperty under
 * the Constants.Keys.Presentation keys instead of keeping its own copies. The flag, page-number,
 * selector-index and layout-radio properties feed the PageDisplay view. IsActive and
 * GetLocalizedDescription summarize the same keys for the card list: IsActive reports whether
 * anything differs from the defaults and, when cleared, writes those defaults back. Handles
 * decides per output format whether the card is enabled and records the rejected format's
 * description for CurrentUnhandledFormat.
 */
using System;
using DisplaySettings = BrewerUI.EditorPages;
using System.Reflection;
using System.Windows.Controls;

namespace BrewerUI.EditorPages
{
    /// <summary>
    /// Apart from the cached view and the last rejected format it holds no display state: every
    /// other value is read from Model on each access, so changes made to the model elsewhere appear
    /// on the next get.
    /// </summary>
    public class ProfileSettingsDisplayViewModel : ViewModelBase, ProfileEditor.ICard
    {
        /// <summary>
        /// Written by Handles, false after a rejected format and true after an accepted one; it
        /// starts true so the card is usable before Handles has run.
        /// </summary>
        public bool IsEnabled { get; set; } = true;
        
        /// <summary>
        /// Shared with the caller that passed it in; all option properties below read and write
        /// through it.
        /// </summary>
        private SettingsModel Model;

        public const string TitleKey = "ProfileDisplayTitle";
        
        /// <summary>
        /// Created on the first get of View and reused afterwards, so the same PageDisplay instance
        /// is returned for the life of this view model.
        /// </summary>
        private UserControl InternalView = null;

        /// <summary>
        /// Description of the last format Handles rejected; empty until a rejection happens, and
        /// not cleared when a later format is accepted.
        /// </summary>
        private string UnhandledFormat { get; set; } = "";

        public ProfileSettingsDisplayViewModel(SettingsModel model)
        {
            Model = model;
        }

        public override string LocalizedTitle
            => (string)Localization.LocalizationManager.Dictionary.Peek(Constants.Localization.Keys.ProfileDisplayTitle);

        /// <summary>
        /// Built anew on every get, so the description reflects the model's values at the moment
        /// the card list asks for it.
        /// </summary>
        public ProfileEditor.Setting Setting => new ProfileEditor.Setting(Constants.Localization.Keys.ProfileDisplayTitle,
            GetLocalizedDescription(),
            '\uE603');

        /// <summary>
        /// True when any option differs from its default: an opening page other than 1, any of the
        /// seven flags set, or a non-zero integer value for zoom, page mode, reading direction or
        /// layout. The layout is compared as an unsigned value, the other three as signed.
        /// </summary>
        public bool IsActive {
            get {
                return OpenWithpage != 1 || FullScreen || DocumentTitle || ContentOnly || HideMenubar || HideToolbar || WindowCentered || AdaptContent
                    || ((Int32)Model.GetProperty(Constants.Keys.Presentation.Zoom).asEnum<DisplaySettings.OpenSize>() != 0)
                    || ((Int32)Model.GetProperty(Constants.Keys.Presentation.PageMode).asEnum<DisplaySettings.NonFullScreenPageMode>() != 0)
                    || ((Int32)Model.GetProperty(Constants.Keys.Presentation.Direction).asEnum<DisplaySettings.ReadingDirection>() != 0)
                    || ((UInt32)(Model.GetProperty(Constants.Keys.Presentation.Layout).asEnum<DisplaySettings.OpenLayout>()) != 0);
            }
            set {
                // Only clearing has an effect; assigning true leaves the model untouched.
                if (!value)
                {
                    // Goes through the one-based setter, so the model stores 0 here.
                    OpenWithpage = 1;
                    FullScreen = false;
                    DocumentTitle = false;
                    ContentOnly = false;
                    HideMenubar = false;
                    HideToolbar = false;
                    WindowCentered = false;
                    AdaptContent = false;

                    // Zoom, page mode and direction are reset to named members, while the getter
                    // tests these keys against the integer 0.
                    Model.SetProperty<DisplaySettings.OpenSize>(Constants.Keys.Presentation.Zoom, DisplaySettings.OpenSize.Standard);
                    Model.SetProperty<DisplaySettings.NonFullScreenPageMode>(Constants.Keys.Presentation.PageMode, DisplaySettings.NonFullScreenPageMode.UseNone);
                    Model.SetProperty<DisplaySettings.ReadingDirection>(Constants.Keys.Presentation.Direction, DisplaySettings.ReadingDirection.L2R);
                    // Layout is reset by the raw value 0 instead of a named member, matching the
                    // getter's test against 0.
                    Model.SetProperty<DisplaySettings.OpenLayout>(Constants.Keys.Presentation.Layout, 0);
                }
            }
        }

        /// <summary>
        /// Concatenates one localized fragment per non-default option, each ending in
        /// DescriptionSeparator, in this fixed order: page, full screen, title, content only,
        /// menubar, toolbar, adapt content, centered, zoom, page mode, direction, layout. Example:
        /// with opening page 3 and full screen on and all else default, result is the OpenWithPage
        /// text filled with 3 plus a separator, then the full-screen text plus a separator, and the
        /// return step then reshapes that string.
        /// </summary>
        private string GetLocalizedDescription()
        {
            string result = Constants.Temp.EmptyString;

            if (OpenWithpage != 1)
            {
                // The separator is appended to the localized format string before string.Format
                // runs, so the page number is substituted into the combined text.
                result = $"{result}{string.Format((string)Localization.LocalizationManager.Dictionary.Peek(Constants.Localization.Keys.OpenWithPage) + Constants.Temp.DescriptionSeparator, OpenWithpage)}";
            }

            if (FullScreen)
            {
                result = $"{result}{Localization.LocalizationManager.Dictionary.Peek(Constants.Localization.Keys.FullScreenDescKey)}{Constants.Temp.DescriptionSeparator}";
            }

            if (DocumentTitle)
            {
                result = $"{result}{Localization.LocalizationManager.Dictionary.Peek(Constants.Localization.Keys.DocumentTitle)}{Constants.Temp.DescriptionSeparator}";
            }

            if (ContentOnly)
            {
                result = $"{result}{Localization.LocalizationManager.Dictionary.Peek(Constants.Localization.Keys.ContentOnly)}{Constants.Temp.DescriptionSeparator}";
            }

            if (HideMenubar)
            {
                result = $"{result}{Localization.LocalizationManager.Dictionary.Peek(Constants.Localization.Keys.HideMenubar)}{Constants.Temp.DescriptionSeparator}";
            }

            if (HideToolbar)
            {
                result = $"{result}{Localization.LocalizationManager.Dictionary.Peek(Constants.Localization.Keys.HideToolbar)}{Constants.Temp.DescriptionSeparator}";
            }

            if (AdaptContent)
            {
                result = $"{result}{Localization.LocalizationManager.Dictionary.Peek(Constants.Localization.Keys.AdaptContent)}{Constants.Temp.DescriptionSeparator}";
            }

            if (WindowCentered)
            {
                result = $"{result}{Localization.LocalizationManager.Dictionary.Peek(Constants.Localization.Keys.WindowCentered)}{Constants.Temp.DescriptionSeparator}";
            }

            // Zoom, page mode and layout delegate to helpers that add their own trailing
            // separator.
            if ((int)Model.GetProperty(Constants.Keys.Presentation.Zoom).asEnum<DisplaySettings.OpenSize>() != (int)DisplaySettings.OpenSize.Standard)
            {
                result = $"{result}{GetOpenSizeLocalizedDescription()}";
            }

            if ((int)Model.GetProperty(Constants.Keys.Presentation.PageMode).asEnum<DisplaySettings.NonFullScreenPageMode>() != (int)DisplaySettings.NonFullScreenPageMode.UseNone)
            {
                result = $"{result}{GetNonFullScreenPageModeLocalizedDescription()}";
            }

            // Every direction other than L2R is described by the single RTL text.
            if ((int)Model.GetProperty(Constants.Keys.Presentation.Direction).asEnum<DisplaySettings.ReadingDirection>() != (int)DisplaySettings.ReadingDirection.L2R)
            {
                result = $"{result}{Localization.LocalizationManager.Dictionary.Peek(Constants.Localization.Keys.DisplaySettingsPageDescNameReadingRTL)}{Constants.Temp.DescriptionSeparator}";
            }

            if ((uint)Model.GetProperty(Constants.Keys.Presentation.Layout).asEnum<DisplaySettings.OpenLayout>() != 0)
            {
                result = $"{result}{GetOpenLayoutLocalizedDescription()}";
            }

            // An empty or whitespace-only result falls back to the PdfDescDefault text. Otherwise
            // the first character is upper-cased and Remove(result.Length - 2, 2) drops the last
            // two characters, which this method treats as the separator after the final fragment.
            return string.IsNullOrWhiteSpace(result) ? (string)Localization.LocalizationManager.Dictionary.Peek(Constants.Localization.Keys.PdfDescDefault)
                : (result[0].ToString().ToUpper() + result.Substring(1)).Remove(result.Length - 2, 2);
        }

        /// <summary>
        /// Fit and FitH map to their localized text plus separator; any other zoom value yields the
        /// Zoom key string itself, with no separator.
        /// </summary>
        private string GetOpenSizeLocalizedDescription()
        {
            switch (Model.GetProperty(Constants.Keys.Presentation.Zoom).asEnum<DisplaySettings.OpenSize>()) {
                case DisplaySettings.OpenSize.Fit:
                    return $"{Localization.LocalizationManager.Dictionary.Peek(Constants.Localization.Keys.Fit)}{Constants.Temp.DescriptionSeparator}";
                case DisplaySettings.OpenSize.FitH:
                    return $"{Localization.LocalizationManager.Dictionary.Peek(Constants.Localization.Keys.FitWidth)}{Constants.Temp.DescriptionSeparator}";
            }
            return Constants.Keys.Presentation.Zoom;
        }

        /// <summary>
        /// The four listed page modes map to localized text plus separator; any other value yields
        /// the PageMode key string itself, with no separator.
        /// </summary>
        private string GetNonFullScreenPageModeLocalizedDescription()
        {
            switch (Model.GetProperty(Constants.Keys.Presentation.PageMode).asEnum<DisplaySettings.NonFullScreenPageMode>()) {
                case DisplaySettings.NonFullScreenPageMode.UseAttachments:
                    return $"{Localization.LocalizationManager.Dictionary.Peek(Constants.Localization.Keys.DisplaySettingsPageDescPageAttach)}{Constants.Temp.DescriptionSeparator}";
                case DisplaySettings.NonFullScreenPageMode.UseOC:
                    return $"{Localization.LocalizationManager.Dictionary.Peek(Constants.Localization.Keys.PDFOptionalContent)}{Constants.Temp.DescriptionSeparator}";
                case DisplaySettings.NonFullScreenPageMode.UseOutlines:
                    return $"{Localization.LocalizationManager.Dictionary.Peek(Constants.Localization.Keys.ThumbOutlines)}{Constants.Temp.DescriptionSeparator}";
                case DisplaySettings.NonFullScreenPageMode.UseThumbs:
                    return $"{Localization.LocalizationManager.Dictionary.Peek(Constants.Localization.Keys.ThumbsVisible)}{Constants.Temp.DescriptionSeparator}";
            }
            return Constants.Keys.Presentation.PageMode;
        }

        /// <summary>
        /// Cases without a match return the raw layout key with no separator.
        /// </summary>
        private string GetOpenLayoutLocalizedDescription()
        {
            switch (Model.GetProperty(Constants.Keys.Presentation.Layout).asEnum<DisplaySettings.OpenLayout>()) {
                case DisplaySettings.OpenLayout.SinglePage:
                    return $"{Localization.LocalizationManager.Dictionary.Peek(Constants.Localization.Keys.SinglePageTip)}{Constants.Temp.DescriptionSeparator}";
                case DisplaySettings.OpenLayout.OneColumn:
                    return $"{Localization.LocalizationManager.Dictionary.Peek(Constants.Localization.Keys.DisplaySettingsPageDescColumn)}{Constants.Temp.DescriptionSeparator}";
                case DisplaySettings.OpenLayout.TwoColumnLeft:
                    return $"{Localization.LocalizationManager.Dictionary.Peek(Constants.Localization.Keys.PDFColumntwoleft)}{Constants.Temp.DescriptionSeparator}";
                case DisplaySettings.OpenLayout.TwoColumnRight:
                    return $"{Localization.LocalizationManager.Dictionary.Peek(Constants.Localization.Keys.PDFColumntworight)}{Constants.Temp.DescriptionSeparator}";
                case DisplaySettings.OpenLayout.TwoPageLeft:
                    return $"{Localization.LocalizationManager.Dictionary.Peek(Constants.Localization.Keys.PDFPagetwoleft)}{Constants.Temp.DescriptionSeparator}";
                case DisplaySettings.OpenLayout.TwoPageRight:
                    return $"{Localization.LocalizationManager.Dictionary.Peek(Constants.Localization.Keys.PDFPagetworight)}{Constants.Temp.DescriptionSeparator}";
            }
            return Constants.Keys.Presentation.Layout;
        }

        /// <summary>
        /// The localized unsupported-option message with the last rejected format's description
        /// substituted; before any rejection the substituted text is empty.
        /// </summary>
        public string CurrentUnhandledFormat
            => string.Format((string)Localization.LocalizationManager.Dictionary.Peek(Constants.Localization.Keys.UnsupportedOption)
                            , UnhandledFormat);

        /// <summary>
        /// Rejects the FormCalc, NL and Pdf invoice formats and every image output format, storing
        /// the format's description and disabling the card. Any other value, including other
        /// invoice formats and null (which matches neither type test), enables the card. Example:
        /// FormatInvoice.Pdf returns false and sets UnhandledFormat to its description.
        /// </summary>
        public bool Handles(Enum format) 
        {
            if (format is ProfileEditor.FormatInvoice) 
            {
                ProfileEditor.FormatInvoice invoiceFormat = (ProfileEditor.FormatInvoice)format;
                if (invoiceFormat == ProfileEditor.FormatInvoice.FormCalc
                    || invoiceFormat == ProfileEditor.FormatInvoice.NL
                    || invoiceFormat == ProfileEditor.FormatInvoice.Pdf)
                {   
                    UnhandledFormat = EnumUtils.GetEnumDescription(invoiceFormat);
                    IsEnabled = false;
                    return false;
                }
            }
            if (format is ProfileEditor.FormatImageOutput)
            {
                UnhandledFormat = EnumUtils.GetEnumDescription(format);
                IsEnabled = false;
                return false;
            }
            IsEnabled = true;
            return true;
        }

        public UserControl View
        {
            get
            {
                if (InternalView == null)
                {
                    InternalView = new PageDisplay(this);
                }
                return InternalView;
            }
        }

        /// <summary>
        /// Exposed one-based while the model stores it zero-based: a stored 0 reads as 1, and
        /// assigning 5 stores 4. Neither side checks the range.
        /// </summary>
        public int OpenWithpage {
            get {
                return Model.GetProperty(Constants.Keys.Presentation.Opening).asInt() + 1;
            }
            set {
                Model.SetProperty(Constants.Keys.Presentation.Opening, value - 1);
            }
        }

        /// <summary>
        /// Maps the OpenMode enum to a flag: only FullScreen reads as true, and false writes
        /// Standard, so any other stored mode also reads as false.
        /// </summary>
        public bool FullScreen {
            get {
                return Model.GetProperty(Constants.Keys.Presentation.Fullscreen).asEnum<DisplaySettings.OpenMode>() == DisplaySettings.OpenMode.FullScreen;
            }
            set {
                Model.SetProperty<DisplaySettings.OpenMode>(Constants.Keys.Presentation.Fullscreen, value ? DisplaySettings.OpenMode.FullScreen : DisplaySettings.OpenMode.Standard);
            }
        }

        /// <summary>
        /// This and the following flag properties pass straight through to a single model key each;
        /// WindowCentered uses the Center key.
        /// </summary>
        public bool DocumentTitle {
            get {
                return Model.GetProperty(Constants.Keys.Presentation.DocumentTitle).asBool();
            }
            set {
                Model.SetProperty(Constants.Keys.Presentation.DocumentTitle, value);
            }
        }

        public bool ContentOnly {
            get {
                return Model.GetProperty(Constants.Keys.Presentation.ContentOnly).asBool();
            }
            set {
                Model.SetProperty(Constants.Keys.Presentation.ContentOnly, value);
            }
        }

        public bool HideMenubar {
            get {
                return Model.GetProperty(Constants.Keys.Presentation.HideMenubar).asBool();
            }
            set {
                Model.SetProperty(Constants.Keys.Presentation.HideMenubar, value);
            }
        }

        public bool HideToolbar {
            get {
                return Model.GetProperty(Constants.Keys.Presentation.HideToolbar).asBool();
            }
            set {
                Model.SetProperty(Constants.Keys.Presentation.HideToolbar, value);
            }
        }

        public bool WindowCentered {
            get {
                return Model.GetProperty(Constants.Keys.Presentation.Center).asBool();
            }
            set {
                Model.SetProperty(Constants.Keys.Presentation.Center, value);
            }
        }

        public bool AdaptContent {
            get {
                return Model.GetProperty(Constants.Keys.Presentation.AdaptContent).asBool();
            }
            set {
                Model.SetProperty(Constants.Keys.Presentation.AdaptContent, value);
            }
        }

        /// <summary>
        /// Item lists for the three selectors; the matching index properties below use the enum's
        /// integer value as the selected position.
        /// </summary>
        public System.Collections.Generic.IEnumerable<string> GetPageSizeStrings
            => EnumUtils.GetEnumerableOf<DisplaySettings.OpenSize>();

        public System.Collections.Generic.IEnumerable<string> GetDocumentViewStrings
            => EnumUtils.GetEnumerableOf<DisplaySettings.NonFullScreenPageMode>();

        public System.Collections.Generic.IEnumerable<string> GetReadingDirectionStrings
            => EnumUtils.GetEnumerableOf<DisplaySettings.ReadingDirection>();

        /// <summary>
        /// The selector index is the enum's integer value, so item i in GetPageSizeStrings must
        /// correspond to the OpenSize member whose value is i; the int is cast to the enum without
        /// validation. The two index properties below follow the same rule.
        /// </summary>
        public int PageSizeIndex
        {
            get => (int)Model.GetProperty(Constants.Keys.Presentation.Zoom).asEnum<DisplaySettings.OpenSize>();

            set => Model.SetProperty<DisplaySettings.OpenSize>(Constants.Keys.Presentation.Zoom, (DisplaySettings.OpenSize)value);
        }

        public int DocumentViewIndex
        {
            get => (int)Model.GetProperty(Constants.Keys.Presentation.PageMode).asEnum<DisplaySettings.NonFullScreenPageMode>();

            set => Model.SetProperty<DisplaySettings.NonFullScreenPageMode>(Constants.Keys.Presentation.PageMode, (DisplaySettings.NonFullScreenPageMode)value);
        }

        public int ReadingDirectionIndex
        {
            get => (int)Model.GetProperty(Constants.Keys.Presentation.Direction).asEnum<DisplaySettings.ReadingDirection>();

            set => Model.SetProperty<DisplaySettings.ReadingDirection>(Constants.Keys.Presentation.Direction, (DisplaySettings.ReadingDirection)value);
        }

        /// <summary>
        /// Radio-style: setting true stores SinglePage as the layout, while setting false does
        /// nothing, so unchecking one option never clears the layout and the next checked option
        /// overwrites it. The five properties below behave the same way.
        /// </summary>
        public bool SinglePageChecked 
        {
            get => Model.GetProperty(Constants.Keys.Presentation.Layout).asEnum<DisplaySettings.OpenLayout>() == DisplaySettings.OpenLayout.SinglePage;
            set 
            {
                if (value) 
                {
                    Model.SetProperty(Constants.Keys.Presentation.Layout, (int)DisplaySettings.OpenLayout.SinglePage);
                }
            }
        }

        public bool SinglePageContChecked 
        {
            get => Model.GetProperty(Constants.Keys.Presentation.Layout).asEnum<DisplaySettings.OpenLayout>() == DisplaySettings.OpenLayout.OneColumn;
            set 
            {
                if (value) 
                {
                    Model.SetProperty(Constants.Keys.Presentation.Layout, (int)DisplaySettings.OpenLayout.OneColumn);
                }
            }
        }

        /// <summary>
        /// The non-Cont double-page properties map to the TwoPage layouts, and the Cont ones below
        /// map to the TwoColumn layouts.
        /// </summary>
        public bool DoublePageLeftChecked 
        {
            get => Model.GetProperty(Constants.Keys.Presentation.Layout).asEnum<DisplaySettings.OpenLayout>() == DisplaySettings.OpenLayout.TwoPageLeft;
            set 
            {
                if (value) 
                {
                    Model.SetProperty(Constants.Keys.Presentation.Layout, (int)DisplaySettings.OpenLayout.TwoPageLeft);
                }
            }
        }

        public bool DoublePageRightChecked 
        {
            get => Model.GetProperty(Constants.Keys.Presentation.Layout).asEnum<DisplaySettings.OpenLayout>() == DisplaySettings.OpenLayout.TwoPageRight;
            set 
            {
                if (value) 
                {
                    Model.SetProperty(Constants.Keys.Presentation.Layout, (int)DisplaySettings.OpenLayout.TwoPageRight);
                }
            }
        }

        public bool DoublePageContLeftChecked 
        {
            get => Model.GetProperty(Constants.Keys.Presentation.Layout).asEnum<DisplaySettings.OpenLayout>() == DisplaySettings.OpenLayout.TwoColumnLeft;
            set 
            {
                if (value) 
                {
                    Model.SetProperty(Constants.Keys.Presentation.Layout, (int)DisplaySettings.OpenLayout.TwoColumnLeft);
                }
            }
        }

        public bool DoublePageContRightChecked 
        {
            get => Model.GetProperty(Constants.Keys.Presentation.Layout).asEnum<DisplaySettings.OpenLayout>() == DisplaySettings.OpenLayout.TwoColumnRight;
            set 
            {
                if (value) 
                {
                    Model.SetProperty(Constants.Keys.Presentation.Layout, (int)DisplaySettings.OpenLayout.TwoColumnRight);
                }
            }
        }

        /// <summary>
        /// Each tip is looked up on every get, so the text follows the current localization
        /// dictionary.
        /// </summary>
        public string SinglePageTip
            => (string)Localization.LocalizationManager.Dictionary.Peek(Constants.Localization.Keys.SinglePageTip);

        public string OneColumnTip
            => (string)Localization.LocalizationManager.Dictionary.Peek(Constants.Localization.Keys.OneColumnTip);

        public string TwoColumnLeftTip
            => (string)Localization.LocalizationManager.Dictionary.Peek(Constants.Localization.Keys.TwoColumnLeftTip);

        public string TwoColumnRightTip
            => (string)Localization.LocalizationManager.Dictionary.Peek(Constants.Localization.Keys.TwoColumnRightTip);

        public string TwoPageLeftTip
            => (string)Localization.LocalizationManager.Dictionary.Peek(Constants.Localization.Keys.TwoPageLeftTip);

        public string TwoPageRightTip
            => (string)Localization.LocalizationManager.Dictionary.Peek(Constants.Localization.Keys.TwoPageRightTip);
    }
}
