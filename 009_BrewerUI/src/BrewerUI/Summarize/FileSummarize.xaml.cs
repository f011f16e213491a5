/*
 * Hosts a window that summarizes a PDF or text file with a chosen language model and shows the
 * result as HTML in a WebView2 control. On load it starts the first summary while the browser
 * control initializes. For PDFs, that summary may first offer OCR through an external converter
 * process. Once loaded, changes to language, length, model or custom prompt in the view model save
 * the settings and request a new summary through GetSummaryFromInput, which serves repeats from a
 * cache keyed by Settings. CurrentResult holds the summary on screen and feeds the copy and
 * save-as-PDF actions. SummaryProperties.ApplySummaryProperties fills in the request for both job
 * types.
 */
using Alvavex.UI.Neo;
using Alvavex.Wrappers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using BrewerUI.Localization;
using BrewerUI.Utils;
using Microsoft.Web.WebView2.Core;
using Process = System.Diagnostics.Process;

namespace BrewerUI.Summarize;

public partial class FileSummarize : WindowNeo
{
    /// <summary>
    /// The summary currently displayed, read by the copy and save handlers; it stays empty until
    /// the first summary arrives.
    /// </summary>
    private Results               CurrentResult = Results.Empty;
    /// <summary>
    /// Holds only successful results, so a failed request with the same settings runs the job
    /// again; lookup relies on Settings.Equals and GetHashCode.
    /// </summary>
    private Dictionary<Settings, Results> Cache = new();
    /// <summary>
    /// Reads the Trace setting once, on first use inside a summary job, and reuses it afterwards.
    /// </summary>
    private Lazy<string>          Trace;
    private FileSummarizeViewModel VM;
    private ProxyFrameworkElement WindowTitleHandler;
    private SettingsConnector     Connector;
    private bool                  IsAdvancedOpen;

    public FileSummarize(SettingsConnector Connector, string File, string Name)
    {
        this.Connector = Connector;
        // Only the lambda reads Connector through a null check; the rest of the constructor
        // dereferences it directly.
        Trace = new Lazy<string>(() => Connector?.getProperty("Trace"));

        InitializeComponent();

        VM = new FileSummarizeViewModel(File, Name);
        // Runs before DataContext is set and before VMSettingsChanged is attached, so restoring
        // stored values does not start a summary or write the settings back.
        LoadSettings();
        DataContext = VM;
        ProxyFrameworkElement.Builder(ref WindowTitleHandler, Strings.LogoSpace, UpdateTitle, true);

        // When product windows are disabled, the logo loses its hand cursor and its click handler.
        if (!Connector.getPropertyAsBool("ShowProductWindows"))
        {
            Logo.Cursor = null;
            Logo.MouseUp -= VisitBrewerMouseUp;
        }

        Loaded               += FileSummarizeLoaded;
        VM.PropertyChanged   += VMSettingsChanged;
    }

    private async void FileSummarizeLoaded(object sender, RoutedEventArgs e)
    {
        // Unsubscribes first so the WebView2 setup and the initial summary run only once per
        // window.
        Loaded -= FileSummarizeLoaded;

        string UserDataFolder = Path.Combine(Path.GetTempPath(), BrewerPaths.Name, Strings.SummaryFolderName, "WebView2");
        // Started before the environment is awaited, so the OCR offer and the summary job overlap
        // with WebView2 initialization.
        var GetInitialSummaryTask = InitialTask();
        var EnsureCoreWebView2Task = SummaryBox.EnsureCoreWebView2Async(await CoreWebView2Environment.CreateAsync(null, UserDataFolder));
        await Task.WhenAll(EnsureCoreWebView2Task, GetInitialSummaryTask);
        // These settings need CoreWebView2, which exists only after EnsureCoreWebView2Async
        // completes.
        SummaryBox.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = false;
        SummaryBox.CoreWebView2.Settings.AreDevToolsEnabled               = false;
        SummaryBox.CoreWebView2.Settings.AreDefaultContextMenusEnabled    = false;
        SummaryBox.CoreWebView2.Profile.PreferredColorScheme              = CoreWebView2PreferredColorScheme.Light;
        // Reading Result does not block here, because WhenAll has already awaited this task.
        CurrentResult = GetInitialSummaryTask.Result;
        Navigate(CurrentResult.Html);
    }

