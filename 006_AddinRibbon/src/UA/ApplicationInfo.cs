using AddinRibbon.Interfaces;
using AddinRibbon.Saving;
using AddinRibbon.Utils;
using Microsoft.Office.Tools;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Threading;

namespace AddinRibbon.UA
{
    /// <summary>
    /// Struct to hold the application informations.
    /// </summary>
    public struct ApplicationInfo
    {
        /// <summary>
        /// Reference to the addin.
        /// </summary>
        public IAlvavexPdfBrewerAddIn AddIn;
        /// <summary>
        /// UA and EInvoice modifiers.
        /// </summary>
        public Modifier Modifiers;
        /// <summary>
        /// Reference to the function returning a task pane.
        /// </summary>
        public Func<UserControl, string, object, CustomTaskPane> AddPane;
        /// <summary>
        /// Reference to the action that invalidates the button in the ribbon.
        /// </summary>
        public Action InvalidateButton;
        /// <summary>
        /// Associated window Hwnd (only for Excel).
        /// </summary>
        public IntPtr AssociatedWindowHwnd;
        /// <summary>
        /// Associated window (only for Excel).
        /// </summary>
        public object AssociatedWindowObject;
        /// <summary>
        /// The PDF resource manager.
        /// </summary>
        public CustomResourceManager Manager;
        /// <summary>
        /// The application dispatcher.
        /// </summary>
        public Dispatcher Dispatcher;
        /// <summary>
        /// Th flag to show the contrast validation panel.
        /// </summary>
        public bool ShowWCAGCheck;
        /// <summary>
        /// The presumed payment type (EInvoice).
        /// </summary>
        public string PaymentTypeCode;
        /// <summary>
        /// The presumed PDF/UA version (EInvoice).
        /// </summary>
        public int PdfUaVersion;
        /// <summary>
        /// Reference to the function that check if the application is minimized.
        /// </summary>
        public Func<bool> IsMaximized;
        /// <summary>
        /// Reference to the function that check if the backstage is open in word.
        /// </summary>
        public Func<bool> IsBackStageOpen;
        /// <summary>
        /// Reference to the action that clears the selected cells (if any) for excel.
        /// </summary>
        public Action ClearSelection;
        /// <summary>
        /// Reference to all the undo tasks that can be done if it is successfull.
        /// </summary>
        public List<Action> Undos;
    }
}
