/*
 * Wraps a file path for the UI, reading its name, byte size and shell icon from disk when asked,
 * and adds string and collection helpers. Name and Size check the file on every read, and the size
 * properties chain from Size down to PrettySize, so only the icon is stored. setElement and
 * getElement give name-based access to the single "File" element. OnPropertyChanged lets callers
 * refresh every bound value at once.
 */
using System;
using System.ComponentModel;
using System.Windows.Media.Imaging;
using System.IO;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Security.Cryptography;

namespace BrewerUI
{
    public class FileAdd : ArrayBase, INotifyPropertyChanged
    {
        /// <summary>
        /// Cached icon, filled on the first read of ImageFileIcon and not reset when File changes.
        /// </summary>
        private BitmapSource fileIcon_;

        public FileAdd()
        {
            File = "";
        }
        public FileAdd(string File)
            : this()
        {
            this.File = File;
        }

        public BitmapSource ImageFileIcon
        {
            get
            {
                // A null result leaves the cache empty, so the lookup is tried again on the next
                // read.
                if (fileIcon_ == null)
                {
                    fileIcon_ = GetFileIcon(File);
                }
                return fileIcon_;
            }
        }

        public string File { get; set; }

        public string Name
        {
            get
            {
                if (!string.IsNullOrEmpty(File) && System.IO.File.Exists(File))
                {
                    return Path.GetFileName(File);
                }
                return "";
            }
        }

        public long Size
        {
            get
            {
                // A missing file or empty path gives 0 bytes here and an empty Name, instead of an
                // exception.
                if (!string.IsNullOrEmpty(File) && System.IO.File.Exists(File))
                {
                    return new FileInfo(File).Length;
                }
                return 0;
            }
        }

        public double SizeKb
        {
            get { return Size / 1024d; }
        }

        public double SizeMb
        {
            get { return SizeKb / 1024; }
        }

        public string PrettySize
        {
            get
            {
                // Switches to MB from 1 MB upward: 1,572,864 bytes gives SizeKb 1536 and SizeMb
                // 1.5, so MB; 512,000 bytes gives SizeMb about 0.49, so it shows 500 KB.
                if (SizeMb >= 1)
                {
                    return SizeMb.ToString("### ### ### ##0.0") + " MB";
                }
                return SizeKb.ToString("### ### ### ##0.0") + " KB";
            }
        }

        protected BitmapSource GetFileIcon(String path)
        {
            var extension = System.IO.Path.GetExtension(path);
            return pinvoke.user32.getIcon(path, true);
        }

        internal override void setElement(string name, string value)
        {
            // Only the name "File" is accepted; any other name throws AccessViolationException,
            // here and in getElement.
            if (name == "File")
            {
                File = value;
                return;
            }
            throw new AccessViolationException();
        }

        internal override string getElement(string name)
        {
            if (name == "File")
            {
                return File;
            }
            throw new AccessViolationException();
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged()
        {
            // An empty property name tells WPF bindings that all properties changed, which
            // re-reads the computed Name and size values.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(""));
        }

        #endregion
    }

    public static class StringExtensions
    {
        public static string FirstCharToUpper(this string input)
        {
            switch (input)
            {
                case null: throw new ArgumentNullException(nameof(input));
                // Both null and empty input throw, since the first character is read.
                case "": throw new ArgumentException($"\"{nameof(input)}\".", nameof(input));
                default: return input[0].ToString().ToUpper() + input.Substring(1);
            }
        }

        public static string GetSHA256(this string input, int maxChars = 0)
        {
            using (SHA256 sha256 = SHA256.Create())
            {
                // Hashes the UTF-8 bytes and joins them as 64 uppercase hex characters.
                var ret = BitConverter.ToString(sha256.ComputeHash(System.Text.Encoding.UTF8.GetBytes(input))).Replace("-", "");
                // A maxChars of 0, a negative value or 64 or more returns the full hash; 8 returns
                // its first 8 characters.
                return (maxChars > 0 && maxChars < ret.Length) ?
                    ret.Substring(0, maxChars) : ret;
            }
        }

        public static string Truncate(this string Value, int MaxChars)
        {
            // Trims after cutting, so the result can be shorter than MaxChars.
            return Value.Length > MaxChars ? Value.Substring(0, MaxChars).Trim() : Value.Trim();
        }
    }

    public static class MyEnumerable
    {
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> source)
        {
            var collection = new ObservableCollection<T>();
            // Enumerates the source once and keeps its order.
            foreach (var item in source)
            {
                collection.Add(item);
            }
            return collection;
        }
    }
}