    private async Task<Results> InitialTask()
    {
        // The extension test ignores case, so ".PDF" also triggers the OCR check.
        if (Path.GetExtension(VM.File).ToLower() == ".pdf")
        {
            await OfferOCR();
        }

        return await GetSummaryFromInput(VM.GetSettings());
    }

    private async Task OfferOCR()
    {
        using var Job = new AlvavexPdfToolbox2Job();
        Job.SetProperty(AlvavexProperty.LicenseCompany, ToolboxLicense.GetCompany());
        Job.SetProperty(AlvavexProperty.LicenseKey, ToolboxLicense.GetKey());
        Job.SetProperty(AlvavexProperty.InputFilename, VM.File);
        Job.Execute();
        // The toolbox returns JSON. The prompt appears only when both isDigitalBorn and inError
        // are present as booleans and both are false. Missing fields, other types or an error flag
        // skip OCR silently.
        var IsDigitalBorn = SimpleJSON.JSON.Parse(Job.GetProperty(AlvavexProperty.IsDigitalBorn));
        if (IsDigitalBorn.IsObject && IsDigitalBorn["isDigitalBorn"] != null && IsDigitalBorn["isDigitalBorn"].IsBoolean &&
            IsDigitalBorn["inError"] != null && IsDigitalBorn["inError"].IsBoolean && !IsDigitalBorn["isDigitalBorn"].AsBool && !IsDigitalBorn["inError"].AsBool)
        {
            var ContinueOCR = await DialogOverlay.ShowMessage(this, Strings.PdfNotDigitallyBorn, Strings.ThisLooksLikeAScannedDocument,
                                                              Strings.Yes, Strings.No);

            // The result 0 is treated as the first button passed, Yes.
            if (ContinueOCR == 0)
            {
                var OCRdFile = await ExcuteOCR();
                // If the converter gave no path or the file does not exist, VM.File keeps the
                // original PDF.
                if (!string.IsNullOrWhiteSpace(OCRdFile) && File.Exists(OCRdFile))
                {
                    VM.File = OCRdFile;
                }
            }
        }
    }

    private async Task<string> ExcuteOCR()
    {
        string OCRdFile = null;
        DialogOverlayIndeterminateResult ProgressOverlay = null;
        try
        {
            VM.Working      = true;
            ProgressOverlay = DialogOverlay.ShowIndeterminateProgress(this, Strings.PreparingTheSummary);

            // The input path and window handle are read on the UI thread before the work moves to
            // a background thread.
            var InputFile = VM.File;
            var Hwnd      = new System.Windows.Interop.WindowInteropHelper(this).Handle;

            await Task.Run(() =>
            {
                var OCRProcess = new Process();
                OCRProcess.StartInfo.UseShellExecute        = false;
                OCRProcess.StartInfo.RedirectStandardOutput = true;
                OCRProcess.StartInfo.FileName               = AlvavexPdfBrewerApiLibrary.GetConverterExePath();
                OCRProcess.StartInfo.Arguments              = string.Format(Strings.ConvertInputToItemWithProfileAndWait, Hwnd, InputFile);
                OCRProcess.Start();
                // Reading all of standard output before WaitForExit keeps the child from blocking
                // on a full output pipe. The trimmed output is taken as the path of the OCR
                // result.
                OCRdFile = OCRProcess.StandardOutput.ReadToEnd().Trim();
                OCRProcess.WaitForExit();
            });
        }
        catch (Exception e)
        {
            // Failures are only logged, and the method returns null, which OfferOCR treats as no
            // OCR result.
            QuickLogger.LogError(Strings.CouldNotOCRTheDocumentBecauseOf + e);
        }
        finally
        {
            VM.Working = false;
            // The overlay may be null if showing it threw, so a completed task is awaited instead.
            await (ProgressOverlay?.StopAsync() ?? Task.CompletedTask);
        }

        return OCRdFile;
    }

