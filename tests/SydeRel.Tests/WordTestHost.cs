using System;
using System.IO;
using System.Reflection;
using DocumentFormat.OpenXml.Packaging;
using Microsoft.Office.Core;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using W = DocumentFormat.OpenXml.Wordprocessing;
using Word = Microsoft.Office.Interop.Word;

// The engine stand-in is reached through one process-wide kernel32 shim: the tests take turns.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace SydeRel.Tests
{
    /// <summary>
    /// Plays Word and the VSTO runtime for the add-in: the Word stand-in with a document that the
    /// test wrote, the add-in created through its constructor and started, and its ribbon made and
    /// loaded. (Initialize needs a display: see DorsaNia.Tests' Display.)
    /// </summary>
    internal sealed class WordTestHost : IDisposable
    {
        private static readonly string AppData = Path.Combine(Path.GetTempPath(), "SydeRel.Tests", "AppData-" + Guid.NewGuid().ToString("N"));
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "SydeRel.Tests", Guid.NewGuid().ToString());
        public readonly Word.Application Application = new Word.Application();
        public readonly ThisAddIn AddIn;
        public readonly AddinRibbon.Ribbon Ribbon;

        public WordTestHost()
        {
            Directory.CreateDirectory(Folder);
            // The roaming profile (APPDATA, and XDG_CONFIG_HOME that Mono reads for it) is a new
            // temp folder for each test run.
            Environment.SetEnvironmentVariable("APPDATA", AppData);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", AppData);
            // The installed converter's files, where the ribbon looks for them before it loads its
            // resources (empty: no converter runs).
            string bin = Path.Combine(AppData, "Fabrikam\\BPOW", "Bin");
            Directory.CreateDirectory(bin);
            File.WriteAllBytes(Path.Combine(bin, "Pdf.ico"), new byte[0]);
            File.WriteAllBytes(Path.Combine(bin, "BPOWBrewer.exe"), new byte[0]);
            AddIn = (ThisAddIn)Activator.CreateInstance(typeof(ThisAddIn), BindingFlags.Instance | BindingFlags.NonPublic, null,
                new object[] { new Microsoft.Office.Tools.Word.ApplicationFactory(), new Services(Application) }, null);
            DorsaNia.Tests.Display.Ensure();
            ((IEntryPoint)AddIn).Initialize();
            Ribbon = (AddinRibbon.Ribbon)((IEntryPoint)AddIn).CreateRibbonExtensibilityObject();
            ((IEntryPoint)AddIn).FinishInitialization();
            Ribbon.RibbonLoad(new RibbonUI());
        }

        /// <summary>Writes a .docx with the given body and opens it in Word.</summary>
        public Word.Document Open(Action<W.Body> build, string name = "Document.docx")
        {
            string path = Path.Combine(Folder, name);
            using (WordprocessingDocument document = WordprocessingDocument.Create(path, DocumentFormat.OpenXml.WordprocessingDocumentType.Document))
            {
                MainDocumentPart part = document.AddMainDocumentPart();
                W.Body body = new W.Body();
                build(body);
                part.Document = new W.Document(body);
                part.Document.Save();
            }
            return Application.Documents.Open(path);
        }

        public static W.Paragraph Paragraph(string text, string style = null)
        {
            W.Paragraph paragraph = new W.Paragraph(new W.Run(new W.Text(text)));
            if (style != null) paragraph.PrependChild(new W.ParagraphProperties(new W.ParagraphStyleId { Val = style }));
            return paragraph;
        }

        public void Press(string controlId) => Ribbon.OnAddFormClick(new RibbonControl(controlId));

        /// <summary>What the ribbon's getEnabled callback answers Office for a control.</summary>
        public bool Enabled(string controlId) => Ribbon.GetButtonEnabled(new RibbonControl(controlId));

        public void Dispose()
        {
            Directory.Delete(Folder, true);
        }

        private sealed class Services : IServiceProvider
        {
            private readonly Word.Application Application;
            public Services(Word.Application application) { Application = application; }
            public object GetService(Type serviceType) => serviceType == typeof(Word.Application) ? Application : null;
        }

        private sealed class RibbonUI : IRibbonUI
        {
            public void Invalidate() { }
            public void InvalidateControl(string ControlID) { }
            public void ActivateTabMso(string ControlID) { }
            public void ActivateTabQ(string ControlID, string Namespace) { }
        }

        private sealed class RibbonControl : IRibbonControl
        {
            public RibbonControl(string id) { Id = id; }
            public string Id { get; }
            public object Context => null;
            public string Tag => "";
        }
    }
}
