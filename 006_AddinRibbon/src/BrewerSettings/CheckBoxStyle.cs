/*
 * Lists the two checkbox styles: Check is 0 and Cross is 1.
 */
namespace AddinRibbon.BrewerSettings
{
    public enum CheckBoxStyle
    {
        Check = 0,
        Cross = 1
    }
}
