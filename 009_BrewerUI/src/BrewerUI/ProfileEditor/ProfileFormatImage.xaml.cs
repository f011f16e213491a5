namespace BrewerUI.ProfileEditor
{
    /// <summary>
    /// Only member is TIFF with value zero.
    /// </summary>
    public enum FormatImageOutput
    {
        TIFF = 0,
        // The name one setting card uses for TIFF output.
        Tiff = TIFF,
    }
}