    private async Task<Results> GetSummaryFromInput(Settings CacheKey)
    {
        try
        {
            VM.Working = true;
            // A cache hit returns at once, and the outer finally still clears Working.
            if (Cache.TryGetValue(CacheKey, out var cachedResults))
            {
                return cachedResults;
            }

            // The background lambda assigns these locals. If the job throws before assigning them,
            // they stay empty and are returned as is.
            string     Markdown = string.Empty;
            string     Html     = string.Empty;
            DialogOverlayIndeterminateResult ProgressOverlay         = null;

            bool HadError = false;
            try
            {
                ProgressOverlay = DialogOverlay.ShowIndeterminateProgress(this, Strings.SummarizingTheInput);
                await Task.Run(() =>
                {
                    // Only .pdf and .txt are handled; any other extension throws, which the catch
                    // below turns into the error dialog.
                    var Extension = Path.GetExtension(VM.File).ToLower();
                    if (Extension == ".pdf")
                    {
                        using var Job = new AlvavexPdfToolbox2Job();
                        if (!string.IsNullOrWhiteSpace(Trace.Value))
                        {
                            BrewerPaths.EnsureLogsDir();
                            // Trace output goes to a log file whose name is formatted with the
                            // current time, so each run writes a new file.
                            Job.SetProperty(AlvavexProperty.TraceFilename, BrewerPaths.LogsDir + string.Format(Strings.YourBrewerylogTxt, DateTime.Now));
                        }
                        Job.SetProperty(AlvavexProperty.LicenseCompany, ToolboxLicense.GetCompany());
                        Job.SetProperty(AlvavexProperty.LicenseKey, ToolboxLicense.GetKey());
                        Job.SetProperty(AlvavexProperty.InputFilename, VM.File);

                        (Markdown, Html) = SummaryProperties.ApplySummaryProperties(Job.SetProperty, Job.GetProperty, CacheKey, VM, Connector, Job.Execute);
                    }
                    else if (Extension == ".txt")
                    {
                        using var Job = new TextToolboxJob();
                        if (!string.IsNullOrWhiteSpace(Trace.Value))
                        {
                            BrewerPaths.EnsureLogsDir();
                            Job.SetProperty(TextToolboxProperty.TraceFilename, BrewerPaths.LogsDir + string.Format(Strings.YourBrewerylogTxt, DateTime.Now));
                        }
                        Job.SetProperty(TextToolboxProperty.InputFilename, VM.File);

                        (Markdown, Html) = SummaryProperties.ApplySummaryProperties((P, V) => Job.SetProperty(P.GetDescription(), V), P => Job.GetProperty(P.GetDescription()), CacheKey, VM, Connector, Job.Execute);
                    }
                    else
                    {
                        throw new Exception(Strings.ThisFileTypeIsnTCurrentlySupported + VM.File);
                    }

                    // The statistic is counted only when the job returned without throwing. Its
                    // key joins the upper-case language code, the model name and the length value.
                    Connector.incStat(Strings.SummariesRequested + CacheKey.Language.TwoLetterISO + Strings.StatSeparator + CacheKey.LLM.Name + Strings.StatSeparator + CacheKey.Length.Value);
                    Connector.syncStats();
                });
            }
            catch (Exception e)
            {
                HadError = true;
                QuickLogger.LogError(Strings.CouldNotSummarizeTheInputBecauseOf + e);
            }
            finally
            {
                await (ProgressOverlay?.StopAsync() ?? Task.CompletedTask);
            }


            // The error dialog appears only after the progress overlay has been stopped.
            if (HadError)
            {
                await DialogOverlay.ShowErrorMessage(this, Strings.WeRanIntoAProblemGeneratingTheSummary, Strings.SorryAboutThatPleaseTryAgain);
            }

            var Results = new Results(Markdown, Html);
            if (!HadError)
            {
                // Adding follows the earlier TryGetValue miss. Two overlapping requests with equal
                // settings could both reach this point.
                Cache.Add(CacheKey, Results);
            }
            return Results;
        }
        finally
        {
            VM.Working = false;
        }
    }

