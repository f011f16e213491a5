namespace FensaTo.AddressExtraction
{
    public class LetterMetadata
    {
        public AddressStatus Status;
        public AddressInfo Sender;
        public AddressInfo Recipient;
        public int SuggestedLeftMargin;

        public LetterMetadata() { }
        public LetterMetadata(AddressInfo Sender, AddressInfo Recipient, int SuggestedLeftMargin)
        {
            this.Sender = Sender;
            this.Recipient = Recipient;
            this.SuggestedLeftMargin = SuggestedLeftMargin;
        }

        public bool Valid => this.Status == AddressStatus.Valid;

        public void AutoResolveRelocatedStatus()
        {
            bool NoSender = Sender.Address == null || string.IsNullOrWhiteSpace(Sender.Address);
            bool NoRecipient = Recipient.Address == null || string.IsNullOrWhiteSpace(Recipient.Address);
            if(NoRecipient && NoSender)
            {
                Status = AddressStatus.Invalid;
            }
            else if(NoRecipient)
            {
                Status = AddressStatus.InvalidRecipient;
            }
            else if(NoSender)
            {
                Status = AddressStatus.InvalidSender;
            }
            else
            {
                Status = AddressStatus.Relocated;
            }
        }

        public void AutoResolveByContentStatus()
        {
            bool NoSender = Sender.Address == null || string.IsNullOrWhiteSpace(Sender.Address);
            bool NoRecipient = Recipient.Address == null || string.IsNullOrWhiteSpace(Recipient.Address);
            if (NoSender && NoRecipient)
            {
                Status = AddressStatus.Invalid;
            }
            else if (NoSender && !NoRecipient)
            {
                Status = AddressStatus.InvalidSender;
            }
            else if (!NoSender && NoRecipient)
            {
                Status = AddressStatus.InvalidRecipient;
            }
            else
            {
                Status = AddressStatus.Valid;
            }
        }
    }
}
