/*
 * Wraps the native PDF job engine in two styles of use. An instance owns one job handle from its
 * base class, loads a file when constructed, and then reads result properties from the last
 * Execute or sets more properties and executes again. Properties set on that job stay in force for
 * later calls. Each static helper builds a throwaway job, sets license, input and task properties,
 * executes, reads one result and disposes the job with using. Output held in engine memory comes
 * back as a three-part ';' string; the second and third parts are read as address and length, then
 * turned into a WPF bitmap or a byte array.
 */
using System;
using System.Linq;
using System.Text;

using System.Windows.Media.Imaging;

using System.Runtime.InteropServices;
using System.Windows;
using System.IO;
namespace Alvavex.Wrappers
{
    /// <summary>
    /// Inherits the handle, property access and Execute from AlvavexPdfToolbox2Job, so every
    /// instance method below works on the same native job and sees properties set by earlier calls.
    /// </summary>
    public class AlvavexPdfToolbox2 : AlvavexPdfToolbox2Job
    {
        /// <summary>
        /// Shares the native handle of Job rather than creating a new one; the shared counter in
        /// the base class frees the handle only when the last sharing object is disposed.
        /// </summary>
        public AlvavexPdfToolbox2(AlvavexPdfToolbox2Job Job) : base(Job) { }
        /// <summary>
        /// The implicit base constructor has already created a job and set the library suffix
        /// before these properties are applied. License values and the password are set only when
        /// non-empty. With DoExecute false, the caller can add properties and call Execute itself
        /// before reading any getter.
        /// </summary>
        public AlvavexPdfToolbox2(string filename, string licenseCompany = "", string licenseKey = "", string password = "", bool DoExecute = true)
        {
            // Empty license values leave the property unset, so the engine uses whatever it has
            // without them.
            if (!String.IsNullOrEmpty(licenseCompany)) SetProperty(AlvavexProperty.LicenseCompany, licenseCompany);
            if (!String.IsNullOrEmpty(licenseKey)) SetProperty(AlvavexProperty.LicenseKey, licenseKey);
            SetProperty(AlvavexProperty.InputFilename, filename);
            if (!String.IsNullOrEmpty(password)) SetProperty(AlvavexProperty.EncryptDocumentPassword, password);
            // The getters below read values that only exist after an execution; without one, they
            // return whatever the engine holds before any run.
            if (DoExecute) Execute();
        }
        /// <summary>
        /// int.Parse throws FormatException when the engine returns an empty or non-numeric page
        /// count.
        /// </summary>
        public int GetPageCount() { return int.Parse(GetProperty(AlvavexProperty.PageCount)); }
        public string GetPdfVersionInfo() { return GetProperty(AlvavexProperty.PdfVersionInfo); }
        /// <summary>
        /// These getters return the engine text unchanged, so callers must compare strings
        /// themselves; IsSigned below is the only one that turns its value into a bool.
        /// </summary>
        public string HasJavascript() { return GetProperty(AlvavexProperty.HasJavascript); }
        public string HasXFA() { return GetProperty(AlvavexProperty.HasXFA); }
        public string IsEncrypted() { return GetProperty(AlvavexProperty.Encrypted); }
        public string PdfPermissionAssemble() { return GetProperty(AlvavexProperty.PdfPermissionAssemble); }
        public string PdfPermissionContentAccess() { return GetProperty(AlvavexProperty.PdfPermissionContentAccess); }
        public string PdfPermissionCopy() { return GetProperty(AlvavexProperty.PdfPermissionCopy); }
        public string PdfPermissionFillFormFields() { return GetProperty(AlvavexProperty.PdfPermissionFillFormFields); }
        public string PdfPermissionModify() { return GetProperty(AlvavexProperty.PdfPermissionModify); }
        public string PdfPermissionModifyAnnotations() { return GetProperty(AlvavexProperty.PdfPermissionModifyAnnotations); }
        public string PdfPermissionPrint() { return GetProperty(AlvavexProperty.PdfPermissionPrint); }
        public string PdfEncryptionAlgorithmReadable() { return GetProperty(AlvavexProperty.PdfEncryptionAlgorithmReadable); }
        public string PdfEncryptionAlgorithm() { return GetProperty(AlvavexProperty.PdfEncryptionAlgorithm); }
        public string HasFormfields() { return GetProperty(AlvavexProperty.HasFormfields); }
        /// <summary>
        /// Compress and its quality stay set on this job after the call, so any later Execute on
        /// the same instance also compresses.
        /// </summary>
        public void Compress()
        {
            SetProperty(AlvavexProperty.Compress, "true");
            SetProperty(AlvavexProperty.CompressQuality, "35");
            Execute();
        }
        /// <summary>
        /// DrawShape and OutputFilename persist on the job, so a later Execute on this instance
        /// draws and writes again unless they are overwritten.
        /// </summary>
        public void PlotShapesToFile(string shapes, string file)
        {
            SetProperty(AlvavexProperty.DrawShape, shapes);
            SetProperty(AlvavexProperty.OutputFilename, file);
            Execute();
        }
        /// <summary>
        /// True only for the exact lowercase text "true"; any other value, including "True" or "1",
        /// gives false.
        /// </summary>
        public bool IsSigned() { return GetProperty(AlvavexProperty.IsSigned) == "true"; }
        /// <summary>
        /// Renders one page into engine memory as BMP and decodes it into a frozen BitmapSource. A
        /// nonzero dpi wins over the pixel limits. When all three limits are zero, ImageScaling is
        /// not set, so a value from an earlier call on this job still applies. Throws
        /// SystemException when the memory output does not split into exactly three parts.
        /// </summary>
        public BitmapSource RenderAsBitmapImage(int pagenumber, uint maxWidth = 0, uint maxHeight = 0, uint dpi = 0)
        {
            // Configuring the job
            SetProperty(AlvavexProperty.Render, "true");
            SetProperty(AlvavexProperty.RenderOutputType, AlvavexPdfToolbox2Constants.Memory);
            SetProperty(AlvavexProperty.ImageType, AlvavexPdfToolbox2Constants.Bmp);
            SetProperty(AlvavexProperty.RenderPageSelection, pagenumber.ToString());

            // Example: dpi 150 gives "150dpi"; dpi 0 with maxWidth 800 and maxHeight 600 gives
            // "800px;600px"; only maxHeight 600 gives "600px".
            if (dpi != 0) SetProperty(AlvavexProperty.ImageScaling, String.Format("{0}dpi", dpi));
            else
            {
                string imageScaling = "";
                if (maxWidth != 0) imageScaling += maxWidth.ToString() + "px";
                if (maxHeight != 0)
                {
                    // The ';' separator is added only when a width part already exists, so a
                    // height-only value never starts with ';'.
                    if (!String.IsNullOrEmpty(imageScaling)) imageScaling += ";";
                    imageScaling += maxHeight.ToString() + "px";
                }
                if (!String.IsNullOrEmpty(imageScaling)) SetProperty(AlvavexProperty.ImageScaling, imageScaling);
            }

            // Execute
            Execute();

            // Evaluating the output
            string[] arr = GetProperty(AlvavexProperty.MemoryOutput).Split(';');
            // Only the second and third parts are used, as address and byte length; for example
            // parts "x;4096;307200" mean 307200 bytes at address 4096.
            if (arr.Length == 3)
            {
                // long.Parse keeps a 64-bit address intact, and IntPtr takes it as is; the length
                // must fit an int or int.Parse throws.
                var MemoryBuff = new IntPtr(long.Parse(arr[1]));
                int MemoryBuffLength = int.Parse(arr[2]);

                // Requires the project to allow unsafe code; the stream reads straight from engine
                // memory without copying it first.
                unsafe
                {
                    byte* buff = (byte*)MemoryBuff.ToPointer();
                    using (UnmanagedMemoryStream adress = new UnmanagedMemoryStream(buff, MemoryBuffLength))
                    {
                        BitmapImage Picture = new BitmapImage();
                        Picture.BeginInit();
                        Picture.CacheOption = BitmapCacheOption.OnLoad; //needed because adress gets closed
                        Picture.StreamSource = adress;
                        Picture.EndInit();
                        // Freeze makes the bitmap read-only, so it can be handed to other threads
                        // after the stream and job memory are gone.
                        Picture.Freeze();
                        return Picture;
                    }
                }
            }
            else throw new SystemException("Unexpected pdf library error!");
        }

