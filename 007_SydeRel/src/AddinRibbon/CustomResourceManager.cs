/*
 * Resolves localized text by first looking in a language resource library stored beside the
 * add-in, then falling back to the resources embedded in the add-in assembly. The constructor
 * loads the library that matches the culture's two-letter language code into a ResourceSet.
 * GetString looks there and then in the base manager, and caches every answer. Objects and bitmaps
 * come only from the embedded resources and have their own cache.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;

namespace AddinRibbon.Utils {
    /// <summary>
    /// Wird benötigt, um die im Exe-Ordner liegde Ressource-DLL nutzen zu können.
    /// </summary>
    public class CustomResourceManager : ResourceManager {
        /// <summary>
        /// This is fixed at construction, and both the library choice and the caches depend on it,
        /// so caches are keyed by resource key alone.
        /// </summary>
        private CultureInfo Culture;

        // Increase names of dlls to load as more language are added
        private readonly string[] LangNames = new string[] { "es", "de", "ru" };
        /// <summary>
        /// This holds at most one entry, for the culture's language, and stays empty when no
        /// matching library could be loaded.
        /// </summary>
        private Dictionary<string, ResourceSet> LangResources = new Dictionary<string, ResourceSet>();

        // Cache previously fetched resources to reduce overhead
        private Dictionary<string, string> StringCache = new Dictionary<string, string>();
        private Dictionary<string, object> ObjectCache = new Dictionary<string, object>();

        /// <summary>
        /// Constructor
        /// Loads external language dlls
        /// </summary>
        public CustomResourceManager(Assembly BaseAssembly, CultureInfo Culture) : base(BaseAssembly.GetName().Name + ".Resources", BaseAssembly) {
            this.Culture = Culture;

            var TwoLetterName = this.Culture.TwoLetterISOLanguageName;
            foreach (var SupportedLang in LangNames) {
                if (SupportedLang == TwoLetterName) {
                    // For an assembly named X and culture de-DE, the file is X.resources.de.dll in
                    // the folder of the assembly's code base, and the stream inside it is
                    // X.Resources.de.resources.
                    var Path = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(new Uri(BaseAssembly.CodeBase).LocalPath),
                        BaseAssembly.GetName().Name + ".resources." + SupportedLang + ".dll");
                    // A missing file ends the search, which leaves GetString using only the
                    // embedded resources.
                    if (!File.Exists(Path)) break;

                    try {
                        // Load the resources here.
                        var ResourceAssembly = Assembly.LoadFrom(Path);
                        var StreamName = BaseAssembly.GetName().Name + ".Resources." + SupportedLang + ".resources";
                        using (var Stream = ResourceAssembly.GetManifestResourceStream(StreamName)) {
                            QuickLogger.LogInfo($"Resource loaded for language \"{SupportedLang}\", stream \"{StreamName}\"");
                            LangResources.Add(SupportedLang, new ResourceSet(Stream));
                        }
                    } catch (Exception e) {
                        // Load failures are only logged, and the manager still serves the embedded
                        // resources.
                        QuickLogger.LogError($"Cannot load resources for lang \"{TwoLetterName}\": {e}");
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Get the localized string for the supplied key.
        /// </summary>
        public override string GetString(string Key) {
            // Lookup order is cache, then the language set, then the base manager. On any
            // exception the key itself is returned.
            try {
                // Previously fetched string resource
                if (StringCache.TryGetValue(Key, out var CachedResult)) return CachedResult;

                var TwoLetterName = this.Culture.TwoLetterISOLanguageName;
                foreach (var SupportedLang in LangNames) {
                    if (SupportedLang == TwoLetterName) {
                        if (!LangResources.TryGetValue(SupportedLang, out var LangResource)) break;
                        // A null or blank value from the language set falls through to the base
                        // lookup instead of being cached.
                        var Result = LangResource.GetString(Key);
                        // fallback
                        if (string.IsNullOrWhiteSpace(Result)) break;
                        StringCache[Key] = Result;
                        return Result;
                    }
                }

                // Base results are cached as well, including the null that ResourceManager returns
                // for an unknown key, so each key is looked up once.
                StringCache[Key] = base.GetString(Key);
                return StringCache[Key];
            } catch (Exception e) {
                QuickLogger.LogError($"Exception during GetString: {e}");
            }
            return Key;
        }

        /// <summary>
        /// Get the localized object for the supplied key.
        /// </summary>
        public override object GetObject(string Key) {
            // Only the embedded resources are consulted here, because the language set is used for
            // strings only.
            try {
                // Previously fetched object resource
                if (ObjectCache.TryGetValue(Key, out var CachedResult)) return CachedResult;
                ObjectCache[Key] = base.GetObject(Key);
                return ObjectCache[Key];
            } catch (Exception e) {
                QuickLogger.LogError($"Exception during GetObject: {e}");
            }
            return Key;
        }

        /// <summary>
        /// Gets a bitmap from the ResourceManager
        /// </summary>
        public Bitmap GetBitmap(string Key) {
            try {
                // GetObject returns the key string when a lookup throws, so both such failures and
                // resources that are not bitmaps end in null.
                if (GetObject(Key) is Bitmap Result) return Result;
            } catch (Exception e) {
                QuickLogger.LogError($"Exception during GetBitmap: {e}");
            }
            return null;
        }

        /// <summary>
        /// Gets a bitmap from the ResourceManager as a WPF image source, or null.
        /// </summary>
        public System.Windows.Media.Imaging.BitmapSource GetBitmapSource(string Key) {
            Bitmap Result = GetBitmap(Key);
            return Result == null ? null : BitmapHelper.BitmapImageFactory(Result);
        }
    }
}
