namespace BrewerUI.EditorPages
{
    /// <summary>
    /// Electronic invoice format to embed.
    /// </summary>
    public enum InvoiceType
    {
        // No invoice: the value DependencyHandler compares with, outside the stored range.
        none = -1,
        zugferd1 = 0,
        zugferd2 = 1,
        xrechnung = 2,
        fatturapa = 3,
        facturx = 4
    }
}
