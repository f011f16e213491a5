using System;
using System.Linq;
using FensaTo.UI;
using FensaTo.Utils;
using SimpleJSON;

namespace FensaTo.AddressExtraction
{
    /// <summary>
    /// Runs rule-based extraction first, then box searching as a fallback, and finally
    /// tokenization. Only a Valid status yields sender and recipient values.
    /// </summary>
    public static class AddressDetection
    {
        /// <summary>
        /// Performs address detection based on the given rules
        /// </summary>
        /// <param name="Info">See <see cref="DetectionInfo"/></param>
        /// <returns>See <see cref="DetectionResult"/></returns>
        public static DetectionResult PerformDetection(DetectionInfo Info)
        {
            DetectionResult result = new DetectionResult { Status = AddressStatus.None };

            // Rules must be present and valid before any text extraction, because later steps read
            // rule rectangles.
            if (Info.Rules == null || !Info.Rules.Valid)
                throw new Exception(ErrorMessages.ERR_INVALID_DETECTION_RULES);

            HOCRProvider hocr = new HOCRProvider(Info.InputFile);

            string SenderAddress = null;
            string RecipientAddress = null;

            TargetAddressesRule.TestFailedRules(Info.FailedMandatory, Info.FailedForbidden, out bool missingAddresses, out bool otherGarbageFound);
            // When a sender or recipient rule failed, the rule-based extraction is skipped and box
            // searching runs instead.
            if (!missingAddresses)
            {
                // Attempt to use rules to extract addresses
                IAddressValidator Validator = AddressValidatorBuilder.Build(Info);
                if (Validator != null)
                {
                    QuickLogger.LogInfo("Using provider: " + Validator.GetType().Name);

                    // Extract address from X,Y,W,H coordinates
                    hocr.GetTextInsideRules(Info.Rules, out string ShortSender, out string ShortRecipient);

                    // Validate these addresses
                    result.Status = Validator.Validate(ShortSender, ShortRecipient);
                    if (Info.GermanizeAndUppercaseCountry)
                    {
                        // The ROB rule may change the status from Valid to Relocated. In that case
                        // the rule-based addresses are not copied and the box search below runs.
                        ApplyROBRule(ref result.Status, ref ShortRecipient);
                    }

                    if (result.Status == AddressStatus.Valid)
                    {
                        SenderAddress = ShortSender;
                        RecipientAddress = ShortRecipient;
                    }
                }
                else
                {
                    QuickLogger.LogInfo("No Validator found, no attempt will be made to validate the rule-based extracted address");
                }
            }

            // Box searching runs when other content was found (a forbidden rule or more than two
            // mandatory rules failed), even if the rule-based step already gave a Valid result,
            // and its status then replaces that result.
            if (otherGarbageFound || result.Status != AddressStatus.Valid)
            {
                // Address text boxes don't match any rule
                // Try to locate them in the file searching for boxes
                IAddressExtractor Extractor = AddressExtractorBuilder.Build(Info);
                if (Extractor != null)
                {
                    QuickLogger.LogInfo("Using provider: " + Extractor.GetType().Name + " on Digital PDF");
                    LetterMetadata Addresses = Extractor.GetLetterAddresses(hocr.GetFrontPageDigital());
                    // OCR is tried only after the digital text gave neither Valid nor Relocated.
                    // An OCR result of None, or any exception, keeps the digital result.
                    if (Info.UseOCRAsFallback)
                    {
                        if (Addresses.Status != AddressStatus.Valid && Addresses.Status != AddressStatus.Relocated)
                        {
                            try
                            {
                                QuickLogger.LogInfo("Using provider: " + Extractor.GetType().Name + " on Digital PDF with OCR fallback");
                                LetterMetadata AddressesOCR = Extractor.GetLetterAddresses(hocr.GetFrontPage());
                                if (AddressesOCR.Status != AddressStatus.None) // Consider OCR only if AI actually found something
                                {
                                    Addresses = AddressesOCR;
                                }
                            }
                            catch
                            {
                                // Whatever happens just keep the digital result (we are in fallback mode!)
                            }
                        }
                    }
                    if (Info.GermanizeAndUppercaseCountry)
                    {
                        // This reads Addresses.Recipient, which must be set. In AIUtils, Recipient
                        // stays default unless the response had a children array.
                        ApplyROBRule(ref Addresses.Status, ref Addresses.Recipient.Address);
                    }
                    result.Status = Addresses.Status;

                    if (result.Status == AddressStatus.Valid)
                    {
                        SenderAddress = Addresses.Sender.Address;
                        RecipientAddress = Addresses.Recipient.Address;
                    }

                    // Just move & redact if needed
                    if (!Info.TestMode)
                    {
                        // A relocated result produces a new file in the temp folder through the
                        // mover. Test mode never writes a file.
                        if (Addresses.Status == AddressStatus.Relocated)
                        {
                            result.OutputFile = AddressMover.Move(Info.InputFile, Addresses, Info.Rules);
                        }
                    }
                }
                else
                {
                    QuickLogger.LogInfo("No Address Extractor found, no attempt will be made to auto-locate addresses on the page");
                }

            }

            if (result.Status == AddressStatus.Valid)
            {
                // Tokenize both addresses if possible
                if (!String.IsNullOrEmpty(SenderAddress) || !String.IsNullOrEmpty(RecipientAddress))
                {
                    IAddressTokenizer Tokenizer = AddressTokenizerBuilder.Build(Info);
                    if (Tokenizer != null)
                    {
                        QuickLogger.LogInfo("Using provider: " + Tokenizer.GetType().Name);

                        Alvavex.Wrappers.FairbriefAddress Sender = Tokenizer.Tokenize(SenderAddress, AddressType.Sender);
                        if (!Sender.IsEmpty)
                        {
                            result.Sender = Sender;
                            QuickLogger.LogInfo(String.Format("--> Sender: {0}", result.Sender));
                        }

                        Alvavex.Wrappers.FairbriefAddress Recipient = Tokenizer.Tokenize(RecipientAddress, AddressType.Recipient);
                        if (!Recipient.IsEmpty)
                        {
                            result.Recipient = Recipient;
                            QuickLogger.LogInfo(String.Format("--> Recipient: {0}", result.Recipient));
                        }
                    }
                    else
                    {
                        QuickLogger.LogInfo("No Tokenizer found, sender and/or recipient won't be tokenized into discrete fields");
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Applies the Rules of Behaviour to the given recipient address
        /// </summary>
        /// <param name="Status">Address status. Will be changed to relocated if the RoB rule had an effect</param>
        /// <param name="Recipient">Recipient address. Will be uppercased and PDFized if needed</param>
        private static void ApplyROBRule(ref AddressStatus Status, ref string Recipient)
        {
            if (Status == AddressStatus.Valid || Status == AddressStatus.Relocated)
            {
                // The message end marker is appended only as a closing delimiter in the log text.
                QuickLogger.LogInfo("ROB Rule, before rule: " + Recipient + ErrorMessages.ERR_JSON_FIELD_MISSING_END);
                if (GermanizeAndUppercaseCountry.Transform(ref Recipient))
                {
                    QuickLogger.LogInfo("ROB Rule, after rule: " + Recipient + ErrorMessages.ERR_JSON_FIELD_MISSING_END);
                    Status = AddressStatus.Relocated;
                }
            }
        }
    }
}
