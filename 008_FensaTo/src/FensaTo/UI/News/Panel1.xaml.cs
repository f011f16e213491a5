/*
 * First news page, which as an IMoreInfoLink gives NewsModal a fixed web address for its more-info
 * button to open.
 */
using System.Windows.Controls;

namespace FensaTo.UI.News
{
    /// <summary>
    /// Interaction logic for Panel1.xaml
    /// </summary>
    public partial class Panel1 : UserControl, IMoreInfoLink
    {
        public Panel1()
        {
            InitializeComponent();
        }

        public string GetLink()
        {
            return "https://vendor.example";
        }
    }
}
