/*
 * Keeps one registry of translatable strings keyed by ID, ties each to the WPF control that shows
 * it, and rewrites those controls when the culture or a custom translation changes. Controls
 * obtain their text through GetLocalizedString, which creates an entry on first request from the
 * resources and records the control, wrapping ComboBoxes so entries carrying a metadata type can
 * be matched to them later. CultureChange sets the process and thread cultures, reloads every
 * entry from the resources or from a custom JSON file, and pushes the new text into the controls.
 * Each registered Localizer is sent an entry whenever that entry is added, rebound or its
 * control's visibility changes.
 */
using BrewerUI.Properties;
using SimpleJSON;
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Security;
using System.Security.Permissions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;


namespace BrewerUI.Localize
{
	internal class LocalizationManager
	{
		private LocalizationManager() { }
		/// <summary>
		/// Keyed by string ID; every other member reads or updates entries through this map, and
		/// entries are never removed.
		/// </summary>
		private Dictionary<string, LocalizedString> LocalizedStrings = new Dictionary<string, LocalizedString>();
		private List<Localizer> Localizers = new List<Localizer>();
		private Dictionary<string, string> CustomLanguage;
		private List<MetaComboBoxWrapper> RegisteredComboBoxes = new List<MetaComboBoxWrapper>();

		/// <summary>
		/// WasUsingCustomLanguage is true only after a CultureChange that selected the custom
		/// language, so the next change can save the custom texts first.
		/// </summary>
		private bool WasUsingCustomLanguage, ResourceLoaded;
		private CultureInfo CurrentCulture;

		public void LoadStringFromResources()
		{
			// Runs once; the flag stops later calls from scanning the resource set again.
			if (!ResourceLoaded)
			{
				// Enumerates the resource set for the current UI culture, creating it if needed
				// and falling back to parent cultures; only string entries whose key has no entry
				// yet are acted on.
				foreach (System.Collections.DictionaryEntry Entry in Resources.ResourceManager.GetResourceSet(System.Threading.Thread.CurrentThread.CurrentUICulture, true, true))
				{
					if (Entry.Value is string)
					{
						string key = Entry.Key as string;
						if (!LocalizedStrings.ContainsKey(key))
						{
							PublicVoidProxyElements.Peek(key).IsVisible = false;
						}
					}
				}
				ResourceLoaded = true;
			}
		}

		public bool HasChanges
		{
			get
			{
				// True as soon as any entry reports Modified; an empty registry gives false.
				return LocalizedStrings.Where(x => x.Value.Modified).Count() > 0;
			}
		}

		public bool IsCustom { get; private set; }
		/// <summary>
		/// An id of 0 selects the custom language; any other id is taken as an LCID.
		/// </summary>
		public void CultureChange(int id)
		{
			CultureInfo PreviousCulture = CurrentCulture;
			// Example: a first call with 1033 sets both cultures to en-US; a later 1031 makes
			// Previous en-US and Current de-DE; then 0 leaves both unchanged, so the custom texts
			// sit on de-DE, the last real culture. If 0 comes first, the installed UI culture is
			// used instead.
			IsCustom = id == 0;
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
			PreviousCulture = PreviousCulture ?? CultureInfo.InstalledUICulture;
			CultureInfo myculture = IsCustom ? PreviousCulture : CurrentCulture;
			if (IsCustom)
			{
				// The JSON file is read only the first time custom mode is chosen; after that the
				// dictionary in memory is reused, and a missing file leaves it empty.
				if (CustomLanguage == null)
				{
					CustomLanguage = new Dictionary<string, string>();
					string File = LocalizationManager.GetCustomTranslationsFile();
					if (System.IO.File.Exists(File))
					{
						JSONNode Node;
						using (StreamReader Stream = new StreamReader(File))
						{
							Node = JSONObject.Parse(Stream.ReadToEnd());
						}
						foreach (var Item in Node.AsObject)
						{
							CustomLanguage.Add(Item.Key, Item.Value);
						}
					}
				}
				// Custom keys unknown to the registry become entries with no control, holding the
				// custom text and the resource text as original.
				foreach (KeyValuePair<string, string> Pair in CustomLanguage)
				{
					FrameworkElement dummy = null;
					if (!LocalizedStrings.ContainsKey(Pair.Key))
					{
						LocalizedStrings.Add(Pair.Key, new LocalizedString(Pair.Key, Pair.Value, Resources.ResourceManager.GetString(Pair.Key, myculture), ref dummy));
					}
				}
			}

			// Both the defaults for new threads and the calling thread are switched, so later
			// resource lookups on any thread use the chosen culture.
			System.Globalization.CultureInfo.DefaultThreadCurrentCulture = myculture;
			System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = myculture;
			Thread.CurrentThread.CurrentCulture = myculture;
			Thread.CurrentThread.CurrentUICulture = myculture;

			foreach (KeyValuePair<string, LocalizedString> Loc in LocalizedStrings)
			{
				string NewText = null;
				// Entries without a custom text are reloaded from the resources; a missing
				// resource keeps the current text, so strings that exist only as custom entries
				// are not blanked.
				if ((!IsCustom) || (IsCustom && !CustomLanguage.ContainsKey(Loc.Key)))
				{
					// When leaving custom mode, the text shown so far is saved back into the
					// custom dictionary, so a later switch back restores it.
					if (WasUsingCustomLanguage)
					{
						CustomLanguage[Loc.Key] = LocalizedStrings[Loc.Key].LocalizedText;
					}
					NewText = Resources.ResourceManager.GetString(Loc.Key, myculture);
					if (NewText == null)
					{
						NewText = LocalizedStrings[Loc.Key].LocalizedText;
					}
					LocalizedStrings[Loc.Key].LocalizedText = NewText;
					LocalizedStrings[Loc.Key].OriginalText = NewText;
				}
				else
				{
					// For a custom entry, OriginalText ends as the resource text for the culture
					// and, after the shared assignment below, LocalizedText ends as the custom
					// text.
					NewText = CustomLanguage[Loc.Key];
					LocalizedStrings[Loc.Key].LocalizedText = Resources.ResourceManager.GetString(Loc.Key, myculture);
					LocalizedStrings[Loc.Key].OriginalText = LocalizedStrings[Loc.Key].LocalizedText;
				}

				LocalizedStrings[Loc.Key].LocalizedText = NewText;
				UpdateControl(Loc.Value.Context, NewText);
				NotifyLocalizers(Loc.Key);
			}

			if (WasUsingCustomLanguage)
			{
				WasUsingCustomLanguage = false;
			}

			if (IsCustom)
			{
				WasUsingCustomLanguage = true;
			}
		}

