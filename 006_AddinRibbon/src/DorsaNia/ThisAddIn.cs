using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.IO.Compression;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Xml.XPath;
using SimpleJSON;
using App.Strings;
using AddinRibbon.BrewerSettings;
using AddinRibbon.Native;
using AddinRibbon.Utils;
using AddinRibbon.Interfaces;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Tools.Ribbon;
using Application = Microsoft.Office.Interop.PowerPoint.Application;
using System.ComponentModel;

namespace DorsaNia
{
    [Microsoft.VisualStudio.Tools.Applications.Runtime.StartupObjectAttribute(0)]
    [System.Security.Permissions.PermissionSetAttribute(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
    public sealed partial class ThisAddIn : Microsoft.Office.Tools.AddInBase, IAlvavexPdfBrewerAddIn, IPowerPointAddIn
    {
        public SettingsReader BrewerSettings { get; set; }

        private void InternalStartup()
        {
            QuickLogger.LogInfo(StringTable.GetString867());
            this.Startup += (sender, e) => QuickLogger.LogInfo(StringTable.GetString939());
            this.Shutdown += ThisAddIn_Shutdown;
            QuickLogger.LogInfo(StringTable.GetString868() + AddIn.Build);
        }

        protected override Microsoft.Office.Core.IRibbonExtensibility CreateRibbonExtensibilityObject()
        {
            try
            {
                BrewerSettings = new SettingsReaderAPI();
                if (BrewerSettings.TracesEnabled)
                {
                    string date = DateTime.Now.ToString(StringTable.GetString869());
                    string processName = System.Diagnostics.Process.GetCurrentProcess().ProcessName + StringTable.Text505() + System.Diagnostics.Process.GetCurrentProcess().Id.ToString() + StringTable.Text512();
                    QuickLogger.LogStart(date + StringTable.Text348() + processName + StringTable.GetString870());
                }

                QuickLogger.LogInfo(StringTable.GetString871());
                var app = GetHostItem<Application>(typeof(Application), StringTable.GetString872());
                uiCultureInfo = CultureInfo.GetCultureInfo(app.LanguageSettings[MsoAppLanguageID.msoLanguageIDUI]);
                ribbon = new AddinRibbon.Ribbon(uiCultureInfo, this);

                QuickLogger.LogInfo(StringTable.GetString873());
                return ribbon;
            }
            catch (Exception ex)
            {
                QuickLogger.LogError(string.Format(StringTable.GetString874(), ex));
                return null;
            }
        }

        private void Clean()
        {
            try
            {
                QuickLogger.LogInfo(StringTable.GetString875());

                string tempPath = Path.Combine(Path.GetTempPath(), StringTable.Text535(), StringTable.Text536());
                if (Directory.Exists(tempPath) == true)
                {
                    Directory.Delete(tempPath, true);
                }
            }
            catch { };
        }

        public string GetHybridSource(string tempPath)
        {
            if (AddIn.ActivePresentation.Saved == MsoTriState.msoTrue && File.Exists(AddIn.ActivePresentation.FullName))
                return AddIn.ActivePresentation.FullName;

            string tempName = AddIn.ActivePresentation.Name;
            if (string.IsNullOrWhiteSpace(tempName))
                tempName = StringTable.GetString876();

            // Si l'utilisateur n’a pas ajouté d’extension
            if (string.IsNullOrWhiteSpace(Path.GetExtension(tempName)))
                tempName += StringTable.GetString877();

            string tempFullName = Path.Combine(tempPath, tempName);

            AddIn.ActivePresentation.SaveCopyAs(tempFullName, PpSaveAsFileType.ppSaveAsStrictOpenXMLPresentation);

            if (string.IsNullOrWhiteSpace(Path.GetExtension(tempName)))
                tempFullName += StringTable.GetString877();

            return tempFullName;
        }

        private String GetPath()
        {
            return AddIn.ActivePresentation.FullName;
        }

        public string GetShapes()
        {
            return Shapes;
        }

        public string GetPDF(string TempPath, string documentName = "")
        {
            string PDFPath = StringTable.Text1();
            Directory.CreateDirectory(TempPath);
            PDFPath = Path.Combine(TempPath, Path.GetFileNameWithoutExtension(AddIn.ActivePresentation.Name) + StringTable.Text360());
            AddIn.ActivePresentation.ExportAsFixedFormat(PDFPath,PpFixedFormatType.ppFixedFormatTypePDF,PpFixedFormatIntent.ppFixedFormatIntentPrint,MsoTriState.msoFalse, PpPrintHandoutOrder.ppPrintHandoutVerticalFirst, PpPrintOutputType.ppPrintOutputSlides,MsoTriState.msoFalse,null,PpPrintRangeType.ppPrintAll,StringTable.Text1(),true,true,true,false,false,Type.Missing);
            return PDFPath;
        }

        #region IPowerPointAddIn Members

        public string GetName(string subName = "")
        {
            return AddIn.ActivePresentation.FullName;
        }

        public string GetTitle()
        {
            return AddIn.ActivePresentation.BuiltInDocumentProperties.Item(StringTable.GetString880()).Value;
        }

        public string GetAuthor()
        {
            return AddIn.ActivePresentation.BuiltInDocumentProperties.Item(StringTable.GetString881()).Value;
        }

        public string GetKeywords()
        {
            return AddIn.ActivePresentation.BuiltInDocumentProperties.Item(StringTable.GetString882()).Value;
        }

        public string GetSubject()
        {
            return AddIn.ActivePresentation.BuiltInDocumentProperties.Item(StringTable.GetString883()).Value;
        }

        public void SaveDocument()
        {
            AddIn.ActivePresentation.Save();
        }

        /// <summary>
        /// Return true if only one ALVAVEX Addin is loaded
        /// </summary>
        public bool OnlyALVAVEXAddin()
        {
            int count = 0;
            foreach (AddIn addIn in this.AddIn.AddIns)
            {
                if (addIn.Loaded == MsoTriState.msoTrue && addIn.Name.ToLower().StartsWith(StringTable.GetString884()))
                {
                    count++;
                }
            }
            foreach (COMAddIn comAddIn in this.AddIn.COMAddIns)
            {
                if (comAddIn.Connect && comAddIn.Description.ToLower().StartsWith(StringTable.GetString884()))
                {
                    count++;
                }
            }
            return count == 1;
        }

        public string GetTransitions()
        {
            JSONArray Transitions = new JSONArray();
            uint cnt = 0;
            foreach (Slide slide in this.AddIn.ActivePresentation.Slides)
            {
                if (slide.SlideShowTransition.Hidden == MsoTriState.msoFalse)
                {
                    JSONObject transition = new JSONObject();

                    transition.Add(StringTable.Text366(), cnt);
                    cnt++;

                    if (slide.SlideShowTransition.AdvanceOnTime == MsoTriState.msoTrue)
                        transition.Add(StringTable.GetString885(), slide.SlideShowTransition.AdvanceTime);

                    transition.Add(StringTable.GetString886(), slide.SlideShowTransition.Duration);

                    switch (slide.SlideShowTransition.EntryEffect)
                    {
                        case PpEntryEffect.ppEffectNone:
                            transition.Add(StringTable.GetString887(), StringTable.GetString888());
                            break;
                        case PpEntryEffect.ppEffectDissolve:
                            transition.Add(StringTable.GetString887(), StringTable.GetString889());
                            break;
                        case PpEntryEffect.ppEffectFadeSmoothly:
                            transition.Add(StringTable.GetString887(), StringTable.GetString890());
                            break;
                        case PpEntryEffect.ppEffectCoverDown:
                            transition.Add(StringTable.GetString887(), StringTable.GetString891());
                            transition.Add(StringTable.GetString892(), 270);
                            break;
                        case PpEntryEffect.ppEffectCoverRight:
                            transition.Add(StringTable.GetString887(), StringTable.GetString891());
                            transition.Add(StringTable.GetString892(), 0);
                            break;
                        case PpEntryEffect.ppEffectUncoverDown:
                            transition.Add(StringTable.GetString887(), StringTable.GetString893());
                            transition.Add(StringTable.GetString892(), 270);
                            break;
                        case PpEntryEffect.ppEffectUncoverRight:
                            transition.Add(StringTable.GetString887(), StringTable.GetString893());
                            transition.Add(StringTable.GetString892(), 0);
                            break;
                        case PpEntryEffect.ppEffectBlindsHorizontal:
                            transition.Add(StringTable.GetString887(), StringTable.GetString894());
                            transition.Add(StringTable.GetString895(), StringTable.GetString896());
                            break;
                        case PpEntryEffect.ppEffectBlindsVertical:
                            transition.Add(StringTable.GetString887(), StringTable.GetString894());
                            transition.Add(StringTable.GetString895(), StringTable.GetString897());
                            break;
                        case PpEntryEffect.ppEffectSplitHorizontalIn:
                            transition.Add(StringTable.GetString887(), StringTable.GetString898());
                            transition.Add(StringTable.GetString895(), StringTable.GetString896());
                            transition.Add(StringTable.GetString899(), StringTable.GetString900());
                            break;
                        case PpEntryEffect.ppEffectSplitHorizontalOut:
                            transition.Add(StringTable.GetString887(), StringTable.GetString898());
                            transition.Add(StringTable.GetString895(), StringTable.GetString896());
                            transition.Add(StringTable.GetString899(), StringTable.GetString901());
                            break;
                        case PpEntryEffect.ppEffectSplitVerticalIn:
                            transition.Add(StringTable.GetString887(), StringTable.GetString898());
                            transition.Add(StringTable.GetString895(), StringTable.GetString897());
                            transition.Add(StringTable.GetString899(), StringTable.GetString900());
                            break;
                        case PpEntryEffect.ppEffectSplitVerticalOut:
                            transition.Add(StringTable.GetString887(), StringTable.GetString898());
                            transition.Add(StringTable.GetString895(), StringTable.GetString897());
                            transition.Add(StringTable.GetString899(), StringTable.GetString901());
                            break;
                        case PpEntryEffect.ppEffectBoxIn:
                            transition.Add(StringTable.GetString887(), StringTable.GetString902());
                            transition.Add(StringTable.GetString899(), StringTable.GetString900());
                            break;
                        case PpEntryEffect.ppEffectBoxOut:
                            transition.Add(StringTable.GetString887(), StringTable.GetString902());
                            transition.Add(StringTable.GetString899(), StringTable.GetString901());
                            break;
                        case PpEntryEffect.ppEffectPanDown:
                            transition.Add(StringTable.GetString887(), StringTable.GetString903());
                            transition.Add(StringTable.GetString892(), 270);
                            break;
                        case PpEntryEffect.ppEffectPanRight:
                            transition.Add(StringTable.GetString887(), StringTable.GetString903());
                            transition.Add(StringTable.GetString892(), 0);
                            break;
                        case PpEntryEffect.ppEffectWipeDown:
                            transition.Add(StringTable.GetString887(), StringTable.GetString904());
                            transition.Add(StringTable.GetString892(), 270);
                            break;
                        case PpEntryEffect.ppEffectWipeLeft:
                            transition.Add(StringTable.GetString887(), StringTable.GetString904());
                            transition.Add(StringTable.GetString892(), 180);
                            break;
                        case PpEntryEffect.ppEffectWipeRight:
                            transition.Add(StringTable.GetString887(), StringTable.GetString904());
                            transition.Add(StringTable.GetString892(), 0);
                            break;
                        case PpEntryEffect.ppEffectWipeUp:
                            transition.Add(StringTable.GetString887(), StringTable.GetString904());
                            transition.Add(StringTable.GetString892(), 90);
                            break;
                        case PpEntryEffect.ppEffectFlyFromLeft:
                            transition.Add(StringTable.GetString887(), StringTable.GetString905());
                            transition.Add(StringTable.GetString892(), 0);
                            break;
                        case PpEntryEffect.ppEffectFlyFromTop:
                            transition.Add(StringTable.GetString887(), StringTable.GetString905());
                            transition.Add(StringTable.GetString892(), 270);
                            break;
                        case PpEntryEffect.ppEffectFlyThroughIn:
                            transition.Add(StringTable.GetString887(), StringTable.GetString905());
                            transition.Add(StringTable.GetString899(), StringTable.GetString900());
                            break;
                        case PpEntryEffect.ppEffectFlyThroughOut:
                            transition.Add(StringTable.GetString887(), StringTable.GetString905());
                            transition.Add(StringTable.GetString899(), StringTable.GetString901());
                            break;
                        case PpEntryEffect.ppEffectGlitterDiamondRight:
                        case PpEntryEffect.ppEffectGlitterHexagonRight:
                            transition.Add(StringTable.GetString887(), StringTable.GetString906());
                            transition.Add(StringTable.GetString892(), 0);
                            break;
                        case PpEntryEffect.ppEffectGlitterDiamondDown:
                        case PpEntryEffect.ppEffectGlitterHexagonDown:
                            transition.Add(StringTable.GetString887(), StringTable.GetString906());
                            transition.Add(StringTable.GetString892(), 270);
                            break;
                    }
                    Transitions.Add(transition);
                }
            };

            return Transitions.ToString();
        }

        public string GetStartingPage()
        {
            return (AddIn.ActivePresentation.SlideShowSettings.StartingSlide - 1).ToString();
        }

        public string GetRichMedia(string TempPath)
        {
            ExtractPptMedia(TempPath);
            return LoopThroughRichMedia(TempPath);
        }

        private string OLEPayloadExtractor(string Medtemppath, int SlideIndex, string shapeName)
        {
            string RelFile = Path.Combine(Medtemppath, StringTable.GetString907() + SlideIndex.ToString() + StringTable.GetString908());
            string OPCFile = Path.Combine(Medtemppath, StringTable.GetString907() + SlideIndex.ToString() + StringTable.GetString909());
            string PluginPath = StringTable.Text1();
            string xmlText = File.ReadAllText(RelFile);
            xmlText = xmlText.Replace(StringTable.GetString910(), StringTable.Text1());
            xmlText = xmlText.Replace(StringTable.GetString911(), StringTable.Text1());
            File.WriteAllText(RelFile, xmlText);

            XPathDocument relDocument = new XPathDocument(RelFile);
            XPathNavigator relNavigator = relDocument.CreateNavigator();
            relNavigator.MoveToRoot();

            //Get the OPC relationship (shape to OPC)
            try
            {
                foreach (XPathNavigator node in relNavigator.Select(StringTable.GetString912() + shapeName + StringTable.GetString913()))
                {
                    node.MoveToFirstChild();
                    PluginPath = node.GetAttribute(StringTable.GetString914(), StringTable.Text1());
                }
            }
            catch (XPathException)
            {
                PluginPath = StringTable.Text1();
            }

            if (string.IsNullOrEmpty(PluginPath))
                return StringTable.Text1();

            //Get the rich media reference in the OPC file
            XPathDocument opcDocument = new XPathDocument(OPCFile);
            XPathNavigator opcNavigator = opcDocument.CreateNavigator();
            opcNavigator.MoveToRoot();
            opcNavigator.MoveToFirstChild();
            opcNavigator.MoveToFirstChild();
            do
            {
                if (opcNavigator.HasAttributes && opcNavigator.GetAttribute(StringTable.GetString915(), StringTable.Text1()).Equals(PluginPath))
                {
                    return Path.GetFileName(opcNavigator.GetAttribute(StringTable.GetString916(), StringTable.Text1()));
                }
            }
            while (opcNavigator.MoveToNext());

            return StringTable.Text1();
        }

        public void ExtractPptMedia(string TempPath)
        {
            string Medtemppath = Path.Combine(TempPath, Path.GetFileNameWithoutExtension(AddIn.ActivePresentation.Name) + StringTable.GetString917());

            try
            {
                AddIn.ActivePresentation.SaveCopyAs(Medtemppath, PpSaveAsFileType.ppSaveAsStrictOpenXMLPresentation);

                using (ZipArchive archive = System.IO.Compression.ZipFile.OpenRead(Medtemppath))
                {
                    foreach (ZipArchiveEntry entry in archive.Entries)
                    {
                        if (string.Equals(Path.GetDirectoryName(entry.FullName), StringTable.GetString918()))
                        {
                            if (string.Equals(Path.GetExtension(entry.Name), StringTable.GetString919()) || string.Equals(Path.GetExtension(entry.Name), StringTable.GetString920()))
                            {
                                entry.ExtractToFile(Path.Combine(TempPath, entry.Name), true);
                            }
                        }

                        if (string.Equals(Path.GetDirectoryName(entry.FullName), StringTable.GetString921()) && string.Equals(Path.GetExtension(entry.Name), StringTable.GetString908()))
                        {
                            entry.ExtractToFile(Path.Combine(TempPath, entry.Name), true);
                        }

                        if (string.Equals(Path.GetDirectoryName(entry.FullName), StringTable.GetString922()) && string.Equals(Path.GetExtension(entry.Name), StringTable.GetString923()))
                        {
                            entry.ExtractToFile(Path.Combine(TempPath, entry.Name), true);
                        }
                    }
                }
                File.Delete(Medtemppath);
            }
            catch (Exception ex)
            {
                QuickLogger.LogError(string.Format(StringTable.GetString924(), ex));
            }
        }

        public string LoopThroughRichMedia(string TempPath)
        {
            JSONArray RichmediaArray = new JSONArray();
            Dictionary<string, int> RM_Filecounter = new Dictionary<string, int>();
            List<string> RMList = new List<string>();
            uint cnt = 0;
            foreach (Slide slide in this.AddIn.ActivePresentation.Slides)
            {
                if (slide.SlideShowTransition.Hidden == MsoTriState.msoFalse)
                {
                    foreach (Shape shape in slide.Shapes)
                    {
                        JSONObject @object = new JSONObject();

                        if ((shape.Type == MsoShapeType.msoMedia) && (shape.MediaType == PpMediaType.ppMediaTypeMovie) && shape.MediaFormat.IsEmbedded)
                        {
                            @object.Add(StringTable.Text366(), cnt);
                            string RM_Name;
                            int fileCount;
                            string supposedTempPath, RM_supposedTempPath_forXml;

                            //manage name to avoid the same in the same slide and different
                            if (RM_Filecounter.TryGetValue(shape.Name, out fileCount))
                            {
                                RM_Name = StringTable.GetString925() + fileCount.ToString() +StringTable.GetString920();
                            }
                            else
                            {
                                RM_Filecounter[shape.Name] = RM_Filecounter.Count + 1;
                                RM_Name = StringTable.GetString925() + RM_Filecounter.Count.ToString() + StringTable.GetString920();
                            }

                            //will add the suppossedTempPath to the array and change its format for javascript
                            supposedTempPath = Path.Combine(TempPath, RM_Name);
                            supposedTempPath = Regex.Replace(supposedTempPath, StringTable.Text5(), StringTable.Text5());
                            @object.Add(StringTable.GetString926(), supposedTempPath);

                            //get rich media reference file name and add it to the array 
                            RM_supposedTempPath_forXml = Path.Combine(TempPath, OLEPayloadExtractor(TempPath,slide.SlideIndex,shape.Name));
                            RMList.Add(Path.GetFileName(RM_supposedTempPath_forXml));
                            RM_supposedTempPath_forXml = Regex.Replace(RM_supposedTempPath_forXml, StringTable.Text5(), StringTable.Text5());
                            @object.Add(StringTable.GetString927(), RM_supposedTempPath_forXml);

                            @object.Add(StringTable.Text184(), string.Concat(shape.Left.ToString(CultureInfo.InvariantCulture), StringTable.Text185(), shape.Top.ToString(CultureInfo.InvariantCulture), StringTable.Text186()));
                            @object.Add(StringTable.Text187(), string.Concat(shape.Width.ToString(CultureInfo.InvariantCulture), StringTable.Text186()));
                            @object.Add(StringTable.Text188(), string.Concat(shape.Height.ToString(CultureInfo.InvariantCulture), StringTable.Text186()));

                            Effect oEffect = slide.TimeLine.MainSequence.FindFirstAnimationFor(shape);
                            if (oEffect != null)
                            {
                                if (oEffect.Timing.TriggerType == MsoAnimTriggerType.msoAnimTriggerAfterPrevious)
                                {
                                    @object.Add(StringTable.GetString928(), StringTable.GetString929());
                                    @object.Add(StringTable.GetString930(), StringTable.GetString931());
                                }
                                else
                                {
                                    @object.Add(StringTable.GetString928(), StringTable.GetString932());
                                    @object.Add(StringTable.GetString930(), StringTable.GetString933());
                                }
                            }
                            else
                            {
                                @object.Add(StringTable.GetString928(), StringTable.GetString932());
                                @object.Add(StringTable.GetString930(), StringTable.GetString933());
                            }

                            RichmediaArray.Add(@object);
                        }
                    }
                    cnt++;
                }
            }
            
            // delete temp Rich media and References file.
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += (sender, e) =>
            {
                var dirInfo = new DirectoryInfo(TempPath);
                foreach (var file in dirInfo.GetFiles())
                {
                    if (file.Extension.Equals(StringTable.GetString908()) || file.Extension.Equals(StringTable.GetString923()))
                    {
                        file.Delete();
                    }
                    if (file.Extension.Equals(StringTable.GetString919()) && !RMList.Contains(file.Name))
                    {
                        file.Delete();
                    }
                }
            };
            worker.RunWorkerAsync();

            if (RichmediaArray.Count == 0)
                return StringTable.Text1();

            return RichmediaArray.ToString();
        }

        public bool IsProtectedView()
        {
            try
            {
                return AddIn.ActiveProtectedViewWindow != null;
            }
            catch
            {
                return false;
            }
        }

        [DllImport("user32.dll")]
        static extern IntPtr GetForegroundWindow();

        public int GetHwnd()
        {
            return (int)GetForegroundWindow();
        }

        public bool IsMaximized()
        {
            return AddIn.WindowState == PpWindowState.ppWindowMaximized;
        }

        #endregion

        private void ThisAddIn_Shutdown(object sender, EventArgs e)
        {
            Clean();
            QuickLogger.LogInfo(StringTable.GetString937());
            ribbon.SaveCachedSettings();
            QuickLogger.LogInfo(StringTable.GetString938());
        }


        #region VSTO generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected override void Initialize()
        {
            base.Initialize();
            this.AddIn = this.GetHostItem<Microsoft.Office.Interop.PowerPoint.Application>(typeof(Microsoft.Office.Interop.PowerPoint.Application), "Application");
            TaskPaneHost.ThisAddIn = this;
            System.Windows.Forms.Application.EnableVisualStyles();
            this.InitializeCachedData();
            this.InitializeComponent();
            this.InitializeData();
            this.InitializeControls();
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected override void FinishInitialization()
        {
            this.InternalStartup();
            this.OnStartup();
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected override void InitializeDataBindings()
        {
            this.BeginInitialization();
            this.BeginInitializeCachedData();
            this.EndInitialization();
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void InitializeCachedData()
        {
            if (this.DataHost == null)
                return;
            if (this.DataHost.IsCacheInitialized)
                this.DataHost.FillCachedData((object)this);

        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void InitializeControls()
        {
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void BeginInitializeCachedData()
        {
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        private void StartCaching(string MemberName)
        {
            this.DataHost.StartCaching((object)this, MemberName);
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        private void StopCaching(string MemberName)
        {
            this.DataHost.StopCaching((object)this, MemberName);
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool IsCached(string MemberName)
        {
            return this.DataHost.IsCached((object)this, MemberName);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void BeginInitialization()
        {
            ((System.ComponentModel.ISupportInitialize)this).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CustomTaskPanes)).BeginInit();
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void EndInitialization()
        {
            ((System.ComponentModel.ISupportInitialize)(this.CustomTaskPanes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)this).EndInit();
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void InitializeComponent()
        {
            this.CustomTaskPanes = TaskPaneHost.Factory.CreateCustomTaskPaneCollection((object)null, (object)null, (object)StringTable.GetString936(), (object)StringTable.GetString936(), (object)this);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void InitializeData()
        {

        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool NeedsFill(string MemberName)
        {
            return this.DataHost.NeedsFill((object)this, MemberName);
        }
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected override void OnShutdown()
        {
            this.CustomTaskPanes.Dispose();
            base.OnShutdown();
        }
        #endregion
    }
}
