namespace SydeRel.UA.ObjectInspector
{
    /// <summary>
    /// What is put before a warning text in the inspector panes.
    /// </summary>
    internal static class Add
    {
        public const string Char = "\u26A0 ";
    }
}
