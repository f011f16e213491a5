namespace Alvavex.UI.Neo
{
    /// <summary>
    /// Boxes a value so a dialog and its caller share it by reference (DialogOverlay's
    /// DontShowAgain), as AddinRibbon.Utils.PrimitiveWrapper does for the add-ins.
    /// </summary>
    public class PrimitiveWrapper<T>
    {
        public T Value { get; set; }
    }
}
