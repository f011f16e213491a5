/*
 * Checks a settings profile against a fixed table of PDF/UA requirements and provides ways to fix
 * it. Each PDFUARule pairs an IsValid check on the profile's properties with two fixes: Fix writes
 * a passing value into the profile, and FixCurrent writes it into the current settings or printer
 * setup keys instead. IsProfileValid runs every rule through the SettingsConnector and returns the
 * ones that fail. The caller chooses whether to apply Fix or FixCurrent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrewerUI.EditorPages;
using BrewerUI.Utils;

namespace BrewerUI.Utils
{
	public static class PDFUAHelper
	{
		/// <summary>
		/// PDF versions accepted by the pdfVersion rule; a profile set to any other version fails
		/// that rule.
		/// </summary>
		private static HashSet<PdfVersion> ValidPdfVersions = new HashSet<PdfVersion>()
        {
            PdfVersion.PDF1_7, PdfVersion.PDF1_7EL3, PdfVersion.PDF1_7EL8, PdfVersion.PDFA_2A, PdfVersion.PDFA_2B, 
            PdfVersion.PDFA_2U, PdfVersion.PDFA_3A, PdfVersion.PDFA_3B, PdfVersion.PDFA_3U
        };

        /// <summary>
        /// Property keys are built as profiles.&lt;ProfileId&gt;.&lt;name&gt;. Most rules pass only
        /// when a boolean flag is false, and they fix it by writing false.
        /// </summary>
        private static readonly List<PDFUARule> Rules = new List<PDFUARule>()
		{
			new PDFUARule()
			{
				Key = "generateUntaggedPDF",
				ReasonKey = "GenerateUntaggedPDFReason",
				IsValid = (Connector, ProfileId) =>
				{
					// The profile passes when this flag reads false. Fix clears it in the profile,
					// and FixCurrent clears the printerSetup copy rather than a settings key.
					return !Connector.getPropertyAsBool(new string[] { "profiles." + ProfileId + ".generateUntaggedPDF" });
				},
				Fix = (Connector, ProfileId) =>
				{
					Connector.setProperty("profiles." + ProfileId + ".generateUntaggedPDF", false);
				},
				FixCurrent = (Connector) =>
				{
					Connector.setProperty("printerSetup.generateUntaggedPDF", false);
				}
			},
			new PDFUARule()
			{
				Key = "untaggedMode",
				ReasonKey = "GenerateUntaggedPDFReason",
				IsValid = (Connector, ProfileId) =>
				{
					return !Connector.getPropertyAsBool(new string[] { "profiles." + ProfileId + ".untaggedMode" });
				},
				Fix = (Connector, ProfileId) =>
				{
					Connector.setProperty("profiles." + ProfileId + ".untaggedMode", false);
				},
				FixCurrent = (Connector) =>
				{
					Connector.setProperty("printerSetup.untaggedMode", false);
				}
			},
			new PDFUARule()
			{
				Key = "adobePDFStructureAndBookmarkHide",
				IsValid = (Connector, ProfileId) =>
				{
					return !Connector.getPropertyAsBool(new string[] { "profiles." + ProfileId + ".adobePDFStructureAndBookmarkHide" });
				},
				Fix = (Connector, ProfileId) =>
				{
					Connector.setProperty("profiles." + ProfileId + ".adobePDFStructureAndBookmarkHide", false);
				},
				FixCurrent = (Connector) =>
				{
					// From this rule onward, FixCurrent writes under settings. rather than
					// printerSetup.
					Connector.setProperty("settings.adobePDFStructureAndBookmarkHide", false);
				}
			},
			new PDFUARule()
			{
				Key = "allowPageManipulation",
				IsValid = (Connector, ProfileId) =>
				{
					return !Connector.getPropertyAsBool(new string[] { "profiles." + ProfileId + ".allowPageManipulation" });
				},
				Fix = (Connector, ProfileId) =>
				{
					Connector.setProperty("profiles." + ProfileId + ".allowPageManipulation", false);
				},
				FixCurrent = (Connector) =>
				{
					Connector.setProperty("settings.allowPageManipulation", false);
				}
			},
			new PDFUARule()
			{
				Key = "insertAddressInDocProperties",
				IsValid = (Connector, ProfileId) =>
				{
					return !Connector.getPropertyAsBool(new string[] { "profiles." + ProfileId + ".insertAddressInDocProperties" });
				},
				Fix = (Connector, ProfileId) =>
				{
					Connector.setProperty("profiles." + ProfileId + ".insertAddressInDocProperties", false);
				},
				FixCurrent = (Connector) =>
				{
					Connector.setProperty("settings.insertAddressInDocProperties", false);
				}
			},
			new PDFUARule()
			{
				Key = "pdftaggerMarkedContent",
				IsValid = (Connector, ProfileId) =>
				{
					return !Connector.getPropertyAsBool(new string[] { "profiles." + ProfileId + ".pdftaggerMarkedContent" });
				},
				Fix = (Connector, ProfileId) =>
				{
					Connector.setProperty("profiles." + ProfileId + ".pdftaggerMarkedContent", false);
				},
				FixCurrent = (Connector) =>
				{
					Connector.setProperty("settings.pdftaggerMarkedContent", false);
				}
			},
			new PDFUARule()
			{
				Key = "pdftaggerContentReferences",
				IsValid = (Connector, ProfileId) =>
				{
					return !Connector.getPropertyAsBool(new string[] { "profiles." + ProfileId + ".pdftaggerContentReferences" });
				},
				Fix = (Connector, ProfileId) =>
				{
					Connector.setProperty("profiles." + ProfileId + ".pdftaggerContentReferences", false);
				},
				FixCurrent = (Connector) =>
				{
					Connector.setProperty("settings.pdftaggerContentReferences", false);
				}
			},
			new PDFUARule()
			{
				Key = "pdftaggerContentReferences",
				IsValid = (Connector, ProfileId) =>
				{
					return !Connector.getPropertyAsBool(new string[] { "profiles." + ProfileId + ".pdftaggerIncludeFigCaptions" });
				},
				Fix = (Connector, ProfileId) =>
				{
					Connector.setProperty("profiles." + ProfileId + ".pdftaggerIncludeFigCaptions", false);
				},
				FixCurrent = (Connector) =>
				{
					Connector.setProperty("settings.pdftaggerIncludeFigCaptions", false);
				}
			},
			new PDFUARule()
			{
				Key = "pdfVersion",
				ReasonKey = "PdfVersionReason",
				IsValid = (Connector, ProfileId) =>
				{
					// The stored value is read as a PdfVersion and must be in ValidPdfVersions;
					// Fix always writes PDF1_7EL8.
					return ValidPdfVersions.Contains(Connector.getPropertyAsEnum<PdfVersion>(new string[] { "profiles." + ProfileId + ".pdfVersion" }));
				},
				Fix = (Connector, ProfileId) =>
				{
					Connector.setProperty("profiles." + ProfileId + ".pdfVersion", PdfVersion.PDF1_7EL8.ToString());
				},
				FixCurrent = (Connector) =>
				{
					var Current = Connector.getProperty(new string[] { "settings.pdfVersion" });
					// The current setting is kept only when it is PDFA_3B. Any other value,
					// including other accepted versions such as PDFA_2A, is replaced with
					// PDF1_7EL8.
					if (Current != PdfVersion.PDFA_3B.ToString())
					{
						Connector.setProperty("settings.pdfVersion", PdfVersion.PDF1_7EL8.ToString());
					}
				}
			},
			new PDFUARule()
			{
				Key = "pdftaggerIncludeFigCaptions",
				ReasonKey = "EmbedAllFontsReason",
				IsValid = (Connector, ProfileId) =>
				{
					// The profile's font embedding (FontsEmbedded in the profile editor) passes only
					// when it is All.
					return Connector.getPropertyAsEnum<FontEmbedding>(new string[] { "profiles." + ProfileId + ".fontsEmbedded" }) == FontEmbedding.All;
				},
				Fix = (Connector, ProfileId) =>
				{
					// Enum values are stored as their names, produced with ToString.
					Connector.setProperty("profiles." + ProfileId + ".fontsEmbedded", FontEmbedding.All.ToString());
				},
				FixCurrent = (Connector) =>
				{
					Connector.setProperty("settings.fontsEmbedded", FontEmbedding.All.ToString());
				}
			},
			new PDFUARule()
			{
				Key = "usePDFTagger",
				IsValid = (Connector, ProfileId) =>
				{
					// Like the other flag rules, a true value fails the check and both fixes write
					// false.
					return !Connector.getPropertyAsBool(new string[] { "profiles." + ProfileId + ".usePDFTagger" });
				},
				Fix = (Connector, ProfileId) =>
				{
					Connector.setProperty("profiles." + ProfileId + ".usePDFTagger", false);
				},
				FixCurrent = (Connector) =>
				{
					Connector.setProperty("settings.usePDFTagger", false);
				}
			},
		};

		/// <summary>
		/// Every rule is run even after one fails, so FailedRules lists all failing rules in table
		/// order. The result is true only when that list stays empty.
		/// </summary>
		public static bool IsProfileValid(SettingsConnector Connector, String ProfileId, out List<PDFUARule> FailedRules)
		{
			// A new list is created on each call, so the caller owns it.
			FailedRules = new List<PDFUARule>();
			bool IsValid = true;
			foreach (var Rule in Rules)
			{
				if (!Rule.IsValid(Connector, ProfileId))
				{
					FailedRules.Add(Rule);
					IsValid = false;
				}
			}
			return IsValid;
		}
	}
}
