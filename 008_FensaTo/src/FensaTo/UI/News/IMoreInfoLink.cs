namespace FensaTo.UI.News
{
    /// <summary>
    /// Objects that have a link that can show more info, i.e change logs or web pages.
    /// </summary>
    interface IMoreInfoLink
    {
        /// <summary>
        /// Return the link to more information.
        /// Return null if the action should not occur.
        /// Return "" to close News Window and take no action, and the config file should be set to do nothing the next time too.
        /// Return "n/a" to mean the object should contain the message to display to the user. If the link isn't usable for this
        /// specific client, for example the smart box doesn't have internet capability.
        /// </summary>
        string GetLink();
    }
}
