/*
 * Button layouts for message boxes; OK and YesNo are aliases of OneButton and TwoButtons.
 */
namespace Alvavex.UI
{
    public enum AlvavexMessageBoxButtons
    {
        OneButton = 0,
        TwoButtons = 1,

        OK = OneButton,
        YesNo = TwoButtons
    }
}