        /// <summary>
        /// Runs a job with no password and returns true only when the execution result equals this
        /// one engine code; success (0) or any other code gives false.
        /// </summary>
        public static bool TestFileEncrypted(string filename, string licenseCompany, string licenseKey)
        {
            using (AlvavexPdfToolbox2Job pdf = new AlvavexPdfToolbox2Job())
            {
                pdf.SetProperty(AlvavexProperty.LicenseCompany, licenseCompany);
                pdf.SetProperty(AlvavexProperty.LicenseKey, licenseKey);
                pdf.SetProperty(AlvavexProperty.InputFilename, filename);
                return pdf.ExecuteNoThrow() == 20011;
            }
        }

        /// <summary>
        /// True only when a full execution with the given document password succeeds; any nonzero
        /// engine code counts as a wrong password.
        /// </summary>
        public static bool TestFilePassword(string filename, string Password, string licenseCompany, string licenseKey)
        {
            using (AlvavexPdfToolbox2Job pdf = new AlvavexPdfToolbox2Job())
            {
                pdf.SetProperty(AlvavexProperty.LicenseCompany, licenseCompany);
                pdf.SetProperty(AlvavexProperty.LicenseKey, licenseKey);
                pdf.SetProperty(AlvavexProperty.InputFilename, filename);
                pdf.SetProperty(AlvavexProperty.EncryptDocumentPassword, Password);
                return pdf.ExecuteNoThrow() == 0;
            }
        }

