/*
 * Shows a card's setting as an entry that activates the card on construction and, when clicked,
 * activates it again and navigates to its view.
 */
using System.Windows.Input;

namespace BrewerUI.ProfileEditor {
    public class FixedSetting : Setting {
        public FixedSetting(ICard Card, NavigatorHelper Navigator) : base(Card.Setting) {
            Card.IsActive = true;
            ClickCmd = new RelayCommand(a => { Card.IsActive = true; Navigator.GoTo(Card.View, null, null); });
        }

        public ICommand ClickCmd { get; }
    }
}
