/*
 * Outcome of an address check. None means not yet determined; the failure states carry
 * localization keys through the Description attribute imported from the localization namespace.
 */
using FensaTo.UI.Localization;

namespace FensaTo.AddressExtraction
{
    public enum AddressStatus
    {
        [System.ComponentModel.Description("")] None, // Value not yet determined
        [System.ComponentModel.Description("")] Valid,
        [Description("AddressStatusInvalidSender")] InvalidSender,
        [Description("AddressStatusInvalidRecipient")] InvalidRecipient,
        [Description("AddressStatusInvalid")] Invalid,
        [Description("AddressStatusRelocated")] Relocated,
    }
}
