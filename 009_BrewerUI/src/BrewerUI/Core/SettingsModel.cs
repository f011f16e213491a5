/*
 * The settings of one engine scope (a base path such as "Job/Configuration" or
 * "Profiles/<id>/Configuration", or "" for the global settings) as the pages edit them: a read is
 * cached, an edit changes the cached value only, SaveCache writes the changed values back to the
 * engine and Save also persists the engine's global configuration. ClearCache drops cached values,
 * so the next read comes from the engine again. The full-path members bypass the cache.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace BrewerUI
{
    public class SettingsModel
    {
        private readonly Dictionary<string, SettingsProperty> Cache = new Dictionary<string, SettingsProperty>();

        public SettingsModel(SettingsConnector Connector, string BasePath)
        {
            this.Connector = Connector;
            this.BasePath = BasePath;
        }

        public SettingsConnector Connector { get; }

        /// <summary>
        /// May be moved to another scope; cached edits then go to the new one on SaveCache.
        /// </summary>
        public string BasePath { get; set; }

        public bool HasModifications => Cache.Values.Any(P => P.Changed);

        private string FullPath(string Name)
        {
            return string.IsNullOrEmpty(BasePath) ? Name : BasePath + "/" + Name;
        }

        public SettingsProperty GetProperty(string Name)
        {
            if (!Cache.TryGetValue(Name, out SettingsProperty Property))
            {
                string Path = FullPath(Name);
                Property = new SettingsProperty(Connector.getProperty(Path), Connector.propertyIsLocked(Path));
                Cache[Name] = Property;
            }
            return Property;
        }

        public void SetProperty(string Name, string Value)
        {
            GetProperty(Name).setProperty(Value ?? "");
        }

        public void SetProperty(string Name, bool Value)
        {
            GetProperty(Name).setProperty(Value);
        }

        public void SetProperty(string Name, int Value)
        {
            GetProperty(Name).setProperty(Value);
        }

        /// <summary>
        /// Enums are stored by name, which asEnum reads back.
        /// </summary>
        public void SetProperty<T>(string Name, T Value)
        {
            SetProperty(Name, Value?.ToString());
        }

        /// <summary>
        /// Marks a setting as locked for this model's pages; the engine value stays as it is.
        /// </summary>
        public void SetPropertyLocked(string Name)
        {
            GetProperty(Name).IsFrozen = true;
        }

        public SettingsProperty GetPropertyFullPath(string Path)
        {
            return new SettingsProperty(Connector.getProperty(Path), Connector.propertyIsLocked(Path));
        }

        public bool SetPropertyFullPath(string Path, string Value)
        {
            return Connector.setProperty(Path, Value);
        }

        public bool SetPropertyFullPath(string Path, bool Value)
        {
            return Connector.setProperty(Path, Value);
        }

        /// <summary>
        /// Reads an array of this scope (or of the given base path) element by element.
        /// </summary>
        public ObservableCollection<T> GetPropertyArray<T>(string Name, string OtherBasePath = null, string[] Keys = null) where T : ArrayBase, new()
        {
            string Path = OtherBasePath == null ? FullPath(Name) : OtherBasePath + "/" + Name;
            var Items = new ObservableCollection<T>();
            int.TryParse(Connector.getProperty(Path + "/.size()"), out int Size);
            for (int i = 0; i < Size; i++)
            {
                T Item = new T();
                foreach (string Key in Keys ?? new string[0])
                {
                    Item.setElement(Key, Connector.getProperty(Path + "[" + i + "]/" + Key));
                }
                Items.Add(Item);
            }
            return Items;
        }

        public void SetPropertyArray<T>(string Name, ObservableCollection<T> Items, string[] Keys) where T : ArrayBase, new()
        {
            Connector.setPropertyArray(FullPath(Name), Items, Keys);
        }

        public void SaveCache()
        {
            foreach (KeyValuePair<string, SettingsProperty> Entry in Cache.Where(E => E.Value.Changed))
            {
                Connector.setProperty(FullPath(Entry.Key), Entry.Value.asString());
                Entry.Value.Changed = false;
            }
        }

        public bool Save()
        {
            SaveCache();
            return Connector.saveGlobalConfig();
        }

        /// <summary>
        /// Without a name every cached value, edits included, is dropped.
        /// </summary>
        public void ClearCache(string Name = null)
        {
            if (Name == null)
                Cache.Clear();
            else
                Cache.Remove(Name);
        }

        public License GetLicense() => Connector.getLicense();

        public int CheckLicense(string User, string Key) => Connector.checkLicense(User, Key);

        public bool SetLicense(string User, string Key, bool ForAll) => Connector.setLicense(User, Key, ForAll);

        public string GetProductNameAndVersion() => Connector.getProductNameAndVersion();

        public string GetPlainVersion() => Connector.getPlainVersion();

        public string GetMachineId() => Connector.getMachineId();

        public int verifyCertificatePassword(string File, string Password) => Connector.verifyCertificatePassword(File, Password);

        /// <summary>
        /// The expiry date of the product's own signing certificate, as the engine gives it
        /// ("dd.MM.yyyy HH:mm:ss").
        /// </summary>
        public string getALVAVEXZertExpiringDate() => Connector.getProperty("AlvavexCertificateExpiringDate");

        // The link properties of a profile.
        public const string AddLink = "AddLink";
        public const string AddLinkColor = "AddLinkColor";
        public const string AddLinkType = "AddLinkType";
        public const string AddLinkWidth = "AddLinkWidth";
    }
}
