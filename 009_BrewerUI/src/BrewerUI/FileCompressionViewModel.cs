/*
 * Exposes three compression dialog settings that read and write connector keys directly and keep
 * no local copy. Each get therefore returns the connector's current value, and setters raise no
 * change notification.
 */
namespace BrewerUI
{
    public class FileCompressionViewModel : ViewModelBase
    {
        private SettingsConnector Connector;

        public FileCompressionViewModel(SettingsConnector Connector)
        {
            this.Connector = Connector;

        }

        public bool Overwrite
        {
            get => Connector.getPropertyAsBool("CompressFileOverwrite");
            set => Connector.setProperty("CompressFileOverwrite", value);
        }

        
        public bool OpenAfterwards
        {
            get => Connector.getPropertyAsBool("CompressFileOpenAfterwards");
            set => Connector.setProperty("CompressFileOpenAfterwards", value);
        }
        
        /// <summary>
        /// Stored as a number under "CompressFileSliderValue"; no range is enforced here.
        /// </summary>
        public int SliderValue
        {
            get => Connector.getPropertyAsNumber("CompressFileSliderValue");
            set => Connector.setProperty("CompressFileSliderValue", value);
        }
    }
}
