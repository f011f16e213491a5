/*
 * Gives typed access to the settings of one job handle through AlvavexConverter. Settings are
 * addressed by slash-joined string paths. Reads return text, booleans are true only for "1", and
 * numbers are parsed with int.Parse. Writes return true when the converter returns 0. Path
 * suffixes such as ".keys()", ".size()", ".isModified()" and ".clear()" query or change
 * collections. Job-level values win over profile values whenever the job copy is marked modified.
 * A connector built from a printer name creates its own job and frees it in dispose or the
 * finalizer, while one built from a handle leaves that handle alone.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;
using System.Collections.ObjectModel;
using System.Linq;
using BrewerUI.Localization;

namespace BrewerUI
{
    public class SettingsConnector
    {
        /// <summary>
        /// Every connector shares the same converter instance.
        /// </summary>
        private AlvavexConverter converter_ = AlvavexConverter.Instance;
        private IntPtr job_ = IntPtr.Zero;
        /// <summary>
        /// Filled by getLicense and reused only when forceUpdate is false.
        /// </summary>
        private License cachedLicense;

        /// <summary>
        /// The handle is borrowed: needToDelete_ stays false, so dispose will not free it.
        /// </summary>
        public SettingsConnector(IntPtr job)
        {
            job_ = job;
        }

        /// <summary>
        /// createJob writes the new handle into job_ by ref, and the flag marks it as owned so
        /// dispose frees it.
        /// </summary>
        public SettingsConnector(string printer)
        {
            needToDelete_ = true;
            converter_.createJob(ref job_, printer);
        }

        /// <summary>
        /// Frees an owned job if dispose was never called. Because dispose clears the flag, a
        /// second call does nothing.
        /// </summary>
        ~SettingsConnector()
        {
            dispose();
        }

        /// <summary>
        /// With the default forceUpdate the license is queried on every call. The cache is replaced
        /// before the query, so an empty reply leaves a License with no fields read from JSON.
        /// </summary>
        public License getLicense(bool forceUpdate = true)
        {
            if (forceUpdate || this.cachedLicense == null)
            {
                this.cachedLicense = new License();
                string res = converter_.getLicense(job_);
                if (!string.IsNullOrEmpty(res))
                {
                    JSONObject product = JSON.Parse(res).AsObject;
                    this.cachedLicense.User = product["User"].Value;
                    this.cachedLicense.Key = product["Key"].Value;
                    this.cachedLicense.IsBase = product["IsBase"].AsBool;
                    this.cachedLicense.IsBusiness = product["IsBusiness"].AsBool;
                    this.cachedLicense.IsServer = product["IsServer"].AsBool;
                    this.cachedLicense.IsMarkup = product["IsMarkup"].AsBool;
                    this.cachedLicense.IsAPI = product["IsAPI"].AsBool;
                    this.cachedLicense.IsFormfields = product["IsFormfields"].AsBool;
                }
            }
            return this.cachedLicense;
        }

        public int checkLicense(string user, string key)
        {
            return converter_.checkLicense(user, key);
        }

        public int verifyCertificatePassword(string file, string pw)
        {
            return converter_.verifyCertificatePassword(file, pw);
        }

        public bool setLicense(string user, string key, bool forAll)
        {
            return converter_.setLicense(user, key, forAll);
        }

        public string getProductNameAndVersion()
        {
            string nameVersion = "";
            converter_.getVersionText(ref nameVersion);
            return nameVersion;
        }

        public string getPlainVersion()
        {
            string version = "";
            converter_.getPlainVersion(ref version);
            return version;
        }

        public IntPtr Job
        {
            get { return job_; }
        }

        /// <summary>
        /// True only for a job this instance created.
        /// </summary>
        private bool needToDelete_ = false;

        /// <summary>
        /// job_ is zeroed after freeing, so Job no longer hands out the freed handle.
        /// </summary>
        public void dispose()
        {
            if (needToDelete_)
            {
                converter_.freeJob(ref job_);
                job_ = IntPtr.Zero;
                needToDelete_ = false;
            }
        }

        public List<string> getSubkeys(string path)
        {
            // For example, path "Profiles" queries "Profiles/.keys()". A reply of "a;b" gives
            // ["a","b"], and an empty or whitespace reply gives an empty list.
            string keys = path + "/.keys()";
            string res = getProperty(keys);
            if (string.IsNullOrWhiteSpace(res))
            {
                return new List<string>();
            }

            return new List<string>(res.Split(';'));
        }

        public string getProperty(params string[] path)
        {
            string total_path = string.Join("/", path);
            return converter_.getJobProperty(job_, total_path, 1024);
        }

        /// <summary>
        /// For example, ("Job","Configuration","X") reads "Job/Configuration/X/.isModified()". Only
        /// an exact "1" counts as modified.
        /// </summary>
        public bool propertyIsModified(params string[] path)
        {
            var all_path = new List<string>(path);
            all_path.Add(".isModified()");
            string total_path = string.Join("/", all_path.ToArray());
            return converter_.getJobProperty(job_, total_path, 1024) == "1";
        }

        /// <summary>
        /// Appends ".isLocked()" like propertyIsModified: true when the setting is locked by the
        /// administrator.
        /// </summary>
        public bool propertyIsLocked(params string[] path)
        {
            // The path is joined first and then joined again with the suffix, so ("A","B") reads
            // "A/B/.isLocked()".
            return getProperty(string.Join("/", path), ".isLocked()") == "1";
        }

        public string getMachineId()
        {
            return getProperty("other:MachineId");
        }

        public bool isFreewareLimitExceeded()
        {
            return getPropertyAsBool("other:FreewareLimitExceeded");
        }

        /// <summary>
        /// Counts one more use of the named statistic; syncStats persists the counters.
        /// </summary>
        public bool incStat(string name)
        {
            // The statistic name is written to other:Statistic before the incstat command runs, so
            // its argument is in place first.
            setProperty("other:Statistic", name);
            return execute("incstat");
        }

        public bool syncStats()
        {
            return execute("syncstats");
        }

        public bool copyProperties(string copyTo, string copyFrom)
        {
            return converter_.copyProperties(job_, copyTo, copyFrom);
        }

        public TEnum getPropertyAsEnum<TEnum>(params string[] path) where TEnum : struct
        {
            string total_path = string.Join("/", path);
            return new SettingsProperty(converter_.getJobProperty(job_, total_path, 1024), false).asEnum<TEnum>();
        }

        public bool getPropertyAsBool(params string[] path)
        {
            string total_path = string.Join("/", path);
            // Any reply other than exactly "1", including "" or "true", gives false.
            return converter_.getJobProperty(job_, total_path, 1024) == "1";
        }

        public int getPropertyAsNumber(params string[] path)
        {
            string total_path = string.Join("/", path);
            // int.Parse throws FormatException on empty or non-numeric text and OverflowException
            // on values outside the int range.
            return int.Parse(converter_.getJobProperty(job_, total_path, 1024));
        }

        public bool saveGlobalConfig()
        {
            // Here a return of 0 means success, while execute treats any nonzero return as
            // success.
            return converter_.saveGlobalConfig(job_) == 0;
        }

        public bool execute(string type)
        {
            return converter_.execute(job_, type) != 0;
        }

        public bool setProperty(string[] path, string value)
        {
            // A null value is sent as an empty string.
            if(value == null)
            {
                value = "";
            }
            string total_path = string.Join("/", path);
            return converter_.setJobProperty(job_, total_path, value) == 0;
        }

        public bool setProperty(string[] path, int value)
        {
            return setProperty(path, value.ToString());
        }

        public bool setProperty(string[] path, float value)
        {
            // Formats with the invariant culture, so the decimal separator is always '.'.
            return setProperty(path, value.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        public bool setProperty(string[] path, bool value)
        {
            return setProperty(path, value ? "1" : "0");
        }

        /// <summary>
        /// Sets Group/Name, for the callers that name the two parts apart.
        /// </summary>
        public bool setProperty(string Group, string Name, string value) => setProperty(new[] { Group, Name }, value);

        public bool setProperty(string Group, string Name, int value) => setProperty(new[] { Group, Name }, value);

        public bool setProperty(string Group, string Name, bool value) => setProperty(new[] { Group, Name }, value);

        /// <summary>
        /// Not recommended as it is easy to mistake Property() with Property(value).
        /// </summary>
        public bool setProperty(string path, string value)
        {
            if (value == null)
            {
                value = "";
            }
            // The path is passed exactly as given, with no joining.
            return converter_.setJobProperty(job_, path, value) == 0;
        }

        public bool setProperty(string path, int value)
        {
            return setProperty(path, value.ToString());
        }

        public bool setProperty(string path, bool value)
        {
            return setProperty(path, value ? "1" : "0");
        }

        public bool getJobPropertyAsBool(string profileId, string property)
        {
            string value = getJobProperty(profileId, property);
            return value == "1";
        }

        public TEnum getJobPropertyAsEnum<TEnum>(string profileId, string property) where TEnum : struct
        {
            string value = getJobProperty(profileId, property);
            return new SettingsProperty(value, false).asEnum<TEnum>();
        }

        /// <summary>
        /// For property "X", Job/Configuration/X is used when its ".isModified()" reads "1".
        /// Otherwise Profiles/&lt;profileId&gt;/Configuration/X is used.
        /// </summary>
        public string getJobProperty(string profileId, string property)
        {
            if (propertyIsModified("Job", "Configuration", property))
            {
                return getProperty("Job", "Configuration", property);
            }
            else
            {
                return getProperty("Profiles", profileId, "Configuration", property);
            }
        }

        public ObservableCollection<T> getJobPropertyArray<T>(string profileId, string path, bool forceProfileConfig,
                                   params string[] keys) where T : ArrayBase, new()
        {
            ObservableCollection<T> items = new ObservableCollection<T>();
            string actualPath;
            // forceProfileConfig skips the job-level override even when that copy is modified.
            if (propertyIsModified("Job", "Configuration", path) && !forceProfileConfig)
            {
                actualPath = "Job/Configuration/" + path;
            }
            else
            {
                actualPath = "Profiles/" + profileId + "/Configuration/" + path;
            }
            // ".size()" must return an integer or int.Parse throws. With size 2 and keys
            // {"A","B"}, the reads are path[0]/A, path[0]/B, path[1]/A and path[1]/B, giving one
            // item per index.
            int size = int.Parse(getProperty(actualPath + "/.size()"));
            for (int i = 0; i < size; i++)
            {
                T item = new T();
                for (int k = 0; k < keys.Length; k++)
                {
                    var value = getProperty(actualPath + "[" + i.ToString() + "]/" + keys[k]);
                    item.setElement(keys[k], value);
                }
                items.Add(item);
            }
            return items;
        }

        /// <summary>
        /// What the save workflow can do with an existing file, in FileExists order, so that an
        /// option's position is the FileExistsAction value it stands for.
        /// </summary>
        public List<OverWritingOption> OverWritingOptions => EnumUtils.GetObservableEnumT<FileExists>().Select(A => new OverWritingOption(A)).ToList();

        /// <summary>
        /// The machine's printers as Utils.Printers lists them; empty when it finds none.
        /// </summary>
        public List<PrinterEntry> Printers => (Utils.Printers.EnumPrinters() ?? new Utils.Printers.PRINTER_INFO_2[0]).Select(P => new PrinterEntry(P.pPrinterName)).ToList();

        public void setPropertyArray<T>(string path, ObservableCollection<T> c, params string[] keys) where T : ArrayBase, new()
        {
            // Clearing first removes stored entries beyond c.Count. Each element's keys are then
            // written at "path[i]/key".
            setProperty(path + "/.clear()", "");
            for (int i = 0; i < c.Count; i++)
            {
                for (int k = 0; k < keys.Length; k++)
                {
                    var value = c[i].getElement(keys[k]);
                    setProperty(path + "[" + i.ToString() + "]/" + keys[k], value);
                }
            }
        }
    }

    /// <summary>
    /// One action for an existing file: its FileExistsAction value and the label the save dialog
    /// gives it.
    /// </summary>
    public class OverWritingOption
    {
        /// <summary>
        /// Stores the enum as its int value, so the option's number is what gets saved.
        /// </summary>
        public OverWritingOption(FileExists Action)
        {
            OptionValue = (int)Action;
        }

        public int OptionValue { get; }

        /// <summary>
        /// The key is "FileExists" followed by the enum member name converted back from
        /// OptionValue, and it is looked up again on each read.
        /// </summary>
        public string OptionLabel => LocalizationManager.Instance.GetLocalizedString("FileExists" + (FileExists)OptionValue);
    }

    /// <summary>
    /// A printer by the name that is stored and shown.
    /// </summary>
    public class PrinterEntry
    {
        public PrinterEntry(string Name)
        {
            NameString = Name;
        }

        public string NameString { get; }

        /// <summary>
        /// Shows the same name that is stored.
        /// </summary>
        public string DisplayNameString => NameString;
    }
}
