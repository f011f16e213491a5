using AddinRibbon.Utils;

namespace IxraTro
{
    /// <summary>
    /// Factory to build a normalized email from an Outlook MAPI object.
    /// </summary>
    internal static class OutlookAddinFactory
    {
        /// <summary>
        /// Builds the appropriate <see cref="IOutlookItem"/> based on the type of <paramref name="Source"/>.
        /// </summary>
        /// <param name="Source">Mail MAPI object.</param>
        /// <returns>Normalized email wrapper.</returns>
        public static IOutlookItem Build(object Source)
        {
            // Checks run in a fixed order and the first matching interop type wins.
            if (Source is Microsoft.Office.Interop.Outlook.MailItem Mail)
                return new MailItemWrapper(Mail);

            if (Source is Microsoft.Office.Interop.Outlook.MeetingItem Meeting)
                return new MeetingItemWrapper(Meeting);

            if (Source is Microsoft.Office.Interop.Outlook.AppointmentItem Appointment)
                return new AppointmentItemWrapper(Appointment);

            // Null and unsupported types, such as other item kinds, only log a warning; callers
            // get null and must check for it.
            QuickLogger.LogWarning("Unknown Outlook type: " + (Source?.GetType().Name ?? "<null>"));
            return null;
        }
    }
}
