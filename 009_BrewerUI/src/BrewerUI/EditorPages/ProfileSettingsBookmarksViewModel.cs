/*
 * Backs the profile editor's bookmarks page by turning two stored model strings into an observable
 * list of header styles, letting the view edit and add them, and writing both strings back after
 * changes. The constructor parses the strings into HeaderStyle items. Adding or removing items
 * fires HeadersCollectionChanged, and an item's OnChange fires HeaderStyleChanged; both call
 * saveOutlines, which rebuilds the strings from Headers. The view is created lazily and sees the
 * list through a view source sorted by level. Handles decides whether the page applies to an
 * output format and records the text shown when it does not.
 */
using BrewerUI.Localization;
using BrewerUI.ProfileEditor;
using BrewerUI.Utils;
using Alvavex.UI.Neo;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using FontStyle = BrewerUI.Utils.FontStyle;
using System.Windows.Data;
using System.Windows.Media;

namespace BrewerUI.EditorPages
{
    public class ProfileSettingsBookmarksViewModel : ViewModelBase, ICard
    {
        /// <summary>
        /// Kept in insertion order; saveOutlines writes headers in this order, and only the view
        /// source below sorts them by level.
        /// </summary>
        public ObservableCollection<HeaderStyle> Headers { get; }
        public CollectionViewSource HeadersViewSource { get; set; }
        public const string TitleKey = "ProfileBookmarksTitle";
        public const string DescriptionKey = "ZUGFeRDErrorsHeader";
        public bool IsEnabled { get; set; } = true;
        /// <summary>
        /// Text placed into the paused-format message; Handles sets it and leaves it unchanged when
        /// it returns true.
        /// </summary>
        private string UnhandledFormat  { get; set; } = "";
        private SettingsModel Model;
        /// <summary>
        /// Supplies the localized name that replaces the {$sample} placeholder while parsing and
        /// that prefixes names made by addNewHeader.
        /// </summary>
        public ProxyFrameworkElement LocalizedName;
        PageBookmarks InternalView;
        private Window parent_;

        public ProfileSettingsBookmarksViewModel(SettingsModel Model)
        {
            // Built before parsing because parseOutlineDescription reads LocalizedName.Content.
            ProxyFrameworkElement.Builder(ref LocalizedName, "ProfileBookmarksPagesName", UpdateLocalizedExample, true);
            this.Model = Model;

            // The Bookmarks string decides which parsed headers are active; BookmarksXslFo holds
            // each header's name, level and font.
            Headers = parseOutlineDescription(this.Model.GetProperty(Property.BookmarksXslFo).asString(),
                                              this.Model.GetProperty(Property.Bookmarks).asString());
            // Subscribed after parsing, so building the initial list causes no save; parsed items
            // report edits through OnChange, hooked inside the parser.
            Headers.CollectionChanged += HeadersCollectionChanged;

            HeadersViewSource = new CollectionViewSource { Source = Headers };
            HeadersViewSource.SortDescriptions.Add(new SortDescription("Level", ListSortDirection.Ascending));
            // The contrasted colour depends on theme colours, so a theme switch makes bindings
            // read it again.
            Theme.ThemeChanged += (sender, e) => OnPropertyChanged("BestContrastedColor");
        }

        /// <summary>
        /// Built anew on each read, so the description follows the current active flag and header
        /// count.
        /// </summary>
        public Setting Setting => new Setting(
            TitleKey,
            GetLocalizedDescription(),
            '\ue8a4',
            false,
            true,
            null);

        private string GetLocalizedDescription()
        {
            if (IsActive)
            {
                // Headers.Count is the only argument given to the localized template.
                return string.Format((string)PublicVoidProxyElements.Peek("ProfileBookmarksHeadersCount"), Headers.Count);
            }
            return (string)PublicVoidProxyElements.Peek("ProfileBookmarksNotActive");
        }

        public void SetParent(Window Parent)
        {
            parent_ = Parent;
        }

