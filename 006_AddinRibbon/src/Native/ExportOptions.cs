/*
 * Holds the inputs and outputs of one export as plain field pairs with no validation. The caller
 * fills ExportOptions, and PdfExporter.BuildXmlPayload copies several of its values into a new
 * ExportResult before adding what the brewer add-in reports. Getters hand out the stored
 * dictionaries, lists and JSON objects themselves, so callers fill them in place with Add rather
 * than through setters. Until set, strings hold StringTable.Text1(), copy counts are 1 and window
 * handles are IntPtr.Zero.
 */
using System;
using System.Collections.Generic;
using AddinRibbon.Interfaces;
using AddinRibbon.Saving;
using App.Strings;
using Alvavex.Wrappers.BrewerApi;
using SimpleJSON;

namespace AddinRibbon.Native {
  internal class ExportOptions {
    /// <summary>
    /// The exporter tests these flags with HasFlag for HybridPDF, EInvoice and FormFields, and
    /// copies them unchanged into the result's save modifiers.
    /// </summary>
    private Modifier modifier;
    private System.Resources.ResourceManager resourceManager;
    /// <summary>
    /// The exporter calls members on this without a null check, so it must be set before
    /// PdfExporter.Export runs. The interfaces it also implements decide which extra settings are
    /// gathered.
    /// </summary>
    private IAlvavexPdfBrewerAddIn brewerAddIn;
    /// <summary>
    /// Every pair is copied into the result with Dictionary.Add before the exporter adds its own
    /// keys such as AddinTitle or DrawShape. A key that is present here and produced again makes
    /// the export throw ArgumentException.
    /// </summary>
    private Dictionary<AlvavexProperty, string> addinBrewerProperties = new Dictionary<AlvavexProperty, string>();
    /// <summary>
    /// The result receives this same object by reference, so flags the exporter adds to the
    /// result's form options are also visible here.
    /// </summary>
    private JSONObject payload = new JSONObject();
    /// <summary>
    /// Used to centre the progress dialog and, cast to int, to look up the owning process id stored
    /// in the result.
    /// </summary>
    private IntPtr windowHandle = IntPtr.Zero;
    /// <summary>
    /// The exporter reads the first input entry only while this is true. On the alternate path it
    /// calls First() with no count check, so when this is true the list must not be empty.
    /// </summary>
    private bool hasInputFile;
    /// <summary>
    /// Starts with a single entry flagged true. The exporter reads only Item1 of the first entry
    /// and never the flag.
    /// </summary>
    private System.Collections.Generic.List<Tuple<string, bool>> workSheetInformations = new List<Tuple<string, bool>>() { new Tuple<string, bool>(StringTable.Text375(), true) };
    private bool hasRichMedia;
    private bool usesOpenMode;
    /// <summary>
    /// Passed to the dialog-centring call and copied into the result's saved flag.
    /// </summary>
    private bool isInteractive;
    private string sourceName = StringTable.Text1();
    private int copyCount = 1;

    public Modifier GetModifiers() => modifier;

    public void SetModifiers(Modifier value) => modifier = value;

    public System.Resources.ResourceManager GetResources() => resourceManager;

    public void SetResources(System.Resources.ResourceManager value) => resourceManager = value;

    public IAlvavexPdfBrewerAddIn GetBrewerAddIn() => brewerAddIn;

    public void SetBrewerAddIn(IAlvavexPdfBrewerAddIn value) => brewerAddIn = value;

    public Dictionary<AlvavexProperty, string> GetAlvavexProperties() => addinBrewerProperties;

    public void SetAlvavexProperties(Dictionary<AlvavexProperty, string> value) => addinBrewerProperties = value;

    public JSONObject GetFormOptions() => payload;

    public void SetFormOptions(JSONObject value) => payload = value;

    public IntPtr GetWindowHandle() => windowHandle;

    public void SetWindowHandle(IntPtr value) => windowHandle = value;

    public bool GetHasInputFile() => hasInputFile;

    public void SetHasInputFile(bool value) => hasInputFile = value;

    public List<Tuple<string, bool>> GetInputFiles() => workSheetInformations;

    public void SetInputFiles(List<Tuple<string, bool>> value) => workSheetInformations = value;

    public bool GetHasRichMedia() => hasRichMedia;

    public void SetHasRichMedia(bool value) => hasRichMedia = value;

    public bool GetUsesOpenMode() => usesOpenMode;

    public void SetUsesOpenMode(bool value) => usesOpenMode = value;

    public bool GetIsInteractive() => isInteractive;

    public void SetIsInteractive(bool value) => isInteractive = value;

    public string GetSourceName() => sourceName;

    public void SetSourceName(string value) => sourceName = value;

    public int GetCopyCount() => copyCount;

    public void SetCopyCount(int value) => copyCount = value;
  }

