/*
 * A settings card exposes its Setting, its view, active and enabled flags and change notification.
 * Handles reports whether the card supports a given format enum value.
 */
namespace BrewerUI.ProfileEditor
{
    using System;
    using System.ComponentModel;
    using System.Windows.Controls;

    public interface ICard : INotifyPropertyChanged
    {
        Setting Setting { get; }
        bool IsActive { get; set; }
        bool IsEnabled { get; set; }
        UserControl View { get; }

        bool Handles(Enum format);

        string CurrentUnhandledFormat { get; }
    }
}
