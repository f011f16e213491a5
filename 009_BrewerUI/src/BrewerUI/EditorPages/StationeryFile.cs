/*
 * Describes a stationery file chosen for a profile, with a thumbnail previewer that follows the
 * file path. An instance flagged as special stands for the no-stationery option in lists.
 */
using BrewerUI.Localization;
using BrewerUI.Utils;
using System.IO;

namespace BrewerUI.EditorPages
{
    public class StationeryFile : ISpecialObject
    {
        /// <summary>
        /// Writing this field directly skips the previewer update done by File's setter.
        /// </summary>
        public string FileInternal;

        public StationeryFile()
        {
            Previewer = new Alvavex.UI.CustomThumbnailPreviewerNeo
            {
                LicenseCompany = PreviewerLicense.GetCompany(),
                LicenseKey = PreviewerLicense.GetKey(),
                PreviewDPI = 72
            };
            Name = string.Empty;
            Password = string.Empty;
            // ID has no setter and is still null here, so a new GUID is always assigned; the other
            // constructor then overwrites it with the given id.
            if (string.IsNullOrWhiteSpace(ID))
            {
                ID = System.Guid.NewGuid().ToString();
            }
        }

        public StationeryFile(string id, bool specialFlag = false)
            : this()
        {
            IsSpecial = specialFlag;
            ID = id;
        }

        public string File
        {
            get
            {
                return FileInternal;
            }
            // Each assignment points the previewer at the new path and resets the preview size to
            // 143 by 202.
            set
            {
                FileInternal = value;
                Previewer.FilePath = File;
                Previewer.PreviewHeight = 202;
                Previewer.PreviewWidth = 143;
            }
        }
        /// <summary>
        /// False for a null path or a file that is not on disk.
        /// </summary>
        public bool FileExists
        {
            get
            {
                return File != null && System.IO.File.Exists(File);
            }
        }

        public string Name { get; set; }

        public string ID { get; }

        public string Password { get; set; }

        public StationeryRepetition Type { get; set; }

        public bool StationeryAsForeground { get; set; }

        public bool IsSpecial { get; set; }

        public Alvavex.UI.CustomThumbnailPreviewerNeo Previewer { get; }

        /// <summary>
        /// List text: the localized special option, or the raw path, which may be null.
        /// </summary>
        public override string ToString()
        {
            if (this.IsSpecial)
            {
                return LocalizationManager.Instance.GetLocalizedString(LANG_KEY.SpecialsStationeryOptionNoStamp);
            }
            return File;
        }
    }
}
