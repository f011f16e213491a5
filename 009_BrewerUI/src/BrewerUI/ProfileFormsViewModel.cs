/*
 * Profile-form view model that exposes a single option, which is fixed off.
 */
namespace BrewerUI
{
    class ProfileFormsViewModel : ViewModelBase
    {
        private SettingsModel model_;

        public ProfileFormsViewModel(SettingsModel model)
        {
            model_ = model;
        }

        /// <summary>
        /// Always reads false and silently ignores any assigned value.
        /// </summary>
        public bool UseFormfieldCreation { get { return false; } set { } }
    }
}
