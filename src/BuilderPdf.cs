/*
 * Renders page images into one PDF whose page size is the target display's physical size, one
 * image per page, each stretched to fill it. Build walks every InfoPage and its PagesFilenames in
 * order, optionally passing each image through a black-and-white TIFF first. It records the output
 * path that FileToOpen and FileToOpenFileSize read afterwards.
 */
using System.Collections.Generic;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace renvedex
{
	internal class BuilderPdf : IOutputBuilder
	{
		public void Build( IEnumerable<InfoPage> generatedPages, WizardPersistStateData stateData )
		{
			// Millimetres become PDF points: the default 55×75 mm display gives 55×2.834 = 155.87
			// by 212.55 points.
			float scalewidth = stateData.Page3_TargetDisplay.WidthMm * Constants.PointsPerMm;
			float scaleheight = stateData.Page3_TargetDisplay.HeightMm * Constants.PointsPerMm;
			Document document = null;
			try
			{
				document = new Document( new Rectangle( scalewidth, scaleheight ), 0, 0, 0, 0 );
				string dirPfd = Utils.GetOutputFolder( stateData, this );
				if ( !Directory.Exists( dirPfd ) ) Directory.CreateDirectory( dirPfd );
				_outputFileName = Utils.GetOutputPdfFileName( stateData, this );
				PdfWriter writer = PdfWriter.GetInstance( document, new FileStream( _outputFileName, FileMode.Create ) );
				writer.ViewerPreferences = PdfWriter.PageModeFullScreen | PdfWriter.PageLayoutSinglePage | PdfWriter.HideWindowUI;
				document.Open();
				// Open already begins the first page, so NewPage is called only before the second
				// and later images; without this the PDF would start with a blank page.
				bool isFirst = true;
				string tiffTemp = Path.Combine( dirPfd, "tempbw.tif" );
				foreach ( InfoPage generatedPage in generatedPages )
				{
					foreach ( string pathImage in generatedPage.PagesFilenames )
					{
						Image image;
						if ( stateData.page4_PdfProcessAsBW )
						{
							System.Drawing.Bitmap bitmap = (System.Drawing.Bitmap)System.Drawing.Bitmap.FromFile( pathImage );
							try
							{
								Utils.SaveToBWTiff( bitmap, tiffTemp );
								image = Image.GetInstance( tiffTemp );
							}
							finally
							{
								if ( bitmap != null ) bitmap.Dispose();
							}
							File.Delete( tiffTemp );
						}
						else
						{
							image = Image.GetInstance( Path.GetFullPath( pathImage ) );
						}
						image.Border = 0;
						// Stretches to exactly the page size, ignoring the image's own aspect
						// ratio.
						image.ScaleAbsolute( scalewidth, scaleheight );
						if ( !isFirst )
							document.NewPage();
						else
							isFirst = false;
						document.Add( image );
					}
				}
			}
			finally
			{
				if ( document != null ) document.Close();
			}
		}

		#region Implementation of IOutputBuilder

		public string DisplayName
		{
			get { return "PDF"; }
		}

		#endregion

		private string _outputFileName = "";

		public string FileToOpen
		{
			get { return _outputFileName; }
		}

		public string FileToOpenFileSize
		{
			get
			{
				// Reads the file on disk, so call it only after Build has written it; before that
				// the name is empty and FileInfo rejects it.
				return Utils.GetFileSizeStr( new FileInfo( _outputFileName ).Length );
			}
		}
	}
}
