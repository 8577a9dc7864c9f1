/*
 * Runs the last wizard step: it echoes the chosen settings into a text log, starts or stops a
 * batch conversion, and lists the output files the run produced. A click on the start button
 * creates a BatchProcessor, hooks its events to this form and hands it the wizard's state data,
 * passing the form twice since it implements ILog. The same button then asks the processor to
 * stop. Progress events drive two progress bars, and each finished output builder adds an entry to
 * a results dictionary. The overall-finished event unhooks the processor, drops it and fills the
 * list view from that dictionary; while the processor field is set, closing the form is refused.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace renvedex
{
    public class FrmPage5 : FrmBase, ILog
    {
        #region Variables and constructors
        /// <summary>
        /// These are the three UI modes ShowConversionUI switches between; Cancelling only disables
        /// the start button and leaves everything else as InProgress set it.
        /// </summary>
        private enum ConversionUIState {InProgress, ReadyToStart, Cancelling};

        /// <summary>
        /// Holds the file path and size string copied from an output builder when that builder
        /// reports it has finished.
        /// </summary>
        class ConversionResult {
            public string FileToOpen;
            public string FileSize;

            public ConversionResult(IOutputBuilder builder) {
                FileToOpen = builder.FileToOpen;
                FileSize = builder.FileToOpenFileSize;
            }
        }

        /// <summary>
        /// List of output files created
        /// </summary>
        System.Collections.Generic.Dictionary<string, ConversionResult> _conversionResults = new Dictionary<string, ConversionResult>();


        /// <summary>
        /// Used to enter wizard state and show it
        /// </summary>
        private WizardState _wizardState = null;

        /// <summary>
        /// Actually executes conversion
        /// </summary>
        BatchProcessor _batchProcessor = null;

        private IContainer components = null;
        private Button btnBack;
        private Button btnCancel;
        private Button btnNext;
        private Button btnRegister;
        private Label label1;
        private TextBox tbParams;
        private Button btnStartConversion;
        private Panel pnlProgress;
        private Label label3;
        private ProgressBar pbarOverall;
        private Label label2;
        private ProgressBar pbarCurrentOperation;
        private Label lblProgressCurrentOperation;
        private Panel pnlResultFiles;
        private Button btnOpenResult;
        private ListView lvFilesToView;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private Button btnOpenResultFolder;
        private ColumnHeader columnHeader3;

        /// <summary>
        /// Creates page, initializes caption
        /// </summary>
        public FrmPage5(WizardState ws)
        {
            // The wizard state is stored before the controls are built. Text is set after
            // InitializeComponent because the designer code assigns its own caption, which this
            // line replaces.
            _wizardState = ws;
            InitializeComponent();
            Text = Utils.MakeCaption("Step 4 of 4: Finish !");
        }

        #endregion

        /// <summary>
        /// Shows log on current tab page the first time
        /// </summary>
        public override void StateLoaded(WizardState state) {
            // while creating, we use a callback to show aggregated string at once
            LinePrinter printer = new LinePrinter(delegate(string msg) {
                // Each string the printer passes back is appended to the log box followed by a
                // CRLF.
                tbParams.AppendText(msg + "\r\n");
            });
            printer.ShowWelcomeAndSettings(state);
        }
        
        #region State helper methods
        /// <summary>
        /// Helper to Enter one of page UI states
        /// </summary>
        private void ShowConversionUI(ConversionUIState state)
        {
            switch (state)
            {
                // Entering a run pauses wizard validation, restarts both bars at zero and hides
                // the result panel, which sits at the same position and size as the progress panel
                // shown instead. Only the start button, relabelled as a stop button, stays
                // enabled, so the user cannot navigate away mid-run.
                case ConversionUIState.InProgress:

                    // on scan convert state controls
                    _wizardState.StopValidation();

                    pbarOverall.Value = 0;
                    pbarCurrentOperation.Value = 0;
                    pnlResultFiles.Visible = false;

                    btnStartConversion.Text = "Stop conversion";
                    btnStartConversion.Enabled = true;
                    pnlProgress.Visible = true;
                    btnNext.Enabled = false;
                    btnBack.Enabled = false;
                    btnCancel.Enabled = false;
                    btnRegister.Enabled = false;
                    break;

                // Disabling the button prevents a second Stop request; the other controls keep
                // their InProgress settings until batchProc_OverallFinished switches to
                // ReadyToStart.
                case ConversionUIState.Cancelling:
                    btnStartConversion.Enabled = false;
                    break;

                // Restores validation and all navigation buttons. The result panel reappears only
                // when at least one output was recorded, so a run with no outputs leaves that area
                // blank.
                case ConversionUIState.ReadyToStart:

                    _wizardState.StartValidation();

                    pnlProgress.Visible = false;
                    btnStartConversion.Enabled = true;
                    btnStartConversion.Text = "Start conversion";

                    btnNext.Enabled = true;
                    btnBack.Enabled = true;
                    btnCancel.Enabled = true;
                    btnRegister.Enabled = true;

                    if (_conversionResults.Count > 0)
                        pnlResultFiles.Visible = true;
                    break;
            }
        }

        #endregion

        #region Batch processing
        /// <summary>
        /// Subscribe/unsubscribe to events from batch processor
        /// </summary>
        private void ConnectToBatchProcessorEvents(BatchProcessor batchProcessor, bool isConnect)
        {
            // Both branches must list the same nine events. Removal works with fresh delegate
            // instances because delegates compare equal when they target the same method on the
            // same object.
            if (isConnect)
            {
                batchProcessor.OverallProgressChanged+= new BatchProcessor.OverallProgressChangedHandler(batchProc_OverallProgressChanged);
                batchProcessor.OperationProgressChanged+= new BatchProcessor.OperationProgressChangedHandler(batchProc_OperationProgressChanged);
                batchProcessor.OperationStarted+= new BatchProcessor.OperationStartedHandler(batchProc_OperationStarted);
                batchProcessor.OverallStarted+= new BatchProcessor.OverallStartedHandler(_batchProcessor_OverallStarted);
                batchProcessor.OverallFinished+= new BatchProcessor.OverallFinishedHandler(batchProc_OverallFinished);
                batchProcessor.OperationFinished+= new BatchProcessor.OperationFinishedHandler(batchProc_OperationFinished);

                batchProcessor.PageProcessingStarted+= new BatchProcessor.PageProcessingStartedHandler(_batchProcessor_PageProcessingStarted);
                batchProcessor.OutputBuilderFinished += new BatchProcessor.OutputBuilderFinishedHandler(_batchProcessor_OutputBuilderFinished);
                batchProcessor.AskToClearNotEmptyOutput +=new BatchProcessor.AskToClearNotEmptyOutputHandler(batchProcessor_AskToClearNotEmptyOutput);
            }
            else
            {
                batchProcessor.OverallProgressChanged-= new BatchProcessor.OverallProgressChangedHandler(batchProc_OverallProgressChanged);
                batchProcessor.OperationProgressChanged-= new BatchProcessor.OperationProgressChangedHandler(batchProc_OperationProgressChanged);
                batchProcessor.OperationStarted-= new BatchProcessor.OperationStartedHandler(batchProc_OperationStarted);
                batchProcessor.OverallStarted-= new BatchProcessor.OverallStartedHandler(_batchProcessor_OverallStarted);
                batchProcessor.OverallFinished-= new BatchProcessor.OverallFinishedHandler(batchProc_OverallFinished);
                batchProcessor.OperationFinished-= new BatchProcessor.OperationFinishedHandler(batchProc_OperationFinished);

                batchProcessor.PageProcessingStarted-= new BatchProcessor.PageProcessingStartedHandler(_batchProcessor_PageProcessingStarted);
                batchProcessor.OutputBuilderFinished -= new BatchProcessor.OutputBuilderFinishedHandler(_batchProcessor_OutputBuilderFinished);
                batchProcessor.AskToClearNotEmptyOutput -= new BatchProcessor.AskToClearNotEmptyOutputHandler(batchProcessor_AskToClearNotEmptyOutput);
            }
        }


        /// <summary>
        /// Ask user whether the output folder should be cleared
        /// </summary>
        void batchProcessor_AskToClearNotEmptyOutput(out bool isClearOutput)
        {
            // Blocks until the user answers; only Yes makes the out flag true, and No yields
            // false.
            isClearOutput = MessageBox.Show("Output folder is not empty. Clear output folder before conversion?", "DJVU converter"
                , MessageBoxButtons.YesNo
                ) == DialogResult.Yes;
        }

        /// <summary>
        /// Event - user wants to start conversion
        /// </summary>
        private void btnStartConversion_Click(object sender, EventArgs e)
        {
            // A null processor means no run is active, so the click starts one; otherwise the same
            // button acts as Stop.
            if (_batchProcessor == null)
            {
                // The UI is switched before the run begins, and results are cleared before
                // ConvertAllPages, so every builder reported by this run lands in an empty
                // dictionary.
                ShowConversionUI(ConversionUIState.InProgress);
                _batchProcessor = new BatchProcessor();
                ConnectToBatchProcessorEvents(_batchProcessor, true);
                _conversionResults.Clear();
                _batchProcessor.ConvertAllPages(_wizardState.PersistState.StateData, this, this);
            }
            else
            {
                // This only issues Stop. The start button is re-enabled, and the processor
                // released, only in batchProc_OverallFinished.
                ShowConversionUI(ConversionUIState.Cancelling);
                _batchProcessor.Stop();
            }
        }

        /// <summary>
        /// Event - batch processor finished output file
        /// </summary>
        void _batchProcessor_OutputBuilderFinished(IOutputBuilder builder)
        {
            // Keys are builder display names, so within one run each builder needs a distinct
            // DisplayName, because Dictionary.Add throws on a repeated key.
            _conversionResults.Add(builder.DisplayName, new ConversionResult(builder));
        }

        /// <summary>
        /// Event - new page processing started, print it
        /// </summary>
        void _batchProcessor_PageProcessingStarted(string pageFilename)
        {
            // use utils to report to UI thread's log
            Utils.SynchronizedReportMessage("Processing: " + pageFilename, this, this);
        }

        /// <summary>
        /// Event - batch conversion procedure has started
        /// </summary>
        void _batchProcessor_OverallStarted()
        {
            // The blank spacer line is appended directly to the text box. The message itself goes
            // through Utils.SynchronizedReportMessage, as in the page-started handler.
            tbParams.AppendText("\r\n"); // spacer
            Utils.SynchronizedReportMessage("Conversion started", this, this);
        }

        /// <summary>
        /// Event - current operation has been finished
        /// </summary>
        void batchProc_OperationFinished(string operationName)
        {
            // Resetting to zero leaves the per-operation bar empty until the next operation
            // reports progress.
            pbarCurrentOperation.Value = 0;
        }

        /// <summary>
        /// Event- operation advanced
        /// </summary>
        void batchProc_OperationProgressChanged(string operationName, int operationPercents)
        {
            // ProgressBar.Value must lie within Minimum..Maximum, which is 0..100 by default, so
            // operationPercents is taken as a percentage; a value such as 120 would throw
            // ArgumentOutOfRangeException.
            pbarCurrentOperation.Value = operationPercents;
        }

        /// <summary>
        /// Event - Overall procedure finished
        /// </summary>
        void batchProc_OverallFinished()
        {
            // Unhooking happens before the field is cleared, since the field is this form's only
            // reference to the processor. Clearing it lets the form close again and makes the next
            // click start a fresh run.
            ConnectToBatchProcessorEvents(_batchProcessor, false);
            _batchProcessor = null;

            // use utils to report to UI thread's log
            Utils.SynchronizedReportMessage("Conversion finished", this, this);

            // ReadyToStart already sees a non-zero result count here, so it shows the result panel
            // before the list below is filled.
            ShowConversionUI(ConversionUIState.ReadyToStart);

            // add output files to control
            lvFilesToView.Items.Clear();
            // Each row holds display name, file path and size, in that order; the open handlers
            // read the path from sub-item index 1.
            foreach (KeyValuePair<string, ConversionResult> kvp in _conversionResults)
            {
                ListViewItem itemRes = new ListViewItem(kvp.Key);
                itemRes.SubItems.Add(kvp.Value.FileToOpen);
                itemRes.SubItems.Add(kvp.Value.FileSize);
                lvFilesToView.Items.Add(itemRes);
            }

            // select first result
            if (_conversionResults.Count > 0)
                lvFilesToView.Items[0].Selected = true;

            // entering "ready" state makes result string visible
        }

        /// <summary>
        /// Event - Overall procedure advanced to another operation.
        /// </summary>
        void batchProc_OperationStarted(string operationName)
        {
            lblProgressCurrentOperation.Text = operationName;
        }

        /// <summary>
        /// Event - Overall procedure advanced
        /// </summary>
        void batchProc_OverallProgressChanged(int overallPercents)
        {
            // The same 0..100 range rule as for the operation bar applies to overallPercents.
            pbarOverall.Value = overallPercents;
        }
        #endregion


        #region ILog Members
        /// <summary>
        /// Sends exception to log
        /// </summary>
        public void ReportException(Exception ex)
        {
            // Both log methods append one formatted entry plus CRLF to the same text box that
            // holds the settings summary.
            tbParams.AppendText(Utils.FormatExceptionForLog(ex) + "\r\n");
        }

        /// <summary>
        /// sends message to log
        /// </summary>
        public void ReportMessage(string msg)
        {
            tbParams.AppendText(Utils.FormatMessageForLog(msg) + "\r\n");
        }

        #endregion

        /// <summary>
        ///  Don't allow closing while the conversion is running
        /// </summary>
        private void FrmPage5_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A set processor field means a run is still active. Cancelling the close keeps the
            // form open until batchProc_OverallFinished clears the field.
            if (_batchProcessor != null)
                e.Cancel = true;
        }


        private void OpenSelectedResult()
        {
            // Only the first selected row is used, and with nothing selected the call does
            // nothing. Sub-item 1 is the output file path column.
            if (lvFilesToView.SelectedItems.Count > 0)
                Utils.ShellExecute(lvFilesToView.SelectedItems[0].SubItems[1].Text);
        }

        private void btnOpenResult_Click(object sender, EventArgs e)
        {
            OpenSelectedResult();
        }

        private void btnOpenResultFolder_Click(object sender, EventArgs e)
        {
            // Opens the directory part of the selected output path; for example, out\book.djvu
            // opens out.
            if (lvFilesToView.SelectedItems.Count > 0)
                Utils.ShellExecute(System.IO.Path.GetDirectoryName(lvFilesToView.SelectedItems[0].SubItems[1].Text));
        }

        private void lvFilesToView_DoubleClick(object sender, EventArgs e)
        {
            OpenSelectedResult();
        }

        /// <summary>
        /// Make  sure user wants to quit wizard without starting a conversion
        /// </summary>
        public override void BeforeNext(out bool bCancel)
        {
            // When at least one result was recorded, the wizard proceeds without asking. When
            // there are none, answering No sets bCancel to true.
            bCancel = false;
            if (_conversionResults.Count == 0)
                bCancel = DialogResult.No == MessageBox.Show(this, "Do you want to exit wizard without starting a conversion?", "DJVU converter"
                    , MessageBoxButtons.YesNo, MessageBoxIcon.Information);
        }

        private void lvFilesToView_Resize(object sender, EventArgs e)
        {
            // The first and last columns keep 100 pixels each and the path column takes the rest:
            // a 513-pixel client width leaves 313 for column 1.
            lvFilesToView.Columns[0].Width = 100;
            lvFilesToView.Columns[1].Width = lvFilesToView.ClientRectangle.Width - 200;
            lvFilesToView.Columns[2].Width = 100;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// In this layout the progress and result panels share one location and size and both start
        /// hidden, so ShowConversionUI decides which one shows. Back and Next both carry
        /// DialogResult.OK.
        /// </summary>
        private void InitializeComponent()
        {
            GroupBox groupBox1;
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FrmPage5));
            this.btnBack = new Button();
            this.btnCancel = new Button();
            this.btnNext = new Button();
            this.btnRegister = new Button();
            this.label1 = new Label();
            this.tbParams = new TextBox();
            this.btnStartConversion = new Button();
            this.pnlProgress = new Panel();
            this.lblProgressCurrentOperation = new Label();
            this.label3 = new Label();
            this.pbarOverall = new ProgressBar();
            this.label2 = new Label();
            this.pbarCurrentOperation = new ProgressBar();
            this.pnlResultFiles = new Panel();
            this.btnOpenResultFolder = new Button();
            this.btnOpenResult = new Button();
            this.lvFilesToView = new ListView();
            this.columnHeader1 = new ColumnHeader();
            this.columnHeader2 = new ColumnHeader();
            this.columnHeader3 = new ColumnHeader();
            groupBox1 = new GroupBox();
            this.pnlProgress.SuspendLayout();
            this.pnlResultFiles.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            groupBox1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            groupBox1.Location = new Point(-2, 499);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(776, 3);
            groupBox1.TabIndex = 22;
            groupBox1.TabStop = false;
            // 
            // btnBack
            // 
            this.btnBack.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnBack.DialogResult = DialogResult.OK;
            this.btnBack.Location = new Point(603, 518);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new Size(75, 23);
            this.btnBack.TabIndex = 21;
            this.btnBack.Text = "< Back";
            this.btnBack.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(9, 518);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 19;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnNext
            // 
            this.btnNext.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnNext.DialogResult = DialogResult.OK;
            this.btnNext.Location = new Point(684, 518);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new Size(75, 23);
            this.btnNext.TabIndex = 18;
            this.btnNext.Text = "Finish!";
            this.btnNext.UseVisualStyleBackColor = true;
            // 
            // btnRegister
            // 
            this.btnRegister.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnRegister.Location = new Point(99, 518);
            this.btnRegister.Name = "btnRegister";
            this.btnRegister.Size = new Size(75, 23);
            this.btnRegister.TabIndex = 20;
            this.btnRegister.Text = "Register";
            this.btnRegister.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new Size(295, 13);
            this.label1.TabIndex = 23;
            this.label1.Text = "The folowing parameters have been specified for conversion:";
            // 
            // tbParams
            // 
            this.tbParams.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tbParams.Font = new Font("Courier New", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            this.tbParams.Location = new Point(12, 25);
            this.tbParams.Multiline = true;
            this.tbParams.Name = "tbParams";
            this.tbParams.ScrollBars = ScrollBars.Both;
            this.tbParams.Size = new Size(747, 379);
            this.tbParams.TabIndex = 24;
            this.tbParams.WordWrap = false;
            // 
            // btnStartConversion
            // 
            this.btnStartConversion.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnStartConversion.AutoSize = true;
            this.btnStartConversion.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            this.btnStartConversion.Location = new Point(15, 444);
            this.btnStartConversion.Name = "btnStartConversion";
            this.btnStartConversion.Size = new Size(124, 31);
            this.btnStartConversion.TabIndex = 25;
            this.btnStartConversion.Text = "Start conversion";
            this.btnStartConversion.UseVisualStyleBackColor = true;
            this.btnStartConversion.Click += new EventHandler(this.btnStartConversion_Click);
            // 
            // pnlProgress
            // 
            this.pnlProgress.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pnlProgress.Controls.Add(this.lblProgressCurrentOperation);
            this.pnlProgress.Controls.Add(this.label3);
            this.pnlProgress.Controls.Add(this.pbarOverall);
            this.pnlProgress.Controls.Add(this.label2);
            this.pnlProgress.Controls.Add(this.pbarCurrentOperation);
            this.pnlProgress.Location = new Point(145, 410);
            this.pnlProgress.Name = "pnlProgress";
            this.pnlProgress.Size = new Size(615, 83);
            this.pnlProgress.TabIndex = 26;
            this.pnlProgress.Visible = false;
            // 
            // lblProgressCurrentOperation
            // 
            this.lblProgressCurrentOperation.AutoSize = true;
            this.lblProgressCurrentOperation.Location = new Point(125, 4);
            this.lblProgressCurrentOperation.Name = "lblProgressCurrentOperation";
            this.lblProgressCurrentOperation.Size = new Size(51, 13);
            this.lblProgressCurrentOperation.TabIndex = 34;
            this.lblProgressCurrentOperation.Text = "initializing";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(5, 48);
            this.label3.Name = "label3";
            this.label3.Size = new Size(89, 13);
            this.label3.TabIndex = 33;
            this.label3.Text = "Overall progress: ";
            // 
            // pbarOverall
            // 
            this.pbarOverall.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.pbarOverall.Enabled = false;
            this.pbarOverall.Location = new Point(8, 64);
            this.pbarOverall.Name = "pbarOverall";
            this.pbarOverall.Size = new Size(594, 15);
            this.pbarOverall.TabIndex = 32;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(5, 4);
            this.label2.Name = "label2";
            this.label2.Size = new Size(114, 13);
            this.label2.TabIndex = 31;
            this.label2.Text = "Current page progress:";
            // 
            // pbarCurrentOperation
            // 
            this.pbarCurrentOperation.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.pbarCurrentOperation.Enabled = false;
            this.pbarCurrentOperation.Location = new Point(8, 20);
            this.pbarCurrentOperation.Name = "pbarCurrentOperation";
            this.pbarCurrentOperation.Size = new Size(594, 15);
            this.pbarCurrentOperation.TabIndex = 30;
            // 
            // pnlResultFiles
            // 
            this.pnlResultFiles.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pnlResultFiles.Controls.Add(this.btnOpenResultFolder);
            this.pnlResultFiles.Controls.Add(this.btnOpenResult);
            this.pnlResultFiles.Controls.Add(this.lvFilesToView);
            this.pnlResultFiles.Location = new Point(145, 410);
            this.pnlResultFiles.Name = "pnlResultFiles";
            this.pnlResultFiles.Size = new Size(615, 83);
            this.pnlResultFiles.TabIndex = 27;
            this.pnlResultFiles.Visible = false;
            // 
            // btnOpenResultFolder
            // 
            this.btnOpenResultFolder.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOpenResultFolder.Location = new Point(537, 56);
            this.btnOpenResultFolder.Name = "btnOpenResultFolder";
            this.btnOpenResultFolder.Size = new Size(75, 23);
            this.btnOpenResultFolder.TabIndex = 2;
            this.btnOpenResultFolder.Text = "Open folder";
            this.btnOpenResultFolder.UseVisualStyleBackColor = true;
            this.btnOpenResultFolder.Click += new EventHandler(this.btnOpenResultFolder_Click);
            // 
            // btnOpenResult
            // 
            this.btnOpenResult.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOpenResult.Location = new Point(537, 5);
            this.btnOpenResult.Name = "btnOpenResult";
            this.btnOpenResult.Size = new Size(75, 23);
            this.btnOpenResult.TabIndex = 1;
            this.btnOpenResult.Text = "View output";
            this.btnOpenResult.UseVisualStyleBackColor = true;
            this.btnOpenResult.Click += new EventHandler(this.btnOpenResult_Click);
            // 
            // lvFilesToView
            // 
            this.lvFilesToView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lvFilesToView.Columns.AddRange(new ColumnHeader[] {
                this.columnHeader1,
                this.columnHeader2,
                this.columnHeader3});
            this.lvFilesToView.FullRowSelect = true;
            this.lvFilesToView.HideSelection = false;
            this.lvFilesToView.Location = new Point(8, 5);
            this.lvFilesToView.Name = "lvFilesToView";
            this.lvFilesToView.Size = new Size(513, 74);
            this.lvFilesToView.TabIndex = 0;
            this.lvFilesToView.UseCompatibleStateImageBehavior = false;
            this.lvFilesToView.View = View.Details;
            this.lvFilesToView.Resize += new EventHandler(this.lvFilesToView_Resize);
            this.lvFilesToView.DoubleClick += new EventHandler(this.lvFilesToView_DoubleClick);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Output Type";
            this.columnHeader1.Width = 80;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "File to view";
            this.columnHeader2.Width = 367;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Size";
            // 
            // FrmPage5
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(772, 553);
            this.Controls.Add(this.pnlResultFiles);
            this.Controls.Add(this.pnlProgress);
            this.Controls.Add(this.btnStartConversion);
            this.Controls.Add(this.tbParams);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnBack);
            this.Controls.Add(groupBox1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btnRegister);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FrmPage5";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "TS Reflow - Step 4 of 4: Finish !";
            this.FormClosing += new FormClosingEventHandler(this.FrmPage5_FormClosing);
            this.pnlProgress.ResumeLayout(false);
            this.pnlProgress.PerformLayout();
            this.pnlResultFiles.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
