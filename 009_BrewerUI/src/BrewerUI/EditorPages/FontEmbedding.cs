namespace BrewerUI.EditorPages
{
    /// <summary>
    /// Font and Multibyte Charset Embedding Strategy (FCES), Font and Multibyte Charset Out Strategy (FOSTR.L and FOSTR.B), Not Embedded Charset Out Strategy (NFCOSTR.L and NECOSTR.B), Charset Selection Priority (CHSEPRI)
    /// For more Information, see VPS Server Operation Manual ver 4.2.0 - 8.2.1
    /// </summary>
    public enum FontEmbedding
    {
        None = 0,  // = Do not Embedd
        All = 1,  // = Embedd all
        NoStandard = 2,  // = Do not Embedd Standard Fonts
        Selected = 3  // = Embedd Selected : NOT USED, not available
    }
}