        /// <summary>
        /// The execution result is ignored, and only the authorization property decides.
        /// GetPropertyAsBool parses it as a number, so a non-numeric value gives its default of
        /// false.
        /// </summary>
        public static bool TestFileOwnerPassword(string filename, string Password, string licenseCompany, string licenseKey)
        {
            using (AlvavexPdfToolbox2Job pdf = new AlvavexPdfToolbox2Job())
            {
                pdf.SetProperty(AlvavexProperty.LicenseCompany, licenseCompany);
                pdf.SetProperty(AlvavexProperty.LicenseKey, licenseKey);
                pdf.SetProperty(AlvavexProperty.InputFilename, filename);
                pdf.SetProperty(AlvavexProperty.EncryptOwnerPassword, Password);
                pdf.ExecuteNoThrow();
                return pdf.GetPropertyAsBool(AlvavexProperty.PdfEncryptionOwnerAuthorized);
            }
        }

        /// <summary>
        /// Sub-properties are sent as "main[sub" keys through SetSubProperty. Engine errors are not
        /// thrown here, so a failed run can still return whatever text output the engine holds.
        /// GetProperty can still throw if reading the hOCR fails.
        /// </summary>
        public static string GetHOCR(string filename, string pageSelection, string licenseCompany, string licenseKey)
        {
            using (AlvavexPdfToolbox2Job pdf = new AlvavexPdfToolbox2Job())
            {
                pdf.SetProperty(AlvavexProperty.LicenseCompany, licenseCompany);
                pdf.SetProperty(AlvavexProperty.LicenseKey, licenseKey);
                pdf.SetProperty(AlvavexProperty.InputFilename, filename);
                pdf.SetProperty(AlvavexProperty.FillTextOutput, "true");
                pdf.SetProperty(AlvavexProperty.TextExtraction, "true");
                pdf.SetSubProperty(AlvavexProperty.TextExtraction, AlvavexProperty.IncludeFontInfo, "true");
                pdf.SetSubProperty(AlvavexProperty.TextExtraction, AlvavexProperty.PageSelection, pageSelection);
                pdf.SetSubProperty(AlvavexProperty.TextExtraction, AlvavexProperty.FormattingOptions, "reading_order");
                pdf.ExecuteNoThrow();
                return pdf.GetSubProperty(AlvavexProperty.TextOutput, AlvavexProperty.Hocr);
            }
        }

