/*
 * Carries one document's settings from data collection into the output step: the dialog owner and
 * window state, Brewer property overrides, source and intermediate file paths, merge inputs and
 * e-invoice data. The defaults are empty strings and empty collections, so callers can test paths
 * with IsNullOrEmpty and loop over collections without null checks.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using AddinRibbon.Interfaces;
using Alvavex.Wrappers.BrewerApi;
using SimpleJSON;

namespace AddinRibbon.Saving
{
    class CreationParameters
    {
        public ResourceManager ResourceManager { get; set; }
        public IEInvoiceAddIn InvoiceAddIn { get; set; }
        public bool IsMaximized { get; set; }
        public Modifier Modifiers { get; set; }

        /// <summary>
        /// When true, CreatePDF stops after merging and runs no final Brewer job.
        /// </summary>
        public bool MergeCollect { get; set; } = false;
        public string ParentProcessID { get; set; } = "";
        public Dictionary<AlvavexProperty, string> Settings { get; set; } = new Dictionary<AlvavexProperty, string>();
        public Dictionary<AlvavexProperty, string> ExcelIntermediateSettings { get; set; } = new Dictionary<AlvavexProperty, string>();

        public string DocName { get; set; } = "";
        public string DstDirectory { get; set; } = "";
        public string ExportedDocument { get; set; } = "";
        public string ExportedRTFDocument { get; set; } = "";
        public string ExportedExcelDocument { get; set; } = "";

        /// <summary>
        /// A non-empty list makes CreatePDF call GetMergedPDF before the final job.
        /// </summary>
        public List<string> ExportedDocumentsToMerge { get; set; } = new List<string>();

        public string PaymentTypeCode { get; set; } = "";
        public IntPtr Hwnd { get; set; }
        public string TempPath { get; set; } = "";
        public string HybridSource { get; set; } = "";
        public int PdfUaVersion { get; set; } = 1;
        /// <summary>
        /// Sent to the final job only when it holds at least one entry.
        /// </summary>
        public JSONObject Statistics { get; set; } = new JSONObject();
    }
}
