using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using renvedex;
using Xunit;
using static ZebraDoc.Tests.TestSupport;

namespace ZebraDoc.Tests
{
    /// <summary>
    /// The conversion of step 4 and of the console mode, and its outputs
    /// </summary>
    public class ConversionTests
    {
        /// <summary>
        /// Collects every reported exception so a test can assert on the errors of a run; plain
        /// messages are dropped.
        /// </summary>
        internal class Log : ILog
        {
            public List<Exception> Errors = new List<Exception>();

            public void ReportMessage(string msg)
            {
            }

            public void ReportException(Exception ex)
            {
                Errors.Add(ex);
            }
        }

        /// <summary>
        /// Builds settings for pageCount page images in a fresh folder. The output folder is an
        /// "out" subfolder that does not exist yet, so a test can check that nothing was written.
        /// PDF output starts switched off.
        /// </summary>
        static WizardPersistStateData Settings(int pageCount)
        {
            string folder = NewFolder();
            WizardPersistStateData data = new WizardPersistStateData();
            data.Page2_PageImageFiles = WritePages(folder, pageCount).ToList();
            data.Page4_OutputFolder = Path.Combine(folder, "out");
            data.Page4_GeneratePdf = false;
            return data;
        }

        /// <summary>
        /// Converts as the console does, with no control to synchronize to; returns the number of OverallFinished events
        /// </summary>
        static int Convert(WizardPersistStateData data, Log log, BatchProcessor.AskToClearNotEmptyOutputHandler ask = null, bool stop = false)
        {
            int finished = 0;
            BatchProcessor batch = new BatchProcessor();
            // Interlocked because the event need not be raised on the test thread; the count is
            // what callers assert to be exactly one run end.
            batch.OverallFinished += delegate { Interlocked.Increment(ref finished); };
            if (ask != null)
                batch.AskToClearNotEmptyOutput += ask;
            // No control is passed, as in console mode, so the events are not marshalled to a
            // window.
            batch.ConvertAllPages(data, null, log);
            if (stop)
                batch.Stop();
            Assert.True(PumpUntil(() => finished > 0, 120));
            // Gives a second OverallFinished time to arrive, so a duplicate run end shows up in
            // the returned count.
            Thread.Sleep(500);
            return finished;
        }

        static string[] PageBitmaps(WizardPersistStateData data)
        {
            // Sorted by name, so Last() is the final page and comparisons do not depend on the
            // directory's listing order.
            return Directory.GetFiles(data.Page4_OutputFolder, "*.bmp").Select(Path.GetFileName).OrderBy(n => n).ToArray();
        }

        [Fact]
        public void WizardConvertsThePagesIntoAnHtmlBookWhoseLinksResolve()
        {
            ProgramFilesBesideHost();
            WizardState ws = BehindLicenceCheck(Path.Combine(NewFolder(), "settings.xml"));
            WizardPersistStateData data = Settings(3);
            data.Page4_GenerateHtmlBook = true;
            // The second image starts the content, so content.html must link to 1/page___2_1.html.
            data.Page4_HtmlFirstContentPageImage = data.Page2_PageImageFiles[1];
            ws.PersistState.StateData = data;
            using (FrmPage5 page = (FrmPage5)ws.CreateForm(4))
            {
                page.Show();
                Button start = Get<Button>(page, "btnStartConversion");
                ListView results = Get<ListView>(page, "lvFilesToView");
                start.PerformClick();
                // The run has ended once the results list is filled and the button reads "Start
                // conversion" again.
                Assert.True(PumpUntil(() => results.Items.Count > 0 && start.Text == "Start conversion", 120));

                string log = Get<TextBox>(page, "tbParams").Text;
                Assert.All(data.Page2_PageImageFiles, file => Assert.Contains("Processing: " + file, log));
                Assert.Equal("html", results.Items[0].Text);
                Assert.True(File.Exists(results.Items[0].SubItems[1].Text));

                // Stop clicked while the run's end waits for the window: that end, raised after it, still ends the run
                BatchProcessor batch = new BatchProcessor();
                Set(page, "_batchProcessor", batch);
                Call(page, "ConnectToBatchProcessorEvents", batch, true);
                // Marks the run's end as already counted, so only the click and the late event
                // decide the outcome.
                Set(batch, "_finished", 1);
                start.PerformClick();
                Get<Delegate>(batch, "OverallFinished").DynamicInvoke();
                // The page must drop the processor and detach every handler, leaving
                // OverallFinished with no subscribers.
                Assert.Null(Get<BatchProcessor>(page, "_batchProcessor"));
                Assert.Null(Get<Delegate>(batch, "OverallFinished"));
            }

            // every link resolves but the first page's previous and the last page's next,
            // and the go-to cells that the book marks as no page
            string book = Path.Combine(data.Page4_OutputFolder, "html");
            List<string> unresolved = new List<string>();
            foreach (string file in Directory.GetFiles(book, "*.html", SearchOption.AllDirectories))
            {
                // Group 2 matches only when the link opens a pageNumNoPage span. Such go-to cells
                // point at no page and are not expected to resolve.
                foreach (Match link in Regex.Matches(File.ReadAllText(file), "(?:href|src)=\"([^\"]*)\"(><span class=\"pageNumNoPage\">)?"))
                {
                    // Links are URL-escaped and relative to the folder of the file that holds
                    // them.
                    string target = Path.Combine(Path.GetDirectoryName(file), Uri.UnescapeDataString(link.Groups[1].Value));
                    if (!link.Groups[2].Success && !File.Exists(target))
                        unresolved.Add(Path.GetFileName(file) + " " + link.Groups[1].Value);
                }
            }
            string lastPage = Path.GetFileNameWithoutExtension(PageBitmaps(data).Last()) + ".html";
            // Exactly two links stay unresolved: the first page's previous and the last page's
            // next. Sorting makes the comparison independent of file order.
            Assert.Equal(new[] { "page___1_1.html __prevpage__", lastPage + " __nextpage__" }, unresolved.OrderBy(l => l).ToArray());
            Assert.Contains("href=\"1/page___2_1.html\"", File.ReadAllText(Path.Combine(book, "content.html")));

            // each go-to cell shows the first page of its detail page; the page's image map closes its area tags
            string gotoMain = File.ReadAllText(Path.Combine(book, "gotopage.html"));
            Assert.Contains("\"gotopage_detail__1.html\">1<", gotoMain);
            // Detail 1 starts at page 1 and detail 2 at page 65, so detail 1 covers pages 1 to 64.
            Assert.Contains("\"gotopage_detail__2.html\">65<", gotoMain);
            // Private static method, reached by reflection.
            string map = (string)typeof(BuilderHtml).GetMethod("MakePageImageMap", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { data, "prev.html", "overview.html", "content.html" });
            // [^<>]* stops at the next tag, so an area tag left open would not be counted.
            Assert.Equal(4, Regex.Matches(map, "<area [^<>]*>").Count);
        }