		/// <summary>
		/// Only when the first localizer is added are ComboBox wrappers registered, unbound strings
		/// matched and every entry announced; any later localizer just receives every entry.
		/// </summary>
		internal void AddLocalizer(Localizer loc)
		{
			Localizers.Add(loc);
			int Count = Localizers.Count;
			foreach (KeyValuePair<string, LocalizedString> LocalizedString in LocalizedStrings)
			{
				if (Count == 1)
				{
					MetaComboBoxWrapper MComboWrapper;
					if ((MComboWrapper = LocalizedString.Value.Context as MetaComboBoxWrapper) != null)
					{
						RegisteredComboBoxes.Add(MComboWrapper);
						LocalizedStrings[LocalizedString.Key].IsDummy = true;
					}
					TryMatchRogueStrings();
					NotifyLocalizers(LocalizedString.Key);
				}
				loc.AddOrUpdateLocalizedString(LocalizedString.Value);
			}
		}
		/// <summary>
		/// Stops future notifications to this localizer; removing one that was never added has no
		/// effect.
		/// </summary>
		internal void RemoveLocalizer(Localizer loc)
		{
			Localizers.Remove(loc);
		}
		/// <summary>
		/// Unknown IDs are ignored. An entry with no control first gets a chance to be matched to a
		/// registered ComboBox, and is skipped if it still has none.
		/// </summary>
		internal void ModifyString(LocalizedString Localized)
		{
			if (!LocalizedStrings.ContainsKey(Localized.ID))
			{
				return;
			}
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
		/// <summary>
		/// The first matching control type wins, and each type receives the text on the property it
		/// shows: Content, Text, Title, Header or WatermarkText. A null control does nothing.
		/// </summary>
		private void UpdateControl(FrameworkElement Context, string Text)
		{
			if (Context == null)
			{
				return;
			}

			Label Label;
			RadioButton RB;
			CheckBox CB;
			TextBlock TB;
			Button Btn;
			Window Win;
			MyWatermarkTextbox MyWtm;
			TabItem Tab;
			MenuItem Menu;
			ProxyFrameworkElement dummy;		

			ViewModelBase ViewM;

			if ((Label = Context as Label) != null)
			{
				Label.Content = Text;
			}
			else if ((RB = Context as RadioButton) != null)
			{
				RB.Content = Text;
			}
			else if ((CB = Context as CheckBox) != null)
			{
				CB.Content = Text;
			}
			else if ((TB = Context as TextBlock) != null)
			{
				TB.Text = Text;
			}
			else if ((Btn = Context as Button) != null)
			{
				Btn.Content = Text;
			}
			else if ((Win = Context as Window) != null)
			{
				Win.Title = Text;
			}
			else if ((MyWtm = Context as MyWatermarkTextbox) != null)
			{
				MyWtm.WatermarkText = Text;
			}
			else if ((Menu = Context as MenuItem) != null)
			{
				Menu.Header = Text;
			}
			else if ((dummy = Context as ProxyFrameworkElement) != null)
			{
				dummy.Content = Text;
				// A proxy element has no visual of its own, so it is refreshed through its
				// callback if one is set.
				dummy.UpdateView?.Invoke();
			}
			else if ((Tab = Context as TabItem) != null)
			{
				Tab.Header = Text;
			}
			else
			{
				MetaComboBoxWrapper ComboWrap;
				if ((ComboWrap = Context as MetaComboBoxWrapper) != null)
				{
					// The ComboBox items come from the view model, so a change notice is raised
					// for the property bound to ItemsSource to rebuild them; the selected index is
					// saved and set again so the choice survives the refresh.
					if ((ViewM = ComboWrap.ComboBox.DataContext as ViewModelBase) != null)
					{
						int Index = ComboWrap.ComboBox.SelectedIndex;

						var BindingExp = ComboWrap.ComboBox.GetBindingExpression(ComboBox.ItemsSourceProperty);
						ViewM.OnPropertyChanged(BindingExp.ResolvedSourcePropertyName);

						ComboWrap.ComboBox.SelectedIndex = Index;
					}
				}
			}

			// Any control whose DataContext is a ViewModelBase also gets a change notice named
			// after the control.
			if ((ViewM = Context.DataContext as ViewModelBase) != null)
			{
				ViewM.OnPropertyChanged(Context.Name);
			}
		}
		/// <summary>
		/// Binds each entry without a control that carries metadata to the first registered
		/// ComboBox wrapper whose Type equals that metadata, and announces it; entries without
		/// metadata are left unbound.
		/// </summary>
		private void TryMatchRogueStrings()
		{
			foreach (KeyValuePair<string, LocalizedString> LocalizedString in LocalizedStrings.Where((Entry) => { return Entry.Value.Context == null; }))
			{
				if (LocalizedString.Value is MetaLocalizedString)
				{
					foreach (MetaComboBoxWrapper ComboBoxWrapper in RegisteredComboBoxes)
					{
						if (ComboBoxWrapper.Type == (LocalizedString.Value as MetaLocalizedString).Meta)
						{
							LocalizedStrings[LocalizedString.Key].Context = ComboBoxWrapper;
							NotifyLocalizers(LocalizedString.Key);
							break;
						}
					}
				}
			}
		}
		private void FrameworkElementIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			FrameworkElement Element;
			if ((Element = sender as FrameworkElement) != null)
			{
				ComboBox Combo;
				if ((Combo = Element as ComboBox) != null)
				{
					// A ComboBox that becomes hidden leaves the registered list, so it can no
					// longer be matched to unbound strings.
					if ((bool)e.NewValue == false)
					{
						MetaComboBoxWrapper WrapperToRemove = RegisteredComboBoxes.FirstOrDefault(Item => Item.ComboBox == Combo);
						if (WrapperToRemove != null)
						{
							RegisteredComboBoxes.Remove(WrapperToRemove);
						}
					}
					// Entries are matched to the control by Name; when nothing matches,
					// FirstOrDefault returns a pair with a null Value and no localizer is
					// notified.
					KeyValuePair<string, LocalizedString> MatchingMetaLocalized = LocalizedStrings.FirstOrDefault(L => { if (L.Value.Context != null) { MetaComboBoxWrapper Meta; if ((Meta = L.Value.Context as MetaComboBoxWrapper) != null) return Meta.Name == Element.Name; } return false; });
					if (MatchingMetaLocalized.Value != null)
					{
						NotifyLocalizers(MatchingMetaLocalized.Key);
					}
				}
				else
				{
					KeyValuePair<string, LocalizedString> MatchingLocalized = LocalizedStrings.FirstOrDefault(L => L.Value.Context != null && L.Value.Context.Name == Element.Name);
					if (MatchingLocalized.Value != null)
					{
						NotifyLocalizers(MatchingLocalized.Key);
					}
				}
			}
		}
		private void NotifyLocalizers(string Key)
		{
			foreach (Localizer Loc in Localizers)
			{
				Loc.AddOrUpdateLocalizedString(LocalizedStrings[Key]);
			}
		}
		public string GetLocalizedString(string Key, Type Metadata)
		{
			FrameworkElement dummy = null;
			return GetLocalizedString(Key, ref dummy, Metadata);
		}

