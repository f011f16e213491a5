/*
 * Code-behind for the font page, which moves font names between an embed list and a do-not-embed
 * list. Each move copies both of the view model's lists, changes the copies and hands them to
 * setLists, with the embed list first. When another embedding option is chosen with an archival
 * PDF version, a dialog asks whether to switch to PDF 2.0 or to set FontEmbeddingIndex to 1.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using BrewerUI.ProfileEditor;
using Alvavex.UI.Neo;
using BrewerUI.Localization;
using BrewerUI.Utils;

namespace BrewerUI.EditorPages
{
    /// <summary>
    /// Interaction logic for PageFonts.xaml
    /// </summary>
    public partial class PageFonts : UserControl, IProfilePage
    {
        public PageFonts(ProfileSettingsFontsViewModel VM)
        {
            VM_ = VM;
            DataContext = VM;
            InitializeComponent();
        }
        
        /// <summary>
        /// Example: embed [Calibri, Arial] and not-embed [Verdana] become embed [] and not-embed
        /// [Arial, Calibri, Verdana], sorted by the default string order; the LeftAll handler below
        /// mirrors this.
        /// </summary>
        private void Button_Click_RightAll(object sender, System.Windows.RoutedEventArgs e)
        {
            ObservableCollection<string> FontsTo = new ObservableCollection<string>(VM_.FontsToNotEmbed);
            ObservableCollection<string> FontsNotTo;

            foreach (string font in VM_.FontsToEmbed)
            {
                FontsTo.Add(font);
            }

            FontsTo = new(FontsTo.OrderBy(font => font).ToList());
            FontsNotTo = new();

            VM_.setLists(FontsNotTo, FontsTo);
        }

        private void Button_Click_LeftAll(object sender, System.Windows.RoutedEventArgs e)
        {
            ObservableCollection<string> FontsTo = new ObservableCollection<string>(VM_.FontsToEmbed);
            ObservableCollection<string> FontsNotTo;

            foreach (string font in VM_.FontsToNotEmbed)
            {
                FontsTo.Add(font);
            }

            FontsTo = new(FontsTo.OrderBy(font => font).ToList());
            FontsNotTo = new();

            VM_.setLists(FontsTo, FontsNotTo);
        }

        private void Button_Click_RightSelected(object sender, System.Windows.RoutedEventArgs e)
        {
            // Working on copies leaves the bound collections, and with them SelectedItems,
            // unchanged while the loop enumerates the selection. Only the destination list is
            // re-sorted; the source keeps its order, minus the moved names.
            ObservableCollection<string> FontsTo = new(VM_.FontsToEmbed);
            ObservableCollection<string> FontsNotTo = new(VM_.FontsToNotEmbed);

            foreach (string font in listViewFontsToEmbed.SelectedItems)
            {
                FontsTo.Remove(font);
                FontsNotTo.Add(font);
            }
            FontsNotTo = new(FontsNotTo.OrderBy(font => font).ToList());
            VM_.setLists(FontsTo, FontsNotTo);
        }

        private void Button_Click_LeftSelected(object sender, System.Windows.RoutedEventArgs e)
        {
            ObservableCollection<string> FontsTo = new(VM_.FontsToEmbed);
            ObservableCollection<string> FontsNotTo = new(VM_.FontsToNotEmbed);

            foreach (string font in listViewFontsNotToEmbed.SelectedItems)
            {
                FontsNotTo.Remove(font);
                FontsTo.Add(font);

            }

            FontsTo = new(FontsTo.OrderBy(font => font).ToList());
            VM_.setLists(FontsTo, FontsNotTo);
        }

        private void ProfileFontsAll_Checked(object sender, System.Windows.RoutedEventArgs e)
        {

        }

        /// <summary>
        /// The dialog needs a WindowNeo host, so nothing happens outside one, and non-archival
        /// versions pass with no question. A result of 0, the first button, switches to PDF 2.0.
        /// Any other result sets FontEmbeddingIndex to 1 and raises change notices for all
        /// properties, so bound controls read the values again.
        /// </summary>
        private async void Others_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            WindowNeo Window = System.Windows.Window.GetWindow(this) as WindowNeo;
            if (Window == null)  return;

            if (PdfVersionUtils.IsArchive(VM_.PdfVersion))
            {
                if ((int)await DialogOverlay.ShowMessage(Window, PublicVoidProxyElements.Peek("msgFontLicensesNoneTitle"),
                                                   PublicVoidProxyElements.Peek("msgFontLicensesNone"),
                                                   PublicVoidProxyElements.Peek("msgPdf2"),
                                                   PublicVoidProxyElements.Peek("msgContinue"),
                                                   null, DialogOverlayImage.None, null) == 0)
                {
                    VM_.PdfVersion = PdfVersion.PDF2_0;
                }
                else
                {
                    VM_.FontEmbeddingIndex = 1;
                    VM_.NotifyAllPropertiesHaveChanged();
                }
            }
        }

        // INTERFACE: IProfilePage ////////////////////////////////////////////
        public string LocalizedTitle
        {
            get { return VM_.LocalizedTitle; }
        }

        ProfileSettingsFontsViewModel VM_;
    }
}
