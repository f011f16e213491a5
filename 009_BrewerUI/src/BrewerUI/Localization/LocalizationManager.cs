using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using Alvavex.UI.CommonStyle;
using SimpleJSON;
using BrewerUI;
using BrewerUI.GlobalSettings;
using BrewerUI.Properties;

namespace BrewerUI.Localization
{
  /// <summary>
  /// Singleton that owns every LocalizedString by key, the custom translation dictionary and the
  /// registered Localizers. All members are used from the UI thread, so none of the dictionaries or
  /// lists are locked.
  /// </summary>
  internal class LocalizationManager : INotifyPropertyChanged
  {
    public object Notifier { get; } = new object();

    private LocalizationManager()
    {
    }

    #region Singleton

    public static LocalizationManager Instance { get; } = new LocalizationManager();

    /// <summary>
    /// The shared proxy of a key, as the profile-editor cards look it up (PublicVoidProxyElements).
    /// </summary>
    public static class Dictionary
    {
      public static ProxyFrameworkElement Peek(string ID) => PublicVoidProxyElements.Peek(ID);
    }

    #endregion

    #region Alpha

    /// <summary>
    /// Load all strings into the dictionary to be able to change their appearance. Used only for the Translation Window.
    /// As a result, we can see what is overridden or not.
    /// </summary>
    public void LoadStringFromResources()
    {
      if (!ResourceLoaded)
      {
        foreach (DictionaryEntry res in Resources.ResourceManager.GetResourceSet(CultureInfo.CurrentUICulture, true, true))
        {
          if (res.Value is string)
          {
            string key = res.Key as string;

            if (!LocalizedStrings.ContainsKey(key))
            {
              // Keys that no control has asked for yet get a proxy element marked invisible, so
              // the translation window can list them without counting them as shown. Runs only
              // once, guarded by ResourceLoaded.
              PublicVoidProxyElements.Peek(key).IsVisible = false;
            }
          }
        }
        
        ResourceLoaded = true;
      }
    }

    public bool HasChanges => LocalizedStrings.Count(x => x.Value.Modified) > 0;
    public bool IsCustom { get; private set; }

