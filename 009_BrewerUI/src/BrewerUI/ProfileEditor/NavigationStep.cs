/*
 * Holds the building blocks for the profile editor's step navigation. A NavigationStep wraps a
 * page control, its callbacks and a command that navigates back to it. LabelSetting is a heading
 * row. PdfVersionDict converts between output format enums and PdfVersion values in both
 * directions.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Controls;
using BrewerUI.Utils;

namespace BrewerUI.ProfileEditor {
    public class NavigationStep {
        public NavigationStep(ContentControl Control, Func<Task<bool>> BeforePostAction, Action PostAction, NavigatorHelper.GoBackAction NavigateBack) {
            this.Control = Control;
            this.PostAction = PostAction;
            this.BeforePostAction = BeforePostAction;
            this.NavigateBack = NavigateBack;
            Navigate = new RelayCommand((Param) =>
            {
                if (Param is ItemCollection items) {
                    // Param is the list of steps with the current one last. For 4 items with this
                    // step at index 1, 4 - 2 = 2, so NavigateBack(2) runs; the last step gives 0
                    // and nothing happens. A step not in the list has index -1, which gives
                    // items.Count.
                    var stepsBack = items.Count - (items.IndexOf(this) + 1);
                    if (stepsBack != 0) {
                        NavigateBack(stepsBack);
                    }
                }
            });
        }

        public RelayCommand Navigate { get; }
        public ContentControl Control { get; }
        public Action PostAction { get; }
        public Func<Task<bool>> BeforePostAction { get; }
        public string Name {
            get {
                // Pages that implement IProfilePage supply their localized title; any other
                // control is shown as Untitled.
                if (Control is IProfilePage ProfilePage) {
                    return ProfilePage.LocalizedTitle;
                }
                return @"Untitled";
            }
        }

        /// <summary>
        /// Two steps are equal when they wrap the same control, which is how IndexOf in Navigate
        /// finds this step. GetHashCode uses the same control so the two stay consistent.
        /// </summary>
        public override bool Equals(object obj) {
            var step = obj as NavigationStep;
            return step != null &&
                   EqualityComparer<ContentControl>.Default.Equals(Control, step.Control);
        }

        public override int GetHashCode() {
            return 1318270702 + EqualityComparer<ContentControl>.Default.GetHashCode(Control);
        }

        private NavigatorHelper.GoBackAction NavigateBack = null;
    }

    public class LabelSetting : Setting {
        public LabelSetting() : base(@"Label", "", '-', true, false, null) { }
    }

    public class PdfVersionDict {
        /// <summary>
        /// The invoice formats map onto versions already used by other formats, so this table is
        /// not the inverse of _dict2Format. The keys are boxed enums, so a lookup matches only the
        /// same enum type and value.
        /// </summary>
        private static Dictionary<Enum, PdfVersion> _dict2PdfV = new Dictionary<Enum, PdfVersion>
    {
        {FormatStandardPDF.PDF14, PdfVersion.PDF1_4},
        {FormatStandardPDF.PDF15, PdfVersion.PDF1_5},
        {FormatStandardPDF.PDF16, PdfVersion.PDF1_6},
        {FormatStandardPDF.PDF17, PdfVersion.PDF1_7},
        {FormatStandardPDF.PDF20, PdfVersion.PDF2_0},
        {FormatArchivingPDF.PDFA1B, PdfVersion.PDFA_1B},
        {FormatArchivingPDF.PDFA2B, PdfVersion.PDFA_2B},
        {FormatArchivingPDF.PDFA2U, PdfVersion.PDFA_2U},
        {FormatArchivingPDF.PDFA3B, PdfVersion.PDFA_3B},
        {FormatArchivingPDF.PDFA3U, PdfVersion.PDFA_3U},
        {FormatArchivingPDF.PDFA4, PdfVersion.PDFA_4},
        {FormatArchivingPDF.PDFA4E, PdfVersion.PDFA_4E},
        {FormatArchivingPDF.PDFA4F, PdfVersion.PDFA_4F},
        {FormatInvoice.Zugferd, PdfVersion.PDFA_3B},
        {FormatInvoice.Xrechnung, PdfVersion.PDF1_7},
    };

        private static Dictionary<PdfVersion, Enum> _dict2Format = new Dictionary<PdfVersion, Enum>
    {
        {PdfVersion.PDF1_4, FormatStandardPDF.PDF14},
        {PdfVersion.PDF1_5, FormatStandardPDF.PDF15},
        {PdfVersion.PDF1_6, FormatStandardPDF.PDF16},
        {PdfVersion.PDF1_7, FormatStandardPDF.PDF17},
        {PdfVersion.PDF2_0, FormatStandardPDF.PDF20},
        {PdfVersion.PDFA_1B, FormatArchivingPDF.PDFA1B},
        {PdfVersion.PDFA_2B, FormatArchivingPDF.PDFA2B},
        {PdfVersion.PDFA_2U, FormatArchivingPDF.PDFA2U},
        {PdfVersion.PDFA_3B, FormatArchivingPDF.PDFA3B},
        {PdfVersion.PDFA_3U, FormatArchivingPDF.PDFA3U},
        {PdfVersion.PDFA_4, FormatArchivingPDF.PDFA4},
        {PdfVersion.PDFA_4E, FormatArchivingPDF.PDFA4E},
        {PdfVersion.PDFA_4F, FormatArchivingPDF.PDFA4F},
    };

        public static PdfVersion GetPdfVersion(Enum format) {
            PdfVersion pdfVersion;
            if (_dict2PdfV.TryGetValue(format, out pdfVersion)) {
                return pdfVersion;
            }

            // Any format missing from the table falls back to PDF1_4.
            return PdfVersion.PDF1_4;
        }

        public static Enum GetFormat(PdfVersion format) {
            Enum fileformat;
            if (_dict2Format.TryGetValue(format, out fileformat)) {
                return fileformat;
            }

            // Callers get null for a version with no format entry.
            return null;
        }
    }

}