  /// <summary>
  /// Filled field by field by PdfExporter.BuildXmlPayload on a worker thread, then returned from
  /// Export once the progress dialog closes.
  /// </summary>
  internal class ExportResult {
    private System.Resources.ResourceManager resourceManager;
    /// <summary>
    /// Set only when the EInvoice modifier is present; the as-cast leaves it null when the add-in
    /// does not implement IEInvoiceAddIn.
    /// </summary>
    private IEInvoiceAddIn eInvoiceAddIn;
    /// <summary>
    /// Receives the id from GetWindowThreadProcessId for the options' window, written as a decimal
    /// string.
    /// </summary>
    private string processId = StringTable.Text1();
    /// <summary>
    /// Properties for the converter; keys are added with Add, so each AlvavexProperty may appear
    /// only once per export.
    /// </summary>
    private Dictionary<AlvavexProperty, string> addinBrewerProperties = new Dictionary<AlvavexProperty, string>();
    private Dictionary<AlvavexProperty, string> documentProperties = new Dictionary<AlvavexProperty, string>();
    private string fileName = StringTable.Text1();
    private string directory = StringTable.Text1();
    /// <summary>
    /// Each export branch may set this. On the non-alternate path, if it is still null or empty
    /// afterwards, the exporter asks the add-in's GetPDF for it.
    /// </summary>
    private string pdfPath = StringTable.Text1();
    private string rtfContent = StringTable.Text1();
    /// <summary>
    /// On the metadata path this holds what GetPDF returned, while the PDF path itself is derived
    /// from the temp folder and file name.
    /// </summary>
    private string extraText = StringTable.Text1();
    private List<string> messages = new List<string>();
    private string sourceName = StringTable.Text1();
    private IntPtr windowHandle = IntPtr.Zero;
    private bool isSaved;
    private Modifier saveModifiers;
    private string tempFolder = StringTable.Text1();
    /// <summary>
    /// Set only when the HybridPDF modifier is present.
    /// </summary>
    private string hybridSource = StringTable.Text1();
    private int copyCount = 1;
    private JSONObject payload = new JSONObject();
    /// <summary>
    /// Mirrors the options' input-file flag on the non-alternate path, not whether any form fields
    /// were exported.
    /// </summary>
    private bool hasFormFields;

    public System.Resources.ResourceManager GetResources() => resourceManager;

    public void SetResources(System.Resources.ResourceManager value) => resourceManager = value;

    public IEInvoiceAddIn GetEInvoiceAddIn() => eInvoiceAddIn;

    public void SetEInvoiceAddIn(IEInvoiceAddIn value) => eInvoiceAddIn = value;

    public string GetProcessId() => processId;

    public void SetProcessId(string value) => processId = value;

    public Dictionary<AlvavexProperty, string> GetAlvavexProperties() => addinBrewerProperties;

    public void SetAlvavexProperties(Dictionary<AlvavexProperty, string> value) => addinBrewerProperties = value;

    public Dictionary<AlvavexProperty, string> GetDocumentProperties() => documentProperties;

    public void SetDocumentProperties(Dictionary<AlvavexProperty, string> value) => documentProperties = value;

    public string GetFileName() => fileName;

    public void SetFileName(string value) => fileName = value;

    public string GetDirectory() => directory;

    public void SetDirectory(string value) => directory = value;

    public string GetPdfPath() => pdfPath;

    public void SetPdfPath(string value) => pdfPath = value;

    public string GetRtfContent() => rtfContent;

    public void SetRtfContent(string value) => rtfContent = value;

    public string GetExtraText() => extraText;

    public void SetExtraText(string value) => extraText = value;

    public List<string> GetMessages() => messages;

    public void SetMessages(List<string> value) => messages = value;

    public string GetSourceName() => sourceName;

    public void SetSourceName(string value) => sourceName = value;

    public IntPtr GetWindowHandle() => windowHandle;

    public void SetWindowHandle(IntPtr value) => windowHandle = value;

    public bool GetIsSaved() => isSaved;

    public void SetIsSaved(bool value) => isSaved = value;

    public Modifier GetSaveModifiers() => saveModifiers;

    public void SetSaveModifiers(Modifier value) => saveModifiers = value;

    public string GetTempFolder() => tempFolder;

    public void SetTempFolder(string value) => tempFolder = value;

    public string GetHybridSource() => hybridSource;

    public void SetHybridSource(string value) => hybridSource = value;

    public int GetCopyCount() => copyCount;

    public void SetCopyCount(int value) => copyCount = value;

    public JSONObject GetFormOptions() => payload;

    public void SetFormOptions(JSONObject value) => payload = value;

    public bool GetHasFormFields() => hasFormFields;

    public void SetHasFormFields(bool value) => hasFormFields = value;
  }
}