    private void LoadSettings()
    {
        var Model = Connector.getProperty("Model");
        // Each stored value falls back to its default when missing or when no list entry matches
        // it.
        VM.SelectedModel    = VM.Models.FirstOrDefault(m => m.Name == Model) ?? LLM.Default;

        var LCID = Connector.getPropertyAsNumber("Language");
        VM.SelectedLanguage = VM.Languages.FirstOrDefault(l => l.Culture.LCID == LCID) ?? LanguageItem.Default;

        var Value = Connector.getProperty("Length");
        VM.SelectedLength   = VM.Lengths.FirstOrDefault(L => L.Value == Value) ?? SummaryLength.Default;

        var Prompt = Connector.getProperty("SelectedPrompt");
        // A blank stored prompt leaves VM.SelectedPrompt as the view model sets it.
        if (!string.IsNullOrWhiteSpace(Prompt))
        {
            VM.SelectedPrompt = Prompt;
        }
    }

    private void SaveSettings()
    {
        if (VM.SelectedLanguage is not null)
        {
            Connector.setProperty("Language", VM.SelectedLanguage.Culture.LCID);
        }

        if (VM.SelectedModel is not null)
        {
            Connector.setProperty("Model", VM.SelectedModel.Name);
        }

        if (VM.SelectedLength is not null)
        {
            Connector.setProperty("Length", VM.SelectedLength.Value);
        }

        // A prompt that is blank or equal to the default is stored as empty, so LoadSettings later
        // leaves the view model's own default in place.
        if (!string.IsNullOrWhiteSpace(VM.SelectedPrompt) && VM.SelectedPrompt != VM.DefaultPrompt.Value)
        {
            Connector.setProperty("SelectedPrompt", VM.SelectedPrompt);
        }
        else
        {
            Connector.setProperty("SelectedPrompt", string.Empty);
        }
    }

    public void UpdateTitle()
    {
        // Passed to the proxy builder in the constructor as its update callback; the title is the
        // configured window title plus the proxy's text.
        Title = Connector.getProperty("WindowTitle") + Strings.BrewdashDash + WindowTitleHandler.Content;
    }

