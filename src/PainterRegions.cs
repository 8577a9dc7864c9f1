using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace renvedex
{
  /// <summary>
  /// Which regions the "Regions visualization" shows
  /// </summary>
  public class FilterRegions
  {
    /// <summary>
    /// At most this number of regions is drawn when it is above 0
    /// </summary>
    public int NumOfRegions;
    public bool ShowColumns;
    public bool ShowParagraphs;
    public bool ShowLines;
    public bool ShowWords;
    public bool ShowImages;
  }

  /// <summary>
  /// Draws page regions over the zoomed page image, in the colours of their check boxes
  /// </summary>
  public static class PainterRegions
  {
    public static void DrawRegionsOnPictureBox(Graphics g, PictureBox pictureBox, List<SRegion> regions, FilterRegions filter, bool connectCenters)
    {
      if (pictureBox.Image == null || regions == null)
      {
        return;
      }
      int count = 0;
      Point prevCenter = Point.Empty;
      foreach (SRegion reg in regions)
      {
        Color color;
        // Hidden types are skipped before counting, so they neither use up the limit nor take part
        // in the connecting line.
        if (!IsShown(reg.RegionType, filter, out color))
        {
          continue;
        }
        // Zero or a negative value means no limit. With 3, only the first three shown regions in
        // list order are drawn.
        if (filter.NumOfRegions > 0 && count >= filter.NumOfRegions)
        {
          break;
        }
        Rectangle rect = Utils.CoordsImageToPictureBox(pictureBox, reg.Bounds);
        // Integer halves: a left edge of 10 with a width of 5 gives a centre x of 12.
        Point center = new Point(rect.Left + rect.Width / 2, rect.Top + rect.Height / 2);
        using (Pen pen = new Pen(color))
        {
          g.DrawRectangle(pen, rect);
          // The line runs from the previously drawn region, so centres are chained in list order
          // across shown regions only.
          if (connectCenters && count > 0)
          {
            g.DrawLine(pen, prevCenter, center);
          }
        }
        prevCenter = center;
        count++;
      }
    }

    private static bool IsShown(SRegionType type, FilterRegions filter, out Color color)
    {
      switch (type)
      {
        case SRegionType.Column: color = Color.Red; return filter.ShowColumns;
        case SRegionType.Paragraph: color = Color.Blue; return filter.ShowParagraphs;
        case SRegionType.Line: color = Color.Green; return filter.ShowLines;
        case SRegionType.Word: color = Color.Magenta; return filter.ShowWords;
        case SRegionType.Image: color = Color.Orange; return filter.ShowImages;
        // Unknown types are never drawn, so their colour is unused.
        default: color = Color.Black; return false;
      }
    }
  }
}