		public string GetLocalizedString(string Key)
		{
			FrameworkElement dummy = null;
			return GetLocalizedString(Key, ref dummy, null);
		}

		/// <summary>
		/// The control's Name is the key; the element is passed by ref because a ComboBox may be
		/// replaced by its wrapper.
		/// </summary>
		public string GetLocalizedString(ref FrameworkElement Element)
		{
			return GetLocalizedString(Element.Name, ref Element, null);
		}
		public string GetLocalizedString(ref FrameworkElement Element, Type Metadata)
		{
			return GetLocalizedString(Element.Name, ref Element, Metadata);
		}

		private string GetLocalizedString(string Key, ref FrameworkElement Element, Type Metadata)
		{
			// For a known key the stored text is returned; for a new key the text comes from the
			// current UI culture resources, or is the key itself when there is none.
			string Text = "";
			if (LocalizedStrings.ContainsKey(Key))
			{
				Text = LocalizedStrings[Key].LocalizedText;

				MetaComboBoxWrapper ComboWrapper;
				if ((ComboWrapper = LocalizedStrings[Key].Context as MetaComboBoxWrapper) != null)
				{
					if (Element != null)
					{
						// A wrapper keeps its identity while the real ComboBox behind it is
						// swapped for the one passed in.
						ComboWrapper.ComboBox = Element as ComboBox;
						ComboWrapper.ComboBox.IsVisibleChanged += FrameworkElementIsVisibleChanged;
					}
				}
				else
				{
					// This rebinding replaces any earlier control for the key. A null element
					// leaves the stored control in place.
					if (Element != null)
					LocalizedStrings[Key].Context = Element;							
					if (Element != null)
					{
						Element.IsVisibleChanged += FrameworkElementIsVisibleChanged;
					}
				}

			}
			else
			{
				Text = Resources.ResourceManager.GetString(Key, Thread.CurrentThread.CurrentUICulture);
				if (Text == null)
				{
					Text = Key;
				}
				ComboBox Combo;
				if ((Combo = Element as ComboBox) != null)
				{
					// A new ComboBox is replaced by a wrapper carrying the metadata type, and the
					// caller's variable now refers to that wrapper.
					Element = new MetaComboBoxWrapper() { ComboBox = Combo, Type = Metadata };
				}

				LocalizedString Added = (Metadata == null)
					? new LocalizedString(Key, Text, Text, ref Element)
					: new MetaLocalizedString(Key, Text, Text, ref Element, Metadata);
				// The English resource text is kept as a reference for translators, whatever the
				// current culture.
				Added.LangReference = Resources.ResourceManager.GetString(Key, CultureInfo.GetCultureInfo("en"));
				LocalizedStrings.Add(Key, Added);
				if (Element != null && !(Element is ProxyFrameworkElement))
				{
					Element.IsVisibleChanged += FrameworkElementIsVisibleChanged;
				}
				else
				{
					MetaComboBoxWrapper dummy;
					if ((dummy = Element as MetaComboBoxWrapper) != null)
					{
						dummy.ComboBox.IsVisibleChanged += FrameworkElementIsVisibleChanged;
					}
				}
			}
			// Once any localizer is registered, each lookup re-registers combo wrappers, retries
			// binding unbound strings and announces this entry; before that, AddLocalizer does the
			// same work in bulk.
			if (Localizers.Count > 0)
			{
				MetaComboBoxWrapper MComboWrapper;
				if ((MComboWrapper = Element as MetaComboBoxWrapper) != null)
				{
					RegisteredComboBoxes.Add(MComboWrapper);
					LocalizedStrings[Key].IsDummy = true;
				}
				TryMatchRogueStrings();
				NotifyLocalizers(Key);
			}
			return Text;
		}

