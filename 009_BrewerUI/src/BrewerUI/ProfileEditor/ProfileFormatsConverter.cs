/*
 * The profile formats the editor offers; in PDF/UA mode only the formats that can carry PDF/UA
 * (standard and archiving PDF) are offered.
 */
namespace BrewerUI.ProfileEditor
{
    public class ProfileFormatsConverter
    {
        public static ProfileFormatsConverter Instance { get; } = new ProfileFormatsConverter();

        public bool PDFUAMode { get; set; }
    }
}
