/*
 * Shows a card that can still be added. It forwards the card's enabled state and unhandled-format
 * tooltip, and its command activates the card and navigates to its view.
 */
using Alvavex.UI.CommonStyle;
using Alvavex.UI.Neo;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;

namespace BrewerUI.ProfileEditor
{
    public class SettingAvailableCard : Setting
    {
        NavigatorHelper Navigator;
        ICard Card;

        public SettingAvailableCard(ICard Card, NavigatorHelper Navigator) : base(Card.Setting)
        {
            this.Navigator = Navigator;
            this.Card = Card;

            // A null property name tells bindings that every property changed, so IsEnabled and
            // the tooltip re-read from the card.
            Card.PropertyChanged += (sender, e) => RaiseChanged(this, new PropertyChangedEventArgs(null));

            DoSomethingCmd = new RelayCommand(OpenCardView);
        }

        public ICommand DoSomethingCmd { get; }
        public string UnhandledFormatTooltip => Card.CurrentUnhandledFormat;
        public bool IsEnabled => Card.IsEnabled;

        private void OpenCardView(object Parameter)
        {
            Card.IsActive = true;
            Navigator.GoTo.Invoke(Card?.View, null, null);
        }
    }
}
