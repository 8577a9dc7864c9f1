using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace renvedex
{
    public class SRegion
    {
        /// <summary>
        /// These links are left out of XML serialization, so after deserialization Childs is empty
        /// and Next and Parent are null. Only ReadingOrder, RegionType and Bounds round-trip.
        /// </summary>
        [XmlIgnore]
        public List<SRegion> Childs = new List<SRegion>();
        [XmlIgnore]
        public SRegion Next;
        [XmlIgnore]
        public SRegion Parent;
        public int ReadingOrder;
        public SRegionType RegionType;
        public Rectangle Bounds = new Rectangle();

        public SRegion()
        {
        }

        /// <summary>
        /// Childs stays a fresh empty list and Parent stays null; only Next is linked here.
        /// </summary>
        public SRegion(Rectangle bounds, SRegionType regionType, int readingOrder, SRegion next)
        {
            RegionType = regionType;
            Bounds = bounds;
            ReadingOrder = readingOrder;
            Next = next;
        }

        /// <summary>
        /// This copies only the serialized fields. The copy gets its own empty Childs list and no
        /// Next or Parent, so it is detached from the source's tree.
        /// </summary>
        public SRegion(SRegion b)
        {
            ReadingOrder = b.ReadingOrder;
            RegionType = b.RegionType;
            Bounds = b.Bounds;
        }
    }

    class InfoRectRender
    {
        public Rectangle Source;
        public Rectangle Destination;

        public InfoRectRender(Rectangle source, Rectangle destination)
        {
            Source = source;
            Destination = destination;
        }
    }

    class InfoScreen
    {
        public int PixelsWidth;
        public int PixelsHeight;

        public double InchWidth;
        public double InchHeight;

        public InfoScreen(int pxWidth, int pxHeight, double inchWidth, double inchHeight)
        {
            PixelsWidth = pxWidth;
            PixelsHeight = pxHeight;
            InchWidth = inchWidth;
            InchHeight = inchHeight;
        }

        public InfoScreen(InfoScreen another)
        {
            PixelsWidth = another.PixelsWidth;
            PixelsHeight = another.PixelsHeight;

            InchWidth = another.InchWidth;
            InchHeight = another.InchHeight;
        }
    }

    class InfoConversion
    {
        public InfoScreen Original;
        public InfoScreen Destination;
        /// <summary>
        /// A factor of 1 leaves text size unchanged until a caller sets it.
        /// </summary>
        public double ZoomFactorTextX = 1;
        public double ZoomFactorTextY = 1;

        /// <summary>
        /// Both screens are kept by reference, so later changes to them are seen through this
        /// object.
        /// </summary>
        public InfoConversion(InfoScreen original, InfoScreen destination)
        {
            Original = original;
            Destination = destination;
        }

        public InfoConversion(InfoConversion another)
        {
            // Screens are copied into new instances, so editing the copy's screens leaves the
            // source unchanged.
            Original = new InfoScreen(another.Original);
            Destination = new InfoScreen(another.Destination);

            ZoomFactorTextX = another.ZoomFactorTextX;
            ZoomFactorTextY = another.ZoomFactorTextY;
        }
    }

    /// <summary>
    /// Holds information about a page: the original input file, the html files generated for it
    /// and the bitmaps used while processing it.
    /// </summary>
    public class InfoPage: IDisposable
    {
        #region Fields

        /// <summary>
        /// File name of the overview page
        /// </summary>
        public string OverviewPageFilename;

        /// <summary>
        /// Overview bitmap of the page
        /// </summary>
        public Bitmap PageOverviewBitmpap;

        /// <summary>
        /// File names of the pages
        /// </summary>
        public List<string> PagesFilenames = new List<string>();

        /// <summary>
        /// HTML page that lists all text/regions/sub images of a page
        /// </summary>
        public List<string> GeneratedHtmlPagesFileNames = new List<string>();

        /// <summary>
        /// Page generated image - will be incorpoated into html pages later
        /// </summary>
        public List<Bitmap> PageBitmaps = new List<Bitmap>();

        /// <summary>
        /// Regions defined by analysis
        /// </summary>
        public List<Region> PageOverviewRegions = new List<Region>();

        /// <summary>
        /// File name of the original input file
        /// </summary>
        public string OriginalPageFileName = "";
        #endregion

        #region Constructors
        /// <summary>
        /// Construct, everything else is empty
        /// </summary>
        public InfoPage(string originalPageFileName)
        {
            OriginalPageFileName = originalPageFileName;
        }
        #endregion

        #region Methods to set references to next/prev pages

        public void SetNextPage(InfoPage nextPage)
        {
            // A null next page leaves the next-page placeholder in the file untouched.
            if (nextPage == null)
            {
                // do nothing
                return;
            }

            // add appropriate next page href to the last of generated pages
            string relativeHtmlPage = Utils.GetHtmlPageFileNameRelativeTo(GeneratedHtmlPagesFileNames[GeneratedHtmlPagesFileNames.Count - 1], nextPage.GetFirstGeneratedHtmlPage());
            Utils.ReplaceInFile(GeneratedHtmlPagesFileNames[GeneratedHtmlPagesFileNames.Count - 1], Constants.HtmlNextPagePlaceHolder, relativeHtmlPage);
        }

        public void SetPrevPage(InfoPage prevPage)
        {
            if (prevPage == null)
            {
                // do nothing
                return;
            }

            // add appropriate prev page href to the first of generated pages
            string onlyFileNameHtml = System.IO.Path.GetFileName(prevPage.GetLastGeneratedHtmlPage());
            Utils.ReplaceInFile(GeneratedHtmlPagesFileNames[0], Constants.HtmlPrevPagePlaceHolder, onlyFileNameHtml);
        }
        #endregion

        #region Get parts

        /// <summary>
        /// Last used filename in a list
        /// </summary>
        public string GetLastGeneratedHtmlPage()
        {
            return GeneratedHtmlPagesFileNames[GeneratedHtmlPagesFileNames.Count - 1];
        }
        /// <summary>
        /// Get first used filename in a list
        /// </summary>
        public string GetFirstGeneratedHtmlPage()
        {
            return GeneratedHtmlPagesFileNames[0];
        }
        #endregion

        
        /// <summary>
        /// Dispose bitmaps that are used during the processing
        /// </summary>
        public void DisposeBitmaps()
        {
            foreach (Bitmap bmp in PageBitmaps)
                bmp.Dispose();
            // Clearing the list stops a second call, for example through Dispose, from disposing
            // the same bitmaps again.
            PageBitmaps.Clear();

            if (PageOverviewBitmpap != null)
            {
                PageOverviewBitmpap.Dispose();
                // Setting the field to null makes repeated calls skip this bitmap.
                PageOverviewBitmpap = null;
            }
        }


        #region IDisposable Members
        public void Dispose()
        {
            DisposeBitmaps();
        }
        #endregion
    }

    /// <summary>
    /// Performs image filtering during recognition
    /// (image has to pass certain heuristic rules to be added to result)
    /// </summary>
    public class FilterImages
    {
        /// <summary>
        /// Minimum target picture width, pixels
        /// </summary>
        public int MinTargetWidthPixels;
        /// <summary>
        /// Minimum target picture height, pixels
        /// </summary>
        public int MinTargetHeightPixels = 5;
        /// <summary>
        /// Enables/disables thumb images rules
        /// </summary>
        public bool Enabled;


        /// <summary>
        /// Default
        /// </summary>
        public FilterImages()
        {
        }

        /// <summary>
        /// Sets enabled state
        /// </summary>
        public FilterImages(bool enabled)
        {
            Enabled = enabled;
        }

        /// <summary>
        /// Clone
        /// </summary>
        public FilterImages(FilterImages b)
        {
            MinTargetWidthPixels = b.MinTargetWidthPixels;
            MinTargetHeightPixels = b.MinTargetHeightPixels;
            Enabled = b.Enabled;
        }

        public override bool Equals(object obj)
        {
            // Null and unrelated types compare unequal.
            if ((obj is FilterImages) == false)
                return false;

            FilterImages b = obj as FilterImages;

            return
                MinTargetWidthPixels == b.MinTargetWidthPixels &&
                MinTargetHeightPixels == b.MinTargetHeightPixels &&
                Enabled == b.Enabled;
        }

        public override int GetHashCode()
        {
            // Enabled is left out of the hash. Objects that Equals treats as equal still hash
            // alike.
            return MinTargetWidthPixels ^ MinTargetHeightPixels;
        }

        public bool IsPassed(SRegion rgn, Bitmap origininalPageBmp, double pixelZoomX, double pixelZoomY)
        {
            // A disabled filter never reports a match, whatever the region size.
            if (!Enabled)
                return false;

            // This returns true when the scaled region is at or below a minimum in either
            // dimension. A minimum of zero or less switches that check off, so by default only the
            // height check applies.
            bool widthFailed = false, heightFailed = false;

            // The cast truncates rather than rounds. A height of 50 at zoom 0.119 gives 5.95,
            // truncated to 5, which is at the default minimum of 5, so it counts as failed.
            widthFailed = MinTargetWidthPixels > 0 ? (int)(rgn.Bounds.Width * pixelZoomX) <= MinTargetWidthPixels : false;
            heightFailed = MinTargetHeightPixels > 0 ? (int)(rgn.Bounds.Height * pixelZoomY) <= MinTargetHeightPixels : false;

            return widthFailed || heightFailed;
        }

        /// <summary>
        /// Computes pixel zoom factors for the target display, then checks the region
        /// </summary>
        public bool IsPassed(SRegion rgn, Bitmap origininalPageBmp, DisplayInfo targetDisplayRotated, int textZoomPercents)
        {
            // Returning early here avoids computing zoom factors when the filter is off.
            if (!Enabled)
                return false;

            double pixelZoomX, pixelZoomY;
            Utils.GetPixelZoomFactor(origininalPageBmp, targetDisplayRotated, textZoomPercents, out pixelZoomX, out pixelZoomY);
            return IsPassed(rgn, origininalPageBmp, pixelZoomX, pixelZoomY);
        }
    }
}
