namespace BrewerUI.ProfileEditor
{
    /// <summary>
    /// Only member is TIFF with value zero.
    /// </summary>
    public enum FormatImageOutput
    {
        TIFF = 0,
    }
}
