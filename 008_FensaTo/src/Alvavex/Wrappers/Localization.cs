namespace Alvavex.Wrappers
{
    /// <summary>
    /// The messages of <see cref="TextToolboxJob"/>'s failures; {0}.. are the values that
    /// string.Format fills in at each call.
    /// </summary>
    internal static class Localization
    {
        public const string TEXT_TOOLBOX_ERROR_CREATE = "Unable to create the text toolbox job.";
        public const string TEXT_TOOLBOX_ERROR_NULL_HANDLE = "The text toolbox job handle is null.";
        public const string TEXT_TOOLBOX_ERROR_FREE = "Unable to free the text toolbox job.";
        public const string TEXT_TOOLBOX_ERROR_EXECUTE = "The text toolbox job failed with error {0}.";
        public const string TEXT_TOOLBOX_ERROR_SET_PROPERTY = "Unable to set {0} to {1}: error {2}.";
    }
}
