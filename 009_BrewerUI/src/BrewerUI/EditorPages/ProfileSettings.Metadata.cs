using BrewerUI.Localization;
using BrewerUI.ProfileEditor;
using BrewerUI.Utils;
using System;
using System.Collections.ObjectModel;
using System.Windows.Controls;

namespace BrewerUI.EditorPages
{
    /// <summary>
    /// View model for document metadata; the page is always active and handles every format.
    /// </summary>
    public class ProfileSettingsMetadataViewModel : ViewModelBase, ICard, System.ComponentModel.INotifyPropertyChanged
    {
        private SettingsModel Model;
        public const string TitleKey = "ProfileMetadataTitle";
        private PageMetadata InternalView = null;

        public ObservableCollection<string> Macros
        {
            get;
        } = new ObservableCollection<string>();

        public bool EnableTitleMacroBox { get; } = true;
        public bool IsEnabled { get; set; } = true;

        public ProfileSettingsMetadataViewModel(SettingsModel model)
        {
            Model = model;

            // Each macro from the converter's semicolon-separated list becomes a list entry; empty
            // parts between separators are kept as empty entries.
            foreach (string mac in AlvavexConverter.Instance.getMacros().Split(';'))
            {
                Macros.Add(mac);
            }

            // In stealth mode the macro box for the title is turned off; this is read from the
            // full property path rather than the profile key.
            if (Model.GetPropertyFullPath("ase_stealth").asBool())
            {
                EnableTitleMacroBox = false;
            }
        }

        public string Keywords
        {
            get
            {
                return Model.GetProperty("lmd_keywords").asString();
            }
            set
            {
                Model.SetProperty("lmd_keywords", value);
            }
        }

        public string Topic
        {
            get
            {
                return Model.GetProperty("lmd_subject").asString();
            }
            set
            {
                Model.SetProperty("lmd_subject", value);
            }
        }

        public string Author
        {
            get
            {
                return Model.GetProperty("lmd_author").asString();
            }
            set
            {
                Model.SetProperty("lmd_author", value);
            }
        }

        public string Title
        {
            get
            {
                return Model.GetProperty("lmd_title").asString();
            }
            set
            {
                Model.SetProperty("lmd_title", value);
            }
        }

        public bool EraseSourceMetadata
        {
            get
            {
                return Model.GetProperty("ZDG").asBool();
            }
            set
            {
                Model.SetProperty("ZDG", value);
            }
        }

        public Setting Setting
        {
            get
            {
                return new Setting("ProfileMetadataTitle", GetLocalizedDescription(), '\ue618', false);
            }
        }

        public bool IsActive
        {
            get
            {
                return true;
            }
            set
            {
            }
        }


        public string CurrentUnhandledFormat
        {
            get { return ""; }
        }

        public bool Handles(Enum format)
        {
            return true;
        }

        public UserControl View
        {
            get
            {
                if (InternalView == null)
                {
                    InternalView = new PageMetadata(this);
                }
                return InternalView;
            }
        }

        /// <summary>
        /// The description lists each non-empty field as "Label: „value“" joined by ", ", for
        /// example „Title: „A“, Author: „B“". With nothing set, the disabled label is shown.
        /// </summary>
        private string GetLocalizedDescription()
        {
            var ret = "";
            if (EraseSourceMetadata)
            {
                // This entry adds a closing quote with no opening one, unlike the other entries.
                ret = ret + (string)PublicVoidProxyElements.Peek("ProfileEditorMetadataDirectoryTitle") + "“, ";
            }
            if (!String.IsNullOrWhiteSpace(Title))
            {
                ret = ret + $"{PublicVoidProxyElements.Peek("ProfileEditorMetadataTitle")}:" + " „" + Title + "“, ";
            }
            if (!String.IsNullOrWhiteSpace(Author))
            {
                ret = ret + $"{PublicVoidProxyElements.Peek("ProfileEditorMetadataAuthor")}:" + " „" + Author + "“, ";
            }
            if (!String.IsNullOrWhiteSpace(Topic))
            {
                ret = ret + $"{PublicVoidProxyElements.Peek("ProfileEditorMetadataTopic")}:" + " „" + Topic + "“, ";
            }
            if (!String.IsNullOrWhiteSpace(Keywords))
            {
                ret = ret + $"{PublicVoidProxyElements.Peek("ProfileEditorMetadataKeywords")}:" + " „" + Keywords + "“, ";
            }
            if (!String.IsNullOrWhiteSpace(ret))
            {
                //Remove abundant ", "
                return ret.Substring(0, ret.Length - 2);
            }
            return (string)PublicVoidProxyElements.Peek("ProfileEditorMetadataDisableLabel");
        }

        public Func<string, string> TranslatorProxy
        {
            get { return (proxyFuncParam) => (string)PublicVoidProxyElements.Peek(proxyFuncParam); }
        }

        public override string LocalizedTitle
        {
            get { return (string)PublicVoidProxyElements.Peek("ProfileMetadataTitle"); }
        }
    }
}
