namespace FensaTo.Utils
{
    /// <summary>
    /// Format-based check masterk mask rule core rule.
    /// </summary>
    public enum CheckMaskRuleCore
    {
        /// <summary>
        /// Allowing the given rule.
        /// </summary>
        Allowed,
        /// <summary>
        /// Rule must be satisfied in the target scope.
        /// </summary>
        Mandatory,
        /// <summary>
        /// Forbidden.
        /// </summary>
        Forbidden,
   }
}