    private void VisitBrewerMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
        Process.Start(BrewerPaths.BrewerUri);
    }

    private async void SaveClick(object sender, RoutedEventArgs e)
    {
        System.Windows.Forms.SaveFileDialog SaveDialog = new()
                                                         {
                                                             Filter = "PDF files (*.pdf)|*.pdf",
                                                             FileName = Strings.Summarized + Path.GetFileName(VM.File)
                                                         };
        // Leaves quietly if the dialog is cancelled.
        if (SaveDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;

        var ProgressOverlay = DialogOverlay.ShowIndeterminateProgress(this, Strings.GeneratingPdf);
        try
        {
        await Task.Run(() =>
                       {
                           // A GUID-named temporary folder keeps concurrent saves apart. The
                           // finally below deletes it even when the conversion throws.
                           string tempFolder = Path.Combine(Path.GetTempPath(), BrewerPaths.Name, Guid.NewGuid().ToString());
                           Directory.CreateDirectory(tempFolder);
                           try
                           {
                           string tempHtmlFilePath = Path.Combine(tempFolder, Path.GetFileNameWithoutExtension(VM.File) + Strings.DotHtml);
                           // The conversion reads HTML from a file, so the displayed HTML is
                           // written under the source file's base name first.
                           File.WriteAllText(tempHtmlFilePath, CurrentResult.Html);
                           using (var AlvavexPdfBrewerApiJob = new Alvavex.Wrappers.BrewerApi.AlvavexPdfbrewerApiJob(0))
                           {
                               AlvavexPdfBrewerApiJob.setProperty(Alvavex.Wrappers.BrewerApi.AlvavexProperty.LicenseCompany, BrewerApiLicense.GetCompany());
                               AlvavexPdfBrewerApiJob.setProperty(Alvavex.Wrappers.BrewerApi.AlvavexProperty.LicenseKey, BrewerApiLicense.GetKey());
                               AlvavexPdfBrewerApiJob.setProperty(Alvavex.Wrappers.BrewerApi.AlvavexProperty.InputFilename, tempHtmlFilePath);
                               AlvavexPdfBrewerApiJob.setProperty(Alvavex.Wrappers.BrewerApi.AlvavexProperty.UsedProfile, Strings.BrewerProfileDocompose);
                               AlvavexPdfBrewerApiJob.setProperty(Alvavex.Wrappers.BrewerApi.AlvavexProperty.SaveLocation, Strings.SameAsInput);
                               AlvavexPdfBrewerApiJob.setProperty(Alvavex.Wrappers.BrewerApi.AlvavexProperty.FileExistsAction, Strings.True);
                               AlvavexPdfBrewerApiJob.setProperty(Alvavex.Wrappers.BrewerApi.AlvavexProperty.PdfVersion,       Strings.PDF2_0);
                               AlvavexPdfBrewerApiJob.setProperty(Alvavex.Wrappers.BrewerApi.AlvavexProperty.StartAction,       Strings.StartView);
                               AlvavexPdfBrewerApiJob.setProperty(Alvavex.Wrappers.BrewerApi.AlvavexProperty.FontsEmbedded,     Strings.True);
                               AlvavexPdfBrewerApiJob.setProperty(Alvavex.Wrappers.BrewerApi.AlvavexProperty.FileQuery,         Strings.StartView);
                               // The chosen path is split into file name and directory for the
                               // converter.
                               AlvavexPdfBrewerApiJob.setProperty(Alvavex.Wrappers.BrewerApi.AlvavexProperty.DestinationFilename, Path.GetFileName(SaveDialog.FileName));
                               AlvavexPdfBrewerApiJob.setProperty(Alvavex.Wrappers.BrewerApi.AlvavexProperty.DestinationDirectory, Path.GetDirectoryName(SaveDialog.FileName));
                               AlvavexPdfBrewerApiJob.setProperty(Alvavex.Wrappers.BrewerApi.AlvavexProperty.ApiSynchronization, Strings.StartView);
                               AlvavexPdfBrewerApiJob.setProperty(Alvavex.Wrappers.BrewerApi.AlvavexProperty.SilentError, Strings.True);
                               AlvavexPdfBrewerApiJob.start();
                               AlvavexPdfBrewerApiJob.print();
                           }
                           }
                           finally
                           {
                               if (Directory.Exists(tempFolder)) Directory.Delete(tempFolder, true);
                           }
                       });
        }
        catch (Exception ex)
        {
            // Errors are logged only; the user sees no message, and the overlay is stopped in
            // finally.
            QuickLogger.LogError(ex.ToString());
        }
        finally
        {
            await ProgressOverlay.StopAsync();
        }
    }

    private static string BuildHtmlClipboardFormat(string html)
    {
        string StartFragment = Strings.StartFragmentMarker;
        string EndFragment   = Strings.EndFragmentMarker;
        string CopyThis = StartFragment + html + EndFragment;

        string HeaderFormat = Strings.VersionInfo040EncodingUTF80StartHTMLEndHTMLStartFragmentEndFragment;
        // CF_HTML offsets are UTF-8 byte counts. The header size is measured by formatting it with
        // zeros, which matches the real header only if the format pads each number to a fixed
        // width. For example, with a 105-byte header, a 20-byte start marker and 100 bytes of
        // HTML, the fragment spans bytes 125 to 225.
        var HeaderSize = Encoding.UTF8.GetByteCount(string.Format(HeaderFormat, 0, 0, 0, 0) + Strings.CrLf);
        var FragmentStart = HeaderSize + Encoding.UTF8.GetByteCount(StartFragment);
        var FragmentEnd   = FragmentStart + Encoding.UTF8.GetByteCount(html);
        var HtmlEnd   = HeaderSize + Encoding.UTF8.GetByteCount(CopyThis);
        // The arguments go in the order HTML start, HTML end, fragment start and fragment end.
        // HTML starts right after the header, at HeaderSize.
        return string.Format(HeaderFormat, HeaderSize, HtmlEnd, FragmentStart, FragmentEnd) + Strings.CrLf + CopyThis;
    }

    private void CopyButton(object sender, RoutedEventArgs e)
    {
        DataObject DataObject = new();
        DataObject.SetData(DataFormats.Html, BuildHtmlClipboardFormat(CurrentResult.Html));
        // The plain-text format carries Results.Text, which holds the markdown returned by the
        // job.
        DataObject.SetData(DataFormats.Text, CurrentResult.Text);
        // Passing true asks the clipboard to keep the data after this application exits.
        Clipboard.SetDataObject(DataObject, true);
        Dispatcher.Invoke(() => Toasty.ShowToast(Alvavex.UI.ToastType.Success, Strings.SummaryCopiedToTheClipboard, true));
    }

    private async void VMSettingsChanged(object sender, PropertyChangedEventArgs e)
    {
        // The guard reads as "not loaded, or none of the four watched properties": changes before
        // Loaded and changes to other properties are ignored. The prompt watched here is
        // CustomPrompt, not SelectedPrompt.
        if (!IsLoaded || e.PropertyName != nameof(FileSummarizeViewModel.SelectedLanguage) &&
                         e.PropertyName != nameof(FileSummarizeViewModel.SelectedLength)   &&
                         e.PropertyName != nameof(FileSummarizeViewModel.SelectedModel)    &&
                         e.PropertyName != nameof(FileSummarizeViewModel.CustomPrompt)) 
            return;

        SaveSettings();
        // Settings seen before return from the cache without running a job.
        CurrentResult = await GetSummaryFromInput(VM.GetSettings());
        Navigate(CurrentResult.Html);
    }

    private void PrivacyLinkClick(object sender, RoutedEventArgs e)
    {
        Process.Start(Strings.PrivacyPolicyUrl);
    }

    private void OpenSourceClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
        Process.Start(Strings.FilePathTypeFile, Strings.GetCommandArgs0 +
                                                VM.File               +
                                                Strings.GetCommandArgs1);
    }

    private void Navigate(string Html)
    {
        SummaryBox.NavigateToString(Html);
    }

    private void SummaryBox_NavigationStarting(object sender, CoreWebView2NavigationStartingEventArgs e)
    {
        // Navigations whose URI does not start with Strings.DataText are cancelled. HTTP, HTTPS
        // and mailto links open in the system's default handler, and all other schemes are
        // dropped.
        if (!e.Uri.StartsWith(Strings.DataText, StringComparison.OrdinalIgnoreCase))
        {
            e.Cancel = true;
            if (Uri.TryCreate(e.Uri, UriKind.Absolute, out var LinkUri) &&
                (LinkUri.Scheme == Uri.UriSchemeHttp || LinkUri.Scheme == Uri.UriSchemeHttps || LinkUri.Scheme == Uri.UriSchemeMailto))
            {
                Process.Start(new ProcessStartInfo {FileName = LinkUri.AbsoluteUri, UseShellExecute = true});
            }
        }
    }

    private void AdvancedSettingsClick(object sender, RoutedEventArgs e)
    {
        // The flag allows only one advanced settings window; closing it clears the flag.
        if (IsAdvancedOpen) return;

        IsAdvancedOpen = true;
        var AdvancedSettingsWindow = new AdvancedSettings(Connector, VM) {Owner = this, Icon = Icon};
        AdvancedSettingsWindow.Closed += (_, _) => { IsAdvancedOpen = false; };
        AdvancedSettingsWindow.Show();
    }
}

