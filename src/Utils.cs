/*
 * Static helpers for a page-image conversion tool: drawing rotated or zoomed bitmaps, relating
 * screen, bitmap and target-display resolutions, naming and placing generated page images and HTML
 * files, loading page regions from XML and linking them, plus small file, list, logging and
 * process utilities. The class keeps no state beyond fixed constants; methods work on their
 * arguments, the wizard state object and the file system. Generated files follow the pattern
 * page___<original>_<generated>, which GetOneBazedPageNumberFromPageFilename parses back, so
 * LoadInfoPages and the HTML path helpers rely on that naming. Regions must all be in the list
 * before BindNextAndParents runs, since parents are searched across the whole list.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Xml;

namespace renvedex
{
    public class Utils
    {
        /// <summary>
        /// Size and resolution summary filled by GetBitmapInfo; the millimetre sizes are derived
        /// from pixels and dots per inch and truncated to whole millimetres.
        /// </summary>
        public class BitmapInfo
        {
            public int Width;
            public int Height;
            public int WidthMm;
            public int HeightMm;
            public string PixelFormatStr;
            public int XDpi;
            public int YDpi;
        }

        /// <summary>
        /// Pairs a bitmap with a display name; ToString returns the name, so list and combo
        /// controls that show items through ToString display it.
        /// </summary>
        public class NamedBitmap
        {
            public string Text;
            public Bitmap Bmp;

            public NamedBitmap(string name, Bitmap bmp)
            {
                this.Text = name;
                this.Bmp = bmp;
            }

            public override string ToString()
            {
                return Text;
            }
        }



        /// <summary>
        /// Returned by IndexOfString when no element matches; the start, finish and contains
        /// helpers compare against it.
        /// </summary>
        public const int INDEX_NOTFOUND = -1;



        /// <summary>
        /// Win32 entry points used by CopyToBpp to blit a GDI+ bitmap into a palettised
        /// device-independent bitmap.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);


        [DllImport("user32.dll")]
        public static extern IntPtr GetDC(IntPtr hwnd);


        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateCompatibleDC(IntPtr hdc);


        [DllImport("user32.dll")]
        public static extern int ReleaseDC(IntPtr hwnd, IntPtr hdc);


        [DllImport("gdi32.dll")]
        public static extern int DeleteDC(IntPtr hdc);


        [DllImport("gdi32.dll")]
        public static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);


        [DllImport("gdi32.dll")]
        public static extern int BitBlt(IntPtr hdcDst, int xDst, int yDst, int w, int h, IntPtr hdcSrc, int xSrc, int ySrc, int rop);

        [DllImport("gdi32.dll")]
        private static extern IntPtr CreateDIBSection(IntPtr hdc, ref BITMAPINFO bmi, uint Usage, out IntPtr bits, IntPtr hSection, uint dwOffset);


        /// <summary>
        /// Header plus colour table laid out as one block for CreateDIBSection; biSize gives the
        /// header size alone, and the inline 256-entry array holds the palette, of which CopyToBpp
        /// fills only the first biClrUsed entries.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct BITMAPINFO
        {
            public uint biSize;
            public int biWidth, biHeight;
            public short biPlanes, biBitCount;
            public uint biCompression, biSizeImage;
            public int biXPelsPerMeter, biYPelsPerMeter;
            public uint biClrUsed, biClrImportant;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public uint[] cols;
        }

        /// <summary>
        /// Raster operation for a straight copy in BitBlt, uncompressed RGB DIB format, and palette
        /// entries given as RGB values rather than palette indices.
        /// </summary>
        private static int SRCCOPY = 0x00CC0020;
        private static uint BI_RGB = 0;
        private static uint DIB_RGB_COLORS = 0; /* color table in RGBs */


        /// <summary>
        /// Draws the whole source bitmap into a new bitmap of the given size by naming three
        /// destination corners: where the source's top-left, top-right and bottom-left land.
        /// Permuting these corners turns the image by quarter turns without separate rotate code.
        /// The destination size is used as given, so for 90 and 270 the caller decides whether
        /// width and height are swapped; the source is stretched to fill it either way.
        /// </summary>
        public static Bitmap DrawBmpRotated(int destWidthPixels, int destHeightPixels, Bitmap sourceBmp, int rotationAngleCCWPositive, bool ignoreRotation)
        {
            Bitmap resultBmp = new Bitmap(destWidthPixels, destHeightPixels);
            Rectangle destRect = new Rectangle(0, 0, resultBmp.Width, resultBmp.Height);

            Point[] destPoints = new Point[3];
            // ignoreRotation uses the identity mapping whatever the angle.
            if (ignoreRotation) {
                destPoints[0].X = 0;
                destPoints[0].Y = 0;
                destPoints[1].X = destRect.Width - 1;
                destPoints[1].Y = 0;
                destPoints[2].X = 0;
                destPoints[2].Y = destRect.Height - 1;
            }
            else {
                switch (rotationAngleCCWPositive) {
                    case 0:
                        destPoints[0].X = 0;
                        destPoints[0].Y = 0;
                        destPoints[1].X = destRect.Width - 1;
                        destPoints[1].Y = 0;
                        destPoints[2].X = 0;
                        destPoints[2].Y = destRect.Height - 1;
                        break;

                    // Source top-left goes to the top-right corner, source top-right to
                    // bottom-right and source bottom-left to top-left, so the source's top row
                    // runs down the right edge.
                    case 90:
                        destPoints[0].X = destRect.Width - 1;
                        destPoints[0].Y = 0;
                        destPoints[1].X = destRect.Width - 1;
                        destPoints[1].Y = destRect.Height - 1;
                        destPoints[2].X = 0;
                        destPoints[2].Y = 0;
                        break;

                    // Both axes are flipped: source top-left ends at bottom-right and source
                    // top-right at bottom-left.
                    case 180:
                        destPoints[0].X = destRect.Width - 1;
                        destPoints[0].Y = destRect.Height - 1;
                        destPoints[1].X = 0;
                        destPoints[1].Y = destRect.Height - 1;
                        destPoints[2].X = destRect.Width - 1;
                        destPoints[2].Y = 0;
                        break;

                    // Mirror of the 90 case: the source's top row runs up the left edge, starting
                    // at the bottom-left corner.
                    case 270:
                        destPoints[0].X = 0;
                        destPoints[0].Y = destRect.Height - 1;
                        destPoints[1].X = 0;
                        destPoints[1].Y = 0;
                        destPoints[2].X = destRect.Width - 1;
                        destPoints[2].Y = destRect.Height - 1;
                        break;

                    // Any other angle leaves all three points at (0,0), so the drawn parallelogram
                    // collapses and the new bitmap keeps its initial blank content.
                    default:
                        break;
                }
            }

            // The Graphics is disposed before the bitmap is returned; the bitmap itself belongs to
            // the caller.
            Graphics g = Graphics.FromImage(resultBmp);
            using (g) {
                g.DrawImage(sourceBmp, destPoints, new Rectangle(0, 0, sourceBmp.Width, sourceBmp.Height), GraphicsUnit.Pixel);
            }

            return resultBmp;
        }


        /// <summary>
        /// Scale from source pixels to screen pixels: screen dots per inch over bitmap dots per
        /// inch, times the text zoom. For a 96 dpi screen, a 300 dpi scan and 150 percent this
        /// gives 96 / 300 * 1.5 = 0.48 on each axis. The screen found along the way is not used.
        /// </summary>
        public static void GetZoomFactorSourceToScreen(Control canvasControl, Bitmap bmp, int textZoomPercents, Size pcDispSizeMm, out double zoomPixelX, out double zoomPixelY)
        {
            double totalZoom = textZoomPercents / 100.0;

            Screen currScreen;
            Point pcDPI = Utils.GetScreenDpi(canvasControl, pcDispSizeMm, out currScreen);
            Utils.BitmapInfo bmpInfo = Utils.GetBitmapInfo(bmp);

            zoomPixelX = (double)pcDPI.X / bmpInfo.XDpi * totalZoom;
            zoomPixelY = (double)pcDPI.Y / bmpInfo.YDpi * totalZoom;
        }

        /// <summary>
        /// Draws every sample region of originalImage as a vertical stack centred in canvasControl,
        /// 5 pixels apart. Each region is shown at its own pixel size when useOriginalPixels is
        /// set, else scaled by the same screen-over-bitmap ratio and text zoom as
        /// GetZoomFactorSourceToScreen; sides below 2 pixels are raised to 2 so tiny regions stay
        /// visible.
        /// </summary>
        public static void DrawSamples(Control canvasControl, Size pcDispSizeMm, Graphics g, List<SRegion> samples, Bitmap originalImage, bool useOriginalPixels, int textZoomPercents)
        {
            // Holds the on-screen size of each sample in the same order as samples, so the second
            // loop can pair them by index.
            List<Rectangle> croppedRectangles = new List<Rectangle>();
            double totalZoom = 1;
            try {
                totalZoom = textZoomPercents / 100.0;
            }
            catch
            { }


            Screen currScreen;
            Point pcDPI = Utils.GetScreenDpi(canvasControl, pcDispSizeMm, out currScreen);
            Utils.BitmapInfo bmpInfo = Utils.GetBitmapInfo(originalImage);

            double zoomPixelX = (double)pcDPI.X / bmpInfo.XDpi * totalZoom;
            double zoomPixelY = (double)pcDPI.Y / bmpInfo.YDpi * totalZoom;

            int totalHeight = 0;
            int maxWidth = 0;
            int gapBetweenImages = 5;
            foreach (SRegion s in samples) {
                int width = useOriginalPixels ? s.Bounds.Width : (int)(s.Bounds.Width * zoomPixelX);
                int height = useOriginalPixels ? s.Bounds.Height : (int)(s.Bounds.Height * zoomPixelY);
                Rectangle rectTemplate = new Rectangle(0, 0, Math.Max(width, 2), Math.Max(height, 2));
                croppedRectangles.Add(rectTemplate);

                totalHeight += rectTemplate.Height;
                if (rectTemplate.Width > maxWidth)
                    maxWidth = rectTemplate.Width;
            }


            Rectangle clientRect = canvasControl.ClientRectangle;
            // Top of the stack so it is centred vertically. For heights 40, 60 and 20 in a
            // 200-pixel client: 120 + 2 * 5 = 130, so y = (200 - 130) / 2 = 35. A stack taller
            // than the client gives a negative y and is clipped at both ends; an empty list draws
            // nothing.
            int y = (clientRect.Height - (totalHeight + gapBetweenImages * (croppedRectangles.Count - 1))) / 2;
            Point[] destPoints = new Point[3];
            int offsetY = 0;
            int destYFrom;
            int destYTo;
            int destXFrom;
            int destXTo;
            int i = 0;
            foreach (Rectangle rectTemplate in croppedRectangles) {
                destYFrom = y + offsetY;
                destYTo = destYFrom + rectTemplate.Height - 1;
                // Each sample is centred horizontally on its own width, so narrower samples are
                // indented relative to wider ones.
                destXFrom = (clientRect.Width - rectTemplate.Width) / 2;
                destXTo = destXFrom + rectTemplate.Width - 1;

                destPoints[0].X = destXFrom;
                destPoints[0].Y = destYFrom;
                destPoints[1].X = destXTo;
                destPoints[1].Y = destYFrom;
                destPoints[2].X = destXFrom;
                destPoints[2].Y = destYTo;

                // The source rectangle is the sample's region in image pixels; the three
                // destination points stretch it to the computed on-screen size.
                g.DrawImage(originalImage, destPoints, samples[i].Bounds, GraphicsUnit.Pixel);
                i++;
                offsetY += rectTemplate.Height + gapBetweenImages;
            }
        }


        /// <summary>
        /// Resolves against the executable's folder rather than the current directory, so template
        /// and stylesheet lookups do not depend on where the program was started from.
        /// </summary>
        public static string MakeFileNameInStartupDir(string name)
        {
            return Path.Combine(Application.StartupPath, name);
        }


        /// <summary>
        /// Full output folder with a subfolder named after the builder, so each builder's output
        /// lands in its own subfolder; the PDF, DjVu and HTML folder helpers below build on it.
        /// </summary>
        public static string GetOutputFolder(WizardPersistStateData stateData, IOutputBuilder builder)
        {
            return Path.Combine(Path.GetFullPath(stateData.Page4_OutputFolder), builder.DisplayName);
        }


        public static string GetOutputPdfFileName(WizardPersistStateData stateData, IOutputBuilder builder)
        {
            string pdfFileName = Path.Combine(GetOutputFolder(stateData, builder), Constants.PdfFileName);
            return pdfFileName;
        }


        public static string GetOutputDjvuFileName(WizardPersistStateData stateData, IOutputBuilder builder)
        {
            string djvuFileName = Path.Combine(GetOutputFolder(stateData, builder), Constants.DjvuFileName);
            return djvuFileName;
        }

        /// <summary>
        /// Pages are numbered from 1 in every name helper here; the three underscores after page
        /// are the marker GetOneBazedPageNumberFromPageFilename looks for.
        /// </summary>
        public static string GetPageOverviewImageFilename(int oneBazedPageNumber)
        {
            return string.Format("page___{0}_overview.gif", oneBazedPageNumber);
        }

        /// <summary>
        /// The extension follows the format; == on ImageFormat compares references, so only the
        /// static ImageFormat instances match, and any other format object falls back to bmp.
        /// </summary>
        public static string GetPageImageFileName(int oneBazedOriginalPageNumber, int oneBazedGeneratedPageNumber, ImageFormat format)
        {
            string strImgExt = "bmp";

            if (format == ImageFormat.Bmp)
                strImgExt = "bmp";
            else if (format == ImageFormat.Emf)
                strImgExt = "emf";
            else if (format == ImageFormat.Exif)
                strImgExt = "exif";
            else if (format == ImageFormat.Gif)
                strImgExt = "gif";
            else if (format == ImageFormat.Jpeg)
                strImgExt = "jpg";
            else if (format == ImageFormat.Png)
                strImgExt = "png";
            else if (format == ImageFormat.Tiff)
                strImgExt = "tiff";
            else if (format == ImageFormat.Wmf)
                strImgExt = "wmf";

            return string.Format("page___{0}_{1}.{2}", oneBazedOriginalPageNumber, oneBazedGeneratedPageNumber, strImgExt);
        }

        public static string GetImagePartName(int oneBazedOriginalPageNumber, int oneBazedGeneratedPageNumber, int oneBazedPartNumber)
        {
            return string.Format("page___{0}_{1}_{2}.gif", oneBazedOriginalPageNumber, oneBazedGeneratedPageNumber, oneBazedPartNumber);
        }

        public static string GetPageOverviewHtmlFilename(int oneBazedPageNumber)
        {
            return string.Format("page___{0}_overview.html", oneBazedPageNumber);
        }

        public static string GetHtmlImagesFolder(WizardPersistStateData stateData, IOutputBuilder builder)
        {
            return Path.Combine(GetOutputFolder(stateData, builder), Constants.HtmlPageImagesFolderName);
        }

        public static string GetHtmlCssFolder(WizardPersistStateData stateData, IOutputBuilder builder)
        {
            return Path.Combine(GetOutputFolder(stateData, builder), Constants.HtmlCssFolderName);
        }

        public static string GetHtmlCssFile()
        {
            return Utils.MakeFileNameInStartupDir("main.css");
        }

        /// <summary>
        /// Each template getter rereads its file on every call; a missing file makes StreamReader
        /// throw FileNotFoundException to the caller.
        /// </summary>
        public static string GetHtmlPageTemplate()
        {
            using (TextReader rdr = new StreamReader(Utils.MakeFileNameInStartupDir("html_page_template.html"))) {
                return rdr.ReadToEnd();
            }
        }

        public static string GetHtmlContentTemplate()
        {
            using (TextReader rdr = new StreamReader(Utils.MakeFileNameInStartupDir("html_content_template.html"))) {
                return rdr.ReadToEnd();
            }
        }

        /// <summary>
        /// Built in rather than read from disk; its stylesheet link expects a css folder beside the
        /// page.
        /// </summary>
        public static string GetHtmlContentNotGeneratedTemplate()
        {
            return "<html><head><link rel=\"stylesheet\" type=\"text/css\" href=\"./css/main.css\"></head><body \">Content page not specified</body></html>";
        }

        public static string GetHtmlGotoPageMainTemplate()
        {
            using (TextReader rdr = new StreamReader(Utils.MakeFileNameInStartupDir("html_goto_main_template.html"))) {
                return rdr.ReadToEnd();
            }
        }

        public static string GetHtmlGotoPageDetailTemplate()
        {
            using (TextReader rdr = new StreamReader(Utils.MakeFileNameInStartupDir("html_goto_detail_template.html"))) {
                return rdr.ReadToEnd();
            }
        }

        private static string GetPageHtmlFileName(int oneBazedOriginalPageNumber, int oneBazedGeneratedPageNumber)
        {
            return string.Format("page___{0}_{1}.html", oneBazedOriginalPageNumber, oneBazedGeneratedPageNumber);
        }

        public static string GetHtmlGotoPageDetailFilename(int oneBazedCellNumber)
        {
            return "gotopage_detail__" + oneBazedCellNumber + ".html";
        }

        public static string GetHtmlGotoPageMainFilename()
        {
            return "gotopage.html";
        }

        /// <summary>
        /// Takes the digits between the first ___ and the next underscore. For "page___12_3.bmp"
        /// the tail is "12_3.bmp", cut at the underscore to "12", giving 12. Full paths work as
        /// long as no folder name contains ___; a non-numeric slice makes Convert.ToInt32 throw
        /// FormatException.
        /// </summary>
        public static int GetOneBazedPageNumberFromPageFilename(string fileName)
        {
            string strRet = fileName.Substring(fileName.IndexOf("___") + 3);
            strRet = strRet.Substring(0, strRet.IndexOf("_"));
            return Convert.ToInt32(strRet);
        }

        /// <summary>
        /// Finds the page entry whose original file name matches ignoring case, takes the original
        /// page number from its first generated file, and returns the path of that page's HTML file
        /// with generated number 1. Returns an empty string when nothing matches.
        /// </summary>
        public static string GetHtmlPageFileNameByOriginalPageFileName(WizardPersistStateData stateData, IEnumerable<InfoPage> pageInfos, string originalPageFilename, bool createDirIfNotExist)
        {
            string lower_originalPageFilename = originalPageFilename.ToLower();
            foreach (InfoPage pageInfo in pageInfos) {
                if (pageInfo.OriginalPageFileName.ToLower() == lower_originalPageFilename) {
                    int oneBazedPageNumberOriginal = GetOneBazedPageNumberFromPageFilename(pageInfo.PagesFilenames[0]);
                    string htmlFilename, htmlRelativeFilename;
                    Utils.GetHtmlPageFileName(stateData, oneBazedPageNumberOriginal, 1, createDirIfNotExist, out htmlFilename, out htmlRelativeFilename);
                    return htmlFilename;
                }
            }
            return "";
        }

        public static string GetContentFilename()
        {
            return "content.html";
        }

        /// <summary>
        /// Maps an original page number to an HTML page number by counting images of
        /// Page4_HtmlPagesPerImage pages each, shifted so the image holding
        /// Page4_HtmlOriginalPageNumberOnFirstImage lines up with
        /// generatedPageNumberForFirstOriginalPage. Example: first generated 5, first image starts
        /// at page 3, 2 pages per image: base0 = (3 - 1) / 2 = 1, and page 7 gives 5 - 1 + (7 - 1)
        /// / 2 = 7. Page4_HtmlPagesPerImage must be non-zero for the integer divisions.
        /// </summary>
        public static string GetHtmlPageFileNameByOriginalPageNumber(WizardPersistStateData stateData, int generatedPageNumberForFirstOriginalPage, int originalPageNumber, bool createDirIfNotExist)
        {
            int page4_HtmlOriginalPageNumberOnFirstImage_base0 = 0;
            if (stateData.Page4_HtmlOriginalPageNumberOnFirstImage > 0)
                page4_HtmlOriginalPageNumberOnFirstImage_base0 = (stateData.Page4_HtmlOriginalPageNumberOnFirstImage - 1) / stateData.Page4_HtmlPagesPerImage;

            int oneBazedPageNumber = generatedPageNumberForFirstOriginalPage - page4_HtmlOriginalPageNumberOnFirstImage_base0 + ((originalPageNumber - 1) / stateData.Page4_HtmlPagesPerImage);
            string htmlFilename1, htmlRelativeFilename1;
            Utils.GetHtmlPageFileName(stateData, oneBazedPageNumber, 1, createDirIfNotExist, out htmlFilename1, out htmlRelativeFilename1);
            return htmlFilename1;
        }

        /// <summary>
        /// Returns the 1-based position of the page whose file name, without folder, equals
        /// Page4_HtmlFirstPrintedPageImage ignoring case; a match at the third entry gives 3. An
        /// empty setting or no match gives 1.
        /// </summary>
        public static int GetGeneratedPageNumberForFirstOriginalPage(IEnumerable<InfoPage> pageInfos, WizardPersistStateData stateData)
        {
            int generatedPageNumberForFirstOriginalPage = 1;
            string lower_page4_HtmlFirstPrintedPageImage = stateData.Page4_HtmlFirstPrintedPageImage.ToLower();
            if (lower_page4_HtmlFirstPrintedPageImage.Length > 0) {
                bool found = false;
                int gpn = 1;
                foreach (InfoPage pageInfo in pageInfos) {
                    if (Path.GetFileName(pageInfo.OriginalPageFileName).ToLower() == lower_page4_HtmlFirstPrintedPageImage) {
                        found = true;
                        break;
                    }
                    ++gpn;
                }
                if (found)
                    generatedPageNumberForFirstOriginalPage = gpn;
            }
            return generatedPageNumberForFirstOriginalPage;
        }

        /// <summary>
        /// Builds an image part's name and both paths. Parts are numbered from 1 in the name
        /// although the argument counts from 0. Images are grouped into numbered subfolders of
        /// HtmlOriginalPagesPerImageFolder original pages each: with K per folder, pages 1 to K go
        /// to folder 1 and K + 1 to 2K to folder 2. The relative path starts with ../ because HTML
        /// pages sit in a numbered subfolder next to the images folder, as GetHtmlPageFileName lays
        /// them out.
        /// </summary>
        public static void GetHtmlImagePartFileName(WizardPersistStateData stateData, int oneBazedOriginalPageNumber, int oneBazedGeneratedPageNumber, int zeroBazedPartNumber, out string imgFilename, out string imgRelativeFilename)
        {
            imgFilename = GetImagePartName(oneBazedOriginalPageNumber, oneBazedGeneratedPageNumber, zeroBazedPartNumber + 1);
            int oneBazedPageNumber = ((oneBazedOriginalPageNumber - 1) / Constants.HtmlOriginalPagesPerImageFolder) + 1;
            string strPageNumber = oneBazedPageNumber.ToString();
            imgRelativeFilename = string.Format("../{0}/{1}/{2}", Constants.HtmlPageImagesFolderName, strPageNumber, imgFilename);

            string folderMain = Path.Combine(stateData.Page4_OutputFolder, Constants.HtmlOutputFolderName);
            string folder = Path.Combine(folderMain, Constants.HtmlPageImagesFolderName);
            folder = Path.Combine(folder, strPageNumber);
            // Unlike GetHtmlPageFileName this creates the folder unconditionally, so the call
            // touches the file system even when only the name is wanted.
            if (!Directory.Exists(folder)) {
                Directory.CreateDirectory(folder);
            }
            imgFilename = Path.Combine(folder, imgFilename);
        }

        /// <summary>
        /// Same folder scheme as image parts but grouped by HtmlOriginalPagesPerHtmlFolder;
        /// relativeFilename is only the bare file name, usable for links between pages in the same
        /// folder.
        /// </summary>
        public static void GetHtmlPageFileName(WizardPersistStateData stateData, int oneBazedOriginalPageNumber, int oneBazedGeneratedPageNumber, bool createDirIfNotExist, out string filename, out string relativeFilename)
        {
            relativeFilename = GetPageHtmlFileName(oneBazedOriginalPageNumber, oneBazedGeneratedPageNumber);
            filename = Path.Combine(stateData.Page4_OutputFolder, Constants.HtmlOutputFolderName);
            int oneBazedPageNumber = ((oneBazedOriginalPageNumber - 1) / Constants.HtmlOriginalPagesPerHtmlFolder) + 1;
            string strPageNumber = oneBazedPageNumber.ToString();
            filename = Path.Combine(filename, strPageNumber);
            if (createDirIfNotExist && !Directory.Exists(filename)) {
                Directory.CreateDirectory(filename);
            }
            filename = Path.Combine(filename, relativeFilename);
        }

        /// <summary>
        /// Uri.MakeRelativeUri gives a path relative to the folder of the first file, with forward
        /// slashes and URI escaping such as %20 for a space; C:\out\1\a.html against
        /// C:\out\2\b.html gives ../2/b.html. Both inputs go through GetFullPath first because Uri
        /// needs absolute paths.
        /// </summary>
        public static string GetHtmlPageFileNameRelativeTo(string absoluteFilenameRelativeTo, string absoluteFilinameToBeRelative)
        {
            string filenameRelativeTo = Path.GetFullPath(absoluteFilenameRelativeTo);
            string filenameToBeRelative = Path.GetFullPath(absoluteFilinameToBeRelative);
            Uri uri1 = new Uri(filenameRelativeTo);
            Uri uri2 = new Uri(filenameToBeRelative);
            string ret = uri1.MakeRelativeUri(uri2).ToString();
            return ret;
        }

        public static void WriteStringToFile(string filename, string stringToWrite)
        {
            // StreamWriter on a path overwrites any existing file and writes UTF-8.
            using (TextWriter wr = new StreamWriter(filename)) {
                wr.Write(stringToWrite);
            }
        }

        /// <summary>
        /// Reads the whole file, replaces every occurrence, then rewrites it; the reader is closed
        /// before the writer opens the same file.
        /// </summary>
        public static void ReplaceInFile(string fileName, string whatToReplace, string replaceBy)
        {
            string content = null;
            using (TextReader rdr = new StreamReader(fileName)) {
                content = rdr.ReadToEnd();
            }
            content = content.Replace(whatToReplace, replaceBy);

            WriteStringToFile(fileName, content);
        }

        /// <summary>
        /// Keeps the source file name and overwrites a file of that name in the destination folder.
        /// </summary>
        public static void CopyFile(string fileName, string destinationFolder)
        {
            string destFilename = Path.Combine(destinationFolder, Path.GetFileName(fileName));
            File.Copy(fileName, destFilename, true);
        }

        /// <summary>
        /// Collects missing paths first and removes them in a second pass, because removing from a
        /// List inside its own foreach throws InvalidOperationException. Duplicates all go, since
        /// each listed copy removes one occurrence.
        /// </summary>
        public static void RemoveNotExistFiles(List<string> fileNames)
        {
            List<string> shouldRemove = new List<string>();
            foreach (string fileName in fileNames) {
                if (!File.Exists(fileName)) {
                    shouldRemove.Add(fileName);
                }
            }
            foreach (string fileName in shouldRemove) {
                fileNames.Remove(fileName);
            }
        }

        /// <summary>
        /// Reads the first regions element anywhere in the XML and appends one region per child,
        /// taking bounds, reading order and type from attributes; a missing attribute throws and a
        /// bad number raises FormatException. Regions are added to whatever the list already holds,
        /// and linking then runs over the whole list.
        /// </summary>
        public static void LoadRegions(string fileName, List<SRegion> regions)
        {
            XmlDocument xmlDoc = new XmlDocument();
            using (XmlReader xmlReader = XmlReader.Create(fileName))
                xmlDoc.Load(xmlReader);

            // The XmlNodeList indexer returns null when there is no such element, which the null
            // check relies on; in that case nothing is added but binding still runs.
            XmlNode regionsNode = xmlDoc.GetElementsByTagName("regions")[0];
            if (regionsNode != null) {
                foreach (XmlNode regionNode in regionsNode.ChildNodes) {
                    int x = Convert.ToInt32(regionNode.Attributes["x"].Value);
                    int y = Convert.ToInt32(regionNode.Attributes["y"].Value);
                    int width = Convert.ToInt32(regionNode.Attributes["width"].Value);
                    int height = Convert.ToInt32(regionNode.Attributes["height"].Value);
                    int readingOrder = Convert.ToInt32(regionNode.Attributes["reading_order"].Value);

                    // Type names match ignoring case; an unknown type is stored as Noise.
                    SRegionType regionType = SRegionType.Noise;
                    string strRegionType = regionNode.Attributes["region_type"].Value.ToLower();
                    switch (strRegionType) {
                        case "page":
                            regionType = SRegionType.Page;
                            break;
                        case "column":
                            regionType = SRegionType.Column;
                            break;
                        case "paragraph":
                            regionType = SRegionType.Paragraph;
                            break;
                        case "line":
                            regionType = SRegionType.Line;
                            break;
                        case "word":
                            regionType = SRegionType.Word;
                            break;
                        case "image":
                            regionType = SRegionType.Image;
                            break;
                        case "math":
                            regionType = SRegionType.Math;
                            break;
                        case "table":
                            regionType = SRegionType.Table;
                            break;
                        case "logo":
                            regionType = SRegionType.Logo;
                            break;
                        case "drawingimage":
                            regionType = SRegionType.DrawingImage;
                            break;
                        case "halftoneimage":
                            regionType = SRegionType.HalfToneImage;
                            break;
                        case "ruling":
                            regionType = SRegionType.Ruling;
                            break;
                        case "noise":
                            regionType = SRegionType.Noise;
                            break;
                        default:
                            break;
                    }

                    regions.Add(new SRegion(new Rectangle(x, y, width, height), regionType, readingOrder, null));
                }
            }

            BindNextAndParents(regions);
        }


        /// <summary>
        /// Chains word regions in list order through Next, skipping non-word regions between them;
        /// the last word's Next is left as it was. The list order therefore decides the reading
        /// sequence of words.
        /// </summary>
        public static void BindNextAndParents(IEnumerable<SRegion> regions)
        {
            SRegion wordRegPrev = null;
            foreach (SRegion reg in regions) {
                if (reg.RegionType == SRegionType.Word) {
                    if (wordRegPrev != null) {
                        wordRegPrev.Next = reg;
                    }
                    wordRegPrev = reg;
                }
            }

            BindParents(regions);
        }
        /// <summary>
        /// Gives paragraphs and images a column parent, lines a paragraph parent and words a line
        /// parent; every other type, columns included, gets no parent here.
        /// </summary>
        private static void BindParents(IEnumerable<SRegion> regions)
        {
            SRegionType parentType;
            foreach (SRegion reg in regions) {
                if (reg.RegionType == SRegionType.Column) {
                    continue;
                }
                parentType = SRegionType.Column;
                switch (reg.RegionType) {
                    case SRegionType.Paragraph:
                    case SRegionType.Image:
                        parentType = SRegionType.Column;
                        break;
                    case SRegionType.Line:
                        parentType = SRegionType.Paragraph;
                        break;
                    case SRegionType.Word:
                        parentType = SRegionType.Line;
                        break;
                    default:
                        continue;
                }
                SetContaier(reg, parentType, regions);
            }
        }

        /// <summary>
        /// Picks the first region of the container type, in list order, whose bounds fully contain
        /// this region (Rectangle.Contains counts shared edges as inside), and adds this region to
        /// its Childs. A region with no container keeps its Parent. Each call scans the whole list,
        /// so binding is quadratic in the number of regions.
        /// </summary>
        private static void SetContaier(SRegion region, SRegionType containerType, IEnumerable<SRegion> regions)
        {
            List<SRegion> candidates = new List<SRegion>();
            foreach (SRegion reg in regions) {
                if (reg.RegionType == containerType && reg.Bounds.Contains(region.Bounds)) {
                    candidates.Add(reg);
                }
            }
            if (candidates.Count > 0) {
                region.Parent = candidates[0];
                region.Parent.Childs.Add(region);
            }
        }

        /// <summary>
        /// Dots per inch from the screen's pixel size and the physical size in millimetres given by
        /// the caller; a 1920-pixel-wide screen whose width converts to 20 inches gives 96. Results
        /// are truncated to whole dots per inch.
        /// </summary>
        public static Point GetScreenDpi(Control screenAnchor, Size pcDispSizeMm, out Screen currentScreen)
        {
            currentScreen = Screen.FromControl(screenAnchor);
            Rectangle resolution = currentScreen.Bounds;

            return new Point((int)(resolution.Width / (pcDispSizeMm.Width / Constants.MmPerInch)), (int)(currentScreen.Bounds.Height / (pcDispSizeMm.Height / Constants.MmPerInch)));
        }

        /// <summary>
        /// Same ratio as GetZoomFactorSourceToScreen, but against the target display's resolution
        /// instead of the PC screen.
        /// </summary>
        public static void GetPixelZoomFactor(Bitmap originalPageBmp, DisplayInfo targetDisplay, int zoomTextPercents, out double zoomPixelX, out double zoomPixelY)
        {
            Utils.BitmapInfo originalInfo = Utils.GetBitmapInfo(originalPageBmp);
            double textZoomZoomFactor = zoomTextPercents / 100.0;
            zoomPixelX = (double)targetDisplay.XDpi / originalInfo.XDpi * textZoomZoomFactor;
            zoomPixelY = (double)targetDisplay.YDpi / originalInfo.YDpi * textZoomZoomFactor;
        }

        /// <summary>
        /// Grows r in place so it reaches the point and also returns the result. Right and Bottom
        /// are exclusive, so growth to the right sets the width to reach x inclusively: r = (10,
        /// 10, 5, 5) with x = 20 gives width 20 - 10 + 1 = 11, while x = 3 moves X to 3 and widens
        /// to 5 + 7 = 12.
        /// </summary>
        public static Rectangle Include(ref Rectangle r, int x, int y)
        {
            if (x < r.X) {
                r.Width += r.X - x;
                r.X = x;
            }
            if (x > r.Right)
                r.Width = x - r.X + 1;
            if (y < r.Top) {
                r.Height += r.Top - y;
                r.Y = y;
            }
            if (y > r.Bottom)
                r.Height = y - r.Y + 1;

            return r;
        }

        /// <summary>
        /// Grows a by each of b's four corners in turn, using b's exclusive Right and Bottom
        /// values.
        /// </summary>
        public static Rectangle Include(ref Rectangle a, Rectangle b)
        {
            Include(ref a, b.Left, b.Top);
            Include(ref a, b.Right, b.Top);
            Include(ref a, b.Right, b.Bottom);
            Include(ref a, b.Left, b.Bottom);
            return a;
        }

        public static double Distance(Point a, Point b)
        {
            return Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));
        }

        /// <summary>
        /// Signed gap along one axis from the four edge differences of b relative to a. If all four
        /// share a sign, b lies wholly past a on that side and the smallest absolute difference is
        /// the gap, carrying that sign; any mixed or zero sign means the spans overlap or touch,
        /// giving 0.
        /// </summary>
        private static int SignedDistance(int bottomDistance1, int bottomDistance2, int topDistance1, int topDistance2)
        {
            int ret = 0;
            if (Math.Sign(bottomDistance1) != Math.Sign(bottomDistance2) || Math.Sign(topDistance1) != Math.Sign(topDistance2)) {
                ret = 0;
            }
            else if (Math.Sign(bottomDistance1) != Math.Sign(topDistance1)) {
                ret = 0;
            }
            else {
                ret = Math.Sign(bottomDistance1) *
                    (Math.Min(
                        Math.Min(Math.Abs(bottomDistance1), Math.Abs(bottomDistance2)),
                        Math.Min(Math.Abs(topDistance1), Math.Abs(topDistance2))));
            }
            return ret;
        }

        /// <summary>
        /// Returns the signed gap between a and b on each axis, positive when b lies below or right
        /// of a. For Y with a spanning 0 to 10 and b spanning 15 to 25, the differences 25, 15, 15
        /// and 5 are all positive, so Y = 5; with b spanning 5 to 12 the signs mix and Y = 0.
        /// </summary>
        public static Point Distance(Rectangle a, Rectangle b)
        {
            Point ret;
            ret = new Point();
            int bottomDistance1 = b.Bottom - a.Top;
            int bottomDistance2 = b.Bottom - a.Bottom;
            int topDistance1 = b.Top - a.Top;
            int topDistance2 = b.Top - a.Bottom;
            ret.Y = SignedDistance(bottomDistance1, bottomDistance2, topDistance1, topDistance2);


            bottomDistance1 = b.Right - a.Left;
            bottomDistance2 = b.Right - a.Right;
            topDistance1 = b.Left - a.Left;
            topDistance2 = b.Left - a.Right;
            ret.X = SignedDistance(bottomDistance1, bottomDistance2, topDistance1, topDistance2);

            return ret;
        }



        public static DisplayInfo RotateDisplay(WizardPersistStateData stateData)
        {
            return RotateDisplay(stateData.Page3_TargetDisplay, stateData.Page3_RotationAngleCCWPositive);
        }

        /// <summary>
        /// Returns a new DisplayInfo built from the original; for 90 and 270 its millimetre and
        /// pixel sizes are swapped, for any other angle the sizes stay as they were.
        /// </summary>
        public static DisplayInfo RotateDisplay(DisplayInfo targetDisplay, int angle)
        {
            DisplayInfo newTargetDisplay = new DisplayInfo(targetDisplay);
            switch (angle) {
                case 90:
                case 270:
                    newTargetDisplay.WidthMm = targetDisplay.HeightMm;
                    newTargetDisplay.WidthPixels = targetDisplay.HeightPixels;
                    newTargetDisplay.HeightMm = targetDisplay.WidthMm;
                    newTargetDisplay.HeightPixels = targetDisplay.WidthPixels;
                    break;
            }
            return newTargetDisplay;
        }

        /// <summary>
        /// Parses four comma-separated integers in left, top, right, bottom order; spaces around
        /// the numbers are accepted, so "5, 10, 5, 10" works. Any other count of parts returns all
        /// zeros, and a non-numeric part throws FormatException.
        /// </summary>
        public static int[] GetMarginsMmArray(string marginsLeftTopRightBottomCommaSeparated)
        {
            int[] ret = new int[] { 0, 0, 0, 0 };
            string[] strMargins = marginsLeftTopRightBottomCommaSeparated.Split(new char[] { ',' });
            if (strMargins.Length == 4) {
                for (int i = 0; i < 4; ++i) {
                    ret[i] = Convert.ToInt32(strMargins[i]);
                }
            }
            return ret;
        }

        /// <summary>
        /// Converts a PictureBox point to image pixels using the fitted image rectangle. The offset
        /// is clamped into the rectangle, then scaled so the last rectangle pixel maps to the last
        /// image pixel: a rectangle at left 10 and 201 wide with an image 101 wide turns pbX = 110
        /// into 100 * 100 / 200 = 50. Points in the margins clamp to the nearest image edge.
        /// </summary>
        public static Point CoordsPictureBoxToImage(PictureBox pictureBox, int pbX, int pbY)
        {
            Rectangle rect = GetImageRectangle(pictureBox);

            int x = Math.Min(Math.Max(0, pbX - rect.Left), rect.Width - 1);
            x = x * (pictureBox.Image.Width - 1) / (rect.Width - 1);
            int y = Math.Min(Math.Max(0, pbY - rect.Top), rect.Height - 1);
            y = y * (pictureBox.Image.Height - 1) / (rect.Height - 1);

            return new Point(x, y);
        }

        /// <summary>
        /// Opposite direction, scaled by whole sizes rather than sizes minus one, so a round trip
        /// can land a pixel off.
        /// </summary>
        public static Point CoordsImageToPictureBox(PictureBox pictureBox, int imgX, int imgY)
        {
            Rectangle rect = GetImageRectangle(pictureBox);

            int x = rect.Left + imgX * rect.Width / pictureBox.Image.Width;
            int y = rect.Top + imgY * rect.Height / pictureBox.Image.Height;

            return new Point(x, y);
        }

        /// <summary>
        /// Maps the top-left and exclusive bottom-right corners, then adds 1 to turn the mapped end
        /// points into a size.
        /// </summary>
        public static Rectangle CoordsImageToPictureBox(PictureBox pictureBox, Rectangle rectImg)
        {
            Point ptLeftTop = CoordsImageToPictureBox(pictureBox, rectImg.Left, rectImg.Top);
            Point ptBottomRight = CoordsImageToPictureBox(pictureBox, rectImg.Right, rectImg.Bottom);

            Rectangle ret = new Rectangle(ptLeftTop.X, ptLeftTop.Y, ptBottomRight.X - ptLeftTop.X + 1, ptBottomRight.Y - ptLeftTop.Y + 1);
            return ret;
        }

        /// <summary>
        /// Works out where an image shown with its aspect ratio kept sits in the client area: the
        /// scale fits the limiting side and the image is centred on the other. For a 400 by 200
        /// image in a 300 by 300 client the ratio 2.0 beats 1.0, scale is 0.75, giving a 300 by 150
        /// rectangle at (0, 75).
        /// </summary>
        private static Rectangle GetImageRectangle(PictureBox pbox)
        {
            double asp1 = pbox.Image.Width / (double)pbox.Image.Height;
            Rectangle cr = pbox.ClientRectangle;
            double asp2 = cr.Width / (double)cr.Height;

            double scale;
            if (asp1 > asp2)
                scale = cr.Width / (double)pbox.Image.Width;
            else
                scale = cr.Height / (double)pbox.Image.Height;

            Rectangle r = new Rectangle();
            r.X = (int)((cr.Width - pbox.Image.Width * scale) / 2);
            r.Width = (int)(pbox.Image.Width * scale);
            r.Y = (int)((cr.Height - pbox.Image.Height * scale) / 2);
            r.Height = (int)(pbox.Image.Height * scale);
            return r;
        }

        /// <summary>
        /// Resolutions are truncated to int before use, and millimetres are pixels times
        /// millimetres per inch over dots per inch, truncated; 2400 pixels at 300 dpi is 8 inches.
        /// </summary>
        public static BitmapInfo GetBitmapInfo(Bitmap bmp)
        {
            BitmapInfo bmpInfo = new BitmapInfo();


            bmpInfo.Width = bmp.Width;
            bmpInfo.Height = bmp.Height;
            bmpInfo.XDpi = (int)bmp.HorizontalResolution;
            bmpInfo.YDpi = (int)bmp.VerticalResolution;
            bmpInfo.WidthMm = (int)(bmp.Width * Constants.MmPerInch / bmpInfo.XDpi);
            bmpInfo.HeightMm = (int)(bmp.Height * Constants.MmPerInch / bmpInfo.YDpi);
            bmpInfo.PixelFormatStr = bmp.PixelFormat.ToString();

            return bmpInfo;
        }

        /// <summary>
        /// Compares the lowered extension, dot included, with each listed extension prefixed by a
        /// dot, so listed entries must be lowercase and written without a dot.
        /// </summary>
        private static bool IsImage(string fileName)
        {
            FileInfo fi = new FileInfo(fileName);
            string ext = fi.Extension.ToLower();
            foreach (string strImgExt in Constants.ImageExtensions) {
                if (ext == "." + strImgExt) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Adds an image file to the list view unless it is already there; each item's Tag holds
        /// the full path and duplicates are checked against it ignoring case, so every existing Tag
        /// must be a string. Size and creation-time columns are added only when onlyName is false,
        /// and the time column shows the time of day alone.
        /// </summary>
        public static void TryAddImageFile(ListView lvFiles, string fileName, bool onlyName)
        {
            if (!IsImage(fileName))
                return;

            FileInfo fi = new FileInfo(fileName);
            bool contains = false;
            foreach (ListViewItem item in lvFiles.Items) {
                if (((string)item.Tag).ToLower() == fileName.ToLower()) {
                    contains = true;
                    break;
                }
            }
            if (contains)
                return;

            ListViewItem lvItem = new ListViewItem(fi.Name);
            if (!onlyName) {
                lvItem.SubItems.Add(GetFileSizeStr(fi.Length));
                lvItem.SubItems.Add(File.GetCreationTime(fileName).ToLongTimeString());
            }
            lvItem.Tag = fileName;
            lvFiles.Items.Add(lvItem);
        }

        /// <summary>
        /// Values are whole units, truncated: anything under one megabyte is shown in kilobytes, so
        /// a file smaller than BYTES_PER_K reads 0 KB.
        /// </summary>
        public static string GetFileSizeStr(long fileSize)
        {
            string unit = "";
            long temp = fileSize;
            if (fileSize < Constants.BYTES_PER_M) {
                temp = fileSize / Constants.BYTES_PER_K;
                unit = "KB";
            }
            else if (fileSize < Constants.BYTES_PER_G) {
                temp = fileSize / Constants.BYTES_PER_M;
                unit = "MB";
            }
            else {
                temp = fileSize / Constants.BYTES_PER_G;
                unit = "G";
            }
            return temp + " " + unit;
        }

        /// <summary>
        /// Position of the first case-insensitive match, counted from 0, or INDEX_NOTFOUND.
        /// </summary>
        public static int IndexOfString(IEnumerable<string> enumString, string s)
        {
            string lower_s = s.ToLower();
            int count = 0;
            foreach (string enumStr in enumString) {
                if (enumStr.ToLower() == lower_s) {
                    return count;
                }
                ++count;
            }
            return INDEX_NOTFOUND;
        }

        /// <summary>
        /// Groups the generated .bmp files in the output folder by the original page number in
        /// their names. Files are ordered by creation time, so grouping assumes each page's files
        /// were written together; a new InfoPage starts whenever the parsed number changes, looked
        /// up in Page2_PageImageFiles at that number minus one. The first entry is created up front
        /// for the first page image, so it stays without file names when the earliest file belongs
        /// to a later page.
        /// </summary>
        public static IEnumerable<InfoPage> LoadInfoPages(WizardPersistStateData stateData)
        {
            List<string> newPageImageFilesList = new List<string>(Directory.GetFiles(stateData.Page4_OutputFolder, "*.bmp"));
            newPageImageFilesList.Sort(delegate(string a, string b) {
                int ret = 0;
                DateTime aDateTime = File.GetCreationTime(a);
                DateTime bDateTime = File.GetCreationTime(b);
                if (aDateTime < bDateTime) {
                    ret = -1;
                }
                else if (bDateTime < aDateTime) {
                    ret = 1;
                }
                else {
                    ret = 0;
                }
                return ret;
            });

            List<InfoPage> pages = new List<InfoPage>();
            InfoPage pageInfo = new InfoPage(stateData.Page2_PageImageFiles[0]);
            int lastPageNumber = 1;
            pages.Add(pageInfo);
            foreach (string file in newPageImageFilesList) {
                int pageNumber = GetOneBazedPageNumberFromPageFilename(file);
                if (pageNumber != lastPageNumber) {
                    pageInfo = new InfoPage(stateData.Page2_PageImageFiles[pageNumber - 1]);
                    pages.Add(pageInfo);
                    lastPageNumber = pageNumber;
                }
                pageInfo.PagesFilenames.Add(file);
            }

            return pages;
        }

        /// <summary>
        /// Index of the named page image in Page2_PageImageFiles ignoring case; an empty name or no
        /// match selects the first page.
        /// </summary>
        public static int GetIndexOfStartPage(WizardPersistStateData stateData, string pageImageFilename)
        {
            if (pageImageFilename.Length == 0)
                return 0;

            int indexOfPageImgFrom = Utils.IndexOfString(stateData.Page2_PageImageFiles, pageImageFilename);
            if (Utils.INDEX_NOTFOUND == indexOfPageImgFrom)
                return 0;

            return indexOfPageImgFrom;
        }

        /// <summary>
        /// Same lookup for the end of a range; empty or unmatched names select the last page, which
        /// is -1 for an empty list.
        /// </summary>
        public static int GetIndexOfFinishPage(WizardPersistStateData stateData, string pageImageFilename)
        {
            if (pageImageFilename.Length == 0)
                return stateData.Page2_PageImageFiles.Count - 1;

            int indexOfPageImgTo = Utils.IndexOfString(stateData.Page2_PageImageFiles, pageImageFilename);
            if (Utils.INDEX_NOTFOUND == indexOfPageImgTo)
                return stateData.Page2_PageImageFiles.Count - 1;

            return indexOfPageImgTo;
        }

        public static bool EnumStringContains(IEnumerable<string> enumString, string what)
        {
            return (IndexOfString(enumString, what) != Utils.INDEX_NOTFOUND);
        }

        /// <summary>
        /// Returns on the first element, so at most one item is enumerated.
        /// </summary>
        public static bool HasElements(IEnumerable<string> enumerable)
        {
            foreach (string s in enumerable) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Counts by enumerating the whole sequence.
        /// </summary>
        public static int CountEnum<T>(IEnumerable<T> e)
        {
            int count = 0;

            foreach (T item in e) {
                count++;
            }
            return count;
        }


        public static string MakeCaption(string caption)
        {
            return "DJVU converter - " + caption;
        }

        /// <summary>
        /// The error and the hint are joined by a period with no space between them.
        /// </summary>
        internal static void SetError(ErrorProvider errorProvider, Control ctrl, string error, string howToFix)
        {
            errorProvider.SetError(ctrl, error + "." + howToFix);
        }

        /// <summary>
        /// An empty string clears the error icon for the control.
        /// </summary>
        internal static void ResetError(ErrorProvider errorProvider, Control ctrl)
        {
            errorProvider.SetError(ctrl, "");
        }

        /// <summary>
        /// Only the exception message is logged, without type or stack trace, after the local time
        /// in the current culture's format.
        /// </summary>
        public static string FormatExceptionForLog(Exception ex)
        {
            return string.Format("{0} Error (exception) : {1}", DateTime.Now, ex.Message);
        }

        public static string FormatMessageForLog(string msg)
        {
            return string.Format("{0} Info : {1}", DateTime.Now, msg);
        }

        /// <summary>
        /// Called off the control's thread, the method marshals itself through Invoke, which blocks
        /// until done; on the re-entered call InvokeRequired is false, so the log is written on the
        /// control's thread. With no log nothing happens; with no control the log is called
        /// directly.
        /// </summary>
        private delegate void ReportExceptionDelegate(Exception ex, ILog log, Control syncTo);
        internal static void SynchronizedReportException(Exception ex, ILog log, Control syncTo)
        {
            if (log != null) {
                if (syncTo != null && syncTo.InvokeRequired) {
                    syncTo.Invoke(new ReportExceptionDelegate(SynchronizedReportException), new object[] { ex, log, syncTo });
                } else {
                    log.ReportException(ex);
                }
            }
        }

        /// <summary>
        /// Same marshalling pattern as SynchronizedReportException, for plain messages.
        /// </summary>
        private delegate void ReportMessageDelegate(string msg, ILog log, Control syncTo);
        internal static void SynchronizedReportMessage(string msg, ILog log, Control syncTo)
        {
            if (log != null) {
                if (syncTo != null && syncTo.InvokeRequired) {
                    syncTo.Invoke(new ReportMessageDelegate(SynchronizedReportMessage), new object[] { msg, log, syncTo });
                } else {
                    log.ReportMessage(msg);
                }
            }
        }


        /// <summary>
        /// Raises an event through syncTo when it is given, else on the calling thread
        /// </summary>
        internal static void SynchronizedInvoke(Delegate handler, Control syncTo, params object[] args)
        {
            if (handler == null)
                return;
            // Control.Invoke blocks the caller until the handler finishes on the control's thread;
            // DynamicInvoke runs it on the current thread and wraps handler exceptions in
            // TargetInvocationException.
            if (syncTo != null)
                syncTo.Invoke(handler, args);
            else
                handler.DynamicInvoke(args);
        }

        internal static void ShellExecute(string filename)
        {
            try {
                // UseShellExecute lets the system open documents and folders with their associated
                // program.
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(filename) { UseShellExecute = true });
            }
            catch (System.Exception) {
                // Mono starts no handler for a document or a folder: the desktop's opener on Linux
                try {
                    // The name is quoted so a path with spaces reaches the opener as one argument;
                    // failures here are ignored as well.
                    System.Diagnostics.Process.Start("xdg-open", "\"" + filename + "\"");
                }
                catch (System.Exception) {
                }
            }
        }

        /// <summary>
        /// Starts the program without a window and waits for it. Standard output is redirected and
        /// read to the end before WaitForExit, so a child writing a lot cannot stall on a full pipe
        /// while this side waits; the output is discarded and the exit code is not read.
        /// </summary>
        internal static void RunProgramAndWait(string programFullPath, string args)
        {
            System.Diagnostics.ProcessStartInfo pinfo = new System.Diagnostics.ProcessStartInfo(programFullPath, args);
            pinfo.UseShellExecute = false;
            pinfo.ErrorDialog = false;
            pinfo.CreateNoWindow = true;
            pinfo.RedirectStandardOutput = true;
            System.Diagnostics.Process process = System.Diagnostics.Process.Start(pinfo);
            process.StandardOutput.ReadToEnd();
            process.WaitForExit();
        }

        private static uint MAKERGB(int r, int g, int b)
        {
            return (uint)((b & 255) | ((r & 255) << 8) | ((g & 255) << 16));
        }

        /// <summary>
        /// Converts a bitmap to a 1- or 8-bit palettised copy through GDI: the source is selected
        /// into one memory device context, a new DIB section with a black-and-white or 256-grey
        /// palette into another, and BitBlt copies across, letting GDI map each colour to the
        /// palette. Any other depth throws ArgumentException. The caller owns and disposes the
        /// returned bitmap.
        /// </summary>
        public static Bitmap CopyToBpp(Bitmap b, int bpp)
        {
            if (bpp != 1 && bpp != 8) throw new System.ArgumentException("1 or 8", "bpp");
            int w = b.Width;
            int h = b.Height;
            // GetHbitmap creates a separate GDI bitmap that this method deletes at the end.
            System.IntPtr hbm = b.GetHbitmap();

            Utils.BITMAPINFO bmi = new Utils.BITMAPINFO();
            bmi.biSize = 40;
            bmi.biWidth = w;
            bmi.biHeight = h;
            bmi.biPlanes = 1;
            bmi.biBitCount = (short)bpp;
            bmi.biCompression = Utils.BI_RGB;
            bmi.biSizeImage = (uint)(((w + 7L) & 0xFFFFFFF8) * h / 8);
            bmi.biXPelsPerMeter = 1000000;
            bmi.biYPelsPerMeter = 1000000;
            uint ncols = (uint)1 << bpp;
            bmi.biClrUsed = ncols;
            bmi.biClrImportant = ncols;
            bmi.cols = new uint[256];
            // One bit per pixel gets black at index 0 and white at index 1; eight bits get a grey
            // ramp with equal components at each index.
            if (bpp == 1) {
                bmi.cols[0] = MAKERGB(0, 0, 0);
                bmi.cols[1] = MAKERGB(255, 255, 255);
            }
            else {
                for (int i = 0; i < (int)ncols; i++) {
                    bmi.cols[i] = MAKERGB(i, i, i);
                }
            }
            System.IntPtr bits0;
            System.IntPtr hbm0 = Utils.CreateDIBSection(System.IntPtr.Zero, ref bmi, Utils.DIB_RGB_COLORS, out bits0, System.IntPtr.Zero, 0);
            // The screen device context is used only to create compatible memory contexts and is
            // released at the end.
            System.IntPtr sdc = Utils.GetDC(System.IntPtr.Zero);
            System.IntPtr hdcsrc = Utils.CreateCompatibleDC(sdc);
            Utils.SelectObject(hdcsrc, hbm);
            System.IntPtr hdcdst = Utils.CreateCompatibleDC(sdc);
            Utils.SelectObject(hdcdst, hbm0);
            Utils.BitBlt(hdcdst, 0, 0, w, h, hdcsrc, 0, 0, Utils.SRCCOPY);
            // Image.FromHbitmap makes a GDI+ copy, so both GDI bitmaps can be deleted afterwards.
            System.Drawing.Bitmap b0 = System.Drawing.Image.FromHbitmap(hbm0);
            Utils.DeleteDC(hdcsrc);
            Utils.DeleteDC(hdcdst);
            Utils.ReleaseDC(System.IntPtr.Zero, sdc);
            Utils.DeleteObject(hbm);
            Utils.DeleteObject(hbm0);
            return b0;
        }

        /// <summary>
        /// Returns the first installed encoder whose format GUID matches, or null when none does.
        /// </summary>
        public static ImageCodecInfo GetEncoder(ImageFormat format)
        {
            ImageCodecInfo[] codecs = ImageCodecInfo.GetImageEncoders();
            foreach (ImageCodecInfo codec in codecs) {
                if (codec.FormatID == format.Guid) {
                    return codec;
                }
            }
            return null;
        }

        /// <summary>
        /// Writes a 1-bit copy as TIFF with CCITT Group 4 compression, finding the TIFF encoder by
        /// MIME type; the converted copy is disposed once saved.
        /// </summary>
        public static void SaveToBWTiff(Bitmap bmp, string filename)
        {
            using (Bitmap bmpTIF = CopyToBpp(bmp, 1)) {
                EncoderParameters ep = new EncoderParameters(1);
                ep.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Compression, (long)EncoderValue.CompressionCCITT4);
                ImageCodecInfo[] info = ImageCodecInfo.GetImageEncoders();
                ImageCodecInfo ci = null;

                for (int i = 0; i < info.Length; i++) {
                    if (info[i].MimeType == "image/tiff") {
                        ci = info[i];
                        break;
                    }
                }

                bmpTIF.Save(filename, ci, ep);
            }
        }
    }
}
