using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace renvedex
{
    /// <summary>
    /// Converts the page images of the conversion interval and writes the outputs chosen in the wizard.
    /// Each page is analysed (Segmenter), reflowed (Renderer) and saved as the result pages' bitmaps,
    /// then the output builders build their files from them.
    /// </summary>
    internal class BatchProcessor : ILog
    {
        #region Delegates

        public delegate void OverallProgressChangedHandler(int overallPercents);
        public event OverallProgressChangedHandler OverallProgressChanged;

        public delegate void OperationProgressChangedHandler(string operationName, int operationPercents);
        public event OperationProgressChangedHandler OperationProgressChanged;

        public delegate void OperationStartedHandler(string operationName);
        public event OperationStartedHandler OperationStarted;

        public delegate void OverallStartedHandler();
        public event OverallStartedHandler OverallStarted;

        public delegate void OverallFinishedHandler();
        public event OverallFinishedHandler OverallFinished;

        public delegate void OperationFinishedHandler(string operationName);
        public event OperationFinishedHandler OperationFinished;

        public delegate void PageProcessingStartedHandler(string pageFilename);
        public event PageProcessingStartedHandler PageProcessingStarted;

        public delegate void OutputBuilderFinishedHandler(IOutputBuilder builder);
        public event OutputBuilderFinishedHandler OutputBuilderFinished;

        /// <summary>
        /// Handlers answer through the out parameter; PrepareOutputFolder reads the answer back
        /// from the argument array it passes.
        /// </summary>
        public delegate void AskToClearNotEmptyOutputHandler(out bool isClearOutput);
        public event AskToClearNotEmptyOutputHandler AskToClearNotEmptyOutput;

        #endregion

        private Control _syncTo;
        private ILog _log;
        /// <summary>
        /// Stays set once Stop is called, so any later run on this instance is interrupted at its
        /// first CheckStop.
        /// </summary>
        private ManualResetEvent _stopEvent = new ManualResetEvent(false);
        private Renderer _renderer;
        /// <summary>
        /// Set to 1 by the first RaiseOverallFinished and never cleared, so OverallFinished fires
        /// at most once per instance.
        /// </summary>
        private int _finished;

        /// <summary>
        /// Converts in the background; the events come through syncTo when it is given.
        /// </summary>
        public void ConvertAllPages(WizardPersistStateData stateData, Control syncTo, ILog log)
        {
            _syncTo = syncTo;
            _log = log;
            // Returns at once; completion and failures are reported only through the events and
            // the log.
            ThreadPool.QueueUserWorkItem(delegate { WorkItem(stateData); });
        }

        /// <summary>
        /// Ends the running conversion
        /// </summary>
        public void Stop()
        {
            _stopEvent.Set();
            // Read once into a local because the worker thread clears _renderer when a page's
            // rendering ends.
            Renderer renderer = _renderer;
            if (renderer != null)
            {
                renderer.Stop();
            }
            // Raised here without waiting for the worker, so listeners may see it before the
            // worker has stopped; the worker's own raise is then suppressed.
            RaiseOverallFinished();
        }

        private void WorkItem(WizardPersistStateData stateData)
        {
            // The finally guarantees OverallFinished even when a page, a builder or a stop throws;
            // the console interface waits on it.
            try
            {
                Utils.SynchronizedInvoke(OverallStarted, _syncTo);
                PrepareOutputFolder(stateData.Page4_OutputFolder);

                List<InfoPage> pages = new List<InfoPage>();
                int first = Utils.GetIndexOfStartPage(stateData, stateData.Page2_StartProcessingPageImageFile);
                int last = Utils.GetIndexOfFinishPage(stateData, stateData.Page2_FinishProcessingPageImageFile);
                // When last is below first, no page is converted and the divisions below are never
                // evaluated.
                for (int i = first; i <= last; i++)
                {
                    CheckStop();
                    // Integer shares: with 3 pages each gets 100 / 3 = 33, starting at 0, 33 and
                    // 66, so progress stays at 99 or below until the final 100 is sent.
                    pages.Add(ConvertPage(stateData, i, (i - first) * 100 / (last - first + 1), 100 / (last - first + 1)));
                }

                List<IOutputBuilder> builders = new List<IOutputBuilder>();
                if (stateData.Page4_GenerateHtmlBook)
                    builders.Add(new BuilderHtml());
                if (stateData.Page4_GeneratePdf)
                    builders.Add(new BuilderPdf());
                if (stateData.Page4_GenerateDjvu)
                    builders.Add(new BuilderDjvu());
                // Builders run only after every page is saved, and each receives the full page
                // list with its file names.
                foreach (IOutputBuilder builder in builders)
                {
                    CheckStop();
                    string operationName = "building " + builder.DisplayName;
                    Utils.SynchronizedInvoke(OperationStarted, _syncTo, operationName);
                    builder.Build(pages, stateData);
                    Utils.SynchronizedInvoke(OperationFinished, _syncTo, operationName);
                    Utils.SynchronizedInvoke(OutputBuilderFinished, _syncTo, builder);
                }
                Utils.SynchronizedInvoke(OverallProgressChanged, _syncTo, 100);
            }
            catch (Exception ex)
            {
                // An interruption from CheckStop lands here too and is reported like any other
                // failure.
                Utils.SynchronizedReportException(ex, _log, _syncTo);
            }
            finally
            {
                RaiseOverallFinished();
            }
        }

        private void PrepareOutputFolder(string folder)
        {
            // A missing or empty folder is simply created, and no question is asked.
            if (Directory.Exists(folder) && Directory.GetFileSystemEntries(folder).Length > 0)
            {
                // Passed as the whole argument array so the out value written by the handler can
                // be read from element 0; it starts false, so contents are kept unless the handler
                // says otherwise.
                object[] isClearOutput = new object[] { false };
                Utils.SynchronizedInvoke(AskToClearNotEmptyOutput, _syncTo, isClearOutput);
                if ((bool)isClearOutput[0])
                {
                    // Only the folder's contents are removed; the folder itself stays, and
                    // subfolders are deleted recursively.
                    foreach (string file in Directory.GetFiles(folder))
                        File.Delete(file);
                    foreach (string dir in Directory.GetDirectories(folder))
                        Directory.Delete(dir, true);
                }
            }
            Directory.CreateDirectory(folder);
        }

        /// <summary>
        /// Analyses, reflows and saves one page image; pageShare percents of the overall progress start at pageFrom.
        /// </summary>
        private InfoPage ConvertPage(WizardPersistStateData stateData, int index, int pageFrom, int pageShare)
        {
            string file = stateData.Page2_PageImageFiles[index];
            Utils.SynchronizedInvoke(PageProcessingStarted, _syncTo, file);

            Utils.SynchronizedInvoke(OperationStarted, _syncTo, Constants.SegmentationPhaseName);
            List<SRegion> regions = null;
            // Segment reports through events, so this thread waits on done for the regions; the
            // handler fills regions before setting it.
            using (ManualResetEvent done = new ManualResetEvent(false))
            {
                Segmenter segmenter = new Segmenter();
                segmenter.OverallProgressChanged += delegate(int percents)
                {
                    PhaseProgress(Constants.SegmentationPhaseName, percents, pageFrom, pageShare, 0, Constants.SegmentationPhasePercents);
                };
                segmenter.OverallFinished += delegate(string pageImageFile, string regionsFile, IEnumerable<SRegion> found, IEnumerable<SRegion> wordSamples)
                {
                    regions = new List<SRegion>(found);
                    done.Set();
                };
                // Passing this routes the segmenter's messages and exceptions through the
                // conversion's log.
                segmenter.Segment(file, Utils.MakeFileNameInStartupDir(Constants.TmpRegionsFile), null, this);
                done.WaitOne();
            }
            Utils.SynchronizedInvoke(OperationFinished, _syncTo, Constants.SegmentationPhaseName);
            // Stop is checked between phases, not during segmentation.
            CheckStop();

            InfoPage page = new InfoPage(file);
            // The source bitmap lives only through rendering; the result bitmaps in page are
            // separate and are saved after it is released.
            using (Bitmap bmp = new Bitmap(file))
            {
                double zoomX, zoomY;
                Utils.GetPixelZoomFactor(bmp, stateData.Page3_TargetDisplay, stateData.Page3_TextGrowPercents, out zoomX, out zoomY);
                Renderer.InfoRender renderParams = new Renderer.InfoRender(
                    bmp,
                    Utils.EnumStringContains(stateData.Page3_PageImageFilesExceptions, file),
                    regions,
                    page,
                    Utils.RotateDisplay(stateData),
                    zoomX,
                    zoomY,
                    10,
                    10,
                    6,
                    Utils.GetMarginsMmArray(stateData.Page3_MarginsString),
                    stateData.Page3_RotationAngleCCWPositive,
                    stateData.Page4_GeneratePageOverview,
                    stateData.Page3_ImageFilter,
                    stateData.Page3_AlignWidth,
                    stateData.Page3_UniteWords);
                // Regions are replaced by the united words after renderParams has been built from
                // the raw ones.
                renderParams.Regions = Segmenter.UniteWords(regions, renderParams);

                Utils.SynchronizedInvoke(OperationStarted, _syncTo, Constants.RenderingPhaseName);
                using (ManualResetEvent done = new ManualResetEvent(false))
                {
                    Renderer renderer = new Renderer();
                    renderer.OverallProgressChanged += delegate(int percents)
                    {
                        PhaseProgress(Constants.RenderingPhaseName, percents, pageFrom, pageShare,
                            Constants.SegmentationPhasePercents, Constants.RenderingPhasePercents);
                    };
                    renderer.OverallFinished += delegate(Renderer.InfoRender rendered) { done.Set(); };
                    // Published so Stop can interrupt rendering from another thread, and cleared
                    // once rendering has finished.
                    _renderer = renderer;
                    renderer.RenderPages(null, renderParams, this);
                    done.WaitOne();
                    _renderer = null;
                }
                Utils.SynchronizedInvoke(OperationFinished, _syncTo, Constants.RenderingPhaseName);
            }
            try
            {
                CheckStop();

                int angle = stateData.Page3_RotationAngleCCWPositive;
                DisplayInfo display = stateData.Page3_TargetDisplay;
                // Output names are one-based: page index + 1 and result bitmap i + 1.
                for (int i = 0; i < page.PageBitmaps.Count; i++)
                {
                    string pageFile = Path.Combine(stateData.Page4_OutputFolder, Utils.GetPageImageFileName(index + 1, i + 1, ImageFormat.Bmp));
                    if (angle == 0)
                    {
                        page.PageBitmaps[i].Save(pageFile, ImageFormat.Bmp);
                    }
                    else
                    {
                        // For a nonzero angle, each result bitmap is drawn rotated onto a bitmap
                        // of the display's pixel size.
                        using (Bitmap deviceBmp = Utils.DrawBmpRotated(display.WidthPixels, display.HeightPixels, page.PageBitmaps[i], angle, false))
                        {
                            deviceBmp.Save(pageFile, ImageFormat.Bmp);
                        }
                    }
                    page.PagesFilenames.Add(pageFile);
                }
            }
            finally
            {
                // Disposed even when saving fails or a stop interrupts, so the returned page
                // carries only its file names for the builders.
                page.DisposeBitmaps();
            }
            return page;
        }

        private void PhaseProgress(string phaseName, int percents, int pageFrom, int pageShare, int phaseFrom, int phaseShare)
        {
            Utils.SynchronizedInvoke(OperationProgressChanged, _syncTo, phaseName, percents);
            // With pageFrom 33, pageShare 33, phaseFrom 40, phaseShare 60 and percents 50, the
            // result is 33 + 33 * (40 + 30) / 100 = 33 + 23 = 56.
            Utils.SynchronizedInvoke(OverallProgressChanged, _syncTo, pageFrom + pageShare * (phaseFrom + percents * phaseShare / 100) / 100);
        }

        private void CheckStop()
        {
            // A zero timeout polls the flag without blocking.
            if (_stopEvent.WaitOne(0))
            {
                throw new DConExceptionInterrupted();
            }
        }

        private void RaiseOverallFinished()
        {
            // Only the caller that flips 0 to 1 raises the event, whether that is Stop or the
            // worker's finally.
            if (Interlocked.Exchange(ref _finished, 1) == 0)
            {
                Utils.SynchronizedInvoke(OverallFinished, _syncTo);
            }
        }

        #region ILog Members

        /// <summary>
        /// The analysis and the rendering report through the conversion's log
        /// </summary>
        void ILog.ReportMessage(string msg)
        {
            Utils.SynchronizedReportMessage(msg, _log, _syncTo);
        }

        void ILog.ReportException(Exception ex)
        {
            Utils.SynchronizedReportException(ex, _log, _syncTo);
        }

        #endregion
    }
}