		public bool IsLocalizedID(string ID)
		{
			return LocalizedStrings.ContainsKey(ID);
		}

		/// <summary>
		/// Needs no instance or registry entry. Example: for key "X" with no resource in the
		/// current UI culture or in "en", "X" itself is returned.
		/// </summary>
		public static string LocalizeText(string Key)
		{
			string Text = Resources.ResourceManager.GetString(Key, Thread.CurrentThread.CurrentUICulture);
			if (Text == null)
			{
				Text = Resources.ResourceManager.GetString(Key, CultureInfo.GetCultureInfo("en"));
				if (Text == null)
				{
					Text = Key;
				}
			}
			return Text;
		}

		/// <summary>
		/// The only instance, since the constructor is private; every caller shares one registry.
		/// </summary>
		public static LocalizationManager Instance { get; } = new LocalizationManager();

		/// <summary>
		/// An executing assembly file name containing "_exp" selects a separate folder, "ALVAVEX
		/// pdf brewer_exp". Otherwise the folder is "ALVAVEX pdf brewer" under ApplicationData.
		/// </summary>
		public static string GetCustomTranslationsFile()
		{
			// The executing assembly's CodeBase URI is unescaped to a file path so its file name
			// can be tested.
			string Is64Bit = Path.GetFileName(Uri.UnescapeDataString(new UriBuilder(Assembly.GetExecutingAssembly().CodeBase).Path)).Contains("_exp") ? "_exp" : "";
			string File = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "ALVAVEX software GmbH", "ALVAVEX pdf brewer" + Is64Bit, "CustomTranslation.json.txt");
			return File;
		}
	}

}
