using FensaTo.TextToolbox.Library;
using FensaTo.UI;
using SimpleJSON;
using System;
using System.Linq;
using System.Text;

namespace FensaTo.AddressExtraction
{
    public class TTBExtractor : IAddressExtractor
    {
        public LetterMetadata GetLetterAddresses(string HOCR)
        {
            LetterMetadata Ret = new LetterMetadata();

            unsafe
            {
                using (var TextToolbox = new Alvavex.Wrappers.TextToolboxJob())
                {
                    var HOCRAsUTF8 = Encoding.UTF8.GetBytes(HOCR);
                    fixed (byte* HOCRIntPtr = HOCRAsUTF8)
                    {
                        TextToolbox.SetProperty(Alvavex.Wrappers.TextToolboxProperty.InputFilename, "ptr(" + (IntPtr)HOCRIntPtr + "," + HOCRAsUTF8.Count() + ")");
                        TextToolbox.SetProperty(Alvavex.Wrappers.TextToolboxProperty.AddressRecognition, "1");

                        if (TextToolbox.ExecuteNoThrow() != 0)
                        {
                            return Ret;
                        }
                        string AddressRecOutput = TextToolbox.GetProperty(Alvavex.Wrappers.TextToolboxProperty.AddressRecognition, Alvavex.Wrappers.TextToolboxProperty.Output);
                        if (!String.IsNullOrWhiteSpace(AddressRecOutput))
                        {
                            QuickLogger.LogInfo($"Result of AR extraction: '{AddressRecOutput}'");
                            JSONNode ParsedAR = JSONNode.Parse(AddressRecOutput);
                            if (ParsedAR.IsObject && ParsedAR.AsObject.Count > 0 && ParsedAR.AsObject[0]["rotation"] != null && ParsedAR.AsObject[0]["rotation"].IsNumber && ParsedAR.AsObject[0]["sender"] != null && ParsedAR.AsObject[0]["sender"].IsObject && ParsedAR.AsObject[0]["recipient"] != null && ParsedAR.AsObject[0]["recipient"].IsObject)
                            {
                                JSONObject ParsedSender = ParsedAR.AsObject[0]["sender"].AsObject;
                                JSONObject ParsedRecipient = ParsedAR.AsObject[0]["recipient"].AsObject;
                                if (ParsedSender["text"] != null && ParsedSender["words"] != null && ParsedRecipient["text"] != null && ParsedRecipient["words"] != null)
                                {
                                    Ret.SuggestedLeftMargin = ParsedAR.AsObject[0]["rotation"].AsInt;
                                    Ret.Sender = new AddressInfo(ParsedSender["text"].Value, ParsedSender["words"].AsArray, null);
                                    Ret.Recipient = new AddressInfo(ParsedRecipient["text"].Value, ParsedRecipient["words"].AsArray, null);
                                    Ret.AutoResolveRelocatedStatus();
                                    return Ret;
                                }

                                QuickLogger.LogInfo($"AR could not be processed structural");
                                Ret.Status = AddressStatus.Invalid;
                                return Ret;
                            }
                            return Ret;
                        }
                        QuickLogger.LogError($"AR could not be processed, text is empty");
                    }
                }
            }
            return Ret;
        }
    }
}
