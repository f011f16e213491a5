/*
 * Manages a profile's font embedding mode and the per-font selection lists, stored in the shared
 * SettingsModel. The mode is kept as a FontEmbedding value and translated to and from the
 * three-entry option index that the page binds to. The font selection is kept as a single
 * semicolon-separated string plus an EmbedSelected flag that says whether that string names fonts
 * to embed or fonts not to embed. The constructor splits that string against the installed font
 * families to fill the two observable lists, and setLists writes back whichever list is shorter.
 * Handles disables the card for the current profile and for invoice, archiving and image formats.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Controls;
using BrewerUI.Localization;
using BrewerUI.ProfileEditor;
using BrewerUI.Utils;

namespace BrewerUI.EditorPages
{
    /// <summary>
    /// A display entry for the embedding option list; its text can be set only from within the
    /// assembly.
    /// </summary>
    public class FontEmbeddingItem
    {
        public String Title
        {
            get;
            internal set;
        }

        public String SubTitle
        {
            get;
            internal set;
        }

        public override String ToString()
        {
            return this.Title + " " + this.SubTitle;
        }
    }

    public class ProfileSettingsFontsViewModel : ViewModelBase, ICard
    {
        private SettingsModel Model;
        public const string TitleKey = "ProfileEditorPDFFonts";
        public const string DescriptionKey = "ProfilePDFFontsDescription";
        PageFonts _view;

        /// <summary>
        /// Installed fonts that are not embedded; filled by the constructor and replaced by
        /// setLists.
        /// </summary>
        private ObservableCollection<string> fontsToNotEmbedList_ = new ObservableCollection<string>();
        private ObservableCollection<string> fontsToEmbed_ = new ObservableCollection<string>();
        private List<string> allInstalledFonts_ = new List<string>();

        /// <summary>
        /// The order of these entries must match the index mapping in GetIndexFromFont and
        /// SetFontFromIndex: 0 is none, 1 is all, 2 is selected.
        /// </summary>
        public Collection<FontEmbeddingItem> FontOptions { get; } = new Collection<FontEmbeddingItem>
        {
            new FontEmbeddingItem ()
            {
                Title = Localization.Localization.Get (Translations.doNotEmbed),
            },
            new FontEmbeddingItem ()
            {
                Title = Localization.Localization.Get (Translations.embedAll),
            },
            new FontEmbeddingItem ()
            {
                Title = Localization.Localization.Get (Translations.embedSelected),
            },
        };

        public Boolean IsEnabled { get; set; } = true;
        private String UnhandledFormat { get; set; } = "";

        public ProfileSettingsFontsViewModel(SettingsModel model)
        {
            this.Model = model;
            //read values from profile
            //Bool variable embed decides if embedded or non-embedded fonts are saved in the profile
            Boolean embed = Model.GetProperty("EmbedSelected").asBool();
            //list with both embedded and nonembedded fontnames
            String[] fontMixList = Model.GetProperty("SelectedFonts").asString().Split(';');
            //saves all installed fonts on system to installedFonts
            using (InstalledFontCollection ifc = new InstalledFontCollection())
            foreach (var family in ifc.Families)
            {
                // Families with blank names are skipped so that they never appear in either list.
                if (!String.IsNullOrWhiteSpace(family.Name))
                {
                    allInstalledFonts_.Add(family.Name);
                }
            }
            //decides which fonts get saved in embedded list and which get saved into the non embedded list
            //if embed-variable was true
            if (embed)
            {
                // Stored names become the embed list, blank entries are skipped, and every
                // installed font not among them goes to the other list; stored names that are not
                // installed stay in the embed list. Example: "Arial;;Calibri" with Arial and
                // Verdana installed gives embed {Arial, Calibri} and not-embed {Verdana}.
                foreach (String f in fontMixList)
                {
                    if (!String.IsNullOrWhiteSpace(f))
                    {
                        fontsToEmbed_.Add(f);
                    }
                }
                foreach (String s in allInstalledFonts_)
                {
                    if (!this.fontsToEmbed_.Contains(s))
                    {
                        fontsToNotEmbedList_.Add(s);
                    }
                }
            }
            //if embed-variable was false
            else
            {
                // The mirror case: stored names form the not-embed list and every other installed
                // font is embedded.
                foreach (String f in fontMixList)
                {
                    if (!String.IsNullOrWhiteSpace(f))
                    {
                        fontsToNotEmbedList_.Add(f);
                    }
                }
                foreach (String s in allInstalledFonts_)
                {
                    if (!fontsToNotEmbedList_.Contains(s))
                    {
                        fontsToEmbed_.Add(s);
                    }
                }
            }
        }

        public Int32 FontEmbeddingIndex
        {
            get
            {
                return GetIndexFromFont();
            }
            set
            {
                // The model is updated before the change is signalled, so bindings read the new
                // mode.
                SetFontFromIndex(value);
                OnPropertyChanged(nameof(FontEmbeddingIndex));
            }
        }

        public Int32 GetIndexFromFont()
        {
            // None gives 0; NoStandard, All and any unlisted value give 1; Selected gives 2.
            // NoStandard and All share the "embed all" entry.
            switch (this.Model.GetProperty(BrewerUIConstants.FONT_EMBEDDING).asEnum<FontEmbedding>())
            {
                case FontEmbedding.None:
                    return 0;
                default:
                case FontEmbedding.NoStandard:
                case FontEmbedding.All:
                    return 1;
                case FontEmbedding.Selected:
                    return 2;
            }
        }

        public void SetFontFromIndex(Int32 Index)
        {
            // Index 1 stores NoStandard rather than All. Indexes outside 0 to 2, such as -1 for no
            // selection, leave the mode unchanged.
            switch (Index)
            {
                case 0:
                    this.Model.SetProperty(BrewerUIConstants.FONT_EMBEDDING, FontEmbedding.None);
                    break;
                case 1:
                    this.Model.SetProperty(BrewerUIConstants.FONT_EMBEDDING, FontEmbedding.NoStandard);
                    break;
                case 2:
                    this.Model.SetProperty(BrewerUIConstants.FONT_EMBEDDING, FontEmbedding.Selected);
                    break;
            }
        }

        public Boolean EmbedSelected
        {
            get
            {
                return this.Model.GetProperty(BrewerUIConstants.FONT_EMBEDDING).asEnum<FontEmbedding>() == FontEmbedding.Selected;
            }
        }

        public ObservableCollection<string> FontsToEmbed
        {
            get => fontsToEmbed_;
        }

        public ObservableCollection<String> FontsToNotEmbed
        {
            get => fontsToNotEmbedList_;
        }

        /// <summary>
        /// Takes over the given collections and stores the shorter list, recording which one it is
        /// in EmbedSelected; a tie stores the embed list. Example: 3 embedded and 50 not gives
        /// EmbedSelected true and SelectedFonts "a;b;c".
        /// </summary>
        public void setLists(ObservableCollection<string> embed, ObservableCollection<string> nonEmbed)
        {
            fontsToEmbed_ = embed;
            fontsToNotEmbedList_ = nonEmbed;
            //decides if to save the embed and nonembed fontlist in the embed or nonembed-string
            if (fontsToEmbed_.Count > fontsToNotEmbedList_.Count)
            {
                Model.SetProperty("EmbedSelected", false);
                Model.SetProperty("SelectedFonts", String.Join(";", nonEmbed));
            }
            else
            {
                Model.SetProperty("EmbedSelected", true);
                Model.SetProperty("SelectedFonts", String.Join(";", embed));
            }
            OnPropertyChanged(nameof(FontsToEmbed));
            OnPropertyChanged(nameof(FontsToNotEmbed));
            OnPropertyChanged(nameof(EmbedSelected));
        }

        public PdfVersion PdfVersion
        {
            get => Model.GetProperty(BrewerUIConstants.PDF_VERSION).asEnum<PdfVersion>();
            set
            {
                // Values that are not defined in PdfVersion are ignored, so the stored version
                // stays valid.
                if (Enum.IsDefined(typeof(PdfVersion), value))
                    Model.SetProperty(BrewerUIConstants.PDF_VERSION, value);
            }
        }

        public Setting Setting => new Setting(
                  Translations.ProfileEditorPDFFonts,
                  GetLocalizedDescription(),
                 '\uE8D2', false, true
            );

        /// <summary>
        /// The card is active for every mode except All.
        /// </summary>
        public Boolean IsActive
        {
            get => this.Model.GetProperty(BrewerUIConstants.FONT_EMBEDDING).asEnum<FontEmbedding>() != FontEmbedding.All;
            set
            {
                if (value == true)
                {
                    // Switching on from All selects NoStandard; other modes are kept. Setting is
                    // notified because its description depends on the mode.
                    if (this.Model.GetProperty(BrewerUIConstants.FONT_EMBEDDING).asEnum<FontEmbedding>() == FontEmbedding.All)
                    {
                        this.Model.SetProperty(BrewerUIConstants.FONT_EMBEDDING, FontEmbedding.NoStandard);
                        OnPropertyChanged(nameof(Setting));
                    }
                }
                else
                {
                    // Switching off always forces All, which both deactivates the card and
                    // discards the previous mode.
                    this.Model.SetProperty(BrewerUIConstants.FONT_EMBEDDING, FontEmbedding.All);
                    OnPropertyChanged(nameof(Setting));
                }
            }
        }

        public String CurrentUnhandledFormat
        {
            get
            {
                return string.Format(Localization.Localization.Get(Translations.nonPdfSectionWarningLabel), UnhandledFormat);
            }
        }

        public Boolean Handles(Enum format)
        {
            // Checked first: a true value here disables the card with the NotPreferentialProfile
            // text, whatever the format.
            if (Model.GetPropertyFullPath("Profile").asBool())
            {
                UnhandledFormat = Localization.Localization.Get(Translations.NotPreferentialProfile);
                IsEnabled = false;
                return false;
            }
            else if (format is FormatInvoice invoiceFormat)
            {
                // Factur_X, Fatturapa and None are rejected; any other invoice format falls
                // through to the enabled result.
                switch (invoiceFormat)
                {
                    case FormatInvoice.Factur_X:
                    case FormatInvoice.Fatturapa:
                    case FormatInvoice.None:
                        UnhandledFormat = EnumUtils.GetEnumDescription(format);
                        IsEnabled = false;
                        return false;
                    default:
                        break;
                }
            }
            else if (format is FormatArchivingPDF)
            {
                // Archiving-PDF and image-output formats are always rejected, and their
                // description is recorded for the warning text.
                UnhandledFormat = EnumUtils.GetEnumDescription(format);
                IsEnabled = false;
                return false;
            }
            else if (format is FormatImageOutput)
            {
                UnhandledFormat = EnumUtils.GetEnumDescription(format);
                IsEnabled = false;
                return false;
            }
            // Any format not rejected above re-enables the card.
            IsEnabled = true;
            return true;
        }

        private string GetLocalizedDescription()
        {
            // The inactive case is checked before the switch, so the All mode reports
            // embedDisabled.
            if (!IsActive)
            {
                return Localization.Localization.Get(Translations.embedDisabled);
            }
            switch (this.Model.GetProperty(BrewerUIConstants.FONT_EMBEDDING).asEnum<FontEmbedding>())
            {
                case FontEmbedding.None:
                    return Localization.Localization.Get(Translations.noFonts);
                default:
                case FontEmbedding.NoStandard:
                case FontEmbedding.All:
                    return Localization.Localization.Get(Translations.embedAll);
                case FontEmbedding.Selected:
                    return Localization.Localization.Get(Translations.embedSelected);
            }
        }

        public UserControl View
        {
            get
            {
                // The page is built once and reused on later reads.
                if (_view == null)
                    _view = new PageFonts(this);
                return _view;
            }
        }
        public override string LocalizedTitle => Localization.Localization.Get(Translations.ProfileEditorPDFFonts);//set as variable to omit Localizer mistakenly identifying translations
    }
}
