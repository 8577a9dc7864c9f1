/*
 * Gathers the fixed values shared across the program: unit conversions, file and folder names for
 * the HTML, PDF and DJVU outputs, HTML template placeholders, progress-phase weights and
 * list-sorting labels. Defaults supplies initial values for WizardPersistStateData, and
 * ValidValues holds lower and upper limits for numbers the user enters.
 */
using System.Drawing;

namespace renvedex
{
	internal class Constants
	{
		public static readonly Size DisplayAsusR1E = new Size( 287, 180 );
		/// <summary>
		/// 72 points per inch divided by 25.4 mm per inch, about 2.834; BuilderPdf multiplies
		/// display millimetres by it to size PDF pages.
		/// </summary>
		public const float PointsPerMm = 2.834f;
		/// <summary>
		/// DisplayInfo multiplies pixels by this and divides by millimetres to get dots per inch.
		/// </summary>
		public static readonly double MmPerInch = 25.4;
		public const string DeviceModelNotSpecified = "Not specified";
		public static readonly string[] HtmlPartPlaceHolder = new[] { "__part1__", "__part2__", "__part3__", "__part4__" };
		public const int NumOfWordSamples = 6;
		/// <summary>
		/// Extensions are lowercase and have no leading dot.
		/// </summary>
		public static readonly string[] ImageExtensions =
		                                        	new[] { "bmp", "jpg", "png", "gif", "tiff" };
		public const string DefaultOutputFolder = "tiny_reader_output";
		public const string HtmlOutputFolderName = "html";
		public const string HtmlPageImagesFolderName = "images";
		public const string HtmlCssFolderName = "css";
		public const string TmpRegionsFile = "page_regions.xml";
		public const string PdfOutputFolderName = "pdf";
		public const string PdfFileName = "output.pdf";
		public const string DjvuFileName = "output.djvu";
		/// <summary>
		/// The two phase weights add up to 100, so segmentation fills the first 40 percent of
		/// progress and rendering the remaining 60.
		/// </summary>
		public const int SegmentationPhasePercents = 40;
		public const int RenderingPhasePercents = 60;
		public const string SegmentationPhaseName = "analyzing original page image";
		public const string RenderingPhaseName = "rendering result pages";
		public const string FilesListSortingColumnMofied = "modification time";
		public const string FilesListSortingColumnName = "name";
		public const string HtmlPageWidthPixelsPlaceHolder = "__page_width__";
		public const string HtmlNextPagePlaceHolder = "__nextpage__";
		public const string HtmlPrevPagePlaceHolder = "__prevpage__";
		public const string HtmlOverviewPagePlaceHolder = "__overview__";
		public const string HtmlContentFirstPagePlaceHolder = "__first_content_page__";
		public const string HtmlGotoPageCellWidthPlaceholder = "__cell_width__";
		public const string HtmlGotoPageCellHeightPlaceholder = "__cell_height__";
		public const string HtmlGotoPageDisplayWidthPlaceholder = "__display_width__";
		public const string HtmlGotoPageDisplayHeightPlaceholder = "__display_height__";
		/// <summary>
		/// Byte units in powers of 1024: BYTES_PER_M is 1,048,576 and BYTES_PER_G is 1,073,741,824.
		/// </summary>
		public const long BYTES_PER_K = 1024;
		public const long BYTES_PER_M = BYTES_PER_K * 1024;
		public const long BYTES_PER_G = BYTES_PER_M * 1024;
		public const int HtmlOriginalPagesPerImageFolder = 3;
		public const int HtmlOriginalPagesPerHtmlFolder = 10;
		public const string HtmlImgSampleFilename = "html_sample_image";
		public const string DownloadDjvuLibreLink =
			"http://sourceforge.net/project/downloading.php?group_id=32953&filename=DjVuLibre%2BDjView-3.5.21%2B4.4-Setup.exe&a=78624928";
	}

	/// <summary>
	/// Each member seeds a field of WizardPersistStateData: text zoom, the page number on the first
	/// image, pages per image and the DjVuLibre path.
	/// </summary>
	internal class Defaults
	{
		public const int Init_Page3_TextGrowPercents = 100;
		public const int BookContentFirstImagePageNumber = 1;
		public const int BookContentPagesPerImage = 1;
		public const string DjvuLibrePath = @"C:\Program Files\DjVuZone\DjVuLibre\";
	}


	/// <summary>
	/// Minimum and maximum pairs for display size in millimetres and pixels, text zoom, image
	/// filter size, first page number and pages per image; the defaults in Defaults and
	/// WizardPersistStateData fall inside them.
	/// </summary>
	internal class ValidValues
	{
		public const int MinDispMm = 10;
		public const int MaxDispMm = 10000;
		public const int MinDispPx = 10;
		public const int MaxDispPx = 10000;
		public const int MinTextZoomPercents = 1;
		public const int MaxTextZoomPercents = 1000;
		public const int MinImageFilterSizePx = 2;
		public const int MaxImageFilterSizePx = 1000;
		public const int MinFirstImagePageNumber = 1;
		public const int MaxFirstImagePageNumber = 10000;
		public const int MinPagesPerImage = 1;
		public const int MaxPagesPerImage = 20;
	}
}