    /// <summary>
    /// An id of 0 selects the custom language, which keeps the previous real culture as its base.
    /// Any other id is an LCID and becomes the new culture.
    /// </summary>
    public void CultureChange(int id)
    {
      CultureInfo PreviousCulture = CurrentCulture;

      IsCustom = id == 0;

      // On the first call no culture exists yet, so the requested one is created and also taken as
      // the previous culture. This keeps TheCulture from being null below.
      if (!IsCustom && CurrentCulture == null)
      {
        CurrentCulture = new CultureInfo(id);
        PreviousCulture = CurrentCulture;
      }

      if (!IsCustom && CurrentCulture.LCID != id)
      {
        PreviousCulture = CurrentCulture;

        CurrentCulture = new CultureInfo(id);
      }

      // A custom language picked before any real culture falls back to the user's preferred
      // language as its base.
      if (PreviousCulture == null)
      {
        PreviousCulture = SettingsLanguageViewModel.GetUserPreferredLang();
      }

      CultureInfo TheCulture = IsCustom ? PreviousCulture : CurrentCulture;
      
      if (IsCustom)
      {
        // If the custom language is not loaded yet then it is initialised
        if (CustomLanguage == null)
        {
          CustomLanguage = new Dictionary<string, string>();

          string FileToLoad = GetCustomTranslationsFile();

          if (File.Exists(FileToLoad))
          {
            JSONNode NodeParser;
            
            using (StreamReader reader = new StreamReader(FileToLoad))
            {
              NodeParser = JSONNode.Parse(reader.ReadToEnd());
            }

            // The root is cast to a JSON object, so a file whose top level is not an object will
            // throw here. A duplicate key after the first Add also throws.
            foreach (KeyValuePair<string, JSONNode> Prop in (JSONObject)NodeParser)
            {
              CustomLanguage.Add(Prop.Key, Prop.Value);
            }
          }
        }

        foreach (KeyValuePair<string, string> entry in CustomLanguage)
        {
          FrameworkElement Element = null;

          // Custom keys that no control has requested yet are added with no context, so the editor
          // can still list and edit them.
          if (!LocalizedStrings.ContainsKey(entry.Key))
          {
            LocalizedStrings.Add(entry.Key, new LocalizedString(entry.Key, entry.Value, Resources.ResourceManager.GetString(entry.Key, TheCulture), ref Element));
          }
        }
      }

      // Both the process defaults and the current thread are set, so threads started later and
      // resource lookups on this thread both use TheCulture.
      CultureInfo.DefaultThreadCurrentCulture = TheCulture;
      CultureInfo.DefaultThreadCurrentUICulture = TheCulture;
      
      Thread.CurrentThread.CurrentCulture = TheCulture;
      Thread.CurrentThread.CurrentUICulture = TheCulture;

      foreach (KeyValuePair<string, LocalizedString> entry in LocalizedStrings)
      {
        string NewString = null;

        // Keys with no custom override take the resource text. A missing resource keeps the
        // current text instead of setting null.
        if (!IsCustom || (IsCustom && !CustomLanguage.ContainsKey(entry.Key)))
        {
          // When leaving custom mode, the current text is copied into CustomLanguage first, so
          // unsaved edits survive a later return to custom.
          if (WasUsingCustomLanguage && LocalizedStrings[entry.Key].Modified)
          {
            CustomLanguage[entry.Key] = LocalizedStrings[entry.Key].LocalizedText;
          }

          NewString = Resources.ResourceManager.GetString(entry.Key, TheCulture);

          if (NewString == null)
          {
            NewString = LocalizedStrings[entry.Key].LocalizedText;
          }

          LocalizedStrings[entry.Key].LocalizedText = NewString;
          
          LocalizedStrings[entry.Key].OriginalText = NewString;
        }
        else
        {
          NewString = CustomLanguage[entry.Key];

          // OriginalText becomes the resource text while the shown text is the custom one.
          // Modified is then true for every overridden key.
          LocalizedStrings[entry.Key].LocalizedText = Resources.ResourceManager.GetString(entry.Key, TheCulture);
          
          LocalizedStrings[entry.Key].OriginalText = LocalizedStrings[entry.Key].LocalizedText;
        }

        LocalizedStrings[entry.Key].LocalizedText = NewString;
        
        UpdateControl(entry.Value.Context, NewString);
        
        NotifyLocalizers(entry.Key);
      }

      // The flag is true after this call only if this call selected custom, so the backup at line
      // 145 runs only on the first switch away from it.
      if (WasUsingCustomLanguage)
      {
        WasUsingCustomLanguage = false;
      }

      if (IsCustom)
      {
        WasUsingCustomLanguage = true;
      }

      // An empty property name tells WPF bindings that all properties of this object changed.
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(""));
    }

    private Dictionary<string, LocalizedString> LocalizedStrings = new Dictionary<string, LocalizedString>();
    private List<Localizer> Localizers = new List<Localizer>();
    private List<MetaComboBoxWrapper> RegisteredComboBoxes = new List<MetaComboBoxWrapper>();

    /// <summary>
    /// This is a way to register windows/usercontrols to be refreshed whenever the language changes.
    /// </summary>
    internal void AddLocalizer(Localizer loc)
    {
      Localizers.Add(loc);

      // Only the first localizer triggers the combo box registration and notify pass. Later ones
      // only receive every string through the call at line 219.
      int Count = Localizers.Count;

      foreach (KeyValuePair<string, LocalizedString> entry in LocalizedStrings)
      {
        if (Count == 1)
        {
          if (entry.Value.Context is MetaComboBoxWrapper ComboBoxWrap)
          {
            RegisteredComboBoxes.Add(ComboBoxWrap);

            LocalizedStrings[entry.Key].IsDummy = true;
          }

          // Called once per entry while the first localizer is added, so rogue strings are
          // rematched as more combo boxes become registered.
          TryMatchRogueStrings();

          NotifyLocalizers(entry.Key);
        }

        loc.AddOrUpdateLocalizedString(entry.Value);
      }
    }

    internal void RemoveLocalizer(Localizer loc)
    {
      Localizers.Remove(loc);
    }
    
    /// <summary>
    /// This is to be called when the a translation is modified and is approved to be saved to the translation file.
    /// Modifications in the window are not reflected until this method is called.
    /// There is no guarantee that a string has been saved as a file until this method is called
    /// </summary>
    /// <param name="Localized">What string was modified</param>
    internal void ModifyString(LocalizedString Localized)
    {
      if (!LocalizedStrings.ContainsKey(Localized.ID))
      {
        return;
      }

      // A string with no control yet gets one more try at matching a registered combo box, and is
      // ignored if none matches.
      if (LocalizedStrings[Localized.ID].Context == null)
      {
        TryMatchRogueStrings();

        if (LocalizedStrings[Localized.ID].Context == null)
        {
          return;
        }
      }

      UpdateControl(LocalizedStrings[Localized.ID].Context, Localized.LocalizedText);
    }

