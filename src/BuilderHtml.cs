/*
 * Turns rendered page images into a browsable set of HTML files in an output folder. Build
 * prepares the output, image and CSS folders, then handles each InfoPage in turn. Every image of a
 * page is cut into four GIF quarters and written as its own HTML page from a template, linked to
 * its neighbours by replacing previous-page and next-page placeholders. The previous InfoPage is
 * passed along so that the first generated page of each source page can link back across the page
 * boundary. Once all pages are on disk, a content page and a two-level go-to-page navigator are
 * written. Rotation of the target display is applied by remapping rectangles and the order of grid
 * cells.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;

namespace renvedex
{
    /// <summary>
    /// Generates html files.  The original image of PDF page is decomposed
    /// into 4 images of size width/2, height/2.  c# returns only one value
    /// from routine, therefore files do not have to be saved during  
    /// decomposition
    /// </summary>
    public class BuilderHtml : IOutputBuilder
    {
        /// <summary>
        /// Pages must be processed in enumeration order, because each BuildAndSaveHtmlPages call
        /// reads the html files logged by the previous InfoPage. BuildPageNavigator checks with
        /// File.Exists which page files were written, so it has to run after this loop. Resetting
        /// _fileToOpen first lets FileToOpen report the first page of this run.
        /// </summary>
        public void Build(IEnumerable<InfoPage> pageInfos,WizardPersistStateData  stateData)
        {
            // outputs html that supports buttons

            this._fileToOpen = "";

            // FOLDERS
            string outputFolder = Utils.GetOutputFolder(stateData, this);
            // Folders are created only when missing; nothing already in them is removed here.
            if (!Directory.Exists(outputFolder))
                Directory.CreateDirectory(outputFolder);

            string imgFolder    = Utils.GetHtmlImagesFolder(stateData, this);
            if (!Directory.Exists(imgFolder))
                Directory.CreateDirectory(imgFolder);


            string cssFolder = Utils.GetHtmlCssFolder(stateData, this);
            if (!Directory.Exists(cssFolder))
                Directory.CreateDirectory(cssFolder);
            // The shared stylesheet is copied into the css folder each time Build runs.
            Utils.CopyFile(Utils.GetHtmlCssFile(), cssFolder);


            // BUILD PAGES
            InfoPage prevPage = null;
            foreach (InfoPage page in pageInfos)
            {
                // The original page number comes from the first image filename only, so an
                // InfoPage with no images makes this index throw.
                int oneBazedOriginalPageNumber = Utils.GetOneBazedPageNumberFromPageFilename(page.PagesFilenames[0]);
                BuildAndSaveHtmlPages(page, oneBazedOriginalPageNumber, stateData, prevPage);
                // prevPage is updated only after the call, so the next page receives this one with
                // its GeneratedHtmlPagesFileNames already filled.
                prevPage = page;
            }


            // BUILD OTHERS
            BuildContentPage(pageInfos, stateData);
            BuildPageNavigator(pageInfos, stateData);
        }

        /// <summary>
        /// Absolute path of the first html page generated in the current run; BuildAndSaveHtmlPages
        /// sets it only while it is empty.
        /// </summary>
        string _fileToOpen = "";
        public string FileToOpen
        {
            get { return _fileToOpen; }
        }
        /// <summary>
        /// No size is reported for html output.
        /// </summary>
        public string FileToOpenFileSize
        {
            get { return ""; }
        }


        public string DisplayName
        {
            get { return "html"; }
        }

        #region Build implementation

        /// <summary>
        /// Pairs one clickable rectangle, in display pixels, with the href it leads to.
        /// </summary>
        class RectArea
        {
            public RectArea (Rectangle rect,string href)
            {
                this.Rectangle = rect;
                this.LinkHref = href;       // and we write it in the html, this is the closest name match IMO           
            }
            public Rectangle Rectangle;
            public string LinkHref;

        }
        /// <summary>
        /// Collects RectArea entries and renders them as one HTML image map named pagemap, in the
        /// order they were added.
        /// </summary>
        class ImageMapBuilder
        {
            public List<RectArea> Areas = new List<RectArea>();

            public string BuildImageMapTag()
            {
                string mapTag = "<map name=\"pagemap\">\r\n";

                foreach (RectArea area in Areas)
                {
                    // HTML rect coords are two corners, so Right and Bottom are written rather
                    // than width and height: a rectangle at 300,0 sized 300x400 becomes coords
                    // 300,0,600,400.
                    string mapArea = string.Format ("<area shape=\"rect\" coords=\"{0},{1},{2},{3}\" href=\"{4}\">\r\n",
                        area.Rectangle.Left,
                        area.Rectangle.Top,
                        area.Rectangle.Right,
                        area.Rectangle.Bottom,
                        area.LinkHref);
                    mapTag += mapArea;
                }
                mapTag += "</map>\r\n";
                return mapTag;
            }
        }

        

        /// <summary>
        /// Image map defines mouse clickable zones on the displayed page
        /// Image map is added to the page template
        /// </summary>
        private static string MakePageImageMap(WizardPersistStateData stateData,string prevHtmlPageFileName, string htmlPageOverviewFilename,string contentHtmlFilename)
        {
            // The quadrants are laid out in unrotated half-width and half-height units and then
            // mapped by CreateRotatedRectangle. Top-left leads to contents and bottom-left to the
            // overview. Top-right leads to the previous page only when one is given. Bottom-right
            // gets HtmlNextPagePlaceHolder, the same token that BuildAndSaveHtmlPages replaces
            // with the following page's relative name.
            DisplayInfo tdisp = Utils.RotateDisplay(stateData);

            ImageMapBuilder builder = new ImageMapBuilder();

            int halfWidth = tdisp.WidthPixels / 2;
            int halfHeight = tdisp.HeightPixels / 2;

            Rectangle rect = CreateRotatedRectangle(0,0,halfWidth,halfHeight,stateData);
            builder.Areas.Add(new RectArea(rect,contentHtmlFilename));

            rect = CreateRotatedRectangle(0, halfHeight, halfWidth, halfHeight, stateData);
            builder.Areas.Add(new RectArea(rect, htmlPageOverviewFilename));

            if (prevHtmlPageFileName != null)
            {
                rect = CreateRotatedRectangle(halfWidth, 0, halfWidth, halfHeight, stateData);
                builder.Areas.Add(new RectArea(rect, prevHtmlPageFileName));
            }
            
            // next
            rect = CreateRotatedRectangle(halfWidth, halfHeight, halfWidth, halfHeight, stateData);
            builder.Areas.Add(new RectArea(rect, Constants.HtmlNextPagePlaceHolder));

            return builder.BuildImageMapTag();
        }

        /// <summary>
        /// Returns half the source image width, which the caller doubles for the page width.
        /// Quarters are saved in the order DecomposeBitmap produced them, so idx 0 to 3 are
        /// top-left, top-right, bottom-left and bottom-right. relativeImagesFilenames is appended
        /// in that same order. Each bitmap is disposed right after it is saved.
        /// </summary>
        private int DecomposeTo4Parts(string pageImageFilename,
            WizardPersistStateData stateData,
            int oneBazedOriginalPageNumber, int oneBazedGeneratedPageNumber,
            List<string> relativeImagesFilenames)    // returns the number of horizontal pixels
        {
            List<Bitmap> bitmaps = new List<Bitmap>();
            int subWidth = DecomposeBitmap(pageImageFilename, bitmaps);

            for (int idx = 0; idx < 4; ++idx)
            {
                // save the bitmap
                 string fullFilename;
                 string relFilename;

                Utils.GetHtmlImagePartFileName(stateData, oneBazedOriginalPageNumber, oneBazedGeneratedPageNumber, 
                    idx, out fullFilename, out relFilename);
                bitmaps[idx].Save(fullFilename, System.Drawing.Imaging.ImageFormat.Gif);
                bitmaps[idx].Dispose();
                relativeImagesFilenames.Add(relFilename);  // just to the filename without the folder
            }

            return subWidth;
        }
        /// <summary>
        /// Loads the image and splits it into a 2x2 grid in row-major order, appending the new
        /// bitmaps to outBitmaps; the caller owns them and must dispose them. The halves use
        /// integer division, so for an 801x1001 image each part is 400x500 and the last source
        /// column and row are dropped.
        /// </summary>
        int DecomposeBitmap(string bmpFilename, List<Bitmap> outBitmaps)   // out paramter struct array, because we have to do 4 bitmaps
        {
            Bitmap existingBitmap = (Bitmap)Image.FromFile(bmpFilename);

            // .... and decompose it into N parts.
            int subPartWidth = existingBitmap.Width / 2;
            int subPartHeight = existingBitmap.Height / 2;

            for (int rowIdx = 0; rowIdx < 2; ++rowIdx)
            {
                for (int colIdx = 0; colIdx < 2; ++colIdx)
                {
                    // The destination rectangle is one pixel larger than the part, so the
                    // 400-pixel source strip is stretched over 401 pixels. The extra column and
                    // row fall outside the bitmap and are clipped.
                    Bitmap bmpSubPart = new Bitmap(subPartWidth, subPartHeight);
                    using (Graphics g = Graphics.FromImage(bmpSubPart))
                    {
                        // +1  tries to make rounding go away
                        g.DrawImage(existingBitmap,
                            new Rectangle(0, 0, subPartWidth + 1, subPartHeight+1),
                            new Rectangle(
                                colIdx * subPartWidth, rowIdx * subPartHeight, // source x,y
                                subPartWidth, subPartHeight),  // source width, height
                            GraphicsUnit.Pixel);

                        outBitmaps.Add(bmpSubPart);
                    }
                }
            }
            // Disposing releases the file that Image.FromFile keeps open; until then the source
            // image cannot be overwritten or deleted.
            existingBitmap.Dispose();

            return subPartWidth;
        }
        /// <summary>
        /// Writes one html page per image of an original PDF page. Each page's html stays in memory
        /// for one iteration, because its next-page link is known only once the following filename
        /// is computed. It is written and logged at the start of the next iteration, and the last
        /// one after the loop. With three images, page 1 is written during iteration 2, page 2
        /// during iteration 3, and page 3 after the loop.
        /// </summary>
        private void BuildAndSaveHtmlPages(
            InfoPage page,
            int oneBazedOriginalPageNumber,
            WizardPersistStateData stateData,
            InfoPage prevPage)
        {
            string htmlPageTemplate = Utils.GetHtmlPageTemplate();

            // WE GENERATE N PAGES PER ONE ORIGINAL PDF PAGE. 
            // N is determined by the display to which we output
            //

            int oneBazedGeneratedPageNumberCounter = 1; // one-based numbering of generated page

            string pageAbsoluteFilename = null;      // not yet generated
            string prevPageAbsoluteFilename = null;  // not yet generated
            string prevPageHtml = null;              // not yet generated
            string prevPageRelativeFilename = null;  // not yet generated

            foreach (string originalPageImageFilename in page.PagesFilenames)
            {
                // Calculate Generated Html File Names
                //
                Utils.GetHtmlPageFileName(stateData,
                    oneBazedOriginalPageNumber,
                    oneBazedGeneratedPageNumberCounter,
                    true,
                    out pageAbsoluteFilename,
                    out prevPageRelativeFilename);

                // Only the first page produced since Build reset the field is recorded, so
                // FileToOpen points at the first page of the whole run, not of this InfoPage.
                if (_fileToOpen == "") _fileToOpen = pageAbsoluteFilename;   // ==switch to first newly generated page


                // 1. Take previously generated page. Must stop at last page
                // 2. dentify next page.
                if (prevPageAbsoluteFilename != null)
                {
                    // The link is computed from the earlier page's location to the current page,
                    // because the earlier page is the file that will contain it.
                    string nextPageName = Utils.GetHtmlPageFileNameRelativeTo(prevPageAbsoluteFilename, pageAbsoluteFilename);

                    prevPageHtml = prevPageHtml.Replace(Constants.HtmlNextPagePlaceHolder, nextPageName);

                    Utils.WriteStringToFile(prevPageAbsoluteFilename, prevPageHtml);

                    // and now we need to log generated files
                    page.GeneratedHtmlPagesFileNames.Add(prevPageAbsoluteFilename);
                }


                // Now decompose ...and make 4 images for every pdf page, write them to disk
                List<string> relativeImagesFilenames = new List<string>();
                // The four GIF quarters are written to disk before the template is filled, since
                // their relative names go into the page. The returned half width is doubled for
                // the width placeholder, so an 801-pixel image gives 800px.
                int subpartWidth = DecomposeTo4Parts(
                    originalPageImageFilename,
                    stateData,
                    oneBazedOriginalPageNumber,
                    oneBazedGeneratedPageNumberCounter,
                    relativeImagesFilenames);

                // Process the template
                //
                string pageHtml = htmlPageTemplate.Replace(Constants.HtmlPageWidthPixelsPlaceHolder,
                    (subpartWidth * 2).ToString() + "px");

                // insert img tags
                for (int i = 0; i < 4; ++i)
                {
                    // Each part file name is inserted as-is, and HtmlPartPlaceHolder[i] receives
                    // quarter i.
                    string imgTag = relativeImagesFilenames[i];
                    pageHtml = pageHtml.Replace(Constants.HtmlPartPlaceHolder[i], imgTag);
                }

                // insert PrevPage
                string sPrevRelFilename = null;
                // The first image of this InfoPage links back to the last html page of the
                // previous InfoPage, and later images link to the page generated just before them.
                // On the very first page of the run neither case applies, and the previous-page
                // placeholder stays in the html.
                if ((prevPageAbsoluteFilename == null )&& (prevPage!=null))  // first page, must find page number and construct file name
                {
                   sPrevRelFilename = Utils.GetHtmlPageFileNameRelativeTo(pageAbsoluteFilename, prevPage.GetLastGeneratedHtmlPage());
                }
                else if (prevPageAbsoluteFilename != null)
                {
                    sPrevRelFilename = Utils.GetHtmlPageFileNameRelativeTo(pageAbsoluteFilename, prevPageAbsoluteFilename);
                }
                if (sPrevRelFilename != null)
                {
                    pageHtml = pageHtml.Replace(Constants.HtmlPrevPagePlaceHolder, sPrevRelFilename);
                }

                // Carried forward so that the next iteration can add the next-page link and then
                // write this page.
                prevPageAbsoluteFilename = pageAbsoluteFilename;
                prevPageHtml = pageHtml;
                ++oneBazedGeneratedPageNumberCounter;
            }




            // write last page in a loop
            if (prevPageAbsoluteFilename != null)
            {
                
                // After the loop, pageAbsoluteFilename and prevPageAbsoluteFilename name the same
                // file. This final page is written without its next-page placeholder being
                // replaced.
                Utils.WriteStringToFile(pageAbsoluteFilename, prevPageHtml);
                // and now we need to log generated files
                page.GeneratedHtmlPagesFileNames.Add(prevPageAbsoluteFilename);
            }

            // make a double linked list out of generated pages FROM PREVIOUS. WE know previous last page AND our first page
            if (prevPage!=null)
            {
                
                // Links the previous InfoPage to this one only after this page's files have been
                // generated and logged.
                prevPage.SetNextPage(page);
            }



        }
        /// <summary>
        /// Determines x,y position of the cell that is being processed
        /// Parameters are zero-based but returned values are one-based.
        /// This is to present rotations, top origin, left origin etc.
        /// </summary>
        delegate void DelegateCellVisitor(int oneBazedIterationNumber, // result #1
                                          int xPosition,               // result #2
                                          int yPosition,               // result #3
                                          int lineScanNumber);         // result #4
        void VisitCellsRotated(int numOfCells, int rotationAngle, DelegateCellVisitor visitor)
        {
            int xOffset = 1;
            int xStep = 1;

            int yOffset = 1;
            int yStep = 1;

            bool swap = false;

            switch (rotationAngle)
            {
                case 90:
                    xOffset = numOfCells;

                    yOffset = 1;


                    // do reversed outer and have to swap x and y
                    yStep = 1;
                    xStep = -1;
                    swap = true;
                    break;

                case 180:
                    xStep = -1;
                    xOffset = numOfCells;
                    yOffset = numOfCells;
                    yStep = -1;

                    swap = false;
                    break;
                case 270:
                    xOffset = 1;

                    yOffset = numOfCells;



                    // do reversed outer and have to swap x and y
                    yStep = -1;
                    xStep = 1;

                    swap = true;
                    break;
            }

            // index = column + row * rowWidth;


            int y = xOffset;
            // y is the outer counter, started at xOffset and moved by xStep; x is the inner
            // counter, started at yOffset and moved by yStep. swap decides which of them becomes
            // the column.
            int iteration = 1;
            for (int outerIdx = 1; outerIdx <= numOfCells; ++outerIdx)
            {
                
                int x = yOffset;
                int column = 1;
                while (column <= numOfCells)
                {

                    int xPos = swap ? y : x;
                    int yPos = swap ? x : y;

                    // With 4 cells per side, xPos 4 and yPos 2 give 8; the templates use this
                    // number in their __N__ and __navN__ tokens.
                    int lineNum = (yPos - 1) * numOfCells + xPos;

                    visitor(iteration, xPos, yPos, lineNum);
                    x += yStep;

                    ++column;
                    ++iteration;
                }
                y += xStep;
            }
        }
        /// <summary>
        /// Fills the main go-to-page template with one cell per range of pages, each cell showing
        /// its first page number and linking to that range's detail file.
        /// </summary>
        private void GenerateAndSaveGotoPageMainRotated(int numOfCells, int numOfPagesPerCell, WizardPersistStateData stateData)
        {
            string htmlMainNavigationTemplate = Utils.GetHtmlGotoPageMainTemplate();

            // plug cell height and width
            DisplayInfo tdisp = stateData.Page3_TargetDisplay;
            // The values used here are fixed at 4 and 64 whatever is passed in, giving 16 cells of
            // 64 pages.
            numOfCells = 4;
            numOfPagesPerCell = 64;
            // Cell size comes from the unrotated target display: on a 600x800 display each cell is
            // 150x200.
            int cellWidth = tdisp.WidthPixels / numOfCells;
            int cellHeight = tdisp.HeightPixels / numOfCells;

        
            htmlMainNavigationTemplate = htmlMainNavigationTemplate.Replace(Constants.HtmlGotoPageCellWidthPlaceholder, cellWidth.ToString());
            htmlMainNavigationTemplate = htmlMainNavigationTemplate.Replace(Constants.HtmlGotoPageCellHeightPlaceholder, cellHeight.ToString());
            htmlMainNavigationTemplate = htmlMainNavigationTemplate.Replace(Constants.HtmlGotoPageDisplayWidthPlaceholder, tdisp.WidthPixels.ToString());
            htmlMainNavigationTemplate = htmlMainNavigationTemplate.Replace(Constants.HtmlGotoPageDisplayHeightPlaceholder, tdisp.HeightPixels.ToString());

            VisitCellsRotated(numOfCells, stateData.Page3_RotationAngleCCWPositive,
                delegate(int oneBazedIterationNumber, int xPosition, int yPosition, int lineScanNumber)
                {
                    // Page ranges follow iteration order, so iteration 3 starts at page 129. The
                    // tokens being replaced follow lineScanNumber, and that is how rotation moves
                    // a range to another physical cell.
                    int startingPage = numOfPagesPerCell * (oneBazedIterationNumber - 1) + 1;

                    string pagescan = "__" + lineScanNumber.ToString() + "__";
                    htmlMainNavigationTemplate = htmlMainNavigationTemplate.Replace(pagescan, startingPage.ToString());

                    // FILENAME NENERATION HERE
                    string file = "__nav" + lineScanNumber + "__";
                    // The detail file is named by iteration number, matching the cellIdx that
                    // GenerateAndSaveGotoPageDetailRotated uses for the same page range.
                    htmlMainNavigationTemplate = htmlMainNavigationTemplate.Replace(file, Utils.GetHtmlGotoPageDetailFilename(oneBazedIterationNumber));
                }
            );

           
            string fileName = Path.Combine(Utils.GetOutputFolder(stateData, this), Utils.GetHtmlGotoPageMainFilename());
            Utils.WriteStringToFile(fileName, htmlMainNavigationTemplate);
        }
        /// <summary>
        /// Writes one detail file per main cell, numOfCells squared in total. Each file holds a
        /// grid of sqrt(numOfPagesPerCell) cells per side, 8x8 for 64 pages, that links to
        /// individual pages. It checks the disk for each page file, so it must run after all pages
        /// are written.
        /// </summary>
        private void GenerateAndSaveGotoPageDetailRotated(
            IEnumerable<InfoPage> pageInfos,
            int numOfCells, int numOfPagesPerCell,
            WizardPersistStateData stateData)
        {
            // for each scan line create an html file
            DisplayInfo tdisp = stateData.Page3_TargetDisplay;


            int cellWidth = tdisp.WidthPixels / numOfCells;
            int cellHeight = tdisp.HeightPixels / numOfCells;

            int generatedPageNumberForFirstOriginalPage = Utils.GetGeneratedPageNumberForFirstOriginalPage(pageInfos, stateData);

            // numOfCells == 4
            // numofScans == 16
            //
            for (int cellIdx = 1; cellIdx <= numOfCells*numOfCells; ++cellIdx)
            {
                string htmlGotoPageDetailTemplate = Utils.GetHtmlGotoPageDetailTemplate();

                // Detail cells are sized from the full display, so with 64 pages per cell and a
                // 600-pixel-wide display each cell is 75 pixels wide.
                int numOfDetailCells = (int)Math.Sqrt(numOfPagesPerCell);
                cellWidth = tdisp.WidthPixels / numOfDetailCells;
                cellHeight = tdisp.HeightPixels / numOfDetailCells;
                // this is because there are 16 squares (cells) on the main page, and every square is further subdivided into 16.
                htmlGotoPageDetailTemplate = htmlGotoPageDetailTemplate.Replace(Constants.HtmlGotoPageCellWidthPlaceholder,cellWidth.ToString());
                htmlGotoPageDetailTemplate = htmlGotoPageDetailTemplate.Replace(Constants.HtmlGotoPageCellHeightPlaceholder, cellHeight.ToString());
                htmlGotoPageDetailTemplate = htmlGotoPageDetailTemplate.Replace(Constants.HtmlGotoPageDisplayWidthPlaceholder, tdisp.WidthPixels.ToString());
                htmlGotoPageDetailTemplate = htmlGotoPageDetailTemplate.Replace(Constants.HtmlGotoPageDisplayHeightPlaceholder, tdisp.HeightPixels.ToString());

                // Matches the starting page that the main page shows for iteration cellIdx, so
                // cellIdx 2 covers pages 65 to 128.
                int startPageNumber = (cellIdx - 1) * numOfPagesPerCell + 1;
      
                string absolutePathToDetailHtml = Path.Combine(Utils.GetOutputFolder(stateData, this), Utils.GetHtmlGotoPageDetailFilename(cellIdx));

                VisitCellsRotated(numOfDetailCells, stateData.Page3_RotationAngleCCWPositive,
                    delegate(int oneBazedIterationNumber, int xPosition, int yPosition, int lineScanNumber)
                    {
                        string xPageScan = "__" + lineScanNumber.ToString() + "__";
                        int pageNum = startPageNumber + oneBazedIterationNumber - 1;
                        string filename = Utils.GetHtmlPageFileNameByOriginalPageNumber(stateData,
                            generatedPageNumberForFirstOriginalPage,
                            pageNum,
                            false);



                        // HIGHLIGHT EVERY 10th NUMBERED PAGE in bold red
                         string pgTxt;
                         // Highlighting is decided first, and a missing file wraps the result
                         // again. A missing page 40 therefore gets a pageNumHighlight span inside
                         // a pageNumNoPage span.
                         if (pageNum % 10 == 0)
                         {
                             pgTxt = string.Format("<span class=\"pageNumHighlight\">{0}</span>", pageNum);
                         }
                         else
                         {
                             pgTxt = pageNum.ToString();
                         }

                        if (!File.Exists(filename))
                        {
                            pgTxt = string.Format("<span class=\"pageNumNoPage\">{0}</span>", pgTxt);
                        }
                        

                        htmlGotoPageDetailTemplate = htmlGotoPageDetailTemplate.Replace(xPageScan, pgTxt);

                        string xFile = "__nav" + lineScanNumber + "__";
                        // Links are relative to the detail file, and a missing page still gets a
                        // link to its expected file name.
                        string relativeFileName = Utils.GetHtmlPageFileNameRelativeTo(absolutePathToDetailHtml, filename);
                        htmlGotoPageDetailTemplate = htmlGotoPageDetailTemplate.Replace(xFile, relativeFileName);
                    }
                );

                // WRITE FILE FOR DETAILED NAVIGATION
                Utils.WriteStringToFile(absolutePathToDetailHtml, htmlGotoPageDetailTemplate);
            }
        }

        /// <summary>
        /// multiple scan lines (default: 16)
        /// scan lines are modeled after radio tubes with extra one counter e.g. 6tu4/16
        /// </summary>
        private void BuildPageNavigator(IEnumerable<InfoPage> pageInfos, WizardPersistStateData stateData)
        {
            // With 4 cells per side and 64 pages per cell, the navigator covers 16 x 64 = 1024
            // pages; higher page numbers get no cell.
            int scanLines = 4;
            int pagesPerScan = 64;

            GenerateAndSaveGotoPageMainRotated(scanLines,pagesPerScan, stateData);
            GenerateAndSaveGotoPageDetailRotated(pageInfos, scanLines,pagesPerScan, stateData);
        }
        /// <summary>
        /// Maps a rectangle given in unrotated display coordinates onto the target display for the
        /// configured counter-clockwise angle; any other angle, including 0, returns it unchanged.
        /// At 90 on a 600-pixel-wide display, the rectangle at 0,0 sized 300x400 becomes x = 600 -
        /// 400 = 200, y = 0, sized 400x300.
        /// </summary>
        private static Rectangle CreateRotatedRectangle(int left, int top, int width, int height,
            WizardPersistStateData stateData)
        {
            DisplayInfo tdisp = stateData.Page3_TargetDisplay;

            int lt_x = left;
            int lt_y = top;
            int lt_w = width;
            int lt_h = height;

            switch (stateData.Page3_RotationAngleCCWPositive)
            {
                case 90:
                    lt_x = tdisp.WidthPixels - (top + height);
                    lt_y = left;
                    lt_w = height;
                    lt_h = width;
                    break;
                case 180:
                    lt_x = tdisp.WidthPixels - (left + width);
                    lt_y = tdisp.HeightPixels - (top + height);
                    lt_w = width;
                    lt_h = height;
                    break;
                case 270:
                    lt_x = top;
                    lt_y = tdisp.HeightPixels - (left + width);
                    lt_w = height;
                    lt_h = width;
                    break;
            }

            return new Rectangle(lt_x, lt_y, lt_w, lt_h);
        }

        /// <summary>
        /// Writes the contents file into the output folder, pointing at the html page generated for
        /// the image chosen as the first content page. When that lookup returns an empty path, the
        /// not-generated template is written instead. Otherwise the link is made relative to the
        /// contents file.
        /// </summary>
        private void BuildContentPage(IEnumerable<InfoPage> pageInfos, WizardPersistStateData stateData)
        {
            // output content start page name
            string toFileName = Path.Combine(Utils.GetOutputFolder(stateData, this), Utils.GetContentFilename());
            string absolutePathTocontentHtmlStartPage = Utils.GetHtmlPageFileNameByOriginalPageFileName(stateData, pageInfos, stateData.Page4_HtmlFirstContentPageImage, false);

            string htmlContent = "";

            if (absolutePathTocontentHtmlStartPage.Length == 0)
            {
                htmlContent = Utils.GetHtmlContentNotGeneratedTemplate();
            }
            else
            {


                string relativePathTocontentHtmlStartPage = Utils.GetHtmlPageFileNameRelativeTo(toFileName, absolutePathTocontentHtmlStartPage);

                string htmlTemplate = Utils.GetHtmlContentTemplate();
                htmlContent = htmlTemplate.Replace(Constants.HtmlContentFirstPagePlaceHolder, relativePathTocontentHtmlStartPage);
            }

            Utils.WriteStringToFile(toFileName, htmlContent);
        }
        #endregion
    }
}
