/*
 * Builds the profile editor's metadata page. It binds a metadata view model to the settings model,
 * then gives each of the four text inputs the connector's job, refreshes its preview and attaches
 * the predefined metadata macro block.
 */
using System.Windows;
using System.Windows.Controls;
using BrewerUI.EditorPages;

namespace BrewerUI
{
    /// <summary>
    /// Interaction logic for ProfileMetadata.xaml
    /// </summary>
    public partial class ProfileMetadata : UserControl
    {
        public ProfileMetadata(SettingsModel model)
        {
            this.DataContext = new ProfileSettingsMetadataViewModel(model);

            // The named inputs used below exist only after InitializeComponent, so every following
            // step must come after it.
            InitializeComponent();

            // Each input gets the job before UpdatePreview is called on it, so the preview is
            // refreshed with the job already set.
            AuthorInput.Job = model.Connector.Job;
            TitleInput.Job = model.Connector.Job;
            KeywordsInput.Job = model.Connector.Job;
            TopicInput.Job = model.Connector.Job;

            AuthorInput.UpdatePreview();
            TitleInput.UpdatePreview();
            KeywordsInput.UpdatePreview();
            TopicInput.UpdatePreview();

            AuthorInput.SetupPredefinedMacroBlock(MyMacroBlockType.Metadata, model.Connector);
            TitleInput.SetupPredefinedMacroBlock(MyMacroBlockType.Metadata, model.Connector);
            KeywordsInput.SetupPredefinedMacroBlock(MyMacroBlockType.Metadata, model.Connector);
            TopicInput.SetupPredefinedMacroBlock(MyMacroBlockType.Metadata, model.Connector);
        }
    }
}