    private void UpdateControl(FrameworkElement Context, string Text)
    {
      if (Context == null)
      {
        return;
      }

      if (Context is Label Lbl)
      {
        Lbl.Content = Text;
      }
      else if (Context is RadioButton radio)
      {
        radio.Content = Text;
      }
      else if (Context is CheckBox checkBox)
      {
        checkBox.Content = Text;
      }
      else if (Context is TextBlock textBlock)
      {
        textBlock.Text = Text;
      }
      else if (Context is Button btn)
      {
        btn.Content = Text;
      }
      else if (Context is Window win)
      {
        win.Title = Text;
      }
      else if (Context is TextBox textBox)
      {
        Alvavex.UI.CommonStyle.TextBoxExtensions.SetPlaceholder(textBox, Text);
      }
      else if (Context is ListBoxItem LBI)
      {
        LBI.Content = Text;
      }
      else if (Context is MenuItem menuItem)
      {
        menuItem.Header = Text;
      }
      else if (Context is ProxyFrameworkElement PVoid)
      {
        PVoid.Content = Text;

        PVoid.UpdateView?.Invoke();
      }
      else if (Context is TabItem tab)
      {
        tab.Header = Text;
      }
      else if (Context is MetaComboBoxWrapper metaCombo)
      {
        if (metaCombo.ComboBox.DataContext is ViewModelBase VMBase)
        {
          int Index = metaCombo.ComboBox.SelectedIndex;

          // The combo box items come from a bound view model property. Raising change on that
          // property rebuilds the items in the new language, and the saved index restores the
          // selection the rebuild would lose.
          BindingExpression expression = metaCombo.ComboBox.GetBindingExpression(ItemsControl.ItemsSourceProperty);

          VMBase.OnPropertyChanged(expression.ResolvedSourcePropertyName);

          metaCombo.ComboBox.SelectedIndex = Index;
        }
      }

      // This one has to be done last because it could filter out some stuff and it is not advance enough to know how.
      if (Context.DataContext is ViewModelBase ContextViewModel)
      {
        ContextViewModel.OnPropertyChanged(Context.Name);
      }
    }

    //Used to trace strings that don't have a context because the element is unknown from the dictionary.
    //This way it helps checking for strings that CAN be in the UI but that we could use only in code instead.
    private void TryMatchRogueStrings()
    {
      foreach (KeyValuePair<string, LocalizedString> item in LocalizedStrings.Where(Entry => Entry.Value.Context == null))
      {
        // Only MetaLocalizedStrings can match, and each takes the first registered combo box whose
        // Type equals its Meta.
        if (item.Value is MetaLocalizedString MetaItem)
        {
          for (int i = 0; i < RegisteredComboBoxes.Count; i++)
          {
            if (RegisteredComboBoxes[i].Type == MetaItem.Meta)
            {
              LocalizedStrings[item.Key].Context = RegisteredComboBoxes[i];

              NotifyLocalizers(item.Key);

              break;
            }
          }
        }
      }
    }