        /// <summary>
        /// Same flow as GetHOCR but restricted to the given regions with a fixed threshold of 0.2,
        /// returning the JSON text output instead of hOCR.
        /// </summary>
        public static string GetJSON(string filename, string regions, string licenseCompany, string licenseKey)
        {
            using (AlvavexPdfToolbox2Job pdf = new AlvavexPdfToolbox2Job())
            {
                pdf.SetProperty(AlvavexProperty.LicenseCompany, licenseCompany);
                pdf.SetProperty(AlvavexProperty.LicenseKey, licenseKey);
                pdf.SetProperty(AlvavexProperty.InputFilename, filename);
                pdf.SetProperty(AlvavexProperty.FillTextOutput, "true");
                pdf.SetProperty(AlvavexProperty.TextExtraction, "true");
                pdf.SetSubProperty(AlvavexProperty.TextExtraction, AlvavexProperty.Regions, regions);
                pdf.SetSubProperty(AlvavexProperty.TextExtraction, AlvavexProperty.RegionThreshold, "0.2");
                pdf.SetSubProperty(AlvavexProperty.TextExtraction, AlvavexProperty.FormattingOptions, "reading_order");
                pdf.ExecuteNoThrow();
                return pdf.GetSubProperty(AlvavexProperty.TextOutput, AlvavexProperty.Json);
            }
        }

        /// <summary>
        /// Unlike the instance HasFormfields, this returns a bool, true only for the exact text
        /// "true"; engine errors during execution are ignored.
        /// </summary>
        public static bool HasFormFields(string filename, string licenseCompany, string licenseKey)
        {
            using (AlvavexPdfToolbox2Job pdf = new AlvavexPdfToolbox2Job())
            {
                pdf.SetProperty(AlvavexProperty.LicenseCompany, licenseCompany);
                pdf.SetProperty(AlvavexProperty.LicenseKey, licenseKey);
                pdf.SetProperty(AlvavexProperty.InputFilename, filename);
                pdf.ExecuteNoThrow();
                return pdf.GetProperty(AlvavexProperty.HasFormfields) == "true";
            }
        }

        /// <summary>
        /// Joins the names with ';', so a name containing ';' would split in two;
        /// EscapeInputFilename rewrites "a;b.pdf" as "a%3Bb.pdf" beforehand.
        /// </summary>
        public static byte[] MergeInMemory(string[] filenames, string licenseCompany, string licenseKey, bool PartialDocumentAlignment)
        {
            return MergeInMemory(string.Join(";", filenames), licenseCompany, licenseKey, PartialDocumentAlignment);
        }
        /// <summary>
        /// Merges all inputs into one document held in engine memory and copies it into a managed
        /// array before the job is disposed. Execute throws on engine errors; a memory output
        /// without three parts returns an empty array. PartialDocumentAlignment adds the two
        /// empty-page properties before the join.
        /// </summary>
        public static byte[] MergeInMemory(string filenames, string licenseCompany, string licenseKey, bool PartialDocumentAlignment)
        {
            using (AlvavexPdfToolbox2Job pdf = new AlvavexPdfToolbox2Job())
            {
                pdf.SetProperty(AlvavexProperty.LicenseCompany, licenseCompany);
                pdf.SetProperty(AlvavexProperty.LicenseKey, licenseKey);
                pdf.SetProperty(AlvavexProperty.InputFilename, filenames);
                if (PartialDocumentAlignment)
                {
                    pdf.SetProperty(AlvavexProperty.InsertEmptyPageAtJoinHistoryIfUneven, "true");
                    pdf.SetProperty(AlvavexProperty.InsertEmptyPageOmitLast, "true");
                }
                pdf.SetProperty(AlvavexProperty.JoinHistory, "true");
                pdf.SetProperty(AlvavexProperty.OutputInMemory, "true");
                pdf.Execute();
                string[] arr = pdf.GetProperty(AlvavexProperty.MemoryOutput).Split(';');
                if (arr.Length == 3)
                {
                    byte[] data = new byte[int.Parse(arr[2])];
                    Marshal.Copy(new IntPtr(long.Parse(arr[1])), data, 0, data.Length);
                    // Dispose checks its disposed_ flag, so the second call made by the end of the
                    // using block does nothing.
                    pdf.Dispose();
                    return data;
                }
            }
            return new byte[0];
        }

