/*
 * Provides the add entry of the settings list and chooses the template for each list row.
 * SettingAdd keeps the view of cards that can be added and opens the clicked button's context menu
 * aligned to the button's right edge. SettingAddSelector gives heading rows and ordinary setting
 * rows different templates.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace BrewerUI.ProfileEditor {
    public class SettingAdd : Setting {
        public SettingAdd(ICollectionView AvailableCards, string TitleKey, string DescriptionKey) : base(TitleKey, DescriptionKey, '\xE710', false, false, null) {
            this.AvailableCards = AvailableCards;
            this.OpenContextMenuCmd = new RelayCommand(OpenContextMenu);
        }
        public ICollectionView AvailableCards { get; }
        public ICommand OpenContextMenuCmd { get; }

        private void OpenContextMenu(object Parameter) {
            // Only a Button parameter opens a menu; the menu is enabled and anchored to that
            // button before it is opened.
            if (Parameter is Button item) {
                item.ContextMenu.IsEnabled = true;
                item.ContextMenu.PlacementTarget = item;
                item.ContextMenu.Placement = PlacementMode.Custom;
                item.ContextMenu.CustomPopupPlacementCallback = (Size popupSize, Size targetSize, Point offset) =>
                {
                    // Shifting left by the width difference lines up the right edges. A 200-wide
                    // menu on a 40-wide button is placed at x = -160, y = 0.
                    return new[] { new CustomPopupPlacement { Point = new Point(-(popupSize.Width - targetSize.Width), 0) } };
                };
                item.ContextMenu.IsOpen = true;
            }
        }
    }

    class SettingAddSelector : DataTemplateSelector {
        public override DataTemplate SelectTemplate(object Item, DependencyObject Container) {
            var ctrl = Container as FrameworkElement;
            // LabelSetting is tested first because it is also a Setting and would otherwise get
            // the column template.
            if (Item is LabelSetting) {
                return ctrl.FindResource(@"HeadingSetting") as DataTemplate;
            }

            if (Item is Setting) {
                return ctrl.FindResource(@"ColumnSetting") as DataTemplate;
            }

            // Any other item type throws an exception that names the type.
            throw new System.NotImplementedException(string.Format(@"Unsupported item type: {0}", Item.GetType()));
        }
    }
}