        [Fact]
        public void ConsoleConvertsASavedSettingsFile()
        {
            WizardPersistStateData data = Settings(2);
            string settings = SaveSettings(data);

            string output = RunConsole(settings);
            Assert.Contains("Settings file: " + settings, output);
            Assert.Contains("Conversion settings are valid.", output);
            Assert.All(data.Page2_PageImageFiles, file => Assert.Contains("Processing: " + file, output));
            // Nothing may be printed after "Completed.".
            Assert.EndsWith("Completed." + Environment.NewLine, output);
            Assert.NotEmpty(PageBitmaps(data));
        }

        [Fact]
        public void ConsoleReportsInvalidSettingsAndConvertsNothing()
        {
            WizardPersistStateData data = Settings(1);
            // Only the image list is emptied, so this is the single reason the settings are
            // invalid.
            data.Page2_PageImageFiles.Clear();
            string settings = SaveSettings(data);

            string output = RunConsole(settings);
            Assert.Contains("Error     : No page images specified for conversion", output);
            Assert.DoesNotContain("Processing:", output);
            // Invalid settings must stop the run before the output folder is created.
            Assert.False(Directory.Exists(data.Page4_OutputFolder));
        }

        [Fact]
        public void RefusedConsoleStartPrintsAndConvertsNothing()
        {
            WizardPersistStateData data = Settings(1);
            string settings = SaveSettings(data);

            // A refused start prints nothing at all, not even the settings line.
            Assert.Equal("", RunConsole(settings, true));
            Assert.False(Directory.Exists(data.Page4_OutputFolder));
        }

        /// <summary>
        /// Saves the settings as the wizard does, for the console; returns the file
        /// </summary>
        static string SaveSettings(WizardPersistStateData data)
        {
            string settings = Path.Combine(NewFolder(), "settings.xml");
            using (StreamWriter writer = new StreamWriter(settings))
                new XmlSerializer(typeof(WizardPersistStateData)).Serialize(writer, data);
            return settings;
        }

