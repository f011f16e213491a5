namespace FensaTo.UI
{
    /// <summary>
    /// Members rise in severity, so comparisons like &gt;= Warning depend on this order.
    /// </summary>
    public enum SimpleStatus
    {
        /// <summary>
        /// Process and server both okay.
        /// </summary>
        OK,

        /// <summary>
        /// Information that is good to know.
        /// </summary>
        Information,

        /// <summary>
        /// Could use a bit of attention. Software continues to function.
        /// </summary>
        Warning,
        
        /// <summary>
        /// The present process cannot work. Manual action required.
        /// </summary>
        Error,
    }
}
