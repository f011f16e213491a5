/*
 * A per-file view model of summarize options: it holds the file path plus the chosen language,
 * model, length and prompt, and raises change notifications through OnPropertyChanged. Each
 * selection getter falls back to a Default entry while nothing is chosen. Files under the temp
 * BrewerTmp folder count as mail and are shown with a prefixed name instead of their path.
 * GetSettings bundles the current choices into one Settings object, and the default prompt is read
 * once, on first use, from a configured toolbox job.
 */
#region

using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Alvavex.Wrappers;
using JetBrains.Annotations;
using System.Windows;

#endregion

namespace BrewerUI.Summarize
{
    public class FileSummarizeViewModel : ViewModelBase
    {
        public FileSummarizeViewModel([NotNull] string File, [NotNull] string Name)
        {
            this.File = File;
            this.Name = Name;
            // IsMail is decided once here from the initial path, so later assignments to File do
            // not change it.
            IsMail = File.StartsWith(BrewerTmp);
        }

        private string Name;
        /// <summary>
        /// An instance field, so each view model builds and disposes its own job the first time
        /// Value is read; the license properties and summary settings are set before the default
        /// prompt is read back.
        /// </summary>
        public readonly Lazy<string> DefaultPrompt = new Lazy<string>(() =>
        {
            using (AlvavexPdfToolbox2Job Job = new AlvavexPdfToolbox2Job())
            {
                Job.SetProperty(AlvavexProperty.LicenseCompany, License.LicenseCompany());
                Job.SetProperty(AlvavexProperty.LicenseKey, License.LicenseValue());
                Job.SetProperty("BRAI:TextFlow.SummaryOptions.Settings", "|lines=2|lang=en|context=length:short|target=1");
                return Job.GetProperty("BRAI:TextFlow.SummaryOptions.DefaultPrompt");
            }
        });

        /// <summary>
        /// Field initializers run before the constructor body, so this path is ready when the
        /// constructor tests File against it.
        /// </summary>
        private readonly string BrewerTmp = Path.Combine(Path.GetTempPath(), "BrewerTmp");

        /// <summary>
        /// LanguageItem.Default is included so the value the SelectedLanguage getter falls back to
        /// also appears in the list.
        /// </summary>
        [NotNull] public List<LanguageItem> Languages { get; } = new List<LanguageItem>
        {
            new LanguageItem("system language", CultureInfo.GetCultureInfo("und")),
            LanguageItem.Default,
            new LanguageItem("English", CultureInfo.GetCultureInfo("en")),
            new LanguageItem("German", CultureInfo.GetCultureInfo("de")),
            new LanguageItem("French", CultureInfo.GetCultureInfo("fr")),
            new LanguageItem("Spanish", CultureInfo.GetCultureInfo("es")),
            new LanguageItem("Dutch", CultureInfo.GetCultureInfo("nl")),
        };

        [NotNull]
        public List<Model> Models { get; } = new List<Model>
        {
            Model.Default,
            new Model("Initial version", "slr49-20250125", null),
            new Model("Initial version (Fast)", "slr49-20250125", null),
        };

        /// <summary>
        /// Labels come from localization; SummaryLength.Default sits third, between the entries
        /// with values "2" and "4".
        /// </summary>
        [NotNull] public List<SummaryLength> Lengths { get; } = new List<SummaryLength>
        {
            new SummaryLength((string)Localization.PublicVoidProxyElements.Peek("SummaryLengthVeryShort"), "1"),
            new SummaryLength((string)Localization.PublicVoidProxyElements.Peek("SummaryLengthShort"), "2"),
            SummaryLength.Default,
            new SummaryLength((string)Localization.PublicVoidProxyElements.Peek("SummaryLengthLong"), "4"),
            new SummaryLength((string)Localization.PublicVoidProxyElements.Peek("SummaryLengthVeryLong"), "5"),
        };

        private string InternalFile;

        [NotNull]
        public string File
        {
            get => InternalFile;
            set
            {
                if (InternalFile == value) return;

                InternalFile = value;
                OnPropertyChanged(nameof(File));
                OnPropertyChanged(nameof(FileName));
                OnPropertyChanged(nameof(FileTooltip));
                // FileName and FileTooltip are computed from File, so listeners are told they
                // changed too.
                OnPropertyChanged(nameof(GetSettings));
            }
        }

        public bool IsMail { get; }

        /// <summary>
        /// Uses Name unless it is blank; e.g. File "...\BrewerTmp\msg.eml" with Name "" gives
        /// "WPF_OUTLOOK_msg".
        /// </summary>
        private string MailName => "WPF_OUTLOOK_" + (string.IsNullOrWhiteSpace(Name)
            ? Path.GetFileNameWithoutExtension(File)
            : Name);

        [NotNull]
        public string FileName => IsMail ? MailName : Path.GetFileName(File);

        [NotNull]
        public string FileTooltip => IsMail ? MailName : File;

        private LanguageItem InternalSelectedLanguage;

        [NotNull]
        public LanguageItem SelectedLanguage
        {
            // The setter compares by reference, so assigning null after a selection makes this
            // getter return Default again.
            get => InternalSelectedLanguage ?? LanguageItem.Default;
            set
            {
                if (ReferenceEquals(InternalSelectedLanguage, value)) return;
                InternalSelectedLanguage = value;
                OnPropertyChanged(nameof(SelectedLanguage));
            }
        }

        private Model InternalSelectedModel;

        [NotNull]
        public Model SelectedModel
        {
            get => InternalSelectedModel ?? Model.Default;
            set
            {
                if (ReferenceEquals(InternalSelectedModel, value)) return;
                InternalSelectedModel = value;
                OnPropertyChanged(nameof(SelectedModel));
            }
        }

        private SummaryLength InternalSelectedLength;

        [NotNull]
        public SummaryLength SelectedLength
        {
            get => InternalSelectedLength ?? SummaryLength.Default;
            set
            {
                if (ReferenceEquals(InternalSelectedLength, value)) return;
                InternalSelectedLength = value;
                OnPropertyChanged(nameof(SelectedLength));
            }
        }

        private string InternalSelectedPrompt;

        /// <summary>
        /// The prompt as AdvancedSettings applies it: the window summarizes again when this one
        /// changes, not at each edit of SelectedPrompt.
        /// </summary>
        public string CustomPrompt => SelectedPrompt;

        [NotNull]
        public string SelectedPrompt
        {
            // Reading this while no prompt has been set forces the Lazy job to run; an empty
            // string set here is returned as is.
            get => InternalSelectedPrompt ?? DefaultPrompt.Value;
            set
            {
                if (InternalSelectedPrompt == value) return;
                InternalSelectedPrompt = value;
                OnPropertyChanged(nameof(SelectedPrompt));
            }
        }

        private bool InternalWorking;

        /// <summary>
        /// A plain bound flag; this class only stores it and raises the notification.
        /// </summary>
        public bool Working
        {
            get => InternalWorking;
            set
            {
                if (InternalWorking == value) return;
                InternalWorking = value;
                OnPropertyChanged(nameof(Working));
            }
        }

        [NotNull]
        public Settings GetSettings()
        {
            // Blank or whitespace prompts are replaced, so "  " becomes DefaultPrompt.Value, while
            // any other text is passed through unchanged.
            string Prompt = string.IsNullOrWhiteSpace(SelectedPrompt) ? DefaultPrompt.Value : SelectedPrompt;

            return new Settings(SelectedLanguage, SelectedModel, SelectedLength, Prompt);
        }
    }
}
