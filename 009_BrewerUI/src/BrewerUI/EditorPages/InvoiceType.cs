namespace BrewerUI.EditorPages
{
    /// <summary>
    /// Electronic invoice format to embed.
    /// </summary>
    public enum InvoiceType
    {
        zugferd1 = 0,
        zugferd2 = 1,
        xrechnung = 2,
        fatturapa = 3,
        facturx = 4
    }
}