        /// <summary>
        /// Execute throws on engine errors here, unlike the ExecuteNoThrow helpers; the flag is
        /// true only for the exact text "true".
        /// </summary>
        public static bool WasMergedUneven(string filename, string licenseCompany, string licenseKey)
        {
            using (AlvavexPdfToolbox2Job pdf = new AlvavexPdfToolbox2Job())
            {
                pdf.SetProperty(AlvavexProperty.LicenseCompany, licenseCompany);
                pdf.SetProperty(AlvavexProperty.LicenseKey, licenseKey);
                pdf.SetProperty(AlvavexProperty.InputFilename, filename);
                pdf.Execute();
                return (pdf.GetProperty(AlvavexProperty.WasMergedUneven) == "true");
            }
        }

        /// <summary>
        /// Same memory-output flow as MergeInMemory, but always applies the empty-page insertion to
        /// a single input file without setting JoinHistory.
        /// </summary>
        public static byte[] InsertEmptyPageAtJoinHistoryIfUnevenInMemory(string filename, string licenseCompany, string licenseKey)
        {
            using (AlvavexPdfToolbox2Job pdf = new AlvavexPdfToolbox2Job())
            {
                pdf.SetProperty(AlvavexProperty.LicenseCompany, licenseCompany);
                pdf.SetProperty(AlvavexProperty.LicenseKey, licenseKey);
                pdf.SetProperty(AlvavexProperty.InputFilename, filename);
                pdf.SetProperty(AlvavexProperty.InsertEmptyPageAtJoinHistoryIfUneven, "true");
                pdf.SetProperty(AlvavexProperty.InsertEmptyPageOmitLast, "true");
                pdf.SetProperty(AlvavexProperty.OutputInMemory, "true");
                pdf.Execute();
                string[] arr = pdf.GetProperty(AlvavexProperty.MemoryOutput).Split(';');
                if (arr.Length == 3)
                {
                    byte[] data = new byte[int.Parse(arr[2])];
                    Marshal.Copy(new IntPtr(long.Parse(arr[1])), data, 0, data.Length);
                    return data;
                }
            }
            return new byte[0];
        }

