/*
 * Static lookup tables link slider positions 0 to 5 with compression profiles, and each profile
 * with a localized name. The view model uses them to convert between the stored profile and the
 * slider position.
 */
using System.Collections.Generic;
using BrewerUI.Localization;

namespace BrewerUI.EditorPages {
    public class CompressionDict {
        /// <summary>
        /// Maps position to profile. The keys run from 0 to 5, and this table must be the exact
        /// inverse of CompressionToSlider, or a profile read back would land on a different
        /// position.
        /// </summary>
        public static Dictionary<uint, CompressionProfile> SliderToCompression = new Dictionary<uint, CompressionProfile>
            {
                {0, CompressionProfile.LosslessZIP},
                {1, CompressionProfile.CompressionFast},
                {2, CompressionProfile.LossLessJPEG},
                {3, CompressionProfile.CompressionHighest},
                {4, CompressionProfile.CompressionHigher},
                {5, CompressionProfile.CompressionNormal}
            };

        /// <summary>
        /// This is the inverse of SliderToCompression. Every value here must be a valid index into
        /// the view model's six-entry SliderData list.
        /// </summary>
        public static Dictionary<CompressionProfile, uint> CompressionToSlider =
            new Dictionary<CompressionProfile, uint>
            {   //Numbers correspond to rotated slider ordering
                {CompressionProfile.CompressionNormal, 5},
                {CompressionProfile.CompressionHigher,4},
                {CompressionProfile.CompressionHighest, 3},
                {CompressionProfile.LossLessJPEG, 2},
                {CompressionProfile.CompressionFast, 1},
                {CompressionProfile.LosslessZIP, 0},
            };

        /// <summary>
        /// These texts are read once, when the class is first initialized, and stay fixed after
        /// that.
        /// </summary>
        public static Dictionary<CompressionProfile, string> CompressionToString = new Dictionary<CompressionProfile, string>
        {
            { CompressionProfile.CompressionNormal, (string)PublicVoidProxyElements.Peek(TextLocalizations.PDFCompressionNormal) },
            { CompressionProfile.CompressionHigher, (string)PublicVoidProxyElements.Peek(TextLocalizations.PDFCompressionHigher)},
            { CompressionProfile.CompressionHighest, (string)PublicVoidProxyElements.Peek(TextLocalizations.PDFCompressionHighest) },
            { CompressionProfile.LossLessJPEG, (string)PublicVoidProxyElements.Peek(TextLocalizations.PDFCompressionLosslessJPEG)} ,
            { CompressionProfile.CompressionFast, (string)PublicVoidProxyElements.Peek(TextLocalizations.PDFCompressionFast) },
            { CompressionProfile.LosslessZIP, (string)PublicVoidProxyElements.Peek(TextLocalizations.PDFCompressionZIP) }
        };

    }
}
