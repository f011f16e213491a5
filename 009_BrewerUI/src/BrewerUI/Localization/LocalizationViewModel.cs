/*
 * Backs the translation window's list of localized strings. It registers itself with
 * LocalizationManager as a Localizer, which pushes every known string and later updates into
 * AddOrUpdateLocalizedString. The strings go into an observable collection that is shown through a
 * filtered CollectionViewSource. Filter or toggle changes and item visibility changes all go
 * through UpdateView, which restarts a timer, so bursts of changes cause one view refresh, run on
 * the UI dispatcher.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Timers;
using System.Windows;
using System.Windows.Data;
using BrewerUI;
using BrewerUI.Properties;

namespace BrewerUI.Localization
{
  internal class LocalizationViewModel : ViewModelBase, Localizer
  {
    #region Implementations

    internal LocalizationViewModel()
    {
      Localization = new ObservableCollection<LocalizedString>();

      // Subscribed before any item is added, so every string that enters the collection gets a
      // PropertyChanged handler through LocalizationCollectionChanged.
      Localization.CollectionChanged += LocalizationCollectionChanged;

      ViewSource = new CollectionViewSource()
      {
        Source = Localization
      };

      ViewSource.View.Filter = new Predicate<object>(VisibilityFilter);
      
      // Must come after Localization and ViewSource exist: AddLocalizer immediately calls
      // AddOrUpdateLocalizedString for each string already known. When this is the only localizer,
      // the manager also registers combo box wrappers at this point and marks their strings as
      // dummies.
      LocalizationManager.Instance.AddLocalizer(this);

      RefreshTimer.Elapsed += RefreshTimeout;
      // Adds to the timer's default 100 ms, giving a 600 ms quiet period before a refresh.
      RefreshTimer.Interval += 500;
    }

    ~LocalizationViewModel()
    {
      LocalizationManager.Instance.RemoveLocalizer(this);
    }

    private System.Timers.Timer RefreshTimer = new System.Timers.Timer();
    
    private bool LastRefreshWasFull;

    private void RefreshTimeout(object sender, ElapsedEventArgs e)
    {
      RefreshTimer.Enabled = false;

      // A refresh is skipped only when all strings are shown, the last refresh was also a full
      // one, and the filter is unchanged since its previous set.
      if (ShowOnlyVisible || !LastRefreshWasFull || PreviousFilter != CurrentFilter)
      {
        // Elapsed is raised on a thread-pool thread, so the view refresh and notification are
        // marshalled to the UI dispatcher.
        System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
        {
          ViewSource.View.Refresh();

          LastRefreshWasFull = !ShowOnlyVisible;

          OnPropertyChanged("");
        }));
      }
    }
    
    public void AddOrUpdateLocalizedString(LocalizedString Localized)
    {
      LocalizedString Item = Localization.FirstOrDefault(L => L.ID == Localized.ID);

      if (Item != null)
      {
        // If the argument is the stored item itself and it has not changed since its last set, there
        // is nothing to update. The argument is usually the same instance as Item.
        if (ReferenceEquals(Item, Localized) && Item.PreviousText == Item.LocalizedText)
        {
          return;
        }

        Item.LocalizedText = Localized.LocalizedText;
        Item.Context = Localized.Context;

        // IndexOf with an empty needle returns 0, so with no filter this never schedules a
        // refresh. With filter "ok", new text "Cancel" schedules one so the row drops out of the
        // view.
        if (!Contains(Item.LocalizedText, FilterString))
        {
          UpdateView();
        }
      }
      else
      {
        // Adding raises CollectionChanged, which hooks the item's PropertyChanged.
        Localization.Add(Localized);

        UpdateView();
      }

      OnPropertyChanged("");
    }

    public ObservableCollection<LocalizedString> Localization { get; set; }
    public CollectionViewSource ViewSource { get; set; }

    private void LocalizationCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      if (e.NewItems != null)
      {
        foreach (object newItem in e.NewItems)
        {
          (newItem as INotifyPropertyChanged).PropertyChanged += LocalizationItemChanged;
        }
      }

      if (e.OldItems != null)
      {
        foreach (object oldItem in e.OldItems)
        {
          (oldItem as INotifyPropertyChanged).PropertyChanged -= LocalizationItemChanged;
        }
      }
    }

    private void LocalizationItemChanged(object sender, PropertyChangedEventArgs e)
    {
      // Visibility events come from the item's context changing IsVisible, and they only need a
      // re-filter. Text changes raise an empty property name, which just refreshes bindings.
      if (e.PropertyName == LocalizedStringEvent.Visibility.ToString())
      {
        UpdateView();
      }
      else
      {
        OnPropertyChanged("");
      }
    }
    
    private bool VisibilityFilter(object item)
    {
      LocalizedString Item = item as LocalizedString;

      if (Item != null)
      {
        bool HasFilter = !string.IsNullOrWhiteSpace(FilterString);

        if (!HasFilter || (HasFilter && Contains(Item.LocalizedText, FilterString)))
        {
          // Strings with no ID or no linked element are hidden in every mode, including when all
          // strings are shown.
          if (Item.ID != "" && Item.Context != null)
          {
            if (ShowOnlyVisible)
            {
              if (HideThisWindowStrings && Item.ID.Contains("TranslationWindow"))
              {
                return false;
              }

              if (Item.Context is ProxyFrameworkElement Prox)
              {
                return Prox.IsVisible;
              }

              if (Item.Context is MetaComboBoxWrapper Meta)
              {
                // Combo box strings follow the wrapped ComboBox's visibility, since the wrapper
                // itself is never in the visual tree.
                return Meta.ComboBox.IsVisible && !Item.IsDummy;
              }

              return (!Item.IsDummy && Item.Context.IsVisible);
            }
            else
            {
              return true;
            }
          }
        }
      }

      return false;
    }

    public string FilterString
    {
      get { return CurrentFilter; }
      set
      {
        PreviousFilter = CurrentFilter;
        CurrentFilter = value;

        UpdateView();
      }
    }

    private string PreviousFilter = "";
    private string CurrentFilter = "";

    public void UpdateView()
    {
      // Disabling and then re-enabling restarts the countdown, so only the last of several quick
      // calls leads to a refresh.
      RefreshTimer.Enabled = false;
      RefreshTimer.Enabled = true;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private bool Contains(string Haystack, string Needle)
    {
      return Haystack.IndexOf(Needle, StringComparison.OrdinalIgnoreCase) >= 0;
    }

    public bool DoSpellcheckBool
    {
      get { return DoSpellCheck; }
      set { DoSpellCheck = value; OnPropertyChanged("DoSpellcheckBool"); UpdateView(); }
    }

    bool DoSpellCheck;

    public Visibility IdVisibilityVis
    {
      // Hidden rather than Collapsed keeps the column's layout space when it is turned off.
      get { return IdVisibilityBool ? Visibility.Visible : Visibility.Hidden; }
    }

    public bool IdVisibilityBool
    {
      get { return IdVisibility; }
      set { IdVisibility = value; OnPropertyChanged("IdVisibilityBool"); }
    }

    bool IdVisibility;

    public Visibility RefVisibilityVis
    {
      get { return RefVisibilityBool ? Visibility.Visible : Visibility.Hidden; }
    }

    public bool RefVisibilityBool
    {
      get { return RefVisibility; }
      set { RefVisibility = value; OnPropertyChanged("RefVisibilityBool"); }
    }

    bool RefVisibility;

    private bool ShowOnlyVisibleInternal = true;

    public bool ShowOnlyVisible
    {
      get { return ShowOnlyVisibleInternal; }
      set { ShowOnlyVisibleInternal = value; OnPropertyChanged("ShowOnlyVisible"); UpdateView(); }
    }

    private bool HideThisWindowStringsInternal;

    public bool HideThisWindowStrings
    {
      get { return HideThisWindowStringsInternal; }
      set
      {
        HideThisWindowStringsInternal = value;
        OnPropertyChanged("HideThisWindowStrings");

        UpdateView();
      }
    }

    /// <summary>
    /// Does the same work as RefreshTimeout synchronously, without the dispatcher, so it must run
    /// on the UI thread.
    /// </summary>
    private void ForceRefresh()
    {
      ViewSource.View.Refresh();

      LastRefreshWasFull = !ShowOnlyVisible;

      OnPropertyChanged("");
    }

    #endregion
  }
}
