using Alvavex.Wrappers;
using FensaTo.UI;
using FensaTo.Utils;
using SimpleJSON;
using System.Linq;

namespace FensaTo.AddressExtraction
{
    public class HOCRProvider
    {
        private string EscapedFilename;
        private string DigitalHOCR;
        private string HOCR;
        public static readonly string OcrServerAuthentication = string.Join(" ", new string[]{ "OCR_SERVICE_USER", $"OCR_KEY_PREFIX{99}:OCR_SERVICE_KEY" });
        public static readonly string OcrServerUrl = "http://203.0.113.10/ocr/cibocr.fcgi";

        public HOCRProvider(string File)
        {
            EscapedFilename = AlvavexPdfToolbox2.EscapeInputFilename(File);
        }

        public string GetFrontPageDigital()
        {
            if (DigitalHOCR == null)
            {
                try
                {
                    DigitalHOCR = AlvavexPdfToolbox2.GetHOCR(EscapedFilename, "1", SettingsManager.LC, SettingsManager.LK);
                }
                catch
                {
                    DigitalHOCR = "";
                }
            }
            return DigitalHOCR;
        }

        public string GetFrontPage()
        {
            if (HOCR == null)
            {
                try
                {
                    using (var Job = new AlvavexPdfToolbox2Job())
                    {
                        Job.SetProperty(AlvavexProperty.LicenseCompany, SettingsManager.LC);
                        Job.SetProperty(AlvavexProperty.LicenseKey, SettingsManager.LK);
                        Job.SetProperty(AlvavexProperty.InputFilename, EscapedFilename);

                        Job.SetProperty(AlvavexProperty.FillTextOutput, "1");
                        Job.SetProperty(AlvavexProperty.OCR, "1");
                        Job.SetSubProperty(AlvavexProperty.OCR, AlvavexProperty.PageSelection, "1");
                        Job.SetSubProperty(AlvavexProperty.OCR, AlvavexProperty.MemoryOutput, "1");
                        Job.SetSubProperty(AlvavexProperty.AlvavexOCR, AlvavexProperty.Recognize, "IfNecessary");
                        Job.SetSubProperty(AlvavexProperty.AlvavexOCR, AlvavexProperty.OCRLanguage, "GermanStd,EnglishStd,FrenchStd");
                        Job.SetSubProperty(AlvavexProperty.AlvavexOCR, AlvavexProperty.DeeperUrl, OcrServerUrl);
                        Job.SetSubProperty(AlvavexProperty.AlvavexOCR, AlvavexProperty.DeeperAuthentication, OcrServerAuthentication);
                        Job.SetProperty(AlvavexProperty.TextExtraction, "1");
                        Job.SetSubProperty(AlvavexProperty.TextExtraction, AlvavexProperty.IncludeFontInfo, "1");
                        Job.SetSubProperty(AlvavexProperty.TextExtraction, AlvavexProperty.PageSelection, "1");
                        Job.SetSubProperty(AlvavexProperty.TextExtraction, AlvavexProperty.SelectionFilter, "0");
                        Job.SetSubProperty(AlvavexProperty.TextExtraction, AlvavexProperty.FormattingOptions, "Internal");

                        Job.ExecuteNoThrow();
                        HOCR = Job.GetSubProperty(AlvavexProperty.TextOutput, AlvavexProperty.Hocr);
                    }
                }
                catch
                {
                    QuickLogger.LogError("HOCR-Provider Job Shit hit the Fan!");
                    HOCR = "";
                }
            }
            return HOCR;
        }

        public void GetTextInsideRules(TargetAddressesRule Rules, out string SenderText, out string RecipientText)
        {
            SenderText = "";
            RecipientText = "";
            var RectSender = Rules.Sender.GetRect(CheckMaskRuleDistanceUnit.Millimeters);
            var RectRecipent = Rules.Recipient.GetRect(CheckMaskRuleDistanceUnit.Millimeters);

            var Sender = new JSONObject();
            Sender.Add("id", "sender");
            Sender.Add("x", RectSender.X);
            Sender.Add("y", RectSender.Y);
            Sender.Add("width", RectSender.Width);
            Sender.Add("height", RectSender.Height);
            Sender.Add("pageSelection", "1");
            Sender.Add("command", "extraction");

            var Recipient = new JSONObject();
            Recipient.Add("id", "recipient");
            Recipient.Add("x", RectRecipent.X);
            Recipient.Add("y", RectRecipent.Y);
            Recipient.Add("width", RectRecipent.Width);
            Recipient.Add("height", RectRecipent.Height);
            Recipient.Add("pageSelection", "1");
            Recipient.Add("command", "extraction");

            var JsonArray = new JSONArray();
            JsonArray.Add(Sender);
            JsonArray.Add(Recipient);

            JSONNode ret = JSON.Parse(AlvavexPdfToolbox2.GetJSON(EscapedFilename, JsonArray.ToString(), SettingsManager.LC, SettingsManager.LK));


            if (ret.IsArray && ret.AsArray.Count > 0 && ret.AsArray[0].IsObject  && ret.AsArray[0].AsObject["extractions"]!=null && ret.AsArray[0].AsObject["extractions"].IsArray && ret.AsArray[0].AsObject["extractions"].AsArray.Count == 2 && ret.AsArray[0].AsObject["extractions"].AsArray[0].IsObject && ret.AsArray[0].AsObject["extractions"].AsArray[1].IsObject)
            {

                JSONObject SenderO = ret.AsArray[0].AsObject["extractions"].AsArray[0].AsObject;
                JSONObject RecepientO = ret.AsArray[0].AsObject["extractions"].AsArray[1].AsObject;
                if (SenderO["id"].Value == "sender")
                {
                    SenderText = (string)SenderO["text"];
                    RecipientText = (string)RecepientO["text"];
                }
                else
                {
                    SenderText = (string)RecepientO["text"];
                    RecipientText = (string)SenderO["text"];
                }
            }
        }
    }
}
