/*
 * Rewrites a PDF so that the detected sender and recipient appear inside the rectangles given by
 * the destination rules. Move first builds a redaction list of four areas: both original boxes and
 * both destination boxes. It then builds two form editor text fields that hold the address text at
 * the destination. FixLeftMargin may shift each field's left edge, and a setting may switch the
 * fields to the original fonts. The work runs through one AlvavexPdfToolbox2Job, and the output
 * goes to the temp folder under the input's file name.
 */
using System;
using System.Drawing;
using System.IO;
using Alvavex.Wrappers;
using FensaTo.UI;
using FensaTo.Utils;
using SimpleJSON;

namespace FensaTo.AddressExtraction
{
    /// <summary>
    /// Static class used to relocate addresses inside the rectangle defined by their Rules,
    /// preserving their length and redacting original ones
    /// </summary>
    public static class AddressMover
    {
        /// <summary>
        /// Rectangle Inflater/Deflater (usually used to reduce the height of a rectangle)
        /// </summary>
        private const int RectOffset = 5;

        /// <summary>
        /// Moves the specified input file to a new file in temp folder where both addresses are redacted and copied
        /// to the destination bounding box
        /// </summary>
        /// <param name="SourceFile">Location in disk of the input file to move/redact</param>
        /// <param name="Addresses">Sender and recipient <see cref="AddressInfo"/></param>
        /// <param name="Destination">Destination rules in CheckMask format</param>
        /// <returns>New file name</returns>
        public static string Move(string SourceFile, LetterMetadata Addresses, TargetAddressesRule Destination)
        {
            // Extend the original addresses a bit (we don't need a precise bounding box since this has
            // been extracted from OCR/Digital text)
            Rectangle OriginalSender = Addresses.Sender.BoundingBox;
            // Rectangle is a value type, so inflating these copies leaves the boxes stored in
            // Addresses unchanged.
            Rectangle OriginalRecipient = Addresses.Recipient.BoundingBox;
            // Inflate moves every side out by the offset: X 100, Y 50, W 200, H 40 becomes X 95, Y
            // 45, W 210, H 50.
            OriginalSender.Inflate(RectOffset, RectOffset);
            OriginalRecipient.Inflate(RectOffset, RectOffset);

            // Get destination checkmask rule
            Rectangle TargetSender = Destination.Sender.GetRect(CheckMaskRuleDistanceUnit.Points);
            // Destination boxes are taken in points, both for the redaction list and for the text
            // field rectangles built below. The destination areas are redacted along with the
            // originals, so the new text fields start on a cleared area.
            Rectangle TargetRecipient = Destination.Recipient.GetRect(CheckMaskRuleDistanceUnit.Points);

            // Build Redact JSON (redact original addresses and destination areas)
            JSONArray RedactJSON = new JSONArray
            {
                new JSONObject
                {
                    { FensaTo.UI.Constants.REDACT_PAGE, Constants.REDACT_ALL_PAGES },
                    { FensaTo.UI.Constants.REDACT_XYWH, new JSONArray
                        {
                            new JSONObject
                            {
                                { FensaTo.UI.Constants.PDF_X, OriginalSender.X },
                                { FensaTo.UI.Constants.PDF_Y, OriginalSender.Y },
                                { FensaTo.UI.Constants.PDF_W, OriginalSender.Width },
                                { FensaTo.UI.Constants.PDF_H, OriginalSender.Height }
                            },
                            new JSONObject
                            {
                                { FensaTo.UI.Constants.PDF_X, OriginalRecipient.X },
                                { FensaTo.UI.Constants.PDF_Y, OriginalRecipient.Y },
                                { FensaTo.UI.Constants.PDF_W, OriginalRecipient.Width },
                                { FensaTo.UI.Constants.PDF_H, OriginalRecipient.Height }
                            },
                            new JSONObject
                            {
                                { FensaTo.UI.Constants.PDF_X, TargetSender.X },
                                { FensaTo.UI.Constants.PDF_Y, TargetSender.Y },
                                { FensaTo.UI.Constants.PDF_W, TargetSender.Width },
                                { FensaTo.UI.Constants.PDF_H, TargetSender.Height }
                            },
                            new JSONObject
                            {
                                { FensaTo.UI.Constants.PDF_X, TargetRecipient.X },
                                { FensaTo.UI.Constants.PDF_Y, TargetRecipient.Y },
                                { FensaTo.UI.Constants.PDF_W, TargetRecipient.Width },
                                { FensaTo.UI.Constants.PDF_H, TargetRecipient.Height }
                            }
                        }
                    }
                }
            };

            // Build Form Editor JSON (add new address textboxes)
            JSONObject Json = new JSONObject
            {
                { FensaTo.UI.Constants.PDF_FORM_EDITOR, new JSONArray
                    {
                        new JSONObject
                        {
                            { FensaTo.UI.Constants.PDF_FLAGS, Constants.PDF_TEXT },
                            { FensaTo.UI.Constants.PDF_FONT_NAME, Constants.COURIER },
                            { FensaTo.UI.Constants.PDF_FONT_SIZE, 8 },
                            { FensaTo.UI.Constants.PDF_BORDER_COLOR, Constants.TRANSPARENT },
                            { FensaTo.UI.Constants.PDF_BG_COLOR, Constants.SENDER_BG_COLOR },
                            { FensaTo.UI.Constants.PDF_FORM_VALUE, Addresses.Sender.Address },
                            { FensaTo.UI.Constants.PDF_WIDGET_RECT, new JSONArray { Constants.PDF_WIDGET } },
                            { FensaTo.UI.Constants.PDF_AP, new JSONArray
                                {
                                    new JSONObject
                                    {
                                        { FensaTo.UI.Constants.PDF_RECT, FixLeftMargin(Addresses.SuggestedLeftMargin, Destination.Sender.GetRectJSONArray(CheckMaskRuleDistanceUnit.Points)) },
                                        { FensaTo.UI.Constants.PDF_W_NOS, 1 },
                                        { FensaTo.UI.Constants.PDF_TEXT, Constants.TIMES_ROMAN }
                                    }
                                }
                            }
                        },
                        new JSONObject
                        {
                            { FensaTo.UI.Constants.PDF_FLAGS, Constants.PDF_TEXT },
                            { FensaTo.UI.Constants.PDF_FONT_NAME, Constants.COURIER },
                            { FensaTo.UI.Constants.PDF_FONT_SIZE, 10 },
                            { FensaTo.UI.Constants.PDF_BORDER_COLOR, Constants.TRANSPARENT },
                            { FensaTo.UI.Constants.PDF_BG_COLOR, Constants.RECIPIENT_BG_COLOR },
                            { FensaTo.UI.Constants.PDF_FORM_VALUE, Addresses.Recipient.Address.Replace(Strings.VERTICAL_SEPARATOR, "\n") },
                            { FensaTo.UI.Constants.PDF_WIDGET_RECT, new JSONArray { Constants.PDF_WIDGET } },
                            { FensaTo.UI.Constants.PDF_AP, new JSONArray
                                {
                                    new JSONObject
                                    {
                                        { FensaTo.UI.Constants.PDF_RECT, FixLeftMargin(Addresses.SuggestedLeftMargin, Destination.Recipient.GetRectJSONArray(CheckMaskRuleDistanceUnit.Points)) },
                                        { FensaTo.UI.Constants.PDF_W_NOS, 1 },
                                        { FensaTo.UI.Constants.PDF_TEXT, Constants.TIMES_ROMAN }
                                    }
                                }
                            }
                        }
                    }
                }
            };

            // Entry 0 of the form editor array is the sender field and entry 1 the recipient
            // field, matching the order in which Json was built, so reordering those entries would
            // swap the fonts. A null font name keeps the default set above.
            if (UI.SettingsManager.Instance.Settings.UseOriginalFontFamily)
            {
                if (Addresses.Sender.FontFamily != null)
                    Json[FensaTo.UI.Constants.PDF_FORM_EDITOR][0][FensaTo.UI.Constants.PDF_FONT_NAME] = Addresses.Sender.FontFamily;
                if (Addresses.Recipient.FontFamily != null)
                    Json[FensaTo.UI.Constants.PDF_FORM_EDITOR][1][FensaTo.UI.Constants.PDF_FONT_NAME] = Addresses.Recipient.FontFamily;
            }

            // Get output filename
            string ResultFile = Path.Combine(FileUtils.GetVellatixTempFolder(), Path.GetFileName(SourceFile));

            // The same job runs twice. The first Execute gets the license, the escaped input name,
            // the redaction list and the two new text fields. The second sets the output file in
            // the temp folder, replaces the form editor value with Strings.FENSATO_UPDATE_ADDRESS
            // and adds the DISPLAYED_CONTENT conversion. Only the second run has an output file
            // name set.
            using (AlvavexPdfToolbox2Job Job = new AlvavexPdfToolbox2Job())
            {
                // License company and key are set before either Execute call.
                Job.SetProperty(AlvavexProperty.LicenseCompany, UI.SettingsManager.LC);
                Job.SetProperty(AlvavexProperty.LicenseKey, UI.SettingsManager.LK);
                Job.SetProperty(AlvavexProperty.InputFilename, AlvavexPdfToolbox2.EscapeInputFilename(SourceFile));
                Job.SetProperty(AlvavexProperty.Redact, Constants.REDACT_ALL_PAGES);
                // The redaction boxes go in as JSON text, as a sub-property of the Redact property
                // set on the line above.
                Job.SetSubProperty(AlvavexProperty.Redact, AlvavexProperty.Configuration, RedactJSON.ToString());
                Job.SetProperty(AlvavexProperty.FormEditor, Json.ToString());
                Job.Execute();
                Job.SetProperty(AlvavexProperty.OutputFilename, ResultFile);
                Job.SetProperty(AlvavexProperty.FormEditor, Strings.FENSATO_UPDATE_ADDRESS);
                Job.SetProperty(AlvavexProperty.Convert, Constants.DISPLAYED_CONTENT);
                Job.Execute();
            }

            // PerformDetection stores this path as the result's output file, and it does so only
            // for a Relocated status.
            return ResultFile;
        }