public class LanguageItem
{
    public LanguageItem(string DisplayName, System.Globalization.CultureInfo Culture)
    {
        this.DisplayName = DisplayName;
        this.Culture     = Culture;
    }

    public string DisplayName { get; }

    public System.Globalization.CultureInfo Culture { get; }

    public string EnglishName => Culture.EnglishName;

    /// <summary>
    /// Upper-cased for the statistics key built after each summary.
    /// </summary>
    public string TwoLetterISO => Culture.TwoLetterISOLanguageName.ToUpper();

    /// <summary>
    /// Falls back to the culture named by Strings.En, shown under the system-default label.
    /// </summary>
    public static LanguageItem Default = new LanguageItem(Strings.SystemDefault, System.Globalization.CultureInfo.GetCultureInfo(Strings.En));
}

/// <summary>
/// Text holds the job's markdown output and Html the rendered summary.
/// </summary>
internal class Results
{
    public Results(string Text, string Html)
    {
        this.Text = Text;
        this.Html = Html;
    }

    public string Text { get; set; }

    public string Html { get; set; }

    public static Results Empty = new Results(string.Empty, string.Empty);
}

public class SummaryLength
{
    public SummaryLength(string LocalizedName, string Value)
    {
        this.LocalizedName = LocalizedName;
        this.Value         = Value;
    }

