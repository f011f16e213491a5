namespace FensaTo.AddressExtraction
{
    /// <summary>
    /// Address parts that the address-recognition service can report one by one.
    /// </summary>
    public enum DetailedAddressComponents { NAME, STREET, ZIP, TOWN, COUNTRY }
}
