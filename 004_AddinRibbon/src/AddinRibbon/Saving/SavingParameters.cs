/*
 * Input bag for CollectDataStep, which copies most of these values into CreationParameters. The
 * defaults keep it usable when a value is never set: empty settings and statistics, a zero window
 * handle, an empty payment code and PdfUaVersion 1.
 */
using AddinRibbon.Interfaces;
using Alvavex.Wrappers.BrewerApi;
using SimpleJSON;
using System;
using System.Collections.Generic;
using System.Resources;

namespace AddinRibbon.Saving
{
    class SavingParameters
    {
        public Modifier Modifiers { get; set; }
        public ResourceManager ResourceManager { get; set; }
        public IAlvavexPdfBrewerAddIn AddIn { get; set; }
        public Dictionary<AlvavexProperty, string> Settings { get; set; } = new Dictionary<AlvavexProperty, string>();
        public JSONObject Statistics { get; set; } = new JSONObject();
        public bool MergeMode { get; set; }
        public bool UseEmbeddedVideos { get; set; }
        public bool UsePresentationMode { get; set; }
        public bool IsMaximized { get; set; }
        public IntPtr Hwnd { get; set; } = IntPtr.Zero;
        /// <summary>
        /// Starts with one ("First", true) entry, so Documents.First() in CollectDataStep finds an
        /// item even when no list is assigned.
        /// </summary>
        public List<Tuple<string, bool>> Documents { get; set; } = new List<Tuple<string, bool>> { new Tuple<string, bool>("First", true) };
        public string PaymentTypeCode { get; set; } = "";
        public int PdfUaVersion { get; set; } = 1;
    }
}