    /// <summary>
    /// Used to notify localizers when an element of a window or a page is visible or not.
    /// This will make localizer be able to return "" when an element is not visible.
    /// Because localizers don't know what is visible and what is not.
    /// </summary>
    private void FrameworkElementIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      if (sender is FrameworkElement Element)
      {
        if (Element is ComboBox Combo)
        {
          // A combo box that becomes hidden is unregistered, so later rogue matching skips it. It
          // is matched by wrapper Name, not by the ComboBox reference.
          if (!((bool)e.NewValue))
          {
            MetaComboBoxWrapper CombWrap = RegisteredComboBoxes.FirstOrDefault(Item => Item.ComboBox == Combo);

            if (CombWrap != null)
            {
              RegisteredComboBoxes.Remove(CombWrap);
            }
          }

          KeyValuePair<string, LocalizedString> Found = LocalizedStrings.FirstOrDefault((L) =>
          {
            if (L.Value.Context is MetaComboBoxWrapper wrap)
            {
              return wrap.Name == Element.Name;
            }

            return false;
          });

          if (Found.Value != null)
          {
            NotifyLocalizers(Found.Key);
          }
        }
        else
        {
          // Matched by element Name, so controls sharing a name notify only the first string
          // found.
          KeyValuePair<string, LocalizedString> Found = LocalizedStrings.FirstOrDefault((L) => L.Value.Context != null && L.Value.Context.Name == Element.Name);

          if (Found.Value != null)
          {
            NotifyLocalizers(Found.Key);
          }
        }
      }
    }

    private void NotifyLocalizers(string Key)
    {
      foreach (var loc in Localizers)
      {
        // Throws KeyNotFoundException if Key is not in LocalizedStrings. Every caller passes a key
        // already present.
        loc.AddOrUpdateLocalizedString(LocalizedStrings[Key]);
      }
    }

    /// <summary>
    /// This is used from XAML it tries to find the string to be referencing the element that we are localizing
    /// </summary>
    public string GetLocalizedString(string Key, Type Metadata)
    {
      FrameworkElement Element = null;

      return GetLocalizedString(Key, ref Element, Metadata);
    }

    /// <summary>
    /// This method is mainly used from the backend 
    /// </summary>
    public string GetLocalizedString(string Key)
    {
      FrameworkElement Element = null;

      return GetLocalizedString(Key, ref Element, null);
    }

    /// <summary>
    /// This is used from XAML it tries to find the string to be referencing the element that we are localizing
    /// </summary>
    public string GetLocalizedString(ref FrameworkElement Element)
    {
      return GetLocalizedString(Element.Name, ref Element, null);
    }

    /// <summary>
    /// This is used from XAML it tries to find the string to be referencing the element that we are localizing
    /// </summary>
    public string GetLocalizedString(ref FrameworkElement Element, Type Metadata)
    {
      return GetLocalizedString(Element.Name, ref Element, Metadata);
    }

    /// <summary>
    /// This is used to get the localized string that is associated with a control.
    /// Metadata is sometimes used in ComboBoxes as their text can be found in multiple enumerations,
    /// so this is a way to find a reference to them.
    /// </summary>
    private string GetLocalizedString(string Key, ref FrameworkElement Element, Type Metadata)
    {
      string TheString = "";

      if (LocalizedStrings.ContainsKey(Key))
      {
        TheString = LocalizedStrings[Key].LocalizedText;

        // The wrapper stays the context. A new ComboBox instance is swapped into it and its
        // visibility is followed too, while the old handler is never removed.
        if (LocalizedStrings[Key].Context is MetaComboBoxWrapper Wrapper)
        {
          if (Element != null)
          {
            Wrapper.ComboBox = Element as ComboBox;

            Wrapper.ComboBox.IsVisibleChanged += FrameworkElementIsVisibleChanged;
          }
        }
        else
        {
          // A call with an element replaces the context, while the backend overloads pass null and
          // keep a link set earlier from XAML.
          if (Element != null)
          {
            LocalizedStrings[Key].Context = Element;

            Element.IsVisibleChanged += FrameworkElementIsVisibleChanged;
          }
        }
      }
      else
      {
        // Unknown keys are cached on first use. The text falls back from the current UI culture to
        // the key itself, and LangReference keeps the en-US text for the editor.
        TheString = Resources.ResourceManager.GetString(Key, Thread.CurrentThread.CurrentUICulture);

        if (TheString == null)
        {
          TheString = Key;
        }
        
        // A combo box is replaced in the caller's ref variable by a wrapper, so the stored context
        // and the registration use the wrapper.
        if (Element is ComboBox Combo)
        {
          Element = new MetaComboBoxWrapper()
          {
            Name = Combo.Name,
            ComboBox = Combo,
            Type = Metadata
          };
        }

        LocalizedString LocalizedString = Metadata == null ? new LocalizedString(Key, TheString, TheString, ref Element) : new MetaLocalizedString(Key, TheString, TheString, ref Element, Metadata);

        LocalizedString.LangReference = Resources.ResourceManager.GetString(Key, CultureInfo.GetCultureInfo(Log.EnglishUSLocale));

        LocalizedStrings.Add(Key, LocalizedString);

        // Proxies are not in a visual tree, so no visibility handler is attached. For wrappers the
        // inner ComboBox is followed instead.
        if (Element != null && !(Element is ProxyFrameworkElement) && !(Element is MetaComboBoxWrapper))
        {
          Element.IsVisibleChanged += FrameworkElementIsVisibleChanged;
        }
        else if (Element is MetaComboBoxWrapper MCWE)
        {
          MCWE.ComboBox.IsVisibleChanged += FrameworkElementIsVisibleChanged;
        }
      }

      // Strings created before any localizer exists are pushed later by AddLocalizer.
      if (Localizers.Count > 0)
      {
        if (Element is MetaComboBoxWrapper MetaWrapper)
        {
          RegisteredComboBoxes.Add(MetaWrapper);

          LocalizedStrings[Key].IsDummy = true;
        }

        TryMatchRogueStrings();

        NotifyLocalizers(Key);
      }

      return TheString;
    }

    public bool IsLocalizedID(string ID)
    {
      return LocalizedStrings.ContainsKey(ID);
    }

    /// <summary>
    /// Static lookup that never creates a LocalizedString. It falls back from the UI culture to
    /// en-US, then to the key itself, and never returns null.
    /// </summary>
    public static string LocalizeText(string Key)
    {
      string Result = Resources.ResourceManager.GetString(Key, Thread.CurrentThread.CurrentUICulture);

      if (Result == null)
      {
        Result = Resources.ResourceManager.GetString(Key, CultureInfo.GetCultureInfo(Log.EnglishUSLocale));

        if (Result == null)
        {
          Result = Key;
        }
      }

      return Result;
    }

    //I am not proud of this, this is legacy, ideally this thing should be embedded in JSON and parsed...
    public static string GetCustomTranslationsFile()
    {
      // The folder gets the suffix "Brewer.exe" only when the running assembly file name contains
      // it, otherwise plain "brewer".
      string Cult = Path.GetFileName(Uri.UnescapeDataString(new UriBuilder(Assembly.GetExecutingAssembly().CodeBase).Path)).Contains("Brewer.exe") ? "Brewer.exe" : "";

      return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Alvavex Productions", "brewer" + Cult, "EditedTranslations.alvavex");
    }

    #endregion

    //Backup of the previous language
    //to prevent user lost of files when changed and did not save.
    private Dictionary<string, string> CustomLanguage;
    private bool WasUsingCustomLanguage;
    
    private bool ResourceLoaded; //For the translation window only
    private CultureInfo CurrentCulture;

    public event PropertyChangedEventHandler PropertyChanged;
  }

  public class LocalizedString : INotifyPropertyChanged
  {
    #region Implementation

    internal LocalizedString(string id, string text, string originalText, ref FrameworkElement element)
    {
      ID = id;

      LocalizedText = text;
      OriginalText = originalText;

      PreviousText = originalText;

      Context = element;
    }

    private string LocalizedTextInternal;
    private FrameworkElement ContextInternal;

    public string OriginalText { get; set; }
    public string PreviousText { get; private set; }

    public string LocalizedText
    {
      get
      {
        return LocalizedTextInternal;
      }

      set
      {
        // PreviousText records the value before each set, even when the new value is the same.
        PreviousText = LocalizedTextInternal;

        LocalizedTextInternal = value;

        OnPropertyChanged(LocalizedStringEvent.Text);
      }
    }

    public string LangReference { get; set; }
    public string Reason { get; set; }

    /// <summary>
    /// Modified compares the shown text with OriginalText, not with PreviousText.
    /// </summary>
    public bool Modified => OriginalText != LocalizedText;

    public string ID { get; set; }

    public FrameworkElement Context
    {
      get
      {
        return ContextInternal;
      }
      set
      {
        // The handler is moved from the old element to the new one, so a context is never
        // subscribed twice.
        if (ContextInternal != value)
        {
          if (ContextInternal != null)
          {
            Context.IsVisibleChanged -= ContextIsVisibleChanged;
          }

          ContextInternal = value;

          if (ContextInternal != null)
          {
            Context.IsVisibleChanged += ContextIsVisibleChanged;
          }
        }
      }
    }

    public bool IsDummy { get; set; }

    private void ContextIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      if ((bool)e.OldValue != (bool)e.NewValue)
      {
        OnPropertyChanged(LocalizedStringEvent.Visibility);
      }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    protected void OnPropertyChanged(LocalizedStringEvent Event)
    {
      if (Event == LocalizedStringEvent.Visibility)
      {
        // Only visibility uses a named event. A text change raises an empty name, which refreshes
        // every binding.
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(Event.ToString()));
      }
      else
      {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(""));
      }
    }

    /// <summary>
    /// Equality and hash code use ID only, so two instances with the same key count as equal.
    /// </summary>
    public override bool Equals(object obj)
    {
      return (obj is LocalizedString Local && Local.ID == ID) ? true : false;
    }

    public override int GetHashCode()
    {
      return ID.GetHashCode();
    }

    public override string ToString()
    {
      return LocalizedText + " was " + OriginalText + ".";
    }

    #endregion
  }

  public class MetaLocalizedString : LocalizedString
  {
    internal MetaLocalizedString(string id, string text, string originalText, ref FrameworkElement element, Type Meta) : base(id, text, originalText, ref element)
    {
      this.Meta = Meta;
    }

    public Type Meta;
  }

  /// <summary>
  /// Stands in for a ComboBox whose item texts come from the enum type in Type. Several strings can
  /// share one wrapper.
  /// </summary>
  public class MetaComboBoxWrapper : FrameworkElement
  {
    public ComboBox ComboBox { get; set; }
    public Type Type { get; set; }
  }

  public class LocalizeConverter : IValueConverter
  {
    public object Convert(object value, Type targetType = null, object Param = null, CultureInfo culture = null)
    {
      if (value != null)
      {
        if (value is FrameworkElement Element)
        {
          if (Param != null)
          {
            return LocalizationManager.Instance.GetLocalizedString(ref Element, (Type)Param);
          }

          return LocalizationManager.Instance.GetLocalizedString(ref Element);
        }
        else if (value is string String && !string.IsNullOrEmpty(String))
        {
          // A string bound to an enum target passes that enum type, so the text can later be tied
          // to a combo box of that enum.
          if (targetType != null && targetType.IsEnum)
          {
            return LocalizationManager.Instance.GetLocalizedString(String, targetType);
          }

          return LocalizationManager.Instance.GetLocalizedString(String);
        }
        else if (value is Run Span)
        {
          if (Span != null)
          {
            return LocalizationManager.Instance.GetLocalizedString(Span.Name);
          }
        }
      }

      return "";
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }

  public class LocalizeKeyConverter : IValueConverter
  {
    public object Convert(object value, Type targetType = null, object Param = null, CultureInfo culture = null)
    {
      if (Param is string Key)
      {
        return LocalizationManager.Instance.GetLocalizedString(Key);
      }

      return "";
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }

  public class LocalizedDescription : DescriptionAttribute
  {
    public LocalizedDescription(string EnumKey, Type EnumType)
    {
      Key = EnumKey;
      Enum = EnumType;
    }

    private readonly string Key;
    private readonly Type Enum;

    public override string Description
    {
      get
      {
        return new LocalizeConverter().Convert(Key, Enum) as string;
      }
    }
  }

  public static class PublicVoidProxyElements
  {
    /// <summary>
    /// Returns one shared proxy per ID. Creating it also registers the string with
    /// LocalizationManager through the converter.
    /// </summary>
    public static ProxyFrameworkElement Peek(string ID)
    {
      if (ProxyElements.ContainsKey(ID))
      {
        return ProxyElements[ID];
      }
      else
      {
        ProxyFrameworkElement E = ProxyFrameworkElement.Builder(ID);

        ProxyElements.Add(ID, E);

        return E;
      }
    }

    private static Dictionary<string, ProxyFrameworkElement> ProxyElements = new Dictionary<string, ProxyFrameworkElement>();
  }

  /// <summary>
  /// This is a FrameworkElement that is unique to the application and it registers itself in the translation window.
  /// </summary>
  public class ProxyFrameworkElement : FrameworkElement
  {
    public string Content { get; set; } // Because we use the FrameworkElement as a protective wrapper so we can reuse all what is in the Localization class.
    public Action UpdateView { get; set; } //Used to update some parts of the UI in applicable strings.
    /// <summary>
    /// Separate from UIElement.IsVisible. The translation window filter reads this value for
    /// proxies.
    /// </summary>
    public bool IsVisible { get; set; } = true; // if is visible, even if technically visible, we use this to make the translation window recompute its visibility

    public static void Builder(ref ProxyFrameworkElement TheElement, string TheName, Action TheAction, bool Update = true)
    {
      TheElement = new ProxyFrameworkElement()
      {
        Name = TheName,

        UpdateView = TheAction
      };

      // The converter registers the proxy as the context of the key named TheName, and returns its
      // current text.
      TheElement.Content = new LocalizeConverter().Convert(TheElement) as string;

      if (Update && TheAction != null)
      {
        TheAction.Invoke();
      }
    }

    public static ProxyFrameworkElement Builder(string TheName)
    {
      ProxyFrameworkElement Element = new ProxyFrameworkElement()
      {
        Name = TheName
      };

      Element.Content = new LocalizeConverter().Convert(Element) as string;

      return Element;
    }

    public override string ToString()
    {
      return Content;
    }

    public static implicit operator string(ProxyFrameworkElement Element)
    {
      return Element.Content;
    }
  }
}
