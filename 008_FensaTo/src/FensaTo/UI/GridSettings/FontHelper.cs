/*
 * Builds the pack base URI of the executing assembly once, and the converters resolve their font
 * paths against it.
 */
using FensaTo;
using System;

namespace FensaTo.UI.GridSettings
{
    public static class FontHelper
    {
        public static Uri BaseUri = new Uri("pack://application:,,,/" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + ";component/", UriKind.Absolute);

    }
}
