/*
 * Holds one stationery entry's file path, name, password, repetition type and flags, and keeps a
 * thumbnail previewer pointed at the current file. Each instance gets an identifier, which is a
 * fresh GUID unless the caller supplies one.
 */
using System.IO;
using System.Windows;

using System;
using System.Drawing.Imaging;
using System.Media;

using Alvavex.Wrappers.UserControls;

namespace BrewerUI
{
    public class StationeryFile : ISpecialObject
    {
        private string id_;

        public StationeryFile()
        {
            Previewer = new ThumbnailPreviewer();
            Previewer.PreviewHeight = 202;
            Previewer.PreviewWidth = 143;
            Name = "";
            Password = "";

            if (string.IsNullOrWhiteSpace(id_))
            {
                id_ = Guid.NewGuid().ToString();
            }
        }

        public StationeryFile(string id, bool specialFlag = false)
            : this()
        {
            IsSpecial = specialFlag;
            // The chained parameterless constructor has already generated a GUID, so this
            // assignment replaces it with the caller's id.
            id_ = id;
        }

        public string FileInternal;

        public string File
        {
            get
            {
                return FileInternal;
            }
            set
            {
                FileInternal = value;
                // Assigning FileInternal directly skips this line, leaving the previewer on the
                // old path.
                Previewer.FilePath = FileInternal;
            }
        }

        public bool FileExists
        {
            get
            {
                // Yields false when no path is set or the file is missing on disk.
                return File != null && System.IO.File.Exists(File);
            }
        }

        public string Name { get; set; }

        public string ID
        {
            get
            {
                return id_;
            }
        }

        public string Password { get; set; }

        public StationeryRepetition Type { get; set; }

        public bool StationeryAsForeground { get; set; }
        public bool IsSpecial { get; set; }

        public ThumbnailPreviewer Previewer { get; }
    }
}
