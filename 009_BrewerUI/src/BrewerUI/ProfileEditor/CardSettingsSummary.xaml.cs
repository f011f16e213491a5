/*
 * Shows the profile's setting cards and keeps keyboard focus sensible when one is removed.
 * Whenever a new card collection is bound, the property callback subscribes to its changes. On a
 * removal, the handler finds the button of the first removed card by its title and description and
 * moves focus to the neighbouring card, stepping back past the minus and plus buttons when needed.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using BrewerUI.Localization;
using Alvavex.UI.CommonStyle;
using Alvavex.UI.Neo;
using static Alvavex.UI.CommonStyle.GenericExtensions;

namespace BrewerUI.ProfileEditor
{
    public partial class CardSettingsSummary : UserControl
    {
        public CardSettingsSummary()
        {
            InitializeComponent();
        }

        private NotifyCollectionChangedEventHandler CardsChangedHandler;

        [System.ComponentModel.Bindable(true)]
        public static readonly DependencyProperty CardsProperty = DependencyProperty.Register(Proxy.n, typeof(ObservableCollection<Setting>), typeof(CardSettingsSummary),
            new PropertyMetadata(null, new PropertyChangedCallback(CardSettingsSummaryCallback)));

        public ObservableCollection<Setting> Cards
        {
            get { return (ObservableCollection<Setting>)GetValue(CardsProperty); }
            set { SetValue(CardsProperty, value); }
        }

        /// <summary>
        /// Each new collection value gets its own handler, which captures this control so the
        /// static handler knows which item list to search.
        /// </summary>
        public static void CardSettingsSummaryCallback(DependencyObject DepObj, DependencyPropertyChangedEventArgs Args)
        {
            var Source = DepObj as CardSettingsSummary;
            if (Source != null)
            {
                if (Args.OldValue is ObservableCollection<Setting> OldSettings && Source.CardsChangedHandler != null)
                {
                    OldSettings.CollectionChanged -= Source.CardsChangedHandler;
                }
                if (Args.NewValue != null)
                {
                    if (Args.NewValue is ObservableCollection<Setting> Settings)
                    {
                        Source.CardsChangedHandler = (sender, e) => OnCardCollectionChanged(sender, e, Source);
                        Settings.CollectionChanged += Source.CardsChangedHandler;
                    }
                }
            }
        }

        private static void OnCardCollectionChanged(object sender, NotifyCollectionChangedEventArgs e, CardSettingsSummary CardSummary)
        {
            if (sender is ObservableCollection<Setting> Cards)
            {
                if (e.OldItems != null)
                {
                    // Move focus to the next or previous card because the currently focused one is going away
                    var RemovedCardButtons = CardSummary.CardItems.FindChildren<Button>().ToList();
                    if (RemovedCardButtons.Count > 0)
                    {
                        // Only the first removed item is matched, and the plus button is skipped;
                        // a card button matches when its Grid's first TextBlock shows the title
                        // and its text description equals the description.
                        var RemovedControl = (from Button B in RemovedCardButtons
                                              where B.Name != Proxy.fF
                                              let G = B.Content as Grid
                                              where G != null
                                              let Description = GetTextDescription(B)
                                              // Find the first text block in the Grid
                                              let T = G.Children.OfType<TextBlock>().FirstOrDefault()
                                              where T != null && T.Text == (e.OldItems[0] as Setting).LocalizedTitle && Description == (e.OldItems[0] as Setting).LocalizedDescription
                                              select B).FirstOrDefault();

                        if (RemovedControl != null)
                        {
                            var RemovedIndex = RemovedCardButtons.IndexOf(RemovedControl);
                            // With buttons [plus, card0, minus0, card1, minus1], removing card0 at
                            // index 1 focuses index 3, which is card1.
                            var FocusTargetIndex = RemovedIndex + 2;    // The minus button comes after each card

                            if (FocusTargetIndex >= RemovedCardButtons.Count)
                            {
                                // Removing the last card, card1 at index 3, gives 5, which is past
                                // the end, so focus falls back to index 2, the previous card's
                                // minus button.
                                FocusTargetIndex = RemovedIndex - 1;

                                if (FocusTargetIndex >= 0 && RemovedCardButtons[FocusTargetIndex].Name == Proxy.fF)
                                {
                                    // With only [plus, card0, minus0], removing card0 gives 0, the
                                    // plus button, so the index drops to -1.
                                    FocusTargetIndex--;     // The plus button comes before the first card if it's available
                                }
                            }
                            // A negative index leaves focus where it was.
                            if (FocusTargetIndex >= 0)
                            {
                                RemovedCardButtons[FocusTargetIndex].Focus();
                            }
                        }
                    }
                }
            }
        }
    }
}
