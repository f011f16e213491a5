/*
 * Callbacks that show an error message, either as an overlay or as a toast.
 */
namespace BrewerUI.MergeSplit
{
    public delegate void ShowErrorOverlayDel(string Message);
    public delegate void ShowErrorToastDel(string Message);
}
