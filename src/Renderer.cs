/*
 * Lays out recognized page regions onto fixed-size output bitmaps on a thread-pool thread and
 * reports progress through events. RenderPages stores the sync control and fresh stop and finish
 * events, then queues WorkItem. WorkItem either crops the whole content onto one scaled page, or
 * gives each accepted image region a page of its own and then flows word regions line by line
 * across as many pages as needed. Word placement goes through AddWordToLine, which picks gaps and
 * line and page breaks, and RenderLine, which spreads and draws a finished line. _pagesRegions
 * records each output page's source regions so RenderPageOverview can tint that page's area on an
 * overview image.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Threading;

namespace renvedex
{
  /// <summary>
  /// Document reconstructor.
  /// This class is responsible for converting document image to reconstructed document.
  /// </summary>
  internal class Renderer
  {         
    #region Public methods

    /// <summary>
    /// Inputs, layout settings and output holder for one rendering run. Names with Dest or Pixels
    /// are output pixels, InOriginalPixels are source pixels, and the zoom factors turn source
    /// sizes into output sizes.
    /// </summary>
    public class InfoRender
    {
      /// <summary>
      /// Source image that every word and image rectangle is cut from with DrawImage.
      /// </summary>
      public Bitmap OriginalPage;
      public bool IsOriginalException;
      /// <summary>
      /// Enumerated several times in one run (counting words, placing them, collecting bounds), so
      /// the sequence must yield the same items each time.
      /// </summary>
      public IEnumerable<SRegion> Regions;
      /// <summary>
      /// Receives the output page bitmaps in PageBitmaps and the overview image and per-page
      /// regions.
      /// </summary>
      public InfoPage GeneratedPage;
      /// <summary>
      /// Pixel and millimetre size of an output page; the millimetre values are divisors in
      /// GetMarginPixels, so they must be non-zero.
      /// </summary>
      public DisplayInfo DestPageDims;
      /// <summary>
      /// Multiplied into source widths and heights, e.g. a 100 px wide source word at 0.2 becomes
      /// 20 output px; dividing by them turns output distances back into source distances.
      /// </summary>
      public double PixelZoomFactorTextX = 0.2;
      public double PixelZoomFactorTextY = 0.2;
      /// <summary>
      /// Output-pixel gap between lines; IsLineBrake triples it after a large vertical gap in the
      /// source.
      /// </summary>
      public int LineVertInterval = 10;
      /// <summary>
      /// IntervalHorizWordMax caps the scaled gap between words that lie on one source line;
      /// IntervalHorizWord is the fixed gap used when they don't.
      /// </summary>
      public int IntervalHorizWordMax = 20;
      public int IntervalHorizWord = 10;
      public int IntervalHorizUniteToOneWordDestPixels = 6;
      /// <summary>
      /// RenderLine spreads a line's words only when their summed width exceeds this fraction of
      /// the line width.
      /// </summary>
      public double RatioMinWordsWidthToLineWidthForWidthLayout = 0.5;
      public int IntervalVertUniteToOneWordDestPixels = 5;
      public Color BackgroundColor = Color.White;
      /// <summary>
      /// Largest horizontal gap, in source pixels, that IsSameLine still accepts between two words.
      /// </summary>
      public int IntervalHorizSameLineMaxInOriginalPixels = 100;
      /// <summary>
      /// Fractions of the next word's parent width used by IsLineBrake's left-indent and right-edge
      /// tests.
      /// </summary>
      public double IntervalHorizRelativeMinWordDistanceForLineBrankeInParagraphWidthLeft = 0.1; //1/10;
      public double IntervalHorizRelativeMinWordDistanceForLineBrankeInParagraphWidthRight = 1.0 / 10;
      /// <summary>
      /// Left, top, right and bottom margins in millimetres, converted to pixels by
      /// GetMarginPixels.
      /// </summary>
      public int[] Margins = new int[4];
      public int RotationAngleCCWPositive;
      /// <summary>
      /// Image regions for which IsPassed returns true are skipped by RenderImages.
      /// </summary>
      public FilterImages ImageFilter = new FilterImages(false);
      public bool IsRenderOverview;
      /// <summary>
      /// Enables the spreading step in RenderLine.
      /// </summary>
      public bool IsWidthLayout = true;
      public bool IsUniteWords = true;
      /// <summary>
      /// When false, RenderImage leaves the fit offsets at zero, so the image is stretched over the
      /// whole area inside the margins.
      /// </summary>
      public bool IsKeepImageProportions = true;

      /// <summary>
      /// Sets only some fields from arguments; BackgroundColor, the unite distances, the width
      /// ratio, the same-line and line-break thresholds and IsKeepImageProportions keep their
      /// initializer values and can be assigned afterwards.
      /// </summary>
      public InfoRender(Bitmap originalPage,
        bool isOriginalException,
        IEnumerable<SRegion> regions,
        InfoPage generatedPage,
        DisplayInfo destPageDims,
        double pixelZoomFactorTextX,
        double pixelZoomFactorTextY,
        int lineVertInterval,
        int intervalHorizWordMax,
        int intervalHorizWord,
        int[] leftTopRightBottomMargins,
        int rotationAngleCCWPositive,
        bool renderOverview,
        FilterImages imageFilter,
        bool isWidthLayout,
        bool isUniteWords)
      {
        OriginalPage = originalPage;
        Regions = regions;
        GeneratedPage = generatedPage;
        DestPageDims = destPageDims;
        PixelZoomFactorTextX = pixelZoomFactorTextX;
        PixelZoomFactorTextY = pixelZoomFactorTextY;
        LineVertInterval = lineVertInterval;
        IntervalHorizWordMax = intervalHorizWordMax;
        IntervalHorizWord = intervalHorizWord;
        IsRenderOverview = renderOverview;
        IsOriginalException = isOriginalException;
        IsWidthLayout = isWidthLayout;
        IsUniteWords = isUniteWords;
        // Margins are copied element by element, so later edits to the caller's array don't change
        // this object; the argument needs at least four elements or an IndexOutOfRangeException is
        // thrown.
        for (int i = 0; i < 4; i++)
        {
          Margins[i] = leftTopRightBottomMargins[i];
        }
        RotationAngleCCWPositive = rotationAngleCCWPositive;
        // Stores a FilterImages constructed from the argument, not the argument reference itself.
        ImageFilter = new FilterImages(imageFilter);
      }

      /// <summary>
      /// Compares settings one by one, with the margin loop folding its result into e.
      /// OriginalPage, Regions and GeneratedPage take no part, so runs over different images with
      /// equal settings compare equal; DestPageDims must be non-null on both sides.
      /// </summary>
      public override bool Equals(object obj)
      {
        InfoRender p = obj as InfoRender;
        if (p == null)
        {
          return false;
        }
        bool e = true;
        for (int i = 0; i < 4; i++)
        {
          if (Margins[i] != p.Margins[i])
          {
            e = false;
            break;
          }
        }
        return
          DestPageDims.WidthPixels == p.DestPageDims.WidthPixels &&
          DestPageDims.WidthMm == p.DestPageDims.WidthMm &&
          DestPageDims.HeightPixels == p.DestPageDims.HeightPixels &&
          DestPageDims.HeightMm == p.DestPageDims.HeightMm &&
          PixelZoomFactorTextX == p.PixelZoomFactorTextX &&
          PixelZoomFactorTextY == p.PixelZoomFactorTextY &&
          LineVertInterval == p.LineVertInterval &&
          IntervalHorizWordMax == p.IntervalHorizWordMax &&
          IntervalHorizWord == p.IntervalHorizWord &&
          BackgroundColor == p.BackgroundColor &&
          IntervalHorizSameLineMaxInOriginalPixels == p.IntervalHorizSameLineMaxInOriginalPixels &&
          IntervalHorizRelativeMinWordDistanceForLineBrankeInParagraphWidthLeft == p.IntervalHorizRelativeMinWordDistanceForLineBrankeInParagraphWidthLeft &&
          IntervalHorizRelativeMinWordDistanceForLineBrankeInParagraphWidthRight == p.IntervalHorizRelativeMinWordDistanceForLineBrankeInParagraphWidthRight &&
          e &&
          RotationAngleCCWPositive == p.RotationAngleCCWPositive &&
          ImageFilter.Equals(p.ImageFilter) &&
          IsOriginalException == p.IsOriginalException &&
          IsWidthLayout == p.IsWidthLayout &&
          IsUniteWords == p.IsUniteWords;
      }

      public override int GetHashCode()
      {
        // Uses only the output pixel width and height, both also compared in Equals, so equal
        // objects hash alike; e.g. 2480 ^ 3508 = 1028.
        return DestPageDims.WidthPixels ^ DestPageDims.HeightPixels;
      }
    }

    #endregion

    #region Delegates

    /// <summary>
    /// Signature of methods processing "OverallStarted" event.
    /// </summary>
    public delegate void OverallStartedHandler();

    /// <summary>
    /// Invokes before calculation begin.
    /// </summary>
    public event OverallStartedHandler OverallStarted;

    /// <summary>
    /// Signature of methods processing "OverallFinished" event.
    /// </summary>
    /// <param name="rendererParams">Parameters of routine of which is finished.</param>
    public delegate void OverallFinishedHangler(Renderer.InfoRender rendererParams);

    /// <summary>
    /// Invokes after calculation end.
    /// </summary>
    public event OverallFinishedHangler OverallFinished;

    /// <summary>
    /// Signature of methods processing "OverallProgressChanged" event.
    /// </summary>
    /// <param name="overallPercents">Percents of overall progress.</param>
    public delegate void OverallProgressChangedHandler(int overallPercents);

    /// <summary>
    /// Invokes after overall progress changed.
    /// </summary>
    public event OverallProgressChangedHandler OverallProgressChanged;
    
    /// <summary>
    /// Signature of methods processing "OperationStarted" event.
    /// </summary>
    /// <param name="operationName">Name of opreation of which is starting.</param>
    public delegate void OperationStartedHandler(string operationName);

    /// <summary>
    /// Invokes when any operation starts (recognition, preprocessing and so on).
    /// </summary>
    public event OperationStartedHandler OperationStarted;

    /// <summary>
    /// Signature of methods processing OperationFinised event.
    /// </summary>
    /// <param name="operationName">Name of opreation of which is finished.</param>
    public delegate void OperationFinishedHandler(string operationName);

    /// <summary>
    /// Invokes when any operation finished (recognition, preprocessing and so on).
    /// </summary>
    public event OperationFinishedHandler OperationFinished;

    /// <summary>
    /// Signature of methods processing "OperationProgressChanged" event.
    /// </summary>
    /// <param name="operationName">Name of opreation for which progress changed.</param>
    /// <param name="operationPercents">Percents of progress.</param>
    public delegate void OperationProgressChangedHandler(string operationName, int operationPercents);
    
    /// <summary>
    /// Invokes when any opertion's progress changed.
    /// </summary>
    public event OperationProgressChangedHandler OperationProgressChanged;

    /// <summary>
    /// Signature of methods processing "ElapsedTimeChanged" event.
    /// </summary>
    /// <param name="elapsedTime">Elapsed time.</param>
    public delegate void ElapsedTimeChangedHandler(TimeSpan elapsedTime);

    /// <summary>
    /// Invokes when elapsed time changed.
    /// </summary>
    public event ElapsedTimeChangedHandler ElapsedTimeChanged;

    /// <summary>
    /// Signature of methods processing "RemainingTimeChanged" event.
    /// </summary>
    /// <param name="remainingTime">Remaining time.</param>
    public delegate void RemainingTimeChangedHandler(TimeSpan remainingTime);

    /// <summary>
    /// Invokes when remaining time changed.
    /// </summary>
    public event RemainingTimeChangedHandler RemainingTimeChanged;

    #endregion

    #region Private fields

    /// <summary>
    /// Control whose Invoke runs event handlers on its thread; Invoke blocks the worker until the
    /// handler returns. When null, handlers run on the pool thread.
    /// </summary>
    private Control _syncTo = null;

    /// <summary>
    /// Name of current operation.
    /// </summary>
    private string _currentOperationName;
    /// <summary>
    /// One list of source regions per output page, in the order page bitmaps are added: first one
    /// per rendered image, then the word pages. RenderPageOverview reads it.
    /// </summary>
    private List<List<SRegion>> _pagesRegions;
    /// <summary>
    /// Set by Stop and polled with WaitOne(0) in RenderWords; WorkItem nulls it when the run ends.
    /// </summary>
    ManualResetEvent _stopEvent;
    /// <summary>
    /// Signalled in WorkItem's finally block, then the field is cleared.
    /// </summary>
    ManualResetEvent _finishedEvent;
    ILog _errorLog;
    #endregion

    #region Private methods

    /// <summary>
    /// Returns at once; the work runs on a thread-pool thread. Each call overwrites the shared
    /// fields, so a run must end before the next call.
    /// </summary>
    public void RenderPages(Control syncTo, InfoRender renderParams, ILog errorLog)
    {
      _syncTo = syncTo;
      // Name passed to OperationStarted by OnOverallStarted.
      _currentOperationName = "initializing";

      _stopEvent = new ManualResetEvent(false);
      _finishedEvent = new ManualResetEvent(false);

      _errorLog = errorLog;
      System.Threading.ThreadPool.QueueUserWorkItem(new WaitCallback(WorkItem), renderParams);
    }

    public void Stop()
    {
      // Local copy because WorkItem's finally block nulls the field on the worker thread; null
      // means no run is active and Stop does nothing.
      ManualResetEvent stopEvent = _stopEvent;
      if (stopEvent == null)
        return;
      // RenderWords throws DConExceptionInterrupted at its next check; the image and overview
      // steps don't poll the event.
      stopEvent.Set();
      OnOperationStarted("Finishing segmentation");
    }

    /// <summary>
    /// Creates a bitmap of the output page size filled with BackgroundColor; the caller owns it.
    /// </summary>
    private Bitmap NewPage(InfoRender renderParams)
    {
      Bitmap destPage = new Bitmap(renderParams.DestPageDims.WidthPixels, renderParams.DestPageDims.HeightPixels);
      using (Graphics g = Graphics.FromImage(destPage))
      using (SolidBrush brush = new SolidBrush(renderParams.BackgroundColor))
      {
        // The rectangle reaches one pixel past the bitmap; drawing is clipped, so the whole bitmap
        // is filled.
        g.FillRectangle(brush, new Rectangle(0, 0, destPage.Width + 1, destPage.Height + 1));
      }
      return destPage;
    }

    /// <summary>
    /// Converts millimetre margins to pixels, using width for left/right (0, 2) and height for
    /// top/bottom (1, 3). Integer division truncates: 10 mm at 2480 px / 210 mm gives 24800 / 210 =
    /// 118.
    /// </summary>
    private int[] GetMarginPixels(InfoRender renderParams)
    {
      int[] ret = new int[4];
      for (int i = 0; i < 4; i++)
      {
        if (i == 0 || i == 2)
        {
          ret[i] = (renderParams.Margins[i] * renderParams.DestPageDims.WidthPixels) / renderParams.DestPageDims.WidthMm;
        }
        else
        {
          ret[i] = (renderParams.Margins[i] * renderParams.DestPageDims.HeightPixels) / renderParams.DestPageDims.HeightMm;
        }
      }
      return ret;
    }

    /// <summary>
    /// Fits a box of ratio imgWHRatio into destWidth x destHeight and returns the offsets that
    /// centre it. Ratio 2 into 1000x800: height 500, dx 0, dy 150. Ratio 0.5: height 2000 exceeds
    /// 800, so height 800, width 400, dx 300, dy 0.
    /// </summary>
    private void BestFit(double imgWHRatio, int destWidth, int destHeight, out int dx, out int dy)
    {
      int wF = destWidth;
      int hF = destHeight;
      int newW = wF, newH = hF;
      // Try full width first; height follows from the ratio and is cut back below if it overflows.
      newH = (int)(1.0 / imgWHRatio * newW);
      if (newH > hF)
      {
        newH = hF;
        newW = (int)(imgWHRatio * newH);
      }
      dx = (wF - newW) / 2;
      dy = (hF - newH) / 2;
    }

    /// <summary>
    /// Draws the trial text in black along the page diagonal from the top-left corner, with a font
    /// one sixth of the smaller side, e.g. 100 px on a 600x800 page.
    /// </summary>
    private void RenderWatermark(Bitmap page)
    {
      using (Graphics g = Graphics.FromImage(page))
      {
        // atan(h / w) in radians converted to degrees (53.13 for 600x800); the rotation is about
        // the origin, so the text's x axis runs along the diagonal.
        g.RotateTransform((float)(360 * Math.Atan((double)page.Height / page.Width) / (Math.PI * 2)));

        Font drawFont = new Font("Arial", Math.Min(page.Width, page.Height) / 6, GraphicsUnit.Pixel);
        Brush drawBrush = new SolidBrush(Color.FromArgb(255, 0, 0, 0));
        string drawString = "Trial version";
        SizeF size = g.MeasureString(drawString, drawFont);
        // Centres the text along the diagonal length (1000 px for 600x800); drawY 0 puts the
        // text's top edge on the diagonal.
        int drawX = (int)((Math.Sqrt(page.Width * page.Width + page.Height * page.Height) - size.Width) / 2);
        int drawY = 0;
        g.DrawString(drawString, drawFont, drawBrush, drawX, drawY);
        drawFont.Dispose();
        drawBrush.Dispose();
        g.ResetTransform();
      }
      return;
    }

    /// <summary>
    /// Draws the source rectangle onto a new output page inside the margins, turning it 90 degrees
    /// when source and target area differ in orientation. Returns the bitmap and the three target
    /// points, which the overview mapping reuses.
    /// </summary>
    private Bitmap RenderImage(Rectangle imgBoundsOnSource, InfoRender renderParams, bool usePixelZoom, out Point[] destinationParallelogram)
    {
      int[] margins = GetMarginPixels(renderParams);

      Bitmap destPage = NewPage(renderParams);

      destinationParallelogram = new Point[3];

      // destination rectangle within margins
      int destRectWidth = renderParams.DestPageDims.WidthPixels - margins[0] - margins[2];
      // Margins larger than the page make these sizes zero or negative.
      int destRectHeight = renderParams.DestPageDims.HeightPixels - margins[1] - margins[3];

      double wRectDestOrigRatio = (double)destRectWidth / destRectHeight;
      double imgBoundsWHRatio = (double)imgBoundsOnSource.Width / imgBoundsOnSource.Height;
      int dx = 0;
      int dy = 0;

      // Rotates only when one shape is landscape and the other portrait; a square image (ratio 1)
      // is never rotated.
      if (((wRectDestOrigRatio >= 1) && (imgBoundsWHRatio < 1)) ||
        ((wRectDestOrigRatio < 1) && (imgBoundsWHRatio > 1)))
      {
        // rotate image (deg = 90)
        if (renderParams.IsKeepImageProportions)
        {
          // Height and width are swapped because the image is laid sideways, so dx runs along the
          // page's vertical and dy along its horizontal. Example: area 1000x1400, image ratio 2
          // gives dx 0, dy 150.
          BestFit(imgBoundsWHRatio, destRectHeight, destRectWidth, out dx, out dy);
        }
        // Source top-left goes to the bottom-left, top-right to the top-left, bottom-left to the
        // bottom-right: a 90-degree counter-clockwise turn. With zero margins the example gives
        // (150,1399), (150,0), (849,1399).
        destinationParallelogram[0].X = (margins[0] + dy);
        destinationParallelogram[0].Y = (destRectHeight + margins[1] - 1 - dx);
        destinationParallelogram[1].X = (margins[0] + dy);
        destinationParallelogram[1].Y = (margins[1] + dx);
        destinationParallelogram[2].X = (margins[0] + destRectWidth - 1 - dy);
        destinationParallelogram[2].Y = (margins[1] + destRectHeight - 1 - dx);
      }
      else
      {
        if (renderParams.IsKeepImageProportions)
        {
          BestFit(imgBoundsWHRatio, destRectWidth, destRectHeight, out dx, out dy);
        }
        // Unrotated: the three points are the top-left, top-right and bottom-left corners of the
        // fitted box.
        destinationParallelogram[0].X = (margins[0] + dx);
        destinationParallelogram[0].Y = (margins[1] + dy);
        destinationParallelogram[1].X = (margins[0] + destRectWidth - 1 - dx);
        destinationParallelogram[1].Y = (margins[1] + dy);
        destinationParallelogram[2].X = (margins[0] + dx);
        destinationParallelogram[2].Y = (margins[1] + destRectHeight - 1 - dy);
      }

      using (Graphics g = Graphics.FromImage(destPage))
      {
        // DrawImage maps the source rectangle's upper-left, upper-right and lower-left corners
        // onto the three points and scales to fit.
        g.DrawImage(renderParams.OriginalPage, destinationParallelogram, imgBoundsOnSource, GraphicsUnit.Pixel);
      }
      // A watermark is drawn when WizardState.IsRegistered() returns false.
      if (!WizardState.IsRegistered())
      {
        RenderWatermark(destPage);
      }
      return destPage;
    }

    /// <summary>
    /// Gives each image region that the filter doesn't pass a page of its own; non-image regions
    /// are ignored.
    /// </summary>
    private void RenderImages(InfoRender renderParams)
    {
      OnOperationStarted("rendering images");
      
      Point[] destinationParallelogram;
      foreach (var reg in renderParams.Regions)
      {
        if (reg.RegionType != SRegionType.Image)
        {
          continue;
        }
        if (renderParams.ImageFilter.IsPassed(reg, renderParams.OriginalPage, renderParams.PixelZoomFactorTextX, renderParams.PixelZoomFactorTextY))
        {
          continue;
        }
        Bitmap destPage = RenderImage(reg.Bounds, renderParams, false, out destinationParallelogram);
        renderParams.GeneratedPage.PageBitmaps.Add(destPage);
        // A one-element list per image page keeps _pagesRegions in step with PageBitmaps.
        _pagesRegions.Add(new List<SRegion>(new SRegion[] { reg }));
      }
      OnOperationFinished("rendering images");
    }

    /// <summary>
    /// Draws one finished line from source pixels; with width layout it first moves every word
    /// after the first so the gaps between them are equal.
    /// </summary>
    private void RenderLine(Bitmap page,
      IEnumerable<InfoRectRender> lineWords,
      InfoRender renderParams,
      int pageXMinPixels,
      int pageXMaxPixels)
    {
      using (Graphics gpage = Graphics.FromImage(page))
      {
        int cntWords = Utils.CountEnum(lineWords);
        if (renderParams.IsWidthLayout && cntWords > 1)
        {
          int wordsSum = 0;
          foreach (var wrd in lineWords)
          {
            wordsSum += wrd.Destination.Width;
          }
          // Spreads only lines already more than RatioMin... full, so short last lines of
          // paragraphs keep their natural gaps.
          if ((double)wordsSum / (pageXMaxPixels - pageXMinPixels + 1) > renderParams.RatioMinWordsWidthToLineWidthForWidthLayout)
          {
            // The free width is divided by the word count, not the gap count, leaving one gap's
            // worth at the right end. Example: width 1000, three 200 px words: diff 133, words at
            // x0, x0+333, x0+666.
            int diff = (pageXMaxPixels - pageXMinPixels + 1 - wordsSum) / (cntWords);
            int prevRight = 0;
            bool isFirst = true;
            foreach (var wrd in lineWords)
            {
              if (isFirst)
              {
                isFirst = false;
              }
              else
              {
                int width = wrd.Destination.Width;
                // InfoRectRender is a class here, so this assignment changes the entry in the list
                // used by the drawing loop below.
                wrd.Destination = new Rectangle(prevRight, wrd.Destination.Top, width, wrd.Destination.Height);
              }
              prevRight = wrd.Destination.Right + diff;
            }
          }
        }
        foreach (var word in lineWords)
        {
          // Each word is scaled from its source rectangle into its output rectangle.
          gpage.DrawImage(renderParams.OriginalPage, word.Destination, word.Source, GraphicsUnit.Pixel);
        }
      }
    }

    /// <summary>
    /// Rectangle is a struct, so ref is required for the move to reach the caller's field; the size
    /// stays the same.
    /// </summary>
    private static void ShiftRectangle(ref Rectangle rect, int dx, int dy)
    {
      int w = rect.Width;
      int h = rect.Height;
      rect.X = rect.Left + dx;
      rect.Y = rect.Top + dy;
      rect.Width = w;
      rect.Height = h;
    }

    /// <summary>
    /// True when nextWord starts right of word's right edge, isn't entirely below it, and the
    /// horizontal gap (e.g. 230 - 200 = 30 px) and vertical offset stay within the limits, all in
    /// source pixels.
    /// </summary>
    private bool IsSameLine(SRegion word, SRegion nextWord, int maxWordsXDistance, int maxWordsYDistance)
    {
      if (nextWord.Bounds.Left < word.Bounds.Right)
      {
        return false;
      }
      if (nextWord.Bounds.Top > word.Bounds.Bottom)
      {
        return false;
      }
      if (nextWord.Bounds.Left - word.Bounds.Right > maxWordsXDistance)
      {
        return false;
      }
      if (word.Bounds.Top - nextWord.Bounds.Bottom > maxWordsYDistance)
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Lookes if new line of document are starting with "word" and "nextWord".
    /// </summary>
    /// <param name="lineWords">words of current line.</param>
    /// <param name="word">src starting region.</param>
    /// <param name="nextWord">src ending regions.</param>
    /// <param name="renderParams">rendering parameters.</param>
    /// <param name="vertLineInterval">vertical interval before the new line.</param>
    private bool IsLineBrake(List<InfoRectRender> lineWords, SRegion word, SRegion nextWord,
      InfoRender renderParams, out int vertLineInterval)
    {
      // Default interval; only the large-gap branch below changes it.
      vertLineInterval = renderParams.LineVertInterval;
      // Words without a grandparent, or whose grandparents aren't paragraphs, never force a break
      // here; only page width can.
      if (word.Parent == null || word.Parent.Parent == null)
      {
        return false;
      }
      if (nextWord == null)
      {
        return false;
      }
      if (nextWord.Parent == null || nextWord.Parent.Parent == null)
      {
        return false;
      }
      if (word.Parent.Parent.RegionType != SRegionType.Paragraph)
      {
        return false;
      }
      if (nextWord.Parent.Parent.RegionType != SRegionType.Paragraph)
      {
        return false;
      }
      // Words in the same parent region never break.
      if (word.Parent.ReadingOrder == nextWord.Parent.ReadingOrder)
      {
        return false;
      }

      SRegion nextWordParagraph = nextWord.Parent.Parent;
      SRegion wordParagraph = word.Parent.Parent;
      // A new paragraph always starts a new output line.
      if (wordParagraph.ReadingOrder != nextWordParagraph.ReadingOrder)
      {
        return true;
      }

      // Source gap compared with three output intervals converted back to source pixels: with 10
      // and 0.2 the limit is 150 source px, and the output gap becomes 30.
      if (nextWord.Bounds.Top - word.Bounds.Bottom > renderParams.LineVertInterval * 3.0 / renderParams.PixelZoomFactorTextY)
      {
        vertLineInterval = renderParams.LineVertInterval * 3;
        return true;
      }

      // check right alignment of text column
      if (word.Parent.ReadingOrder != nextWord.Parent.ReadingOrder)
      {
        double wordLeft, nextWordLeft;
        SRegion s = word.Parent;
        SRegion e = nextWord.Parent;
        nextWordLeft = e.Bounds.Left;
        // Left edge of the first child of the current word's parent, i.e. where the current source
        // line begins.
        wordLeft = s.Childs[0].Bounds.Left;
        double distanceRelative = Math.Abs((double)(nextWordLeft - wordLeft) / e.Bounds.Width);
        // lineWords already contains word, so Count 1 means word is alone on its output line; the
        // break is kept when the next line's left edge differs by more than the threshold.
        if (lineWords.Count == 1 && distanceRelative > renderParams.IntervalHorizRelativeMinWordDistanceForLineBrankeInParagraphWidthLeft)
        {
          return true;
        }
        int nextWordRight, wordRight;
        nextWordRight = nextWord.Parent.Bounds.Right;
        wordRight = word.Parent.Bounds.Right;

        // Signed: e.g. next right 900, current right 780, width 800 gives 0.15 > 0.1, so a current
        // line ending well short of the next one keeps its break.
        distanceRelative = (double)(nextWordRight - wordRight) / e.Bounds.Width;
        if (distanceRelative > renderParams.IntervalHorizRelativeMinWordDistanceForLineBrankeInParagraphWidthRight)
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Places word at (nextWordX, nextWordY) on the current output line, then works out where its
    /// source successor goes. Updates the running position and line top and bottom through ref
    /// parameters and reports through the out flags whether the successor starts a new line or a
    /// new page.
    /// </summary>
    private void AddWordToLine(
      int pageMinXPixels,
      int pageMaxXPixels,
      int pageMinYPixels,
      int pageMaxYPixels,
      List<InfoRectRender> lineWords,
      SRegion word,
      ref int nextWordX,
      ref int nextWordY,
      ref int lineBottom,
      ref int lineTop,
      out bool nextWordOnNewLine,
      out bool nextWordOnNewPage,
      InfoRender renderParams)
    {
      nextWordOnNewLine = false;
      nextWordOnNewPage = false;
      // Output size is the source size scaled by the zoom factors.
      Rectangle destRect = CalculateDestRect(word, nextWordX, nextWordY, renderParams);
      InfoRectRender irr = new InfoRectRender(word.Bounds, destRect);
      lineWords.Add(irr);
      // if line is changed
      if (lineBottom < destRect.Bottom)
      {
        lineBottom = destRect.Bottom;
      }

      SRegion nextWord = word.Next;
      // With no successor the flags stay false; the caller flushes the line after its loop.
      if (nextWord == null)
      {
        return;
      }
      // Used only for its height in the bottom-alignment branch.
      Rectangle nextWordDestRect = CalculateDestRect(nextWord, nextWordX, nextWordY, renderParams);
      int interval;
      // The vertical limit is LineVertInterval in source pixels, e.g. 10 / 0.2 = 50.
      if (IsSameLine(word, nextWord, renderParams.IntervalHorizSameLineMaxInOriginalPixels,
        (int)(renderParams.LineVertInterval / renderParams.PixelZoomFactorTextY)))
      {
        int dY, dX;
        // Keeps the source offset between the two tops, scaled, so baseline shifts carry over.
        dY = (int)((nextWord.Bounds.Top - word.Bounds.Top) * renderParams.PixelZoomFactorTextY);
        dX = (int)((nextWord.Bounds.Left - word.Bounds.Right) * renderParams.PixelZoomFactorTextX);
        if (dX > renderParams.IntervalHorizWordMax)
        {
          dX = renderParams.IntervalHorizWordMax;
        }
        interval = dX;
        nextWordY = destRect.Top + dY;
      }
      else
      {
        interval = renderParams.IntervalHorizWord;

        // Bottom-aligns the successor with the line's first word: first top 100, height 20,
        // successor height 15 gives Y 105.
        Rectangle rect = lineWords[0].Destination;
        nextWordY = rect.Top + rect.Height - nextWordDestRect.Height;
      }
      nextWordX = destRect.Right + interval;

      // A successor placed above lineTop pushes the whole line down, so the line never rises into
      // the previous one; lineTop 100 and Y 95 shift everything by 5.
      int topDiff = lineTop - nextWordY;
      if (topDiff > 0)
      {
        foreach (var wrd in lineWords)
        {
          ShiftRectangle(ref wrd.Destination, 0, topDiff);
        }
        lineBottom += topDiff;
        nextWordY += topDiff;
      }

      // Recomputed at the final position for the overflow test.
      nextWordDestRect = CalculateDestRect(nextWord, nextWordX, nextWordY, renderParams);

      int lineVertInterval = renderParams.LineVertInterval;
      // A successor that would pass the right limit, or that IsLineBrake flags, starts a new line.
      if (nextWordDestRect.Right > pageMaxXPixels - 1 ||
        IsLineBrake(lineWords, word, nextWord, renderParams, out lineVertInterval))
      {
        nextWordOnNewLine = true;

        // New line starts one interval below the current lowest bottom; lineBottom restarts there
        // and grows as words are added.
        lineTop = lineBottom + lineVertInterval;
        lineBottom = lineTop;

        nextWordX = pageMinXPixels;
        nextWordY = lineTop;

        nextWordDestRect = CalculateDestRect(nextWord, nextWordX, nextWordY, renderParams);

        // Tested with the successor already moved to the new line; overflowing the bottom limit
        // moves it to the top margin of a fresh page.
        if (nextWordDestRect.Bottom > pageMaxYPixels - 1)
        {
          nextWordOnNewPage = true;

          nextWordY = pageMinYPixels;
          lineTop = pageMinYPixels;
          lineBottom = lineTop;
        }
      }
    }

    /// <summary>
    /// Output rectangle at the given position; sizes are scaled and truncated toward zero.
    /// </summary>
    private Rectangle CalculateDestRect(SRegion word, int destLeft, int destTop, InfoRender renderParams)
    {
      return new Rectangle(destLeft, destTop,
        (int)(word.Bounds.Width * renderParams.PixelZoomFactorTextX),
        (int)(word.Bounds.Height * renderParams.PixelZoomFactorTextY));
    }

    /// <summary>
    /// Flows all word regions across output pages, drawing each line when it closes and adding each
    /// page when it fills, and maps word progress to 20-100 percent overall.
    /// </summary>
    private void RenderWords(InfoRender renderParams)
    {
      OnOperationStarted("Rendering words");
      
      List<SRegion> pageRegions = new List<SRegion>();

      Bitmap destPage = NewPage(renderParams);
      int pageWordIndex = 0;
      int[] margins = GetMarginPixels(renderParams);
      List<InfoRectRender> lineWords = new List<InfoRectRender>();
      int lineBottom = 0;
      int lineTop = margins[1];
      int nextWordX = margins[0];
      // Starts at 0, not the top margin; AddWordToLine's shift step brings the first line down
      // once a successor is placed, so a single word with no successor stays at y 0.
      int nextWordY = 0;
      bool nextWordOnNewLine = false;
      bool nextWordOnNewPage = false;
      int cntWords = 0;
      // Counted first so progress can be a percentage; with no words the division below is never
      // reached.
      foreach (var reg in renderParams.Regions)
      {
        if (reg.RegionType == SRegionType.Word)
        {
          cntWords++;
        }
      }
      int prevPercent = 0;
      int curPercent;
      int curWord = 0;
      foreach (SRegion reg in renderParams.Regions)
      {
        // Checked once per region; the exception is caught and reported in WorkItem.
        if (_stopEvent.WaitOne(0))
        {
          throw new DConExceptionInterrupted();
        }
        //    src word
        if (reg.RegionType != SRegionType.Word)
        {
          continue;
        }
        AddWordToLine(margins[0], destPage.Width - 1 - margins[2],
                  margins[1], destPage.Height - 1 - margins[3],
                  lineWords,
                  reg,
                  ref nextWordX,
                  ref nextWordY,
                  ref lineBottom,
                  ref lineTop,
                  out nextWordOnNewLine,
                  out nextWordOnNewPage,
                  renderParams);
        pageRegions.Add(reg);
        pageWordIndex++;

        // The line is drawn before clearing, because lineWords still holds the word just added,
        // which closes the line.
        if (nextWordOnNewPage || nextWordOnNewLine)
        {
          RenderLine(destPage, lineWords, renderParams, margins[0], destPage.Width - 1 - margins[2]);
          lineWords.Clear();
        }
        // The finished page's region list and bitmap are added together to keep _pagesRegions and
        // PageBitmaps aligned.
        if (nextWordOnNewPage)
        {
          _pagesRegions.Add(pageRegions);
          pageRegions = new List<SRegion>();

          if (!WizardState.IsRegistered())
          {
            RenderWatermark(destPage);
          }
          renderParams.GeneratedPage.PageBitmaps.Add(destPage);
          destPage = NewPage(renderParams);
          pageWordIndex = 0;
        }

        curWord++;
        // Example: word 50 of 100 gives 50 percent and overall 20 + 40 = 60; events fire only when
        // the integer percentage changes.
        curPercent = curWord * 100 / cntWords;
        if (curPercent != prevPercent)
        {
          prevPercent = curPercent;
          OnOperationProgressChanged("Rendering words", prevPercent);
          OnOverallProgressChanged(20 + (int)(curPercent * 0.8));
        }
      } // foreach (SRegion reg in renderParams.Regions)
      if (_stopEvent.WaitOne(0))
      {
        throw new DConExceptionInterrupted();
      }
      // Words not yet closed by a break are drawn onto the current page.
      if (lineWords.Count > 0)
      {
        RenderLine(destPage, lineWords, renderParams, margins[0], destPage.Width - 1 - margins[2]);
      }

      // A page gets added only if a word was placed on it after the last page break.
      if (pageWordIndex > 0)
      {
        if (!WizardState.IsRegistered())
        {
          RenderWatermark(destPage);
        }
        renderParams.GeneratedPage.PageBitmaps.Add(destPage);
      }
      // Added even when empty; RenderPageOverview draws nothing for an empty list.
      _pagesRegions.Add(pageRegions);
      OnOperationFinished("Rendering words");
    }

    /// <summary>
    /// Runs on the pool thread. Any exception, including the stop exception, is reported through
    /// the sync control, and the finally block always raises OverallFinished and releases the
    /// events.
    /// </summary>
    private void WorkItem(object state)
    {
      InfoRender renderParams = (InfoRender)state;
      try
      {
        OnOverallStarted();
        _pagesRegions = new List<List<SRegion>>();
        if (renderParams.IsOriginalException)
        {
          // Exception mode renders one page holding the whole content and skips images, words and
          // overview.
          RenderExceptionPage(renderParams);
        }
        else
        {
          RenderImages(renderParams);
          OnOverallProgressChanged(10);
          RenderWords(renderParams);
          OnOverallProgressChanged(100);
          if (renderParams.IsRenderOverview)
          {
            RenderPageOverview(renderParams);
          }
        }
      }
      catch (Exception exc)
      {
        // Pages added before the failure stay in GeneratedPage.
        Utils.SynchronizedReportException(exc, _errorLog, _syncTo);
      }
      finally
      {
        OnOverallProgressChanged(100);
        OnOverallFinished(renderParams);
        // Nulling the fields afterwards makes a later Stop do nothing.
        _finishedEvent.Set();
        _finishedEvent = null;
        _stopEvent = null;
      }
    }

    /// <summary>
    /// Maps a source point inside contentBoundsOnSource into the parallelogram built by
    /// RenderImage; offsets scale by side length over size minus one, e.g. x 500 in a 1000 px box
    /// with a 500 px side gives 500 * 500 / 999 = 250.
    /// </summary>
    private Point ToOverviewImageCoordinates(
      System.Drawing.Rectangle contentBoundsOnSource,
      Point ptOnSource,
      Point[] destParallelogram)
    {
      double xLen = Utils.Distance(destParallelogram[0], destParallelogram[1]);
      double yLen = Utils.Distance(destParallelogram[0], destParallelogram[2]);
      int xCoord = (int)((ptOnSource.X - contentBoundsOnSource.Left) * xLen / Math.Max(contentBoundsOnSource.Width - 1, 1));
      int yCoord = (int)((ptOnSource.Y - contentBoundsOnSource.Top) * yLen / Math.Max(contentBoundsOnSource.Height - 1, 1));
      // Top-right point right of top-left means no rotation; otherwise source x runs upward from
      // point 0 and source y runs right.
      if (destParallelogram[1].X > destParallelogram[0].X)
      {
        return new Point(destParallelogram[0].X + xCoord, destParallelogram[0].Y + yCoord);
      }
      else
      {
        return new Point(destParallelogram[0].X + yCoord, destParallelogram[0].Y - xCoord);
      }
    }

    private Rectangle ToOverviewImageCoordinates(
      System.Drawing.Rectangle contentBoundsOnSource,
      Rectangle rectOnSource,
      Point[] destParallelogram)
    {
      // In the rotated case the source top-right and bottom-left become the output top-left and
      // bottom-right, so a and b stay the top-left and bottom-right corners after mapping.
      Point a, b;
      if (destParallelogram[1].X > destParallelogram[0].X)
      {
        a = rectOnSource.Location;
        b = new Point(rectOnSource.Right, rectOnSource.Bottom);
      }
      else
      {
        a = new Point(rectOnSource.Right, rectOnSource.Top);
        b = new Point(rectOnSource.Left, rectOnSource.Bottom);
      }
      a = this.ToOverviewImageCoordinates(contentBoundsOnSource, a, destParallelogram);
      b = this.ToOverviewImageCoordinates(contentBoundsOnSource, b, destParallelogram);
      // +1 because both corners are inclusive pixels.
      return new Rectangle(a.X, a.Y, b.X - a.X + 1, b.Y - a.Y + 1);
    }

    /// <summary>
    /// Crops the union of all region bounds from the source and scales it by the zoom factors onto
    /// a bitmap of that size, ignoring the page size and margins. A zero width or height makes the
    /// Bitmap constructor throw an ArgumentException, which WorkItem reports.
    /// </summary>
    private void RenderExceptionPage(InfoRender renderParams)
    {
      // get all regions bounds
      Rectangle contentBoundsOnSource = new Rectangle();
      bool isBoundsFirst = false;
      foreach (SRegion reg in renderParams.Regions)
      {
        if (!isBoundsFirst)
        {
          // The first region's bounds seed the union; each further region's bounds are merged in
          // with Utils.Include.
          contentBoundsOnSource = reg.Bounds;
          isBoundsFirst = true;
        }
        else
        {
          Utils.Include(ref contentBoundsOnSource, reg.Bounds);
        }
      }
      Rectangle destRect = new Rectangle(0, 0,
                (int)(contentBoundsOnSource.Width * renderParams.PixelZoomFactorTextX),
                (int)(contentBoundsOnSource.Height * renderParams.PixelZoomFactorTextY));
      Bitmap destPage = new Bitmap(destRect.Width, destRect.Height);
      using (Graphics gpage = Graphics.FromImage(destPage))
      {
        gpage.DrawImage(renderParams.OriginalPage, destRect, contentBoundsOnSource, GraphicsUnit.Pixel);
        renderParams.GeneratedPage.PageBitmaps.Add(destPage);
      }
    }

    /// <summary>
    /// Draws the whole content area as one page through RenderImage, then tints the area of every
    /// output page in a repeating seven-colour cycle and stores each page's area as a GDI+ Region.
    /// </summary>
    private void RenderPageOverview(InfoRender renderParams)
    {
      // get all regions bounds
      Rectangle contentBoundsOnSource = new Rectangle();
      bool isBoundsFirst = false;
      foreach (SRegion reg in renderParams.Regions)
      {
        if (!isBoundsFirst)
        {
          contentBoundsOnSource = reg.Bounds;
          isBoundsFirst = true;
        }
        else
        {
          Utils.Include(ref contentBoundsOnSource, reg.Bounds);
        }
      }
      
      // render image
      Bitmap destPage;
      Point[] destinationParallelogram;
      // Watermark and rotation rules are the same as for image pages.
      destPage = this.RenderImage(contentBoundsOnSource, renderParams, false, out destinationParallelogram);
      renderParams.GeneratedPage.PageOverviewBitmpap = destPage;
      var repColor = new Color[] {Color.Red, Color.Orange, Color.Yellow, Color.Green, Color.Cyan, Color.Blue, Color.Violet};

      using (Graphics g = Graphics.FromImage(destPage))
      using (SolidBrush b = new SolidBrush(Color.FromArgb(40, 0xFF, 0, 0)))
      {
        int pageIndex = 0;
        // pageIndex advances even for lists with no word or image region, so colours stay tied to
        // output page positions.
        foreach (List<SRegion> pageRegions in _pagesRegions)
        {
          System.Drawing.Region pageRegion = null;
          foreach (SRegion reg in pageRegions)
          {
            if (reg.RegionType != SRegionType.Word &
              reg.RegionType != SRegionType.Image)
            {
              continue;
            }
            // Mapped with the same parallelogram the overview image was drawn with.
            Rectangle overviewRect = ToOverviewImageCoordinates(contentBoundsOnSource, reg.Bounds, destinationParallelogram);
            if (pageRegion == null)
            {
              pageRegion = new System.Drawing.Region(overviewRect);
            }
            else
            {
              pageRegion.Union(overviewRect);
            }
          }
          if (pageRegion != null)
          {
            // The Region objects are kept by GeneratedPage, so they aren't disposed here.
            renderParams.GeneratedPage.PageOverviewRegions.Add(pageRegion);
            var cR = repColor[pageIndex % repColor.Length]; // background color
            // Alpha 80 keeps the source visible under the tint; this overrides the brush's initial
            // colour.
            b.Color = Color.FromArgb(80, cR.R, cR.G, cR.B);
            g.FillRegion(b, pageRegion);
          }
          pageIndex++;
        }
      }
    }

    /// <summary>
    /// The On... raisers all work the same way: they do nothing without subscribers, use the
    /// blocking Invoke when a sync control is set, and call directly on the worker thread
    /// otherwise.
    /// </summary>
    private void OnOverallStarted()
    {
      if (this.OverallStarted != null)
      {
        if (_syncTo != null)
        {
          // OperationStarted with the initial operation name fires only when OverallStarted has
          // subscribers.
          _syncTo.Invoke(this.OverallStarted);
          if (this.OperationStarted != null)
          {
            _syncTo.Invoke(this.OperationStarted, _currentOperationName);
          }
        }
        else
        {
          this.OverallStarted();
          if (this.OperationStarted != null)
          {
            this.OperationStarted(_currentOperationName);
          }
        }
      }
    }

    /// <summary>
    /// Passes the run's parameters so handlers can read GeneratedPage.
    /// </summary>
    private void OnOverallFinished(InfoRender rendererParams)
    {
      if (this.OverallFinished != null)
      {
        if (_syncTo != null)
        {
          _syncTo.Invoke(this.OverallFinished, rendererParams);
        }
        else
        {
          this.OverallFinished(rendererParams);
        }
      }
    }

    private void OnOverallProgressChanged(int progressPercents)
    {
      if (this.OverallProgressChanged != null)
      {
        if (_syncTo != null)
        {
          _syncTo.Invoke(this.OverallProgressChanged, progressPercents);
        }
        else
        {
          this.OverallProgressChanged(progressPercents);
        }
      }
    }

    private void OnOperationStarted(string operationName)
    {
      if (this.OperationStarted != null)
      {
        if (_syncTo != null)
        {
          _syncTo.Invoke(this.OperationStarted, operationName);
        }
        else
        {
          this.OperationStarted(operationName);
        }
      }
    }

    private void OnOperationFinished(string operationName)
    {
      if (this.OperationFinished != null)
      {
        if (_syncTo != null)
        {
          _syncTo.Invoke(this.OperationFinished, operationName);
        }
        else
        {
          this.OperationFinished(operationName);
        }
      }
    }

    /// <summary>
    /// Receives both the operation name and its own percentage, separate from the overall
    /// percentage.
    /// </summary>
    private void OnOperationProgressChanged(string operationName, int progressPercents)
    {
      if (this.OperationProgressChanged != null)
      {
        if (_syncTo != null)
        {
          _syncTo.Invoke(this.OperationProgressChanged, operationName, progressPercents);
        }
        else
        {
          this.OperationProgressChanged(operationName, progressPercents);
        }
      }
    }

    private void OnElapsedTimeChanged(TimeSpan elapsedTime)
    {
      if (this.ElapsedTimeChanged != null)
      {
        if (_syncTo != null)
        {
          _syncTo.Invoke(this.ElapsedTimeChanged, elapsedTime);
        }
        else
        {
          this.ElapsedTimeChanged(elapsedTime);
        }
      }
    }

    private void OnRemainingTimeChanged(TimeSpan remainingTime)
    {
      if (this.RemainingTimeChanged != null)
      {
        if (_syncTo != null)
        {
          _syncTo.Invoke(this.RemainingTimeChanged, remainingTime);
        }
        else
        {
          this.RemainingTimeChanged(remainingTime);
        }
      }
    }

    #endregion
  }
}
