/*
 * The profile's name and description at the top of the editor; SetStatus(true) makes them
 * editable.
 */
using System.Windows.Controls;

namespace BrewerUI.ProfileEditor
{
    public partial class MyProfileHeader : UserControl
    {
        public MyProfileHeader()
        {
            InitializeComponent();
        }

        public void SetStatus(bool Editing)
        {
            ProfileNameBox.IsReadOnly = !Editing;
            ProfileDescriptionBox.IsReadOnly = !Editing;
        }
    }
}
