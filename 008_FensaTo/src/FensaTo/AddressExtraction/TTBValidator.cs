using FensaTo.TextToolbox.Library;
using System;

namespace FensaTo.AddressExtraction
{
    public class TTBValidator : IAddressValidator
    {
        public AddressStatus Validate(string Sender, string Recipient)
        {
            return AddressStatusFromTuple(TextToolboxUtils.TestSenderRecipient(Sender, Recipient));
        }

        private AddressStatus AddressStatusFromTuple(Tuple<bool, bool> Tuple)
        {
            if(Tuple.Item1 && Tuple.Item2)
            {
                return AddressStatus.Valid;
            }
            else if(Tuple.Item1 && !Tuple.Item2)
            {
                return AddressStatus.InvalidRecipient;
            }
            else if (!Tuple.Item1 && Tuple.Item2)
            {
                return AddressStatus.InvalidSender;
            }
            else
            {
                return AddressStatus.Invalid;
            }
        }
    }
}