        /// <summary>
        /// Opens the file with the document password, grants permissions and removes encryption,
        /// returning the result as bytes. A wrong password makes Execute throw JobException instead
        /// of returning empty. An unexpected memory output format returns an empty array.
        /// </summary>
        public static byte[] DecryptToMemory(string filename, string Password, string licenseCompany, string licenseKey, bool PartialDocumentAlignment)
        {
            using (AlvavexPdfToolbox2Job pdf = new AlvavexPdfToolbox2Job())
            {
                pdf.SetProperty(AlvavexProperty.LicenseCompany, licenseCompany);
                pdf.SetProperty(AlvavexProperty.LicenseKey, licenseKey);
                pdf.SetProperty(AlvavexProperty.InputFilename, filename);
                pdf.SetProperty(AlvavexProperty.EncryptDocumentPassword, Password);
                if (PartialDocumentAlignment)
                {
                    pdf.SetProperty(AlvavexProperty.InsertEmptyPageAtJoinHistoryIfUneven, "true");
                    pdf.SetProperty(AlvavexProperty.InsertEmptyPageOmitLast, "true");
                }
                pdf.SetProperty(AlvavexProperty.JoinHistory, "true");
                pdf.SetProperty(AlvavexProperty.GrantPdfPermissions, "true");
                pdf.SetProperty(AlvavexProperty.RemoveEncryption, "true");
                pdf.SetProperty(AlvavexProperty.OutputInMemory, "true");
                pdf.Execute();
                string[] arr = pdf.GetProperty(AlvavexProperty.MemoryOutput).Split(';');
                if (arr.Length == 3)
                {
                    byte[] data = new byte[int.Parse(arr[2])];
                    Marshal.Copy(new IntPtr(long.Parse(arr[1])), data, 0, data.Length);
                    pdf.Dispose();
                    return data;
                }
            }
            return new byte[0];
        }

        /// <summary>
        /// Same settings as DecryptToMemory, but the engine writes to OutputFile; nothing is
        /// returned, and engine errors throw JobException.
        /// </summary>
        public static void DecryptToFile(string InputFile, string OutputFile, string Password, string LicenseCompany, string LicenseKey, bool PartialDocumentAlignment)
        {
            using (AlvavexPdfToolbox2Job pdf = new AlvavexPdfToolbox2Job())
            {
                pdf.SetProperty(AlvavexProperty.LicenseCompany, LicenseCompany);
                pdf.SetProperty(AlvavexProperty.LicenseKey, LicenseKey);
                pdf.SetProperty(AlvavexProperty.InputFilename, InputFile);
                pdf.SetProperty(AlvavexProperty.OutputFilename, OutputFile);
                pdf.SetProperty(AlvavexProperty.EncryptDocumentPassword, Password);
                if (PartialDocumentAlignment)
                {
                    pdf.SetProperty(AlvavexProperty.InsertEmptyPageAtJoinHistoryIfUneven, "true");
                    pdf.SetProperty(AlvavexProperty.InsertEmptyPageOmitLast, "true");
                }
                pdf.SetProperty(AlvavexProperty.JoinHistory, "true");
                pdf.SetProperty(AlvavexProperty.GrantPdfPermissions, "true");
                pdf.SetProperty(AlvavexProperty.RemoveEncryption, "true");
                pdf.Execute();
            }
        }

        /// <summary>
        /// Static form of GetPdfVersionInfo that opens its own job; Execute throws on engine
        /// errors.
        /// </summary>
        public static string GetVersionInfo(string InputFile, string LicenseCompany, string LicenseKey)
        {
            using (AlvavexPdfToolbox2Job pdf = new AlvavexPdfToolbox2Job())
            {
                pdf.SetProperty(AlvavexProperty.LicenseCompany, LicenseCompany);
                pdf.SetProperty(AlvavexProperty.LicenseKey, LicenseKey);
                pdf.SetProperty(AlvavexProperty.InputFilename, InputFile);
                pdf.Execute();
                return pdf.GetProperty(AlvavexProperty.PdfVersionInfo);
            }
        }

        public static bool IsSigned(string InputFile, string LicenseCompany, string LicenseKey)
        {
            using (AlvavexPdfToolbox2Job pdf = new AlvavexPdfToolbox2Job())
            {
                pdf.SetProperty(AlvavexProperty.LicenseCompany, LicenseCompany);
                pdf.SetProperty(AlvavexProperty.LicenseKey, LicenseKey);
                pdf.SetProperty(AlvavexProperty.InputFilename, InputFile);
                pdf.Execute();
                return pdf.GetProperty(AlvavexProperty.IsSigned) == "true";
            }
        }