        /// <summary>
        /// Builds HeaderStyle items from the two stored strings. styles alternates name and level
        /// separated by ';', e.g. "A;1;B;2", read pairwise into availableStyle. A trailing unpaired
        /// item is ignored, a non-numeric level throws FormatException, and a repeated name makes
        /// Dictionary.Add throw. An empty formats string yields an empty list.
        /// </summary>
        private ObservableCollection<HeaderStyle> parseOutlineDescription(string formats, string styles)
        {
            Dictionary<string, int> availableStyle = new Dictionary<string, int>();
            string[] styleItems = styles.Split(';');
            for (int i = 0; i < styleItems.Length - 1; i += 2)
            {
                string style = styleItems[i].Trim();
                int level = int.Parse(styleItems[i + 1]);
                availableStyle.Add(style, level);
            }
            ObservableCollection<HeaderStyle> results = new ObservableCollection<HeaderStyle>();
            if (string.IsNullOrEmpty(formats))
            {
                return results;
            }
            // Each pass cuts one chunk off formats, running from its start through the second '}'.
            // For example, an entry whose name contains {$sample} supplies one '}' there and one
            // after its colour. The loop ends when fewer than two '}' remain, so any leftover text
            // is dropped.
            while (true)
            {
                int index;
                index = formats.IndexOf('}');
                if (index == -1)
                {
                    return results;
                }
                int index1 = formats.IndexOf('}', index + 1);
                if (index1 == -1)
                {
                    return results;
                }
                string expression = formats.Substring(0, index1 + 1).Trim();
                // The remaining text resumes after the next ';' following the chunk, or directly
                // after the chunk when no ';' follows.
                int end = formats.IndexOf(';', index1 + 1);
                if (end == -1)
                {
                    formats = formats.Substring(index1 + 1);
                }
                else
                {
                    formats = formats.Substring(end + 1);
                }
                if (!string.IsNullOrEmpty(expression))
                {
                    // Finds, in order: Level=, the ';' ending the name, the ';' ending the level,
                    // HeaderFontName= after that, then the ';' ending the font name and the one
                    // ending the size. If any is missing, the chunk yields no item. Text before
                    // Level=, such as the leading {0;, is ignored.
                    index = expression.IndexOf("Level=");
                    index1 = expression.IndexOf(';', index + 1);
                    int index2 = expression.IndexOf(';', index1 + 1);
                    int index3 = expression.IndexOf("HeaderFontName=", index2 + 1);
                    int index4 = expression.IndexOf(';', index3 + 1);
                    int index5 = expression.IndexOf(';', index4 + 1);
                    if (index != -1 && index1 != -1 && index2 != -1 && index3 != -1 && index4 != -1 && index5 != -1)
                    {
                        // Moves each marker past itself: 6 and 15 are the lengths of Level= and
                        // HeaderFontName=, and 1 skips a ';'. Example:
                        // {0;Level=Title;1;HeaderFontName=Arial;12.5;HeaderFontBold=True;255.0.0}
                        // gives name Title, level 1, font Arial and size 12.5, leaving
                        // HeaderFontBold=True;255.0.0}.
                        index += 6;
                        index1 += 1;
                        index2 += 1;
                        index3 += 15;
                        index4 += 1;
                        index5 += 1;
                        string name = expression.Substring(index, index1 - index - 1).Trim();
                        int level = int.Parse(expression.Substring(index1, index2 - index1 - 1));
                        string fontname = expression.Substring(index3, index4 - index3 - 1).Trim();
                        // Parsed with the invariant culture, so the size uses '.' as decimal
                        // separator whatever the user's locale; saveOutlines writes it the same
                        // way.
                        float size = float.Parse(expression.Substring(index4, index5 - index4 - 1), CultureInfo.InvariantCulture);
                        expression = expression.Substring(index5);
                        FontStyle fontStyle = FontStyle.None;
                        Color color = Colors.Black;
                        // Flags are searched in this fixed order, and only the first match of each
                        // counts. After a match the text is cut past it, so a later False clears a
                        // bit set by True. A flag placed before one already matched is no longer
                        // found.
                        index5 = expression.IndexOf("HeaderFontBold=True;");
                        if (index5 != -1)
                        {
                            fontStyle |= FontStyle.Bold;
                            expression = expression.Substring(index5 + 20);
                        }
                        index5 = expression.IndexOf("HeaderFontBold=False;");
                        if (index5 != -1)
                        {
                            fontStyle &= ~FontStyle.Bold;
                            expression = expression.Substring(index5 + 21);
                        }
                        index5 = expression.IndexOf("HeaderFontItalic=True;");
                        if (index5 != -1)
                        {
                            fontStyle |= FontStyle.Italic;
                            expression = expression.Substring(index5 + 22);
                        }
                        index5 = expression.IndexOf("HeaderFontItalic=False;");
                        if (index5 != -1)
                        {
                            fontStyle &= ~FontStyle.Italic;
                            expression = expression.Substring(index5 + 23);
                        }
                        index5 = expression.IndexOf("HeaderFontUnderline=True;");
                        if (index5 != -1)
                        {
                            fontStyle |= FontStyle.Underline;
                            expression = expression.Substring(index5 + 25);
                        }
                        index5 = expression.IndexOf("HeaderFontUnderline=False;");
                        if (index5 != -1)
                        {
                            fontStyle &= ~FontStyle.Underline;
                            expression = expression.Substring(index5 + 26);
                        }
                        // The colour is the text up to the next '}' read as R.G.B, so 255.0.0
                        // gives red. Anything other than three dot-separated parts keeps black,
                        // and a part above 255 makes byte.Parse throw. Without a '}' no item is
                        // added.
                        index5 = expression.IndexOf('}');
                        if (index5 != -1)
                        {
                            index5 += 1;
                            string[] fields = expression.Substring(0, index5 - 1).Split('.');
                            if (fields.Length == 3)
                            {
                                color = Color.FromRgb(byte.Parse(fields[0]), byte.Parse(fields[1]), byte.Parse(fields[2]));
                            }
                            FontModel font = new FontModel();
                            font.Size = size;
                            font.Style = fontStyle;
                            font.Color = color;
                            // System.Drawing.FontFamily throws ArgumentException for a family name
                            // that is not installed.
                            font.Family = new System.Drawing.FontFamily(fontname);
                            // Activity is looked up by the raw stored name, before the placeholder
                            // is replaced.
                            bool active = availableStyle.ContainsKey(name);
                            name = name.Replace("{$sample}", LocalizedName.Content);
                            HeaderStyle item = new HeaderStyle(font, name, level, active, this);
                            item.OnChange += HeaderStyleChanged;
                            results.Add(item);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Any edit a header reports through OnChange rewrites both stored strings.
        /// </summary>
        private void HeaderStyleChanged(object source)
        {
            saveOutlines();
        }

        /// <summary>
        /// Smallest positive level no header uses, recomputed on every read: levels 1, 2 and 4 give
        /// 3, and an empty list gives 1.
        /// </summary>
        public int NextLevelAvailable
        {
            get
            {
                int index = 1;
                var usedLevels = new HashSet<int>();
                foreach (HeaderStyle h in Headers)
                {
                    usedLevels.Add(h.Level);
                }
                while (usedLevels.Contains(index))
                {
                    ++index;
                }
                return index;
            }
        }

        /// <summary>
        /// Reads and writes the model directly and raises no change notification here.
        /// </summary>
        public bool IsActive
        {
            get { return Model.GetProperty(Property.AddBookmarks).asBool(); }
            set { Model.SetProperty(Property.AddBookmarks, value); }
        }

        public string CurrentUnhandledFormat
        {
            get
            {
                return string.Format((string)PublicVoidProxyElements.Peek("ProfileFormatPauseBookmarks"), UnhandledFormat);
            }
        }

        /// <summary>
        /// Returns whether bookmarks apply to the given format, setting IsEnabled to match; when
        /// they do not, it also sets the text for CurrentUnhandledFormat. A set Linearize property
        /// is checked first and rejects any format, naming PDF/VT. After that, three CMYK
        /// output-intent invoice formats and every image output format are rejected.
        /// </summary>
        public bool Handles(Enum format)
        {
            if (Model.GetPropertyFullPath(Property.Linearize).asBool())
            {
                UnhandledFormat = " PDF/VT, ";
                IsEnabled = false;
                return false;
            }
            if (format is FormatInvoice)
            {
                FormatInvoice f = (FormatInvoice)format;

                if (f == FormatInvoice.PDFOutputIntentCMYK ||
                    f == FormatInvoice.IccPdfOutputIntentCMYKGenericCMYKCoatedFOGRA39 || f == FormatInvoice.IccPdfOutputIntentCMYKGenericWebcoatedSWOP2006Grade3Paper)
                {
                    UnhandledFormat = EnumUtils.GetEnumDescription(f);
                    IsEnabled = false;
                    return false;
                }
            }
            if (format is FormatImageOutput)
            {
                UnhandledFormat = EnumUtils.GetEnumDescription(format);
                IsEnabled = false;
                return false;
            }
            IsEnabled = true;
            return true;
        }

        /// <summary>
        /// Created on first access and reused afterwards, so the page keeps a single view instance.
        /// </summary>
        public UserControl View
        {
            get
            {
                if (InternalView == null)
                {
                    InternalView = new PageBookmarks(this);
                }
                return InternalView;
            }
        }
        /// <summary>
        /// Rebuilds both model strings from Headers in list order. Bookmarks gets only active
        /// headers as Name;Level pairs joined by ';'. Formats gets every header, joined by ';',
        /// with only set flags written, since an absent flag parses as off. Example: an active bold
        /// header Title, level 1, Arial 12, red, gives Title;1 and
        /// {0;Level=Title;1;HeaderFontName=Arial;12;HeaderFontBold=True;255.0.0}.
        /// </summary>
        private void saveOutlines()
        {
            string bookmarks = "";
            string formats = "";
            foreach (HeaderStyle h in Headers)
            {
                if (h.IsActive)
                {
                    if (!string.IsNullOrEmpty(bookmarks))
                    {
                        bookmarks += ";";
                    }
                    bookmarks += h.Name + ";" + h.Level;
                }
                if (!string.IsNullOrEmpty(formats))
                {
                    formats += ";";
                }
                formats += "{0;Level=" + h.Name + ";" + h.Level + ";HeaderFontName=" + h.Font.Family.Name + ";" + h.Font.Size.ToString(CultureInfo.InvariantCulture) + ";";
                if (h.Font.Style.IsBold())
                {
                    formats += "HeaderFontBold=True;";
                }
                if (h.Font.Style.IsItalic())
                {
                    formats += "HeaderFontItalic=True;";
                }
                if (h.Font.Style.IsUnderline())
                {
                    formats += "HeaderFontUnderline=True;";
                }
                formats += h.Font.Color.R.ToString() + "." + h.Font.Color.G.ToString() + "." + h.Font.Color.B.ToString() + "}";
            }
            Model.SetProperty(Property.BookmarksXslFo, formats);
            Model.SetProperty(Property.Bookmarks, bookmarks);
        }

        /// <summary>
        /// Keeps PropertyChanged hooked only on items currently in the list, so removed headers
        /// stop raising ExampleText, then saves because the set of headers changed.
        /// </summary>
        private void HeadersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (INotifyPropertyChanged item in e.NewItems)
                {
                    item.PropertyChanged += HeadersItemPropertyChanged;
                }
            }

            if (e.OldItems != null)
            {
                foreach (INotifyPropertyChanged item in e.OldItems)
                {
                    item.PropertyChanged -= HeadersItemPropertyChanged;
                }
            }
            saveOutlines();
        }

        /// <summary>
        /// Item property changes only refresh ExampleText; saving goes through OnChange instead.
        /// </summary>
        private void HeadersItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("ExampleText");
        }
        public void UpdateLocalizedExample()
        {

        }
        /// <summary>
        /// Names the new header after the localized name plus the first free number: with X 1 and X
        /// 2 present, it becomes X 3. It starts active with a default font at NextLevelAvailable.
        /// Headers.Add then fires HeadersCollectionChanged, which saves.
        /// </summary>
        public void addNewHeader()
        {
            string newName = LocalizedName.Content;
            int index = 0;
            string newTargetName;
            bool existsName = false;
            do
            {
                existsName = false;
                ++index;
                newTargetName = newName + " " + index.ToString();
                foreach (HeaderStyle h in Headers)
                {
                    if (newTargetName == h.Name)
                    {
                        existsName = true;
                        break;
                    }
                }
            } while (existsName);
            HeaderStyle newStyle = new HeaderStyle(new FontModel(), newTargetName, NextLevelAvailable, true, this);
            newStyle.OnChange += HeaderStyleChanged;
            Headers.Add(newStyle);
        }

        public Window GetParentWindow()
        {
            return parent_;
        }
        /// <summary>
        /// Picks, among six theme colours, the one whose average contrast ratio against all header
        /// font colours is highest.
        /// </summary>
        public SolidColorBrush BestContrastedColor
        {
            get
            {
                List<Color> colors = new List<Color>();
                Color BackgroundColor = Theme.CurrentTheme.BackgroundColor;
                colors.Add(BackgroundColor);
                Color WhiteColor = Theme.CurrentTheme.WhiteColor;
                colors.Add(WhiteColor);
                Color LightGreyColor = Theme.CurrentTheme.LightGreyColor;
                colors.Add(LightGreyColor);
                Color MiddleLightGreyColor = Theme.CurrentTheme.MiddleLightGreyColor;
                colors.Add(MiddleLightGreyColor);
                Color DarkGreyColor = Theme.CurrentTheme.DarkGreyColor;
                colors.Add(DarkGreyColor);
                Color MiddleDarkGreyColor = Theme.CurrentTheme.MiddleDarkGreyColor;
                colors.Add(MiddleDarkGreyColor);
                // Keyed by average. A colour whose average equals an earlier one makes Add throw;
                // the exception is swallowed, so the earlier colour in list order wins. With no
                // headers every average is 0, so only the background colour is stored and
                // returned.
                Dictionary<double, Color> averages = new Dictionary<double, Color>();
                foreach (Color c in colors)
                {
                    double average = 0.0;
                    foreach (HeaderStyle h in Headers)
                    {
                        double ratio = BitmapUtils.ContrastRatio(c,h.Font.Color);
                        average += ratio;
                    }
                    try {
                        averages.Add(Headers.Count == 0 ? 0.0 : average / Headers.Count, c);
                    } catch { }
                }
                // Tracks the largest key; it starts at 0.0, which is also the key stored when
                // there are no headers.
                double best = 0.0;
                foreach (KeyValuePair<double, Color> c in averages)
                {
                    if (best < c.Key)
                    {
                        best = c.Key;
                    }
                }
                return new SolidColorBrush(averages[best]);
            }
            private set { }
        }

        public override string LocalizedTitle
        {
            get { return (string)PublicVoidProxyElements.Peek(TitleKey); }
        }
    }
}
