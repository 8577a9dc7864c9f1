// Stand-in for iTextSharp, which no registry here serves: only the members that BuilderPdf calls.
// The document is written by PDFsharp.
using System.Drawing.Imaging;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace iTextSharp.text
{
    /// <summary>
    /// A page size in points
    /// </summary>
    public class Rectangle
    {
        public float Width;
        public float Height;

        public Rectangle(float width, float height)
        {
            Width = width;
            Height = height;
        }
    }

    /// <summary>
    /// An image read at once from its file, placed at the page's top left margin
    /// </summary>
    public class Image
    {
        internal byte[] Png;
        internal float ScaledWidth;
        internal float ScaledHeight;

        public int Border { get; set; }

        public static Image GetInstance(string filename)
        {
            Image image = new Image();
            using (System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(filename))
            using (MemoryStream png = new MemoryStream())
            {
                bmp.Save(png, ImageFormat.Png);
                image.Png = png.ToArray();
                image.ScaledWidth = bmp.Width;
                image.ScaledHeight = bmp.Height;
            }
            return image;
        }

        public void ScaleAbsolute(float newWidth, float newHeight)
        {
            ScaledWidth = newWidth;
            ScaledHeight = newHeight;
        }
    }

    /// <summary>
    /// Pages of one size; each Add goes on the current page, NewPage starts another one
    /// </summary>
    public class Document
    {
        internal pdf.PdfWriter Writer;
        private readonly Rectangle _pageSize;
        private readonly float _marginLeft;
        private readonly float _marginTop;
        private PdfDocument _pdf;
        private PdfPage _page;

        /// <summary>
        /// The right and bottom margins are ignored in this stub, while iTextSharp uses all four
        /// margins to bound the content on each page.
        /// </summary>
        public Document(Rectangle pageSize, float marginLeft, float marginRight, float marginTop, float marginBottom)
        {
            _pageSize = pageSize;
            _marginLeft = marginLeft;
            _marginTop = marginTop;
        }

        public void Open()
        {
            _pdf = new PdfDocument();
        }

        public void NewPage()
        {
            _page = null;
        }

        public bool Add(Image image)
        {
            if (_page == null)
            {
                _page = _pdf.AddPage();
                _page.Width = XUnit.FromPoint(_pageSize.Width);
                _page.Height = XUnit.FromPoint(_pageSize.Height);
            }
            using (MemoryStream png = new MemoryStream(image.Png))
            using (XImage ximage = XImage.FromStream(png))
            using (XGraphics gfx = XGraphics.FromPdfPage(_page, XGraphicsPdfPageOptions.Append))
            {
                // Every image is drawn at the top left margin, so a second Add on the same page
                // overlaps the first; in iTextSharp an added image follows the content already on
                // the page.
                gfx.DrawImage(ximage, _marginLeft, _marginTop, image.ScaledWidth, image.ScaledHeight);
            }
            return true;
        }

        /// <summary>
        /// Writes the document to the writer's stream and closes it
        /// </summary>
        public void Close()
        {
            if (_pdf == null || Writer == null)
            {
                return;
            }
            Writer.Apply(_pdf);
            _pdf.Save(Writer.Stream, true);
            _pdf = null;
        }
    }
}

namespace iTextSharp.text.pdf
{
    public class PdfWriter
    {
        public const int PageLayoutSinglePage = 1;
        public const int PageModeFullScreen = 2;
        public const int HideWindowUI = 4;

        internal Stream Stream;

        public int ViewerPreferences { get; set; }

        public static PdfWriter GetInstance(Document document, Stream os)
        {
            PdfWriter writer = new PdfWriter();
            writer.Stream = os;
            document.Writer = writer;
            return writer;
        }

        internal void Apply(PdfDocument pdf)
        {
            if ((ViewerPreferences & PageLayoutSinglePage) != 0)
                pdf.PageLayout = PdfPageLayout.SinglePage;
            if ((ViewerPreferences & PageModeFullScreen) != 0)
                pdf.PageMode = PdfPageMode.FullScreen;
            pdf.ViewerPreferences.HideWindowUI = (ViewerPreferences & HideWindowUI) != 0;
        }
    }
}
