/*
 * Contract for objects that add or update a LocalizedString they receive.
 */
using System.Resources;
using System.Windows;
using System.Windows.Automation;

namespace BrewerUI.Localization
{
    public interface Localizer
    {
        void AddOrUpdateLocalizedString(LocalizedString Localized);
    }
}