        static string RunConsole(string settings, bool refused = false)
        {
            WizardState ws = BehindLicenceCheck(settings, true);
            if (refused)
                ws.Cancel();   // as the constructor leaves a start that the licence check refused
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            // Console.Out is process-wide; it is restored in finally so a failing run does not
            // leave later output captured here.
            Console.SetOut(output);
            try
            {
                ws.RunApplication();
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        [Fact]
        public void FullOutputFolderIsClearedOnlyWhenTheUserAgrees()
        {
            WizardPersistStateData data = Settings(1);
            Directory.CreateDirectory(data.Page4_OutputFolder);
            string earlier = Path.Combine(data.Page4_OutputFolder, "earlier.txt");
            File.WriteAllText(earlier, "");
            int asked = 0;

            // The folder holds earlier.txt, so the question is raised. Refusing must keep the
            // file.
            Convert(data, new Log(), delegate(out bool isClear) { asked++; isClear = false; });
            Assert.True(File.Exists(earlier));
            Convert(data, new Log(), delegate(out bool isClear) { asked++; isClear = true; });
            Assert.False(File.Exists(earlier));
            // Asked once per run, both times because the folder was not empty.
            Assert.Equal(2, asked);
            Assert.NotEmpty(PageBitmaps(data));
        }

        [Fact]
        public void ConversionIntervalConvertsOnlyItsPagesUnderTheirOriginalNumbers()
        {
            ProgramFilesBesideHost();
            WizardPersistStateData data = Settings(3);
            // The interval is images 2 to 3; image 1 must not be converted.
            data.Page2_StartProcessingPageImageFile = data.Page2_PageImageFiles[1];
            data.Page2_FinishProcessingPageImageFile = data.Page2_PageImageFiles[2];
            data.Page4_GenerateHtmlBook = true;
            data.Page4_HtmlFirstContentPageImage = data.Page2_PageImageFiles[2];
            Log log = new Log();
            Convert(data, log);
            Assert.Empty(log.Errors);
            // The first 9 characters ("page___2_") carry the original page number, so pages keep
            // their numbers from the full list.
            Assert.Equal(new[] { "page___2_", "page___3_" }, PageBitmaps(data).Select(n => n.Substring(0, 9)).Distinct());

            string book = Path.Combine(data.Page4_OutputFolder, "html");
            Assert.Contains("href=\"1/page___3_1.html\"", File.ReadAllText(Path.Combine(book, "content.html")));
            Assert.True(File.Exists(Path.Combine(book, "1", "page___3_1.html")));
        }

        [Fact]
        public void StopAndErrorsEndTheRunOnceWithTheErrorLogged()
        {
            WizardPersistStateData data = Settings(3);
            Log log = new Log();
            // Stop ends the run exactly once, logs only the interruption and leaves no page
            // bitmaps.
            Assert.Equal(1, Convert(data, log, stop: true));
            Assert.IsType<DConExceptionInterrupted>(log.Errors.Single());
            Assert.Empty(PageBitmaps(data));

            data = Settings(1);
            // A file that cannot be decoded as an image must still end the run exactly once, with
            // the error logged.
            File.WriteAllText(data.Page2_PageImageFiles[0], "not an image");
            log = new Log();
            Assert.Equal(1, Convert(data, log));
            Assert.NotEmpty(log.Errors);
        }

        [Fact]
        public void PdfHasADisplaySizedFullScreenPageForEachRenderedPageInBlackAndWhiteWhenChosen()
        {
            foreach (bool blackAndWhite in new[] { true, false })
            {
                WizardPersistStateData data = Settings(2);
                data.Page4_GeneratePdf = true;
                data.page4_PdfProcessAsBW = blackAndWhite;
                Log log = new Log();
                Convert(data, log);
                Assert.Empty(log.Errors);

                PdfDocument pdf = PdfReader.Open(Path.Combine(data.Page4_OutputFolder, "PDF", "output.pdf"), PdfDocumentOpenMode.Import);
                Assert.Equal(PageBitmaps(data).Length, pdf.PageCount);
                Assert.Equal(PdfPageMode.FullScreen, pdf.PageMode);
                Assert.Equal(PdfPageLayout.SinglePage, pdf.PageLayout);
                HashSet<byte> values = new HashSet<byte>();
                foreach (PdfPage page in pdf.Pages)
                {
                    // The default target display is 55 by 75 mm; points are compared to one
                    // decimal place.
                    Assert.Equal(55 * Constants.PointsPerMm, page.Width.Point, 1);
                    Assert.Equal(75 * Constants.PointsPerMm, page.Height.Point, 1);
                    PdfDictionary images = page.Resources.Elements.GetDictionary("/XObject");
                    foreach (PdfItem item in images.Elements.Values)
                    {
                        PdfDictionary image = (PdfDictionary)((PdfSharp.Pdf.Advanced.PdfReference)item).Value;
                        // Decoded sample bytes of each image. A black-and-white page holds only 0
                        // and 255.
                        values.UnionWith(image.Stream.UnfilteredValue);
                    }
                }
                // The colour run must contain some value other than 0 and 255, so the check fails
                // both ways.
                Assert.Equal(blackAndWhite, values.IsSubsetOf(new byte[] { 0, 255 }));
            }
        }

        [Fact]
        public void DjvuHoldsEveryRenderedPage()
        {
            WizardPersistStateData data = Settings(2);
            data.Page4_GenerateDjvu = true;
            data.page4_DjvuLibrePath = DjvuLibreStubs();
            Log log = new Log();
            Convert(data, log);
            Assert.Empty(log.Errors);

            // djvused "-e n" prints the document's page count; UseShellExecute must be false to
            // redirect its output.
            ProcessStartInfo djvused = new ProcessStartInfo("djvused", "-e n \"" + Path.Combine(data.Page4_OutputFolder, "djvu", "output.djvu") + "\"");
            djvused.UseShellExecute = false;
            djvused.RedirectStandardOutput = true;
            using (Process process = Process.Start(djvused))
                Assert.Equal(PageBitmaps(data).Length.ToString(), process.StandardOutput.ReadToEnd().Trim());
        }
    }
}
