/*
 * Asks the text toolbox whether a sender and a recipient text read as postal addresses.
 */
using System;
using Alvavex.Wrappers;

namespace FensaTo.TextToolbox.Library
{
    public static class TextToolboxUtils
    {
        /// <summary>
        /// Item1: the sender passes, Item2: the recipient passes. A failed run passes neither.
        /// </summary>
        public static Tuple<bool, bool> TestSenderRecipient(string Sender, string Recipient)
        {
            using (var Job = new TextToolboxJob())
            {
                Job.SetProperty(TextToolboxProperty.TestSender, Sender ?? "");
                Job.SetProperty(TextToolboxProperty.TestRecipient, Recipient ?? "");
                if (Job.ExecuteNoThrow() != 0)
                    return Tuple.Create(false, false);
                return Tuple.Create(IsTrue(Job.GetProperty(TextToolboxProperty.TestSender, TextToolboxProperty.Output)),
                                    IsTrue(Job.GetProperty(TextToolboxProperty.TestRecipient, TextToolboxProperty.Output)));
            }
        }

        private static bool IsTrue(string Value)
        {
            return Value == "1" || string.Equals(Value, "true", StringComparison.OrdinalIgnoreCase);
        }
    }
}
