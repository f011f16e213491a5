/*
 * View model for the embedded post-processing commands card. IsActive reads and writes a single
 * boolean in the settings model, and Handles accepts every format, so the card is never disabled
 * by format. View creates its page on first access and reuses it after that.
 */
using BrewerUI.Localization;
using BrewerUI.ProfileEditor;
using System;
using System.Windows.Controls;

namespace BrewerUI.EditorPages
{
    public class WorkflowEmbeddedCommands : ViewModelBase, ICard
    {
        private SettingsModel Model;

        #region Constants

        public const string TitleKey = "WorkflowEmbeddedCommandsTitle";

        #endregion

        #region Relativos a la vista

        private UserControl InternalView;
        public bool IsEnabled { get; set; } = true;
        private string UnhandledFormat { get; set; } = I.String;

        #endregion

        public WorkflowEmbeddedCommands(SettingsModel model)
        {
            this.Model = model;
        }

        public Setting Setting
        {
            get
            {
                // The title and subtitle constants go straight into Setting. The title key is
                // Constants.PostProcessingTitle2, which LocalizedTitle also looks up, not
                // TitleKey.
                return new Setting(Constants.PostProcessingTitle2, Constants.WorkflowEmbeddedCommandsSubTitle, '\uE644', false, false);
            }
        }

        public bool IsActive
        {
            get
            {
                return Model.GetProperty(Constants.PostProcessingEmbeddedCommandsEnabledProperty).asBool();
            }
            set
            {
                // Writes only when the value changes, so setting the current state leaves the
                // model untouched.
                if(value!=IsActive)
                {
                    Model.SetProperty(Constants.PostProcessingEmbeddedCommandsEnabledProperty, value);
                }
            }
        }

        public string CurrentUnhandledFormat
        {
            get { return I.String; }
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
                    InternalView = new EditorPages.PageWorkflowEmbeddedCommands(this);
                }
                return InternalView;
            }
        }

        private string GetLocalizedDescription()
        {
            return I.String;
        }

        public override string LocalizedTitle { get { return (string)PublicVoidProxyElements.Peek(Constants.PostProcessingTitle2); } }
    }
}
