/*
 * Tests for step 2 of the wizard. The form tests build a wizard state for two freshly written page
 * images and open form 2 (FrmPage3) through OpenStep2, which shows it and pumps messages until
 * ValidateData holds. They then check the analysed regions, the layout, the device library or the
 * result preview. Other tests call Segmenter.UniteWords, Renderer and ImageFilterValidator
 * directly on hand-built inputs, and Utils.BindNextAndParents links the regions first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using renvedex;
using Xunit;
using static ZebraDoc.Tests.TestSupport;

namespace ZebraDoc.Tests
{
    /// <summary>
    /// Step 2 (FrmPage3): the model page's analysis, the target device and the result preview
    /// </summary>
    public class Step2Tests
    {
        /// <summary>
        /// Step 2 as the wizard opens it for the page images of step 1, once its model page is analysed
        /// </summary>
        static FrmPage3 OpenStep2(out string[] pages)
        {
            string folder = NewFolder();
            pages = WritePages(folder, 2);
            // The settings file lives in the new folder, so each call starts from its own
            // persisted state.
            WizardState ws = BehindLicenceCheck(Path.Combine(folder, "settings.xml"));
            // The page list and the selected file stand in for step 1's output; the first page is
            // the one step 2 analyses.
            ws.PersistState.StateData.Page2_PageImageFiles = pages.ToList();
            ws.PersistState.StateUI.Page2_SelectedFile = pages[0];
            // The cast relies on form index 2 being FrmPage3.
            FrmPage3 page = (FrmPage3)ws.CreateForm(2);
            page.Show();
            // The page is returned only once ValidateData is true, so callers always get an
            // analysed model page.
            Assert.True(PumpUntil(() => page.ValidateData()));
            return page;
        }

        static int CountOf(IEnumerable<SRegion> regions, SRegionType type)
        {
            return regions.Count(r => r.RegionType == type);
        }

        [Fact]
        public void AnalysisFindsColumnsParagraphsLinesWordsAndThePictureInReadingOrder()
        {
            string[] pages;
            using (FrmPage3 page = OpenStep2(out pages))
            {
                List<SRegion> regions = page.Regions.ToList();
                Assert.Equal(2, CountOf(regions, SRegionType.Column));
                Assert.Equal(4, CountOf(regions, SRegionType.Paragraph));
                Assert.Equal(14, CountOf(regions, SRegionType.Line));
                Assert.Equal(1, CountOf(regions, SRegionType.Image));
                // The count that WritePage returns for a fresh copy of the same page is the
                // expected number of words.
                Assert.Equal(WritePage(Path.Combine(NewFolder(), "same.png")), CountOf(regions, SRegionType.Word));
                Assert.Equal(Constants.NumOfWordSamples, page.WordSamples.Count());

                // reading order: the first column before the second, each paragraph's lines and words inside it
                Assert.Equal(regions.Select(r => r.ReadingOrder).OrderBy(o => o), regions.Select(r => r.ReadingOrder));
                // Columns come back in region order, so the first column's right edge lying left
                // of the second's left edge shows reading order runs left to right.
                SRegion[] columns = regions.Where(r => r.RegionType == SRegionType.Column).ToArray();
                Assert.True(columns[0].Bounds.Right < columns[1].Bounds.Left);
                // Every word must nest as word, line, paragraph, column, with no level skipped.
                foreach (SRegion word in regions.Where(r => r.RegionType == SRegionType.Word))
                {
                    Assert.Equal(SRegionType.Line, word.Parent.RegionType);
                    Assert.Equal(SRegionType.Paragraph, word.Parent.Parent.RegionType);
                    Assert.Equal(SRegionType.Column, word.Parent.Parent.Parent.RegionType);
                }
                // The picture hangs directly under the first column and is read after all of that
                // column's other children.
                SRegion picture = regions.Single(r => r.RegionType == SRegionType.Image);
                Assert.Same(columns[0], picture.Parent);
                Assert.True(picture.ReadingOrder > regions.Where(r => r.Parent == columns[0] && r != picture).Max(r => r.ReadingOrder));
            }
        }

        [Fact]
        public void TabsFollowTheWindowOnceTheModelPageIsAnalysed()
        {
            string[] pages;
            using (FrmPage3 page = OpenStep2(out pages))
            {
                TabControl tabs = Get<TabControl>(page, "tabMain");
                Panel preview = Get<Panel>(page, "pnlResultMainContent");
                // Before resizing, the tabs must already fit inside the client area and end above
                // the Next button.
                Assert.True(tabs.Right < page.ClientSize.Width && tabs.Bottom < Get<Button>(page, "btnNext").Top);
                // Widening by 100 px must move the tabs' right edge with the window and keep the
                // preview panel within its parent.
                page.Width += 100;
                Assert.True(tabs.Right < page.ClientSize.Width);
                Assert.True(preview.Width <= preview.Parent.ClientSize.Width);
            }
        }

        [Fact]
        public void UniteWordsJoinsOnlyWordsCloserOnTheTargetThanTheUniteInterval()
        {
            Rectangle line = new Rectangle(0, 0, 200, 12);
            List<SRegion> regions = new List<SRegion>
            {
                new SRegion(line, SRegionType.Line, 0, null),
                new SRegion(new Rectangle(0, 0, 40, 12), SRegionType.Word, 1, null),
                new SRegion(new Rectangle(45, 0, 40, 12), SRegionType.Word, 2, null),   // 5 px: joined at zoom 1
                new SRegion(new Rectangle(120, 0, 40, 12), SRegionType.Word, 3, null),  // 35 px: not joined
            };
            // This sets each word's Parent to the line and links Next, which the merged result
            // must keep.
            Utils.BindNextAndParents(regions);
            Renderer.InfoRender render = new Renderer.InfoRender(null, false, regions, new InfoPage(""),
                new DisplayInfo(), 1.0, 1.0, 10, 10, 6, new int[4], 0, false, new FilterImages(false), true, true);

            // The gap between words 1 and 2 is 45 - 40 = 5 px and joins them into (0,0,85,12),
            // their union. The 35 px gap to word 3 stays open.
            List<SRegion> words = Segmenter.UniteWords(regions, render).Where(r => r.RegionType == SRegionType.Word).ToList();
            Assert.Equal(new[] { new Rectangle(0, 0, 85, 12), new Rectangle(120, 0, 40, 12) }, words.Select(w => w.Bounds));
            // The merged word takes over the Next link to the word that was not joined.
            Assert.Same(words[1], words[0].Next);
            Assert.Equal(SRegionType.Line, words[0].Parent.RegionType);

            render.PixelZoomFactorTextX = 2.0;   // 10 px on the target: not joined
            // Doubling the horizontal text zoom turns the 5 px gap into 10 px, which is not below
            // the interval, so all three words stay separate.
            Assert.Equal(3, Segmenter.UniteWords(regions, render).Count(r => r.RegionType == SRegionType.Word));

            render.IsUniteWords = false;
            // With uniting off, the same list instance comes back, not a copy.
            Assert.Same(regions, Segmenter.UniteWords(regions, render));
        }

        [Fact]
        public void RendererTakesInAWordOutsideAnyParagraphAndTheWholeExceptionPage()
        {
            // the second word's line lies above and left of the paragraph, in none
            List<SRegion> regions = new List<SRegion>
            {
                new SRegion(new Rectangle(50, 50, 150, 40), SRegionType.Paragraph, 0, null),
                new SRegion(new Rectangle(50, 50, 150, 12), SRegionType.Line, 1, null),
                new SRegion(new Rectangle(50, 50, 40, 12), SRegionType.Word, 2, null),
                new SRegion(new Rectangle(0, 0, 200, 12), SRegionType.Line, 3, null),
                new SRegion(new Rectangle(0, 0, 40, 12), SRegionType.Word, 4, null),
            };
            // Binding sets parents by position, so the word at (0,0) ends up in a line outside the
            // paragraph.
            Utils.BindNextAndParents(regions);
            // Each pass renders once as a normal page and once as an exception page.
            foreach (bool isException in new[] { false, true })
            {
                Renderer.InfoRender render = new Renderer.InfoRender(new Bitmap(200, 100), isException, regions, new InfoPage(""),
                    new DisplayInfo(480, 640, 55, 75), 1.0, 1.0, 10, 10, 6, new int[4], 0, false, new FilterImages(false), true, false);
                ConversionTests.Log log = new ConversionTests.Log();
                bool finished = false;
                Renderer renderer = new Renderer();
                // Completion is signalled only through OverallFinished, so the test pumps messages
                // until the event fires.
                renderer.OverallFinished += delegate { finished = true; };
                renderer.RenderPages(null, render, log);
                Assert.True(PumpUntil(() => finished));
                // The stray word must be taken in without any error being logged.
                Assert.Empty(log.Errors);
                // A normal page takes the 480 x 640 target size. The exception page's 200 x 90
                // matches the union of all region bounds (x 0 to 200, y 0 to 90), not the 200 x
                // 100 bitmap.
                Assert.Equal(isException ? new Size(200, 90) : new Size(480, 640), render.GeneratedPage.PageBitmaps.Single().Size);
            }
        }

        [Fact]
        public void ImageFilterSizeOutOfRangeIsInvalidWithoutALog()
        {
            // A height of 0 with the filter enabled is out of range. No log is passed in, so the
            // failure shows only in Validate's return value.
            ImageFilterValidator validator = new ImageFilterValidator(delegate(out int width, out int height, out bool enabled)
            {
                width = 1;
                height = 0;
                enabled = true;
            });
            Assert.False(validator.Validate());
        }

        [Fact]
        public void AddedDeviceFillsTheTargetDisplay()
        {
            string[] pages;
            using (FrmPage3 page = OpenStep2(out pages))
            {
                string name = "Reader X";
                // The timer finds the add-device dialog each time it is visible, fills it in and
                // confirms it, so both handler calls can return without a user.
                System.Windows.Forms.Timer dialogs = new System.Windows.Forms.Timer { Interval = 100 };
                dialogs.Tick += delegate
                {
                    FrmAddDevice dialog = Application.OpenForms.OfType<FrmAddDevice>().FirstOrDefault(f => f.Visible);
                    if (dialog == null)
                        return;
                    // Both dialogs get the same display values, so the later check shows which
                    // ones the selected device restores.
                    dialog.TargetDisplay = new DisplayInfo(600, 800, 90, 120);
                    Control deviceName = dialog.Controls.Find("tbDeviceName", true)[0];
                    deviceName.Text = name;
                    // The first dialog is confirmed with the OK button and the second with Enter,
                    // which covers both ways of closing it.
                    if (name == "Reader X")
                        ((Button)dialog.Controls["btnOK"]).PerformClick();
                    else
                    {
                        deviceName.Focus();
                        Call(deviceName, "ProcessDialogKey", Keys.Enter);   // the user confirms with Enter in the name box
                    }
                };
                dialogs.Start();
                Call(page, "btnAddDevice_Click", page, EventArgs.Empty);
                // The tick handler reads name when it runs, so changing it here gives the second
                // dialog a different device name.
                name = "Reader Y";
                Call(page, "btnAddDevice_Click", page, EventArgs.Empty);
                dialogs.Stop();

                Assert.Contains("Reader X", page.DeviceLibrary.Select(d => d.ModelName));
                Assert.Contains("Reader Y", page.DeviceLibrary.Select(d => d.ModelName));
                // Selecting a device by model name must load its stored display into
                // TargetDisplay.
                page.SelectedDeviceModel = "Reader X";
                Assert.Equal("Reader X", page.SelectedDeviceModel);
                DisplayInfo display = page.TargetDisplay;
                Assert.Equal(new[] { 600, 800, 90, 120 }, new[] { display.WidthPixels, display.HeightPixels, display.WidthMm, display.HeightMm });
            }
        }

        [Fact]
        public void ResultPreviewFollowsZoomRotationAndExceptions()
        {
            string[] pages;
            using (FrmPage3 page = OpenStep2(out pages))
            {
                TabControl tabs = Get<TabControl>(page, "tabMain");
                ComboBox resultPages = Get<ComboBox>(page, "cmbPage");
                // Switching away to tab 0 and back to tab 2 makes the preview render again; the
                // "Page Overview" entry is dropped from the list of page bitmaps.
                Func<List<Bitmap>> render = delegate
                {
                    tabs.SelectedIndex = 0;
                    tabs.SelectedIndex = 2;
                    Assert.True(PumpUntil(() => page.ValidateData()));
                    return resultPages.Items.Cast<Utils.NamedBitmap>().Where(n => n.Text != "Page Overview").Select(n => n.Bmp).ToList();
                };

                List<Bitmap> normal = render();
                Assert.All(normal, b => Assert.Equal(new Size(480, 640), b.Size));

                // At 300 % text zoom the same text needs more target pages than at 100 %.
                page.TextZoomPercents = 300;
                Assert.True(render().Count > normal.Count);

                page.TextZoomPercents = 100;
                // A 90-degree rotation swaps the 480 x 640 target to 640 x 480.
                page.TargetRotationAngleCCWPositive = 90;
                Assert.All(render(), b => Assert.Equal(new Size(640, 480), b.Size));

                // With only the first page selected, the preview yields one bitmap whose size
                // differs from the rotated target.
                Get<ImageFilesPreview>(page, "ifpFilesPreview").SelectedFiles = new[] { pages[0] };
                List<Bitmap> exception = render();
                Assert.Single(exception);
                Assert.NotEqual(new Size(640, 480), exception[0].Size);
            }
        }
    }
}