    public string LocalizedName { get; }

    public string Value { get; }

    /// <summary>
    /// Used by LoadSettings when the stored length matches no entry.
    /// </summary>
    public static SummaryLength Default = new SummaryLength(Strings.Medium, Strings.SummaryMedium);
}

/// <summary>
/// Used as the cache key for summaries. Because it is a key, its properties should not change after
/// it is added to the cache.
/// </summary>
public class Settings
{
    public Settings(LanguageItem Language, LLM LLM, SummaryLength Length, string Prompt)
    {
        this.Language = Language;
        this.LLM      = LLM;
        this.Length   = Length;
        this.Prompt   = Prompt;
    }

    public LanguageItem Language { get; set; }

    public LLM LLM { get; set; }

    public SummaryLength Length { get; set; }

    public string Prompt { get; set; }

    public override bool Equals(object Obj)
    {
        // LanguageItem and SummaryLength override neither Equals nor GetHashCode. They match here
        // only when both sides hold the same instances, while Prompt is compared by string value.
        return Obj is Settings Other                                                      &&
               EqualityComparer<LanguageItem>.Default.Equals(Language, Other.Language)  &&
               EqualityComparer<LLM>.Default.Equals(LLM, Other.LLM)                     &&
               EqualityComparer<SummaryLength>.Default.Equals(Length, Other.Length)     &&
               Prompt == Other.Prompt;
    }

    public override int GetHashCode()
    {
        // Overflow wraps instead of throwing. Null members hash to 0, so with all four at 0 the
        // result is 17 × 31⁴ = 15,699,857.
        unchecked
        {
            int Hash = 17;
            Hash = Hash * 31 + EqualityComparer<LanguageItem>.Default.GetHashCode(Language);
            Hash = Hash * 31 + EqualityComparer<LLM>.Default.GetHashCode(LLM);
            Hash = Hash * 31 + EqualityComparer<SummaryLength>.Default.GetHashCode(Length);
            Hash = Hash * 31 + EqualityComparer<string>.Default.GetHashCode(Prompt);
            return Hash;
        }
    }
}

internal static class SummaryProperties
{
    /// <summary>
    /// Sets every input before calling Execute, then reads the outputs, returning the markdown
    /// first and the HTML second. The job-specific setters let PDF and text jobs share this code.
    /// </summary>
    public static Tuple<string, string> ApplySummaryProperties(Action<AlvavexProperty, string> SetProperty, Func<AlvavexProperty, string> GetProperty, Settings CacheKey, FileSummarizeViewModel Vm, SettingsConnector Connector, Action Execute)
    {
        SetProperty(AlvavexProperty.Summarize, Strings.True);
        SetProperty(AlvavexProperty.SummaryLanguage, CacheKey.Language.EnglishName);
        SetProperty(AlvavexProperty.LLMName, CacheKey.LLM.Name);
        SetProperty(AlvavexProperty.LLMUrl, CacheKey.LLM.Url);
        SetProperty(AlvavexProperty.SummaryLengthExact, CacheKey.Length.Value.ToString());
        // The length band is fixed at ExtraLarge, while the chosen length goes through the exact
        // length property above.
        SetProperty(AlvavexProperty.SummaryLength, Strings.ExtraLarge);
        // The prompt is taken from the view model, not from CacheKey. A custom prompt is counted
        // in the statistics every time it is sent.
        if (!string.IsNullOrWhiteSpace(Vm.SelectedPrompt) && Vm.SelectedPrompt != Vm.DefaultPrompt.Value)
        {
            SetProperty(AlvavexProperty.CustomPrompt, Vm.SelectedPrompt);
            Connector.incStat(Strings.CustomPrompts);
        }
        // Token and auth header are set only for models whose security object is an
        // LLMSecurityToken.
        if (CacheKey.LLM.Security is LLMSecurityToken SecurityToken)
        {
            SetProperty(AlvavexProperty.LLMToken, SecurityToken.GetToken());
            SetProperty(AlvavexProperty.LLMAuth, SecurityToken.GetAuthHeader());
        }

        Execute();

        return Tuple.Create(GetProperty(AlvavexProperty.OutputMarkdown), GetProperty(AlvavexProperty.Output));
    }
}