        /// <summary>
        /// Moves the X of an [X, Y, W, H] array right, to OriginalLeft, when the
        /// AutoDetectLeftMargin setting is on. The move happens only when OriginalLeft is to the
        /// right of X and the shift is under a third of the width. The array is changed in place
        /// and also returned.
        /// </summary>
        private static JSONArray FixLeftMargin(int OriginalLeft, JSONArray CurrentXYWH)
        {
            // Check if the option is enabled
            if (!SettingsManager.Instance.Settings.AutoDetectLeftMargin)
                return CurrentXYWH;

            // Index 0 holds X and index 2 the width.
            int OldLeft = CurrentXYWH[0];
            // A left margin at or left of the destination X never moves the box, so the text never
            // extends past the rule's left edge.
            if (OriginalLeft > OldLeft)
            {
                int Width = CurrentXYWH[2];
                // With X 100 and W 300 the limit is 99: an original left of 180 shifts by 80 and
                // is taken, while 220 shifts by 120 and is ignored.
                if (OriginalLeft - OldLeft < 0.33 * Width) // Left move no greater than 1/3 of total address width
                {
                    // The width is left as it is, so the box slides right as a whole rather than
                    // shrinking.
                    CurrentXYWH[0] = OriginalLeft;
                }
            }

            return CurrentXYWH;
        }
    }
}
