using System.Windows.Controls;

namespace BrewerUI.Utils
{
    internal static class PdfVersionUtils
    {
        /// <summary>
        /// Archive versions use enum values 101 to 110; a new archive level outside that range
        /// would not count.
        /// </summary>
        public static bool IsArchive(this PdfVersion Version)
        {
            return (int)Version > 100 && (int)Version < 111;
        }

        /// <summary>
        /// Maps each version to its display name; any value not listed gets the final default
        /// string.
        /// </summary>
        public static string Stringify(this PdfVersion Version)
        {
            if (Version == PdfVersion.PDF1_3)
            {
                return ala.bat.Vd();
            }
            else if (Version == PdfVersion.PDF1_4)
            {
                return ala.bat.VE();
            }
            else if (Version == PdfVersion.PDF1_5)
            {
                return ala.bat.Ve();
            }
            else if (Version == PdfVersion.PDF1_6)
            {
                return ala.bat.VF();
            }
            else if (Version == PdfVersion.PDF1_7)
            {
                return ala.bat.Vf();
            }
            else if (Version == PdfVersion.PDF1_7EL3)
            {
                return ala.bat.VG();
            }
            else if (Version == PdfVersion.PDF1_7EL8)
            {
                return ala.bat.Vg();
            }
            else if (Version == PdfVersion.PDF2_0)
            {
                return ala.bat.VH();
            }
            else if (Version == PdfVersion.PDFA_1A)
            {
                return ala.bat.Vh();
            }
            else if (Version == PdfVersion.PDFA_1B)
            {
                return ala.bat.VI();
            }
            else if (Version == PdfVersion.PDFA_2A)
            {
                return ala.bat.Vi();
            }
            else if (Version == PdfVersion.PDFA_2B)
            {
                return ala.bat.VJ();
            }
            else if (Version == PdfVersion.PDFA_2U)
            {
                return ala.bat.Vj();
            }
            else if (Version == PdfVersion.PDFA_3A)
            {
                return ala.bat.VK();
            }
            else if (Version == PdfVersion.PDFA_3B)
            {
                return ala.bat.Vk();
            }
            else if (Version == PdfVersion.PDFA_3U)
            {
                return ala.bat.VL();
            }
            else if (Version == PdfVersion.PDFA_4)
            {
                return ala.bat.Vl();
            }
            else if (Version == PdfVersion.PDFA_4E)
            {
                return ala.bat.VM();
            }
            else if (Version == PdfVersion.PDFA_4F)
            {
                return ala.bat.Vm();
            }
            else if (Version == PdfVersion.PDFUA)
            {
                return ala.bat.VN();
            }

            // Reached for unknown or newly added enum values, so adding a version requires a
            // branch above.
            return ala.bat.Vn();
        }
    }
}
