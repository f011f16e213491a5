/*
 * Exposes an action to run against a window, as an Action<Window> property.
 */
namespace BrewerUI.ProfileEditor
{
    using System;
    using System.Windows;

    internal interface IPreAction
    {
        Action<Window> Execute { get; }
    }
}
