using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Drawing;

namespace FensaTo.AddressExtraction
{
    public class AIValidator : IAddressValidator
    {
        public AddressStatus Validate(string Sender, string Recipient)
        {
            // may consist of multiple lines
            LetterMetadata Addresses = AIUtils.QueryAddressRecognitionWebservice(GetHOCREnvelope(Sender,Recipient));
            Addresses.AutoResolveByContentStatus();
            return Addresses.Status;
        }

        public string GetHOCREnvelope(string Sender, string Recipient)
        {
            int UniqueWordID = 1;
            var SenderXml = GetSenderLine(Sender, ref UniqueWordID);
            var RecipientXml = GetRecipientLines(Recipient, ref UniqueWordID);

            return $"<document><page><box>{SenderXml}{RecipientXml}</box></page></document>";
        }

        private string GetRecipientLines(string Recipient, ref int WordId)
        {
            var ReceipientLinesBuilder = "";
            var ReceipientLineCounter = 2;
            Rectangle LastRecipientLineRect = Rectangle.FromLTRB(70, 70 + 40, 70, 70 + 40);// Lets allow letter heads to be 40 pixels high
            var RecipientLines = Recipient.Split('\n');
            foreach (var RecepientLine in RecipientLines)
            {
                //Now build the recipient line rectangle itself
                Rectangle LineRect = Rectangle.FromLTRB(70, LastRecipientLineRect.Bottom + 2, 70, LastRecipientLineRect.Bottom + 2);// We need to start where we left of minus the 2 pixels distance
                var RecipientLine = "";
                var Words = RecepientLine.Split(' ');
                foreach (var RecipientWord in Words)
                {
                    var Width = 4 * RecipientWord.Length;// I do guess here to make sure they have at least the needed space, 4 guesses the rest will get to the next line, maybe I misjudged our simple round algo
                    Rectangle WordRect = Rectangle.FromLTRB(LineRect.Right + 2, LineRect.Top, LineRect.Right + 2 + Width, LineRect.Bottom);// We need to start where we left of minus 2 pixels distance
                    RecipientLine += $"<word id=\"{(WordId++)}\" l=\"{WordRect.Left}\" t=\"{WordRect.Top}\" r=\"{WordRect.Right}\" b=\"{WordRect.Bottom}\">{RecipientWord}</word>";
                    LineRect = Rectangle.Union(LineRect, WordRect);
                }
                ReceipientLinesBuilder += $"<line id=\"{(ReceipientLineCounter++)}\" t=\"{LineRect.Top}\" r=\"{LineRect.Right}\" b=\"{LineRect.Bottom}\">{RecipientLine}</line>";
                LastRecipientLineRect = Rectangle.Union(LastRecipientLineRect, LineRect);
            }
            return ReceipientLinesBuilder;
        }

        private string GetSenderLine(string Sender, ref int WordId)
        {
            //Lets only handle the first Sender line detection
            //We fake here the site of a real letter where it would be done by the AI with multiple lines and alignment detection
            string SenderLine = "";
            Rectangle LineRect = Rectangle.FromLTRB(70, 70 + 16, 70, 70 + 16);// Lets allow the first sender line to be 16 pixels high
            foreach(var SenderWord in Sender.Split(' '))
            {
                var Width = 4 * SenderWord.Length;// I do guess here to make sure they have at least the needed space, 4 guesses the rest will get to the next line, maybe I misjudged our simple round algo
                Rectangle WordRect = Rectangle.FromLTRB(LineRect.Right + 2, 70 + 16, LineRect.Right + 2 + Width, 70 + 16 + 10);// We need to start where we left of minus 2 pixels distance
                SenderLine += $"<word id=\"{(WordId++)}\" l=\"{WordRect.Left}\" r=\"{WordRect.Right}\">{SenderWord}</word>";
                LineRect = Rectangle.Union(LineRect, WordRect);
            }
            return $"<line l=\"{LineRect.Left}\" r=\"{LineRect.Right}\">{SenderLine}</line>";
        }
    }
}
