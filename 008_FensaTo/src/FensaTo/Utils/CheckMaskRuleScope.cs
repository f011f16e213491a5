namespace FensaTo.Utils
{
    /// <summary>
    /// Stored or compared values depend on member order; add new scopes at the end to avoid
    /// changing existing numbers.
    /// </summary>
    public enum CheckMaskRuleScope
    {
        /// <summary>
        /// All scope.
        /// </summary>
        All,
        /// <summary>
        /// Even scope.
        /// </summary>
        Even,
        /// <summary>
        /// Odd scope.
        /// </summary>
        Odd,
        /// <summary>
        /// No last scope.
        /// </summary>
        NoLast,
        /// <summary>
        /// No first scope.
        /// </summary>
        NoFirst,
        /// <summary>
        /// First.
        /// </summary>
        First,
        /// <summary>
        /// Last.
        /// </summary>
        Last,
        /// <summary>
        /// Custom.
        /// </summary>
        Custom,
    }
}
