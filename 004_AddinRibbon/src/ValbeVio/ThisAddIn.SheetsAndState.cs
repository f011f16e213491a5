using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Tools;

using SharedExcel;
using AddinRibbon.Interfaces;
using ValbeVio.Utils;
using EMFShared;
using AddinRibbon.Utils;

namespace ValbeVio
{
    [Microsoft.VisualStudio.Tools.Applications.Runtime.StartupObject(0)]
    [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
    public sealed partial class ThisAddIn : AddInBase, IExcelAddIn, IEInvoiceAddIn, IAlvavexPdfBrewerAddIn, IExcelLayout
    {
        public string GetName(string subName = "")
        {
            try
            {
                string DirPath = HelperConstants.EmptyString;
                string NameWithoutExt = HelperConstants.EmptyString;
                string RealExtension;
                if (IsProtectedView())
                {
                    //Get file path
                    DirPath = Application.ActiveProtectedViewWindow.SourcePath;
                    //Get file name
                    NameWithoutExt = Application.ActiveProtectedViewWindow.SourceName;
                }
                else
                {
                    //Get file path
                    DirPath = Path.GetDirectoryName(Application.ActiveWorkbook.FullName);
                    //Get file name
                    NameWithoutExt = Application.ActiveWorkbook.Name;
                }
                //remove extension
                RealExtension = Path.GetExtension(NameWithoutExt);
                NameWithoutExt = Path.GetFileNameWithoutExtension(NameWithoutExt);
                //in case the export of a range is needed the range has to be appended to the name
                if (!string.IsNullOrEmpty(subName))
                {
                    NameWithoutExt += HelperConstants.UnderscoreCharacter + subName;
                }//if it is protected view we do not look on export area
                else if (!IsProtectedView())
                {
                    switch (FlagsHelper.Get(Application.ActiveWindow.Hwnd, BrewerSettings).SelectionToBeConverted)
                    {
                        case SheetBookMenu.CurrentSheet:
                            NameWithoutExt += HelperConstants.UnderscoreCharacter + Application.ActiveSheet.Name;
                            break;
                        case SheetBookMenu.SelectedExportArea:
                            //The GetName method may be called whenever the Apply from Editor function is used
                            ExportAreaHelper area;
                            if (ExportAreaCache.TryGetValue(Application.ActiveWindow.Hwnd, out area))
                            {
                                NameWithoutExt += HelperConstants.UnderscoreCharacter + area.ExportAreaSelection.Parent.Name + HelperConstants.ExportAreaSuffix;
                            }
                            break;
                    }
                }

                return Path.Combine(DirPath, NameWithoutExt + RealExtension);
            }
            catch
            {
                //the file name is used before saved, thus the file has no active workbook and the error message is shown instead
                Dispatcher.Invoke(new Action(() =>
                {
                    CustomizedErrorMsgBox errMessageBox = new CustomizedErrorMsgBox(Ribbon.ResourceManager.GetString("FileComponentUnavailable"));
                    var activeWindow = Application.ActiveWindow;
                    if (activeWindow != null)
                    {
                        RibbonUtils.CenterOnOwner(errMessageBox, (IntPtr)activeWindow.Hwnd, activeWindow.WindowState == XlWindowState.xlMaximized);
                    }
                    errMessageBox.ShowDialog();
                }));
                QuickLogger.LogError("The File ComponentProperty is not decodable");
                throw new InvalidOperationException(Ribbon.ResourceManager.GetString("FileComponentUnavailable"));
            }
        }

        public List<Tuple<string, bool>> GetSheetsList(SheetBookMenu SheetSelection)
        {
            List<Tuple<string, bool>> list = new List<Tuple<string, bool>>();
            string activeName = Application.ActiveSheet.Name;
            if (SheetSelection == SheetBookMenu.WholeWorkbook)
            {
                foreach (Worksheet sheet in Application.ActiveWorkbook.Worksheets)
                {
                    //process all visible sheets
                    if (sheet.Visible == XlSheetVisibility.xlSheetVisible)
                    {
                        list.Add(new Tuple<string, bool>(sheet.Name, sheet.Name == activeName));
                    }
                }
            }
            else if (SheetSelection == SheetBookMenu.SelectedSheets)
            {
                foreach (object item in Application.ActiveWindow.SelectedSheets)
                {
                    //process all visible sheets
                    if (item is Worksheet sheet && sheet.Visible == XlSheetVisibility.xlSheetVisible)
                    {
                        list.Add(new Tuple<string, bool>(sheet.Name, sheet.Name == activeName));
                    }
                }
            }
            else
            {
                list.Add(new Tuple<string, bool>(activeName, true));
            }
            return list;
        }

        public void RevertSheetSelection(string shName)
        {
            if (!string.IsNullOrEmpty(shName))
            {
                Application.ActiveWorkbook.Sheets[shName].Activate();
            }
        }

        public string GetHybridSource(string TempPath)
        {
            if (Application.ActiveWorkbook.Saved && File.Exists(Application.ActiveWorkbook.FullName))
            {
                return Application.ActiveWorkbook.FullName;
            }
            string sName = Application.ActiveWorkbook.Name;
            if (String.IsNullOrWhiteSpace(sName))
            {
                // If the Workbook is empty and closed, the Name is null
                sName = "EmptyWorkbook";
            }
            if (String.IsNullOrWhiteSpace(Path.GetExtension(sName)))
            {
                string extension;
                if (FormatsToExtension.Dictionary.TryGetValue(Application.ActiveWorkbook.FileFormat, out extension))
                {
                    sName += extension;
                }
                else
                {
                    throw new Exception(string.Format("The file format is unknown: {0}", Application.ActiveWorkbook.FileFormat));
                }
            }
            string newFileName = Path.Combine(TempPath, sName);
            Application.ActiveWorkbook.SaveCopyAs(newFileName);

            return newFileName;
        }

        public void ProcessEMFLayout(Workbook Workbook, ConversionInfo ConversionInfo)
        {
            //Extract document width and height from EMF pages
            ExcelLayoutInfo layoutInfo;
            if (ExcelLayoutCache.TryGetValue(Application.Hwnd, out layoutInfo))
            {
                try
                {
                    EMFLayoutTool.ProcessEMFLayout(EMFHelper.ProcessDocumentEMF(Dispatcher, Workbook), ConversionInfo, layoutInfo);
                }
                catch (Exception ex)
                {
                    QuickLogger.LogError("When try to cast EMF file:\n" + ex.ToString());
                    MessageBox.Show(ex.ToString(), "ALVAVEX brewer EMF Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        public bool OnlyALVAVEXAddin()
        {
            int count = 0;
            foreach (AddIn addin in Application.AddIns)
            {
                if (addin.Installed && addin.Name.ToLower().StartsWith("cibbrewer"))
                {
                    count++;
                }
            }
            foreach (Microsoft.Office.Core.COMAddIn addin in Application.COMAddIns)
            {
                if (addin.Connect && addin.Description.ToLower().StartsWith("cibbrewer"))
                {
                    count++;
                }
            }
            //As setup is registrating this ALVAVEX Brewer addin, it is presented in the addin list. So that we need to count all, but are lookting for 1.
            return count == 1;
        }

        public bool IsInvoiceReady()
        {
            EInvoicePaneHelper info;
            if (EInvoicePanes.TryGetValue(Application.ActiveWindow.Hwnd, out info))
            {
                return info.InvoiceReady;
            }
            QuickLogger.LogError(string.Format("A Task Pane for the Winodw {0} wasn't yet created", Application.ActiveWindow.Hwnd));
            return false;
        }

        public bool IsWizardActive()
        {
            EInvoicePaneHelper info;
            return IsProtectedView() || EInvoicePanes.TryGetValue(Application.ActiveWindow.Hwnd, out info) && info.ReportingErrors;
        }

        public void CancelWizard()
        {
            EInvoicePaneHelper info;
            if (EInvoicePanes.TryGetValue(Application.ActiveWindow.Hwnd, out info))
            {
                info.Wizard.Cancel();
            }
        }

        public void SelectSheetBookMenu(SheetBookMenu selection)
        {
            FlagsHelper.Get(Application.ActiveWindow.Hwnd, BrewerSettings).SelectionToBeConverted = selection;
        }
        public SheetBookMenu GetSelectedSheetBookMenu()
        {
            return FlagsHelper.Get(Application.ActiveWindow.Hwnd, BrewerSettings).SelectionToBeConverted;
        }

        public bool IsProtectedView()
        {
            return Application.ActiveProtectedViewWindow != null;
        }

        public int GetHwnd()
        {
            return Application.ActiveWindow.Hwnd;
        }

        public void SetAdjustPageToSheetLayout(bool Pressed) => FlagsHelper.Get(Application.ActiveWindow.Hwnd, BrewerSettings).AdjustPageToSheet = Pressed;
        public void SetDetectFormulas(bool Pressed) => FlagsHelper.Get(Application.ActiveWindow.Hwnd, BrewerSettings).DetectFormulas = Pressed;
        public void SetDetectComments(bool Pressed) => FlagsHelper.Get(Application.ActiveWindow.Hwnd, BrewerSettings).DetectComments = Pressed;
        public bool GetAdjustPageToSheetLayout() => FlagsHelper.Get(Application.ActiveWindow.Hwnd, BrewerSettings).AdjustPageToSheet;
        public bool GetDetectFormulas() => FlagsHelper.Get(Application.ActiveWindow.Hwnd, BrewerSettings).DetectFormulas;
        public bool GetDetectComments() => FlagsHelper.Get(Application.ActiveWindow.Hwnd, BrewerSettings).DetectComments;
        public bool IsMaximized() => Application.WindowState == XlWindowState.xlMaximized;


        #region VSTO generated code

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected override void Initialize()
        {
            base.Initialize();
            Application = GetHostItem<Microsoft.Office.Interop.Excel.Application>(typeof(Microsoft.Office.Interop.Excel.Application), "Application");
            Globals.ThisAddIn = this;
            System.Windows.Forms.Application.EnableVisualStyles();
            InitializeCachedData();
            InitializeControls();
            InitializeComponents();
            InitializeData();
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected override void FinishInitialization()
        {
            InternalStartup();
            OnStartup();
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected override void InitializeDataBindings()
        {
            BeginInitialization();
            BindToData();
            EndInitialization();
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void InitializeCachedData()
        {
            if (DataHost == null)
                return;

            if (DataHost.IsCacheInitialized)
                DataHost.FillCachedData(this);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void InitializeData()
        {
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void BindToData()
        {
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void BeginInitialization()
        {
            BeginInit();
            CustomTaskPanes.BeginInit();
            VstoSmartTags.BeginInit();
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        private void StartCaching(string MemberName)
        {
            DataHost.StartCaching(this, MemberName);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        private void StopCaching(string MemberName)
        {
            DataHost.StopCaching(this, MemberName);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool IsCached(string MemberName)
        {
            return DataHost.IsCached(this, MemberName);
        }


        #endregion
    }
}
