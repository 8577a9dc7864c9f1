/*
 * Holds what the wizard keeps between runs, split into StateData, the conversion settings that
 * builders such as BuilderPdf read, and StateUI, with window positions, selections and the user's
 * device list. Every setting is a public field with an initial value, so a newly created object
 * already carries usable defaults. WizardPersistStateData can also walk its settings in a fixed
 * order through an IValuesVisitor, giving each a readable label, to summarise the chosen options.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace renvedex
{
	/// <summary>
	/// Отвечает за состояние wizard и его сериализацию
	/// </summary>
	public class WizardPersistState
	{
		public string Version = "1.0";
		public WizardPersistStateUI StateUI = new WizardPersistStateUI( );
		public WizardPersistStateData StateData = new WizardPersistStateData( );
	}

	/// <summary>
	/// Данные wizard
	/// </summary>
	public class WizardPersistStateData
	{
		/// <summary>
		/// VisitValues reports it as the first value.
		/// </summary>
		private string Version = "1.0";
		/// <summary>
		/// Full paths; VisitValues lists only their file names.
		/// </summary>
		public List<string> Page2_PageImageFiles = new List<string>();
		public string Page2_StartProcessingPageImageFile = "";
		public string Page2_FinishProcessingPageImageFile = "";
		/// <summary>
		/// Same size as DisplayInfo's parameterless defaults; BuilderPdf turns its millimetre size
		/// into the PDF page size.
		/// </summary>
		public DisplayInfo Page3_TargetDisplay = new DisplayInfo( 480, 640, 55, 75 );
		public int Page3_RotationAngleCCWPositive = 0; // degrees
		public int Page3_TextGrowPercents = Defaults.Init_Page3_TextGrowPercents;
		public int Page3_BackgroundColor = 0xFFFFFF;
		/// <summary>
		/// Four comma-separated numbers, which VisitValues labels as left, top, right and bottom
		/// margins in millimetres.
		/// </summary>
		public string Page3_MarginsString = "0,0,0,0";
		public FilterImages Page3_ImageFilter = new FilterImages( false );
		public List<string> Page3_PageImageFilesExceptions = new List<string>();
		public bool Page3_AlignWidth;
		public bool Page3_UniteWords = true;
		public bool Page4_GenerateHtmlBook;
		public bool Page4_GeneratePageOverview;
		public bool Page4_GenerateDjvu;
		public bool Page4_GeneratePdf = true;
		/// <summary>
		/// When true, BuilderPdf converts each page image to a black-and-white TIFF before
		/// embedding it.
		/// </summary>
		public bool page4_PdfProcessAsBW = true;
		public string Page4_OutputFolder = "";
		public string Page4_HtmlFirstContentPageImage = "";
		public string Page4_HtmlFirstPrintedPageImage = "";
		public int Page4_HtmlOriginalPageNumberOnFirstImage = Defaults.BookContentFirstImagePageNumber;
		public int Page4_HtmlPagesPerImage = Defaults.BookContentPagesPerImage;
		public string page4_DjvuLibrePath = Defaults.DjvuLibrePath;

		/// <summary>
		/// Reports settings in a fixed order, opening groups with OnValueSection; background
		/// colour, width alignment, word uniting, DJVU, page overview and the black-and-white flag
		/// are not reported.
		/// </summary>
		public void VisitValues( IValuesVisitor visitor )
		{
			visitor.OnValue( "Version", Version );
			visitor.OnValue( "Start processing file name", Page2_StartProcessingPageImageFile );
			visitor.OnValue( "Stop processing file name", Page2_FinishProcessingPageImageFile );
			// Width and height are joined into one string, e.g. "480, 640".
			visitor.OnValue( "Target display pixels (width, height)",
			                 Page3_TargetDisplay.WidthPixels + ", " + Page3_TargetDisplay.HeightPixels );
			visitor.OnValue( "Target display size in millimeters (width, height)",
			                 Page3_TargetDisplay.WidthMm + ", " + Page3_TargetDisplay.HeightMm );
			visitor.OnValue( "Target display rotation angle (counter-clockwise,degrees)", Page3_RotationAngleCCWPositive.ToString() );
			visitor.OnValue( "Text zoom percents (original to target)", Page3_TextGrowPercents.ToString() );
			visitor.OnValue( "Margins on target display in millimeters (left, top, right, bottom)", Page3_MarginsString );
			visitor.OnValue( "Image filter enabled", Page3_ImageFilter.Enabled.ToString() );
			// The filter's minimum width and height are reported only while the filter is enabled.
			if ( Page3_ImageFilter.Enabled )
				visitor.OnValue(
					"Images to skip - ( width less than pixels on target screen, height less than pixels on target screen)",
					Page3_ImageFilter.MinTargetWidthPixels + ", " + Page3_ImageFilter.MinTargetHeightPixels );

			visitor.OnValue( "Output folder", Page4_OutputFolder );
			visitor.OnValue( "Generate HTML", Page4_GenerateHtmlBook.ToString() );
			visitor.OnValue( "Generate PDF", Page4_GeneratePdf.ToString() );
			visitor.OnValueSection( "Book content settings" );
			visitor.OnValue( "First content page file name", Page4_HtmlFirstContentPageImage );
			visitor.OnValue( "Page with page number 1 file name", Page4_HtmlFirstPrintedPageImage );
			visitor.OnValue( "Page number on first processing file", Page4_HtmlOriginalPageNumberOnFirstImage.ToString() );
			visitor.OnValue( "Number of pages per 1 page image", Page4_HtmlPagesPerImage.ToString() );

			visitor.OnValueSection( "Exceptional pages" );
			// When Utils.HasElements finds no items, a single entry reads "not specified";
			// otherwise each exception page gets its own entry with its short file name.
			if ( Utils.HasElements( Page3_PageImageFilesExceptions ) )
				foreach ( string excPage in Page3_PageImageFilesExceptions )
					visitor.OnValue( "Exception page short file name", System.IO.Path.GetFileName( excPage ) );
			else
				visitor.OnValue( "Files", "not specified" );

			visitor.OnValueSection( "Files to process" );
			{
				System.Text.StringBuilder buf = new System.Text.StringBuilder( );
				{
					// Joins short names with ", " and no trailing separator: C:\p\a.png and
					// C:\p\b.png give "a.png, b.png"; an empty list gives an empty string, which
					// is still reported.
					bool first = true;
					foreach ( string file in Page2_PageImageFiles )
					{
						if ( !first )
							buf.Append( ", " );
						else
							first = false;
						buf.Append( System.IO.Path.GetFileName( file ) );
					}
					visitor.OnValue( "Files to process", buf.ToString() );
				}
			}
		}
	}

	/// <summary>
	/// UI состояние
	/// </summary>
	public class WizardPersistStateUI
	{
		private string Version = "1.0";
		public int LastStep = 1;
		/// <summary>
		/// Devices the user has added; each DeviceInfo shows as its ModelName through ToString.
		/// </summary>
		public List<DeviceInfo> DeviceLibrary = new List<DeviceInfo>();
		public Point Page1_Location = new Point( -10, -10 ); // main location
		public Rectangle Page2_WindowRect = new Rectangle( -10, -10, 780, 580 );
		public string Page2_LastSeletedFolder = "";
		public List<string> Page2_Files = new List<string>();
		public string Page2_SelectedFile = "";
		public Rectangle Page3_WindowRect = new Rectangle( -10, -10, 780, 580 );
		/// <summary>
		/// Physical size of the PC screen in millimetres, starting from the 287×180 size in
		/// Constants.
		/// </summary>
		public Size Page3_PcDisplaySizeMm = Constants.DisplayAsusR1E;
		/// <summary>
		/// Starts as the "Not specified" text from Constants rather than a model name.
		/// </summary>
		public string Page3_SelectedDeviceModel = Constants.DeviceModelNotSpecified;
		public List<SRegion> Page3_ModelPageRegions = new List<SRegion>();
		public List<SRegion> Page3_ModelPageWordSamples = new List<SRegion>();
		public string Page3_CalculatedPageModelFile = "";
		public bool Page3_IsOriginalPageActualPixels;
		public bool Page3_IsResultActualPixels;
		public bool Page3_IsResultReadPosition;
		public Rectangle Page4_WindowRect = new Rectangle(-10, -10, 780, 580);
		public Rectangle Page5_WindowRect = new Rectangle(-10, -10, 780, 580);
	}

}
