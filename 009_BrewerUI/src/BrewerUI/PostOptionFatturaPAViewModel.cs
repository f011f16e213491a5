/*
 * The FatturaPA step of the save workflow: its entries belong to the job's configuration, which
 * is saved when the step is committed.
 */
namespace BrewerUI
{
    public class PostOptionFatturaPAViewModel : ViewModelBase
    {
        private readonly SettingsModel Model;

        public PostOptionFatturaPAViewModel(SettingsModel Model)
        {
            this.Model = Model;
        }

        public void commitChanges()
        {
            Model.Save();
        }
    }
}
