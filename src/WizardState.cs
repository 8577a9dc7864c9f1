/*
 * Drives a five-page wizard, or a console run when a settings file path is passed on the command
 * line, and keeps its settings between runs as two XML files. The constructor checks registration
 * through a native Init call, loads persisted state and moves to the last saved step.
 * RunApplication then shows FormToShow modally in a loop. The Load and FormClosing handlers, which
 * CreateForm wires to every page, restore and save page fields, poll page validation on a timer,
 * and move the page index with Next, Back or Cancel until it reaches the exit value. BuilderDjvu
 * turns generated page images into one multi-page djvu file through external command-line tools.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Text;
using System.Diagnostics;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;
using System.Xml.XPath;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Xml.Schema;
using Microsoft.Win32;
using System.Threading;
using System.Drawing.Drawing2D;

namespace renvedex
{
    public class WizardState
    {
        /// <summary>
        /// CheckRegistered replaces this with either a registered-to text or a days-left text;
        /// RegistrationInfo exposes it.
        /// </summary>
        string _registrationInfo = "unregistered version";

        /// <summary>
        /// Cached form for the current page. Next, Back and Cancel clear it, so FormToShow builds a
        /// fresh form for the new index.
        /// </summary>
        System.Windows.Forms.Form _formToShow;
        /// <summary>
        /// Zero-based page index, while the persisted LastStep is one-based (step 3 is index 2); -1
        /// ends the dialog loop in RunApplication.
        /// </summary>
        int _pageIndexToShow;
        const int PAGE_INDEX_EXIT = -1;
        /// <summary>
        /// Static so IsRegistered can be called without an instance; only CheckRegistered sets it.
        /// </summary>
        static bool _isRegistered;
        const int FORMS_COUNT = 5;
        const string FILE_NAME_UI_STATE = "ui_settings.xml";
        const string FILE_NAME_DATA = "conversion_settings.xml";
        /// <summary>
        /// Holds the data part (conversion settings) and the UI part (window layout, last step);
        /// the two parts are serialized to separate files.
        /// </summary>
        WizardPersistState _persistState = new WizardPersistState();
        bool _persistStateLoaded;
        /// <summary>
        /// Empty means interactive mode. LoadPersistState then fills in the default path in the
        /// startup folder, and SavePersistState writes the data part back to whatever path this
        /// holds.
        /// </summary>
        string _conversionSettingsFilename = "";
        bool _commandPromt;
        /// <summary>
        /// True only when the default UI settings file was chosen, so a command-line run never
        /// writes the UI file.
        /// </summary>
        bool _isUISettingsLoaded;

        public WizardState()
        {
            // GetCommandLineArgs puts the executable path at element 0, so a length over 1 means
            // at least one real argument.
            string[] args = Environment.GetCommandLineArgs();

            if (args.Length > 1)
            {
                // command-prompt mode, first param is conversion settings filename
                _conversionSettingsFilename = args[1];
                _commandPromt = true;
            }
            else
            {
                // no command line args
                ConsoleUI.FreeConsole();
            }

            // When the check fails, because the DLL is missing or the trial has run out, the index
            // goes straight to exit, so RunApplication shows no form and runs no console job.
            bool res = CheckRegistered();
            if (!res)
            {
                Cancel();
                return;
            }

            // Loads eagerly so LastStep is known here; the flag stops the PersistState getter from
            // loading a second time.
            LoadPersistState();
            _persistStateLoaded = true;
            GotoStep(_persistState.StateUI.LastStep);
        }

        public string ConvertionSettingsFilename
        {
            get { return _conversionSettingsFilename; }
        }

        void GotoStep(int step)
        {
            // Converts the one-based step to a zero-based index, e.g. step 3 gives index 2, the
            // third form in CreateForm.
            _pageIndexToShow = step - 1;
        }

        /// <summary>
        /// Native entry point used by CheckRegistered, which treats non-empty text in the buffer as
        /// the registration owner and the out value as trial days left.
        /// </summary>
        [DllImport("segment_dll.dll", CharSet = CharSet.Ansi, EntryPoint = "Init")]
        static extern void Init(
            System.Text.StringBuilder info1, int info2, out int info3);

        public void RunApplication()
        {
            // Each ShowDialog blocks until the page closes. The FormClosing handler has moved the
            // index by then, so the next read of FormToShow gives the next page's form, or null at
            // exit.
            if (!_commandPromt)
            {
                while (FormToShow != null)
                {
                    FormToShow.ShowDialog();
                }
            }
            else if (_pageIndexToShow != PAGE_INDEX_EXIT)
            {
                // Runs only when the constructor did not cancel, e.g. after a failed registration
                // check.
                RunCommandLine();
            }
        }

        public void RunCommandLine()
        {
            new ConsoleUI().Run(this);
        }

        public WizardPersistState PersistState
        {
            get {
                // Lazy load for callers that reach PersistState before the constructor loaded it,
                // such as pages created during construction.
                if (!_persistStateLoaded)
                {
                    LoadPersistState();
                    _persistStateLoaded = true;
                }
                return _persistState; 
            }
        }

        /// <summary>
        /// An explicit settings path (command-line mode) loads only the data file and leaves the UI
        /// part at its defaults. Otherwise both default files in the startup folder are read, and
        /// the data path is remembered for saving.
        /// </summary>
        public void LoadPersistState()
        {
            try
            {
                string dataFileName,uiFileName;
                if (_conversionSettingsFilename == "")
                {
                    dataFileName = Utils.MakeFileNameInStartupDir(FILE_NAME_DATA);
                    _conversionSettingsFilename = dataFileName;
                    uiFileName = Utils.MakeFileNameInStartupDir(FILE_NAME_UI_STATE);
                    _isUISettingsLoaded = true;
                }
                else
                {
                    dataFileName = _conversionSettingsFilename;
                    uiFileName = "";
                }
                using (XmlReader xrSettingsFile = XmlReader.Create(dataFileName))
                {
                    XmlSerializer xmlSettingsFileSerializer =
                        new XmlSerializer(typeof(WizardPersistStateData));
                    _persistState.StateData =
                        (WizardPersistStateData)xmlSettingsFileSerializer.Deserialize(xrSettingsFile);
                }
                if (uiFileName != "")
                {
                    using (XmlReader xrSettingsFile = XmlReader.Create(uiFileName))
                    {
                        XmlSerializer xmlSettingsFileSerializer =
                            new XmlSerializer(typeof(WizardPersistStateUI));
                        _persistState.StateUI =
                            (WizardPersistStateUI)xmlSettingsFileSerializer.Deserialize(xrSettingsFile);
                    }
                }
            }
            catch (Exception ex)
            {
                // A missing or malformed file is only traced. Parts not yet deserialized keep
                // their current values, e.g. a bad UI file still leaves the already-loaded data
                // part in place.
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
            // Paths that no longer exist on disk are dropped. If none remain, any step past 2 is
            // forced back to step 2, so later pages never open with an empty file list.
            Utils.RemoveNotExistFiles(_persistState.StateData.Page2_PageImageFiles);
            if (_persistState.StateData.Page2_PageImageFiles.Count == 0 &&
                _persistState.StateUI.LastStep > 2)
            {
                System.Windows.Forms.MessageBox.Show("All files specified for conversion are not exist. Wizard returned to Step2");
                _persistState.StateUI.LastStep = 2;
            }
        }

        public void SavePersistState()
        {
            try
            {
                // The data part always goes to the current settings path, which in command-line
                // mode is the file given as the argument. The UI part is written only when it came
                // from the default file.
                string dataFileName = _conversionSettingsFilename;
                string uiFileName = Utils.MakeFileNameInStartupDir(FILE_NAME_UI_STATE);
                using (XmlWriter xwSettingsFile = XmlWriter.Create(dataFileName))
                {
                    XmlSerializer xmlSettingsFileSerializer =
                        new XmlSerializer(typeof(WizardPersistStateData));
                    xmlSettingsFileSerializer.Serialize(xwSettingsFile,
                             _persistState.StateData);
                }
                if (_isUISettingsLoaded)
                {
                    using (XmlWriter xwSettingsFile = XmlWriter.Create(uiFileName))
                    {
                        XmlSerializer xmlSettingsFileSerializer =
                            new XmlSerializer(typeof(WizardPersistStateUI));
                        xmlSettingsFileSerializer.Serialize(xwSettingsFile,
                                 _persistState.StateUI);
                    }
                }
            }
            catch (Exception ex)
            {
                // Save failures are only traced; the wizard goes on with its in-memory state.
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Copies the closing page's properties into PersistState and saves both files at once, so
        /// every page close writes to disk. Lists are copied into new List instances, so later
        /// edits of the form's lists don't change the saved ones.
        /// </summary>
        void SavePageState(Form page)
        {
            if (page is FrmPage1)
            {
                this.PersistState.StateUI.Page1_Location = page.Location;
            }
            else if (page is FrmPage2)
            {
                FrmPage2 frm2 = page as FrmPage2;
                this.PersistState.StateUI.Page2_WindowRect = page.Bounds;
                this.PersistState.StateUI.Page2_LastSeletedFolder = frm2.LastSelectedFolder;
                this.PersistState.StateUI.Page2_SelectedFile = frm2.SelectedFile;
                this.PersistState.StateData.Page2_PageImageFiles = new List<string>(
                    frm2.Files);
                this.PersistState.StateData.Page2_StartProcessingPageImageFile =
                    frm2.StartProcessingPage;
                this.PersistState.StateData.Page2_FinishProcessingPageImageFile =
                    frm2.FinishProcessingPage;
            }
            else if (page is FrmPage3)
            {
                FrmPage3 frm3 = page as FrmPage3;
                this.PersistState.StateUI.Page3_WindowRect = page.Bounds;
                this.PersistState.StateUI.Page3_PcDisplaySizeMm = frm3.PcDispSizeMm;
                this.PersistState.StateData.Page3_TargetDisplay = frm3.TargetDisplay;
                this.PersistState.StateData.Page3_RotationAngleCCWPositive = 
                    frm3.TargetRotationAngleCCWPositive;
                this.PersistState.StateUI.DeviceLibrary = 
                    new List<DeviceInfo>(frm3.DeviceLibrary);
                this.PersistState.StateUI.Page3_SelectedDeviceModel =
                    frm3.SelectedDeviceModel;
                this.PersistState.StateData.Page3_TextGrowPercents =
                    frm3.TextZoomPercents;
                this.PersistState.StateData.Page3_MarginsString = frm3.Margins;
                this.PersistState.StateUI.Page3_CalculatedPageModelFile =
                    frm3.PageModelFileCalculated;
                this.PersistState.StateUI.Page3_ModelPageRegions =
                    new List<SRegion>(frm3.Regions);
                this.PersistState.StateUI.Page3_ModelPageWordSamples =
                    new List<SRegion>(frm3.WordSamples);
                this.PersistState.StateUI.Page3_IsResultActualPixels =
                    frm3.ResultPreviewActualPixels;
                this.PersistState.StateUI.Page3_IsResultReadPosition =
                    frm3.ResultPreviewReadPosition;
                this.PersistState.StateData.Page3_ImageFilter =
                    frm3.ImagesFilter;
                this.PersistState.StateData.Page3_PageImageFilesExceptions =
                    new List<string>(frm3.ExceptionsFiles);
                this.PersistState.StateData.Page3_AlignWidth = frm3.IsAlignWidth;
                this.PersistState.StateData.Page3_UniteWords = frm3.IsUniteWords;
            }
            else if (page is FrmPage4)
            {
                FrmPage4 frm4 = page as FrmPage4;
                this.PersistState.StateUI.Page4_WindowRect = page.Bounds;
                this.PersistState.StateData.Page4_GenerateHtmlBook = frm4.IsGenerateHtmlBook;
                this.PersistState.StateData.Page4_GeneratePageOverview = 
                    frm4.IsGeneratePageOverview;
                this.PersistState.StateData.Page4_OutputFolder = frm4.OutputFolder;
                this.PersistState.StateData.Page4_GeneratePdf = frm4.IsGeneratePdf;
                this.PersistState.StateData.Page4_HtmlFirstContentPageImage = frm4.FirstContentPageImage;
                this.PersistState.StateData.Page4_HtmlFirstPrintedPageImage = frm4.HtmlFirstPrintedPageImage;
                this.PersistState.StateData.Page4_HtmlOriginalPageNumberOnFirstImage = frm4.HtmlOriginalPageNumberOnFirstImage;
                this.PersistState.StateData.Page4_HtmlPagesPerImage = frm4.HtmlPagesPerImage;
                this.PersistState.StateData.Page4_GenerateDjvu = frm4.IsGenerateDjvu;
                this.PersistState.StateData.page4_DjvuLibrePath = frm4.DjvuLibrePath;
                this.PersistState.StateData.page4_PdfProcessAsBW = frm4.PdfProcessAsBW;
            }
            else if (page is FrmPage5)
            {
            }
            SavePersistState();
        }

        /// <summary>
        /// Reverse of SavePageState: pushes saved values into a new form before it is shown, then
        /// calls StateLoaded so the page can react once all its properties are set.
        /// </summary>
        void LoadPageState(Form page)
        {
            WizardPersistState persistState = this.PersistState;
            if (page is FrmPage1)
            {
                Point pt = persistState.StateUI.Page1_Location;
                // An X of -10 is treated as no saved location, and the form is centered on its
                // screen instead.
                if (pt.X == -10)
                {
                    CenterForm(page);
                }
                else
                {
                    page.Location = pt;
                }
            }
            else if (page is FrmPage2)
            {
                FrmPage2 frm02 = page as FrmPage2;
                if (this.PersistState.StateUI.Page2_WindowRect.Left == -10)
                {
                    CenterForm(page);
                }
                else
                {
                    page.Bounds = this.PersistState.StateUI.Page2_WindowRect;
                }
                frm02.LastSelectedFolder = this.PersistState.StateUI.Page2_LastSeletedFolder;
                frm02.Files = persistState.StateData.Page2_PageImageFiles;
                frm02.SelectedFile = persistState.StateUI.Page2_SelectedFile;
                frm02.StartProcessingPage = persistState.StateData.Page2_StartProcessingPageImageFile;
                frm02.FinishProcessingPage = persistState.StateData.Page2_FinishProcessingPageImageFile;
            }
            else if (page is FrmPage3)
            {
                FrmPage3 frm03 = page as FrmPage3;
                page.Bounds = this.PersistState.StateUI.Page3_WindowRect;
                if (this.PersistState.StateUI.Page2_SelectedFile.Length == 0)
                {
                    // selected is not specified because file list is loaded from earlier version of setting file
                    this.PersistState.StateUI.Page2_SelectedFile = 
                        this.PersistState.StateData.Page2_PageImageFiles[0];
                }
                // Page 3 uses the file selected on page 2 as its model page.
                frm03.PageModelFile = this.PersistState.StateUI.Page2_SelectedFile;
                frm03.PcDispSizeMm = this.PersistState.StateUI.Page3_PcDisplaySizeMm;
                frm03.TargetDisplay = this.PersistState.StateData.Page3_TargetDisplay;
                frm03.TargetRotationAngleCCWPositive =
                    this.PersistState.StateData.Page3_RotationAngleCCWPositive;
                frm03.DeviceLibrary = this.PersistState.StateUI.DeviceLibrary;
                frm03.SelectedDeviceModel = this.PersistState.StateUI.Page3_SelectedDeviceModel;
                frm03.TextZoomPercents = this.PersistState.StateData.Page3_TextGrowPercents;
                frm03.Margins = this.PersistState.StateData.Page3_MarginsString;
                frm03.PageModelFileCalculated = this.PersistState.StateUI.Page3_CalculatedPageModelFile;
                Utils.BindNextAndParents(this.PersistState.StateUI.Page3_ModelPageRegions);
                frm03.Regions = this.PersistState.StateUI.Page3_ModelPageRegions;
                frm03.WordSamples = this.PersistState.StateUI.Page3_ModelPageWordSamples;
                frm03.ResultPreviewActualPixels = this.PersistState.StateUI.Page3_IsResultActualPixels;
                frm03.ResultPreviewReadPosition = this.PersistState.StateUI.Page3_IsResultReadPosition;
                frm03.ImagesFilter = this.PersistState.StateData.Page3_ImageFilter;
                frm03.ExceptionsFiles = this.PersistState.StateData.Page3_PageImageFilesExceptions;
                frm03.IsAlignWidth = this.PersistState.StateData.Page3_AlignWidth;
                frm03.IsUniteWords = this.PersistState.StateData.Page3_UniteWords;
            }
            else if (page is FrmPage4)
            {
                FrmPage4 frm04 = page as FrmPage4;
                page.Bounds = this.PersistState.StateUI.Page4_WindowRect;
                frm04.IsGenerateHtmlBook = this.PersistState.StateData.Page4_GenerateHtmlBook;
                frm04.IsGeneratePageOverview = this.PersistState.StateData.Page4_GeneratePageOverview;
                frm04.OutputFolder = this.PersistState.StateData.Page4_OutputFolder;
                frm04.IsGeneratePdf = this.PersistState.StateData.Page4_GeneratePdf;
                frm04.FirstContentPageImage = this.PersistState.StateData.Page4_HtmlFirstContentPageImage;
                frm04.HtmlFirstPrintedPageImage = this.PersistState.StateData.Page4_HtmlFirstPrintedPageImage;
                frm04.HtmlOriginalPageNumberOnFirstImage = this.PersistState.StateData.Page4_HtmlOriginalPageNumberOnFirstImage;
                frm04.HtmlPagesPerImage = persistState.StateData.Page4_HtmlPagesPerImage;
                frm04.IsGenerateDjvu = persistState.StateData.Page4_GenerateDjvu;
                frm04.DjvuLibrePath = persistState.StateData.page4_DjvuLibrePath;
                frm04.PdfProcessAsBW = persistState.StateData.page4_PdfProcessAsBW;
            }
            else if (page is FrmPage5)
            {
            }

            // Runs last, after every property has been assigned.
            if (page is IWizardForm)
            {
                ((IWizardForm)page).StateLoaded(this);
            }
        }

        /// <summary>
        /// Creates the form lazily for the current index and records LastStep one-based, e.g. index
        /// 3 stores 4, so a restart reopens that page. Returns null at the exit index, which ends
        /// the RunApplication loop.
        /// </summary>
        public System.Windows.Forms.Form FormToShow
        {
            get
            {
                if (_pageIndexToShow == PAGE_INDEX_EXIT)
                {
                    return null;
                }

                if (_formToShow == null)
                {
                    _formToShow = CreateForm(_pageIndexToShow);
                    _persistState.StateUI.LastStep = _pageIndexToShow + 1;
                }

                return _formToShow;
            }
        }

        /// <summary>
        /// From the last index (4) it exits and resets LastStep to 1 so the next start begins at
        /// page 1; otherwise it moves forward one page.
        /// </summary>
        public void Next()
        {
            _formToShow = null;
            if (_pageIndexToShow == FORMS_COUNT - 1)
            {
                _pageIndexToShow = PAGE_INDEX_EXIT;
                PersistState.StateUI.LastStep = 1;
            }
            else
            {
                _pageIndexToShow++;
            }
        }

        /// <summary>
        /// Back from the first page exits the wizard; LastStep stays as it was.
        /// </summary>
        public void Back()
        {
            _formToShow = null;
            if (_pageIndexToShow == 0)
            {
                _pageIndexToShow = PAGE_INDEX_EXIT;
            }
            else
            {
                _pageIndexToShow--;
            }
        }

        public void Cancel()
        {
            _formToShow = null;
            _pageIndexToShow = PAGE_INDEX_EXIT;
        }

        public void RestartAndClose()
        {
        }

        /// <summary>
        /// Every form gets the shared Load and FormClosing handlers, which restore state, validate
        /// and navigate.
        /// </summary>
        public System.Windows.Forms.Form CreateForm(int pageIndex)
        {
            System.Windows.Forms.Form res = null;
            switch (pageIndex)
            {
                case 0: res = new FrmPage1(this); break;
                case 1: res = new FrmPage2(this); break;
                case 2: res = new FrmPage3(this); break;
                case 3: res = new FrmPage4(this); break;
                case 4: res = new FrmPage5(this); break;
            }
            res.Load += new EventHandler(frm_Load);
            res.FormClosing += new FormClosingEventHandler(frm_FormClosing);

            return res;
        }

        /// <summary>
        /// BeforeNext may veto the close through e.Cancel, leaving the index unchanged. Otherwise
        /// Next or Back moves the index first. Page state is saved in either case, even for a
        /// vetoed close. A close with any other reason leaves the index alone.
        /// </summary>
        void frm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (sender is IWizardForm)
            {
                IWizardForm frm = (IWizardForm)sender;
                switch (frm.PageClosingReason)
                {
                    case WizardChangeStateReason.Next:
                        bool bCancel = false;
                        frm.BeforeNext(out bCancel);
                        e.Cancel = bCancel;
                        if (!e.Cancel)
                        {
                            this.Next();
                        }
                        break;
                    case WizardChangeStateReason.Back:
                        frm.BeforeBack();
                        this.Back();
                        break;
                    default:
                        break;
                }
            }
            if (!e.Cancel)
            {
                // Validation stops only when the page really closes; a vetoed Next keeps the timer
                // polling the same page.
                StopValidation();
            }

            Form frmActive = (Form)sender;
            SavePageState(frmActive);
            // A modal page closed with DialogResult.Cancel, e.g. through its close box, ends the
            // whole wizard.
            if (frmActive.DialogResult == DialogResult.Cancel)
            {
                this.Cancel();
            }
        }

        /// <summary>
        /// Resets the closing reason so that any close not started by Back or Next falls into the
        /// default branch. It then wires the page buttons found by control name, restores state and
        /// starts validation.
        /// </summary>
        void frm_Load(object sender, EventArgs e)
        {
            Form frmActive = (Form)sender;
            if (sender is IWizardForm)
            {
                ((IWizardForm)sender).PageClosingReason = WizardChangeStateReason.Unknown;
            }

            frmActive.Controls["btnRegister"].Click += new EventHandler(btnRegister_Click);

            // Only btnBack is looked up conditionally, so a page may omit it.
            Control btnBack = frmActive.Controls["btnBack"];
            if (btnBack != null)
            {
                btnBack.Click += new EventHandler(btnBack_Click);
            }

            Control btnNext = frmActive.Controls["btnNext"];
            // Next starts disabled; the first timer tick, about 500 ms later, sets it from
            // ValidateData.
            btnNext.Enabled = false;
            btnNext.Click += new EventHandler(btnNext_Click);
            _btnNext = btnNext;

            // The register button is shown only in unregistered mode.
            frmActive.Controls["btnRegister"].Visible = !IsRegistered();

            LoadPageState(frmActive);

            // State is restored before the timer starts, so the first ValidateData call sees the
            // loaded values.
            _pageToValidate = frmActive;
            StartValidation();
        }

        Form _pageToValidate = null;
        Control _btnNext = null;

        /// <summary>
        /// A Windows Forms timer raises Tick on the UI thread, so ValidateData and the Enabled
        /// change run inside the dialog's message loop.
        /// </summary>
        System.Windows.Forms.Timer _validationTimer = new System.Windows.Forms.Timer();

        /// <summary>
        /// Calls to StartValidation and StopValidation must come in pairs: each start subscribes
        /// the tick handler once more, and each stop removes one subscription.
        /// </summary>
        public void StartValidation()
        {
            _validationTimer.Interval = 500;
            _validationTimer.Tick += new EventHandler(_validationTimer_Tick);
            _validationTimer.Start();
        }
        public void StopValidation()
        {
            _validationTimer.Stop();
            // Removing with a new delegate instance works because delegate equality compares the
            // target and the method.
            _validationTimer.Tick -= new EventHandler(_validationTimer_Tick);          
            _pageToValidate = null;
            _btnNext = null;
        }

        /// <summary>
        /// Enables Next exactly when the page reports valid data. The null check covers ticks that
        /// come after StopValidation cleared the page.
        /// </summary>
        void _validationTimer_Tick(object sender, EventArgs e)
        {
            if (_pageToValidate == null)
            {
                return;
            }
            if (_pageToValidate is IWizardForm)
            {
                _btnNext.Enabled = ((IWizardForm)_pageToValidate).ValidateData();
            }
        }

        /// <summary>
        /// Only records the reason; frm_FormClosing reads it when the page closes and then calls
        /// Next.
        /// </summary>
        void btnNext_Click(object sender, EventArgs e)
        {
            Form frm = ((Control)sender).FindForm();
            if (frm is IWizardForm)
            {
                ((IWizardForm)frm).PageClosingReason =
                    WizardChangeStateReason.Next;
            }
        }

        void btnBack_Click(object sender, EventArgs e)
        {
            Form frm = ((Control)sender).FindForm();
            if (frm is IWizardForm)
            {
                ((IWizardForm)frm).PageClosingReason =
                    WizardChangeStateReason.Back;
            }
        }

        void btnRegister_Click(object sender, EventArgs e)
        {
            EnterKey(((Control)sender).FindForm(), "Enter registration key");
        }

        /// <summary>
        /// Centers on the screen that holds the form, e.g. a 1920x1080 screen at the origin and an
        /// 800x600 form give location (560, 240).
        /// </summary>
        static void CenterForm(Form frm)
        {
            System.Windows.Forms.Screen scr =
                System.Windows.Forms.Screen.FromControl(frm);
            frm.Location = new Point(
                scr.Bounds.Left + (scr.Bounds.Width - frm.Width) / 2,
                scr.Bounds.Top + (scr.Bounds.Height - frm.Height) / 2);
        }

        public static bool IsRegistered()
        {
            return _isRegistered;
        }

        public void EnterKey(Form parentForm, string caption)
        {
            FrmEnterKey dlg = new FrmEnterKey();
            // The caption is appended to the dialog title.
            dlg.Text = "ZebraDoc DJVU converter - " + caption;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // Only an OK result stores the key; any other result changes nothing.
                SaveKeyAndClose(dlg.RegistrationKey);
            }
        }

        /// <summary>
        /// Returns the registry key path under the current user and the value name that holds the
        /// key.
        /// </summary>
        public void GetRegKeyForKey(out string regKey, out string regValue)
        {
            regKey =
                @"HKEY_CURRENT_USER\Software\ZebraDoc DJVU converter\1.0";
            regValue = "Key";
        }

        /// <summary>
        /// Writes the key to the registry, sets LastStep to 1 and closes the current page, whose
        /// closing handler saves settings with that LastStep. Registration takes effect only after
        /// a restart, because CheckRegistered runs in the constructor.
        /// </summary>
        public void SaveKeyAndClose(string registrationKey)
        {
            string regKey; string regValue;
            GetRegKeyForKey(out regKey, out regValue);
            Microsoft.Win32.Registry.SetValue(regKey, regValue, registrationKey);

            _persistState.StateUI.LastStep = 1;

            MessageBox.Show(_formToShow, "Thank your for registering DJVU converter! Please restart application to run in registered mode.", Utils.MakeCaption("Registration"), MessageBoxButtons.OK);

            if (_formToShow != null)
            {
                _formToShow.Close();
            }
        }

        /// <summary>
        /// Non-empty text from Init means registered. Otherwise the out code counts trial days,
        /// e.g. 12 gives "Unregistered, 12 days left", and 0 or less opens the key dialog and
        /// returns false. A missing DLL also returns false.
        /// </summary>
        bool CheckRegistered()
        {
            _isRegistered = false;
            System.Text.StringBuilder data = new StringBuilder(1024);
            int code;
            try
            {
                Init(data, data.Capacity, out code);
            }
            catch (DllNotFoundException)
            {
                // may happen if segmentation dll failed to load
                System.Windows.Forms.MessageBox.Show("Segmentation DLL not found.", "DJVU Converter error:");
                return false;
            }
            string result = data.ToString();
            if (result.Length > 0)
            {
                _isRegistered = true;
                _registrationInfo = "Registered to:" + result;
            }
            else
            {
                if (code <= 0)
                {
                    EnterKey(null, "Trial period is expired");
                    return false;
                }
                _registrationInfo = String.Format("Unregistered, {0} days left",
                    code);
            }
            return true;
        }

        public string RegistrationInfo
        {
            get { return _registrationInfo; }
        }
    }

    internal class BuilderDjvu : IOutputBuilder
    {
        string _fileToOpen = "";

        #region IOutputBuilder Members

        /// <summary>
        /// Processes each image of each generated page in enumeration order. It saves the image as
        /// a black-and-white TIFF in the output folder, encodes it with cjb2 at the target
        /// display's X DPI, then merges it into the output file. The tools run one after another,
        /// because each step uses the file the previous one wrote.
        /// </summary>
        public void Build(IEnumerable<InfoPage> generatedPages,
            WizardPersistStateData stateData)
        {
            // The folder is created if missing, because the TIFF and djvu files are written into
            // it.
            string folder = Utils.GetOutputFolder(stateData, this);
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
            string fileOutput = Utils.GetOutputDjvuFileName(stateData, this);
            _fileToOpen = fileOutput;

            bool first = true;
            foreach (InfoPage page in generatedPages)
            {
                foreach (string pageImage in page.PagesFilenames)
                {
                    // The bitmap is disposed in finally, even when saving or a tool run throws.
                    Bitmap b = (Bitmap)Bitmap.FromFile(pageImage);
                    try
                    {
                        string fileNoExtension = Path.GetFileNameWithoutExtension(pageImage);
                        string tif_file = Path.Combine(folder, fileNoExtension + ".tif");
                        Utils.SaveToBWTiff(b, tif_file);
                        string runRoot = stateData.page4_DjvuLibrePath;
                        string djvu_file = Path.Combine(folder, fileNoExtension + ".djvu");
                        Utils.RunProgramAndWait(
                            Path.Combine(runRoot, "cjb2.exe"),
                            string.Format("-dpi {0} \"{1}\" \"{2}\"",
                                stateData.Page3_TargetDisplay.XDpi,
                                tif_file, djvu_file));
                        // djvm -c creates the output bundle from the first image; every later
                        // image is inserted into it with -i.
                        if (first)
                        {
                            first = false;
                            Utils.RunProgramAndWait(
                                Path.Combine(runRoot, "djvm.exe"),
                                String.Format("-c \"{0}\" \"{1}\"", fileOutput, djvu_file));
                        }
                        else
                        {
                            Utils.RunProgramAndWait(
                                Path.Combine(runRoot, "djvm.exe"),
                                String.Format("-i \"{0}\" \"{1}\"", fileOutput, djvu_file));
                        }
                        // Temporary per-image files are deleted once they are merged into the
                        // output file.
                        File.Delete(tif_file);
                        File.Delete(djvu_file);
                    }
                    finally
                    {
                        if (b != null)
                        {
                            b.Dispose();
                        }
                    }
                }
            }
        }

        public string DisplayName
        {
            get { return "djvu"; }
        }

        public string FileToOpen
        {
            get { return _fileToOpen; }
        }

        /// <summary>
        /// Reads the size from disk on each call, so it is meaningful only after Build has set
        /// _fileToOpen.
        /// </summary>
        public string FileToOpenFileSize
        {
            get {
                FileInfo fi = new FileInfo(_fileToOpen);
                return Utils.GetFileSizeStr(fi.Length);
            }
        }

        #endregion
    }
}
