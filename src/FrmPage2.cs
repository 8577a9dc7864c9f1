/*
 * Runs the wizard step where page images are chosen. A folder path typed or browsed into tbFolder
 * is polled every 500 ms, and when it names an existing directory it is passed to the preview
 * control's AddFilesFromFolder. The two "<<" buttons copy the preview's selected file into the
 * from/to ends of the conversion interval. The constructor registers two validators on the
 * inherited _validators; they read the file list and the interval through delegates, so each sees
 * the values current at validation time.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;

namespace renvedex
{
    public partial class FrmPage2 : FrmBase
    {
        string _lastUsedFolder = "";
        /// <summary>
        /// Full paths of the interval ends. The read-only boxes show only the file name, and an
        /// empty string means that end is unset.
        /// </summary>
        string _startProcessingFilename = "";
        string _finishProcessingFilename = "";

        private WizardState _wizardState;

        public FrmPage2(WizardState ws)
        {
            _wizardState = ws;
            InitializeComponent();

            errFilesList.SetIconAlignment(ifpFilesPreview, ErrorIconAlignment.TopLeft);
            errConversionInterval.SetIconAlignment(grpConversionInterval, ErrorIconAlignment.TopLeft);

            SetRegistered();

            Text = Utils.MakeCaption("Step 1 of 4: Select page images");

            _validators.AddValidator(
                new Validator_Page2_FilesList(() => { return ifpFilesPreview.FileNames; },
                errFilesList, ifpFilesPreview));

            _validators.AddValidator(new Validator_Page2_ConversionInterval(GetConversionIntervalData,
                errConversionInterval, grpConversionInterval));

            // The folder box has no change handler, so this timer polls its text instead; a typed
            // path is picked up within about half a second. The timer runs only between Load and
            // FormClosing.
            _updateTimer = new Timer();
            _updateTimer.Interval = 500;
            _updateTimer.Tick += new EventHandler(_updateTimer_Tick);
        }

        public string StartProcessingPage
        {
            get
            {
                return _startProcessingFilename;
            }
            set
            {
                SetStartProcessingFilename(value);
            }
        }

        public string FinishProcessingPage
        {
            get
            {
                return _finishProcessingFilename;
            }
            set
            {
                SetFinishProcessingFilename(value);
            }
        }

        public string LastSelectedFolder
        {
            get
            {
                return _lastUsedFolder;
            }
            set
            {
                _lastUsedFolder = value;
            }
        }

        public IEnumerable<string> Files
        {
            get
            {
                return ifpFilesPreview.FileNames;
            }
            set
            {
                ifpFilesPreview.FileNames = value;
            }
        }

        public string SelectedFile
        {
            get
            {
                return ifpFilesPreview.SelectedFile;
            }
            set
            {
                ifpFilesPreview.SelectedFile = value;
            }
        }


        /// <summary>
        /// This is the last folder text the timer acted on. It starts null, so the first tick
        /// always sees a change even with an empty box, and then finds no directory.
        /// </summary>
        private string _oldFolderText;
        private Timer _updateTimer;

        private void _updateTimer_Tick(object sender, EventArgs e)
        {
            if (tbFolder.Text != _oldFolderText)
            {
                // Polling pauses while a folder loads and resumes afterwards. A path that does not
                // exist is still recorded, so it is not checked again until the text changes.
                _updateTimer.Stop();
                string dir = tbFolder.Text;
                _oldFolderText = dir;
                if (Directory.Exists(dir))
                {
                    _lastUsedFolder = dir;
                    ifpFilesPreview.AddFilesFromFolder(dir);
                }
                _updateTimer.Start();
            }
        }

        private void FrmPage2_Load(object sender, EventArgs e)
        {
            _updateTimer.Start();
        }

        private void FrmPage2_FormClosing(object sender, FormClosingEventArgs e)
        {
            _updateTimer.Stop();
        }

        private void btnBrowseDirectory_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            if (_lastUsedFolder.Length > 0)
            {
                dlg.SelectedPath = _lastUsedFolder;
            }
            if (DialogResult.OK == dlg.ShowDialog(this))
            {
                // This only sets the text; the next timer tick notices the change and loads the
                // folder.
                tbFolder.Text = dlg.SelectedPath;
                _lastUsedFolder = dlg.SelectedPath;
            }
        }

        private void btnSetStartProcessingFilename_Click(object sender, EventArgs e)
        {
            // With nothing selected in the preview, the click does nothing and the end keeps its
            // value.
            if (ifpFilesPreview.SelectedFile.Length == 0)
            {
                return;
            }

            SetStartProcessingFilename(ifpFilesPreview.SelectedFile);
        }

        private void btnSetFinishProcessingFilename_Click(object sender, EventArgs e)
        {
            if (ifpFilesPreview.SelectedFile.Length == 0)
            {
                return;
            }

            SetFinishProcessingFilename(ifpFilesPreview.SelectedFile);
        }

        private void SetRegistered()
        {
            if (WizardState.IsRegistered())
            {
                btnRegister.Visible = false;
            }
            else
            {
                btnRegister.Visible = true;
            }
        }

        /// <summary>
        /// Keeps the full path but displays only its file name, for example C:\scans\p001.png is
        /// stored and p001.png is shown. The StartProcessingPage setter goes through here too.
        /// </summary>
        private void SetStartProcessingFilename(string filename)
        {
            _startProcessingFilename = filename;
            tbStartProcessingFilename.Text = Path.GetFileName(filename);
        }

        private void SetFinishProcessingFilename(string filename)
        {
            _finishProcessingFilename = filename;
            tbFinishProcessingFilename.Text = Path.GetFileName(filename);
        }

        private void btnClearConversionInterval_Click(object sender, EventArgs e)
        {
            tbStartProcessingFilename.Text = "";
            tbFinishProcessingFilename.Text = "";
            _finishProcessingFilename = "";
            _startProcessingFilename = "";
        }

        /// <summary>
        /// Handed to the interval validator as a delegate, so the ends and the preview's file list
        /// are read at each validation.
        /// </summary>
        private void GetConversionIntervalData(out string start, out string end, out IEnumerable<string> filenames)
        {
            start = _startProcessingFilename;
            end = _finishProcessingFilename;
            filenames = ifpFilesPreview.FileNames;
        }
    }
}