        /// <summary>
        /// Percent-encodes only '&amp;' and ';'; for example "a&amp;b;c.pdf" becomes
        /// "a%26b%3Bc.pdf". A null input throws NullReferenceException.
        /// </summary>
        public static string EscapeInputFilename(string input)
        {
            return input.Replace("&", "%26").Replace(";", "%3B");
        }

        /// <summary>
        /// Converts to PDF/A-3b with embedded files removed and writes OutputFile; engine errors
        /// throw through Execute.
        /// </summary>
        public static string ConvertToPDFAWithoutAttachments(string InputFile, string LicenseCompany, string LicenseKey, string OutputFile)
        {
            using (AlvavexPdfToolbox2Job pdf = new AlvavexPdfToolbox2Job())
            {
                pdf.SetProperty(AlvavexProperty.LicenseCompany, LicenseCompany);
                pdf.SetProperty(AlvavexProperty.LicenseKey, LicenseKey);
                pdf.SetProperty(AlvavexProperty.InputFilename, InputFile);
                pdf.SetProperty(AlvavexProperty.OutputFilename, OutputFile);
                pdf.SetProperty(AlvavexProperty.Convert, "PDFA-3b");
                pdf.SetProperty(AlvavexProperty.EmbeddedFilesDelete, "true");
                pdf.Execute();
                return pdf.GetProperty(AlvavexProperty.DocumentReplacedFonts); // return fonts, that could be replaced by MS-C Sans Serif
            }
        }

        // LicenseCompany, LicenseKey, File, Mask, "Password",out Masviolations
        public static bool IsCheckMaskValid(string LicCompany, string LicKey, string Input, string Mask, string Password, out string MaskViolations)
        {
            // Returns true when the engine reports no violations, treating null, empty or
            // whitespace as none; the violation text is passed out unchanged. The password is set
            // only when it has non-whitespace content.
            MaskViolations = "";
            using (AlvavexPdfToolbox2Job alvavex = new AlvavexPdfToolbox2Job())
            {
                alvavex.SetProperty(AlvavexProperty.LicenseCompany, LicCompany);
                alvavex.SetProperty(AlvavexProperty.LicenseKey, LicKey);
                alvavex.SetProperty(AlvavexProperty.InputFilename, Input);
                alvavex.SetProperty(AlvavexProperty.CheckMask, Mask);
                if (!String.IsNullOrWhiteSpace(Password)) alvavex.SetProperty(AlvavexProperty.EncryptDocumentPassword, Password);
                alvavex.Execute();
                MaskViolations = alvavex.GetProperty(AlvavexProperty.CheckMaskViolations);
                return (String.IsNullOrWhiteSpace(MaskViolations));
            }
        }

        /// <summary>
        /// InjectProps runs after the standard properties and just before Execute, so it can add
        /// options or overwrite any of them on the same job. A null InjectProps throws before
        /// execution, and using still disposes the job.
        /// </summary>
        public static string Convert(string LicenseCompany, string LicenseKey, string InputFile, string OutputFile, string ConvertTo, Action<AlvavexPdfToolbox2Job> InjectProps)
        {
            using (AlvavexPdfToolbox2Job pdf = new AlvavexPdfToolbox2Job())
            {
                pdf.SetProperty(AlvavexProperty.LicenseCompany, LicenseCompany);
                pdf.SetProperty(AlvavexProperty.LicenseKey, LicenseKey);
                pdf.SetProperty(AlvavexProperty.InputFilename, InputFile);
                pdf.SetProperty(AlvavexProperty.OutputFilename, OutputFile);
                pdf.SetProperty(AlvavexProperty.Convert, ConvertTo);
                InjectProps(pdf);
                pdf.Execute();
                return pdf.GetProperty(AlvavexProperty.DocumentReplacedFonts); // return fonts, that could be replaced by MS-C Sans Serif
            }
        }
    }
}
