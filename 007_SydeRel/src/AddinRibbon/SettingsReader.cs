/*
 * Loads add-in settings from two JSON files into a shared instance that is created on first use,
 * and describes named e-invoice aliases. Defaults sit in the property initializers. ReadSettings
 * parses the driver configuration under the system directory first and the per-user file under
 * application data second, so keys in the per-user file win. Each parsed root goes through
 * FillSettings, which applies top-level keys and then the nested Addin object. Keys that are
 * absent leave the current value untouched.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SimpleJSON;

namespace AddinRibbon
{
	/// <summary>
	/// A named e-invoice format choice. Its Id is always the given id with an "A" prefix.
	/// </summary>
	public class EInvoiceAlias
	{
		public string Id { get; }
		public string Name { get; }
		public EInvoiceFormat Format { get; }

		public EInvoiceAlias(string Id, string Name, EInvoiceFormat Format)
		{
			this.Id = "A" + Id;
			this.Name = Name;
			this.Format = Format;
		}

		/// <summary>
		/// Without an id, a fresh GUID is used, so such an alias gets a different Id every time it
		/// is constructed.
		/// </summary>
		public EInvoiceAlias(string Name, EInvoiceFormat Format) : this(Guid.NewGuid().ToString(), Name, Format) { }
	}

	public class SettingsReader
	{
		private static SettingsReader InternalInstance;


		public string UIColorMain { get; internal set; } = "#FF961E29";

		public bool ViewPdfUaButton { get; internal set; } = true;

		public bool ViewEInvoiceWizard { get; internal set; } = true;

		public int PaymentTypeCode { get; internal set; } = 30;
		public string LicenseCompany { get; internal set; } = "";
		public string LicenseKey { get; internal set; } = "";

		public List<EInvoiceAlias> InvoiceAliases { get; internal set; } = new List<EInvoiceAlias>();

		public string SelectedInvoice { get; internal set; } = "";


		public bool ShowNews { get; internal set; } = true;


		/// <summary>
		/// The instance is created on first access, and its constructor reads both files, so the
		/// first caller pays for the file reads.
		/// </summary>
		public static SettingsReader Instance
		{
			get
			{
				if (InternalInstance == null)
				{
					InternalInstance = new SettingsReader();
				}
				return InternalInstance;
			}
		}

		private SettingsReader()
		{
			ReadSettings();
		}

		public void ReadSettings()
		{
			string DriverConf = Path.Combine(Environment.SystemDirectory, "spool", "drivers", "x64", "3", "CIBpdf_3.conf");
			// Either file may be missing; each one is applied only if it exists.
			if (File.Exists(DriverConf))
			{
				FillSettings(JSON.Parse(File.ReadAllText(DriverConf)));
			}
			string GlobalConfigPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ALVAVEX software GmbH", "ALVAVEX pdf brewer", "Global.config.json.txt");
			if (File.Exists(GlobalConfigPath))
			{
				FillSettings(JSON.Parse(File.ReadAllText(GlobalConfigPath)));
			}
		}

		private void FillSettings(JSONNode Node)
		{
			// A null parse result is skipped, leaving earlier values in place.
			if (Node != null)
			{
				FillFirstLevelSettings(Node);
				FillAddinInfo(Node);
			}
		}


		public CheckBoxStyle CheckBoxStyle { get; internal set; }

		public bool AddinHybrid { get; internal set; }
		public bool AddinForms { get; internal set; }
		public bool AddinEInvoice { get; internal set; }

		public bool TracesEnabled { get; internal set; }

		public EInvoiceFormat InvoiceType { get; internal set; }

		private void FillFirstLevelSettings(JSONNode Node)
		{
			// Only values starting with '#' are taken. Seven characters gain an opaque alpha, e.g.
			// "#961E29" becomes "#FF961E29"; nine characters are kept as they are; any other
			// length is ignored.
			if (!string.IsNullOrWhiteSpace(Node["UIColorMain"].Value))
			{
				string UIColor = Node["UIColorMain"];
				if (UIColor[0] == '#')
				{
					if (UIColor.Length == 7)
					{
						UIColorMain = "#FF" + UIColor.Substring(1);
					}
					else if (UIColor.Length == 9)
					{
						UIColorMain = UIColor;
					}
				}
			}
			// Once either file names a trace file, tracing stays on; no key turns it off again.
			if ((!TracesEnabled) && (!string.IsNullOrWhiteSpace(Node["TraceFilename"].Value)))
			{
				TracesEnabled = true;
			}
			if (Node["LicenseCompany"] != null)
			{
				LicenseCompany = Node["LicenseCompany"];
			}
			if (Node["LicenseKey"] != null)
			{
				LicenseKey = Node["LicenseKey"];
			}
		}

		private void FillAddinInfo(JSONNode Node)
		{
			// All per-feature options live in the Addin object. If it is missing or is not an
			// object, none of them is applied, and neither is the selection check at the end.
			if (Node["Addin"] != null && Node["Addin"].IsObject)
			{
				JSONObject Addin = Node["Addin"].AsObject;
				if (Addin["PdfUAEnabled"] != null)
				{
					ViewPdfUaButton = Addin["PdfUAEnabled"].AsBool;
				}
				if (Addin["AddinHybrid"] != null)
				{
					AddinHybrid = Addin["AddinHybrid"].AsBool;
				}
				if (Addin["AddinForms"] != null)
				{
					AddinForms = Addin["AddinForms"].AsBool;
				}
				if (Addin["AddinEInvoice"] != null)
				{
					AddinEInvoice = Addin["AddinEInvoice"].AsBool;
				}
				if (Addin["CheckBoxStyle"] != null)
				{
					// The stored integer is cast straight to the enum, matching the integer that
					// SaveFormSettings writes.
					CheckBoxStyle = (CheckBoxStyle)Addin["CheckBoxStyle"].AsInt;
				}
				if (Addin["PaymentTypeCode"] != null)
				{
					PaymentTypeCode = Addin["PaymentTypeCode"].AsInt;
				}
				if (Addin["InvoiceType"] != null)
				{
					InvoiceType = (EInvoiceFormat)Addin["InvoiceType"].AsInt;
				}
				if (Addin["ShowEInvoiceWizard"] != null)
				{
					ViewEInvoiceWizard = Addin["ShowEInvoiceWizard"].AsBool;
				}
				if (Addin["SelectedInvoice"] != null)
				{
					SelectedInvoice = Addin["SelectedInvoice"];
				}
				if (Addin["ShowNews"] != null)
				{
					ShowNews = Addin["ShowNews"].AsBool;
				}
				if (Addin["InvoiceAliases"] != null && Addin["InvoiceAliases"].IsArray)
				{
					foreach (JSONNode Entry in Addin["InvoiceAliases"].AsArray)
					{
						// Entries that lack a string Name or a numeric InvoiceType are skipped
						// without notice; valid entries are appended to the list.
						if (Entry.IsObject && Entry["Name"] != null && Entry["Name"].IsString && Entry["InvoiceType"] != null && Entry["InvoiceType"].IsNumber)
						{
							InvoiceAliases.Add(new EInvoiceAlias(Entry["Name"], (EInvoiceFormat)Entry["InvoiceType"].AsInt));
						}
					}
				}
				// Clears a selection that names no loaded alias. Example: SelectedInvoice "X" with
				// aliases "A" and "B" becomes empty.
				if (InvoiceAliases.FirstOrDefault((EInvoiceAlias A) => A.Name == SelectedInvoice) == null)
				{
					SelectedInvoice = "";
				}
			}
		}
	}
}
