/*
 * Validates the wizard's settings, with one class per setting or group of settings. Each validator
 * pulls the current input through a delegate given at construction, so it always checks live
 * values. Validate() checks without reporting, while Validate(IValidationLog) stores the log and
 * reports a failure through ShowError. In most InternalValidate methods the failing branch fills
 * errorMessage and howToFix, and a finally block sends them to the log, whichever return was
 * taken. ValidatorStateData binds one instance of each of several validators to a
 * WizardPersistStateData and registers them in a ValidatorCollection.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace renvedex
{
	/// <summary>
	/// Accepts an integer within inclusive bounds: with min 10 and max 200, both 10 and 200 pass,
	/// while 9 and 201 fail.
	/// </summary>
	public class IntervalValidator : IIntValidator, IValidator
	{
		/// <summary>
		/// Set by Validate(IValidationLog) and never cleared here, unlike several other validators
		/// in this file. The silent path never reads it, because showError is false there.
		/// </summary>
		IValidationLog _log;

		int _minValue;
		int _maxValue;

		/// <summary>
		/// Called once per validation to fetch the value. It can be replaced later through
		/// SetGetValidationDataHandler.
		/// </summary>
		GetIntValidationDataHandler _getValidationData;

		/// <summary>
		/// Sent to ShowError as the subject of the error, so it should name the field that is shown
		/// to the user.
		/// </summary>
		string _valueName;

		public IntervalValidator(GetIntValidationDataHandler getValidationData, int minValue, int maxValue, string valueName)
		{
			_minValue = minValue;
			_maxValue = maxValue;
			_getValidationData = getValidationData;
			_valueName = valueName;
		}

		/// <summary>
		/// The value is fetched before the try block, so an exception from the handler leaves the
		/// method before the finally block can report anything. ShowError always receives 0 as its
		/// item here.
		/// </summary>
		public bool InternalValidate(bool showError)
		{
			string errorMessage = "";
			string howToFix = "";
			bool isValid = true;

			string howToFixTemplate = "Please enter an integer number from {0} to {1}";
			int num = _getValidationData();
			try
			{
				// Reversed comparisons give an inclusive range check: the value fails only when it
				// is strictly below _minValue or strictly above _maxValue.
				if (_minValue > num || _maxValue < num)
				{
					errorMessage = "The number entered is too large or too small";
					howToFix = string.Format(howToFixTemplate, _minValue, _maxValue);
					isValid = false;
					return isValid;
				}
			}
			finally
			{
				// Runs after both returns. Only the failing branch sets isValid to false, so a
				// passing value is never reported.
				if (showError && !isValid)
				{
					_log.ShowError(0, _valueName, errorMessage, howToFix);
				}
			}
			return isValid;
		}

		public bool Validate()
		{
			return InternalValidate(false);
		}

		public bool Validate(IValidationLog log)
		{
			// Must be assigned before InternalValidate, because the finally block there
			// dereferences _log when reporting.
			_log = log;
			return InternalValidate(true);
		}

		public void SetGetValidationDataHandler(GetIntValidationDataHandler getValidationData)
		{
			_getValidationData = getValidationData;
		}
	}

	/// <summary>
	/// Fails when the handler's file list has no elements according to Utils.HasElements. Its error
	/// subject is fixed.
	/// </summary>
	public class FilesToProcessValidator : IValidator
	{
		public delegate IEnumerable<string> GetFileListHandler();

		GetFileListHandler _getFileList;
		IValidationLog _log;

		public FilesToProcessValidator(GetFileListHandler getFileList)
		{
			_getFileList = getFileList;
		}

		/// <summary>
		/// The handler is called inside the try block while isValid is still true, so an exception
		/// from the handler propagates without being logged.
		/// </summary>
		bool InternalValidate(bool showError)
		{
			string errorMessage = "";
			string howToFix = "";
			string errorSubject = "Files to process";

			bool isValid = true;
			try
			{
				IEnumerable<string> pageFiles = _getFileList();
				if (!Utils.HasElements(pageFiles))
				{
					errorMessage = "No page images specified for conversion";
					howToFix = "Please specify page images by selecting a folder or by dragging a files to files list";
					isValid = false;
					return isValid;
				}
			}
			finally
			{
				if (showError && !isValid)
				{
					_log.ShowError(0, errorSubject, errorMessage, howToFix);
				}
			}
			return isValid;
		}

		public bool Validate()
		{
			return InternalValidate(false);
		}

		public bool Validate(IValidationLog log)
		{
			_log = log;
			return InternalValidate(true);
		}
	}

	/// <summary>
	/// Checks the optional start and end file names of the conversion interval against the files
	/// list. It also checks that the end does not come before the start.
	/// </summary>
	public class ConversionIntervalValidator : IValidator
	{
		public delegate void GetValidationDataHandler(out string start, out string end,
			out IEnumerable<string> filenames);

		GetValidationDataHandler _getValidationData;
		IValidationLog _log;

		public ConversionIntervalValidator(GetValidationDataHandler getValidationData)
		{
			_getValidationData = getValidationData;
		}

		/// <summary>
		/// isValid starts false and is set to true only at the final success return. The finally
		/// block therefore reports on every other path that runs with showError set.
		/// </summary>
		bool InternalValidate(bool showError)
		{
			string errorMessage = "";
			string howToFix = "";
			bool isValid = false;
			int startIndex = -1;
			int endIndex = -1;

			string errorSubject = "Processing interval";
			try
			{
				string start;
				string end;
				IEnumerable<string> filenames;
				_getValidationData(out start, out end, out filenames);

				// An empty start means the interval has no lower bound. startIndex then stays -1,
				// and the ordering check below skips it.
				if (start.Length > 0)
				{
					startIndex = Utils.IndexOfString(filenames, start);
					if (startIndex == Utils.INDEX_NOTFOUND)
					{
						errorMessage = "The file specified as START of conversion interval not found in files list";
						howToFix = "Please specify another file as conversion interval start or clear the conversion interval";

						isValid = false;
						return isValid;
					}
				}

				if (end.Length > 0)
				{
					endIndex = Utils.IndexOfString(filenames, end);
					if (endIndex == Utils.INDEX_NOTFOUND)
					{
						errorMessage = "The file specified as END of conversion interval not found in files list";
						howToFix = "Please specify another file as conversion interval END or clear the conversion interval";

						isValid = false;
						return false;
					}
				}

				// The ordering check runs only when both ends are given. For example, start at
				// index 5 and end at index 2 fail, while equal indexes pass as a one-file
				// interval.
				if (start.Length > 0 && end.Length > 0 && endIndex < startIndex)
				{
					errorMessage =
						"The file specified as END of the conversion interval precedes the file specified as START of conversion interval";
					howToFix = "Please select another files as START of END of conversion interval";

					isValid = false;
					return false;
				}

				errorMessage = "";
				howToFix = "";
				isValid = true;
				return isValid;

			}
			finally
			{
				if (showError && !isValid)
				{
					_log.ShowError(0, errorSubject, errorMessage, howToFix);
				}
			}
		}

		public bool Validate()
		{
			return InternalValidate(false);
		}

		public bool Validate(IValidationLog log)
		{
			try
			{
				_log = log;
				return InternalValidate(true);
			}
			finally
			{
				// The log reference is dropped after each call, so the validator does not keep it
				// between validations.
				_log = null;
			}
		}
	}

	/// <summary>
	/// Checks a margins string of four comma-separated integers. Tokens 0 and 2 are horizontal
	/// margins and are bounded by display.WidthMm; tokens 1 and 3 are vertical and bounded by
	/// display.HeightMm.
	/// </summary>
	public class MarginsStringValidator : IValidator
	{
		public delegate void GetValidationDataHandler(out string marginStr, out DisplayInfo targetDisplay);

		GetValidationDataHandler _getValidationData;
		IValidationLog _log;

		public MarginsStringValidator(GetValidationDataHandler getValidationData)
		{
			_getValidationData = getValidationData;
		}

		bool InternalValidate(bool showError)
		{
			string errorMessage = "";
			string howToFix = "";
			string errorSubject = "Margins string";

			bool isValid = true;

			DisplayInfo display;
			string marginsStr;
			// The data is fetched outside the try block, so a failing handler is never reported
			// through the log.
			_getValidationData(out marginsStr, out display);

			try
			{
				// A blank string is valid and means that no margins were specified.
				if (marginsStr == "")
				{
					isValid = true;
					return isValid;
				}

				// The string is split only on commas. int.TryParse with default styles accepts
				// surrounding spaces, so "10, 5, 10, 5" yields 10, 5, 10 and 5.
				string[] tokens = marginsStr.Split(',');
				if (tokens.Length != 4)
				{
					errorMessage = "The string entered has an invalid format";
					howToFix = "Please enter string in format 'number, number, number, number' or leave it blank";
					isValid = false;
					return isValid;
				}

				int[] margins = new int[4];
				for (int i = 0; i < 4; i++)
				{
					int iVal;
					bool isOk = int.TryParse(tokens[i], out iVal);
					if (!isOk)
					{
						errorMessage = "One of the margins specifiers is not a number";
						howToFix = "Each margin specifier should be an integer number";
						isValid = false;
						return isValid;
					}

					margins[i] = iVal;

					// Even positions are left and right margins, and odd positions are top and
					// bottom margins.
					if (i == 0 || i == 2)
					{
						if (iVal < 0 || iVal > display.WidthMm)
						{
							errorMessage = "Horizontal margin is too large or too small";
							howToFix = "Please enter a number from 0 to " + display.WidthMm + " for horizontal margin";
							isValid = false;
							return isValid;
						}
					}
					else
					{
						if (iVal < 0 || iVal > display.HeightMm)
						{
							errorMessage = "Vertical margin is too large or too small";
							howToFix = "Please enter a number from 0 to " + display.HeightMm + " for vertical margin";
							isValid = false;
							return isValid;
						}
					}

					// The sum checks run on every pass of the loop, and entries not yet parsed are
					// still 0, so a full pair is summed only from i == 2 onward. For example, with
					// width 90 and "50,0,50,0", the check fails at i == 2 because 100 exceeds 90.
					if (margins[0] + margins[2] > display.WidthMm)
					{
						errorMessage = "The sum of horizontal margins exceeds target display width";
						howToFix = "Please decrease horizontal margins to make sum less than " + display.WidthMm;
						isValid = false;
						return isValid;
					}

					if (margins[1] + margins[3] > display.HeightMm)
					{
						errorMessage = "The sum of vertical margins exceeds target display height";
						howToFix = "Please decrease vertical margins to make sum less than " + display.HeightMm;
						isValid = false;
						return isValid;
					}
				}
			}
			finally
			{
				if (showError && !isValid)
				{
					_log.ShowError(0, errorSubject, errorMessage, howToFix);
				}
			}
			return isValid;
		}

		public bool Validate()
		{
			return InternalValidate(false);
		}

		public bool Validate(IValidationLog log)
		{
			try
			{
				_log = log;
				return InternalValidate(true);
			}
			finally
			{
				_log = null;
			}
		}

	}

	// Page 3
	public class TextZoomValidator : IntervalValidator
	{
		/// <summary>
		/// These subclasses only fix the bounds from ValidValues and the subject text. All the
		/// checking stays in IntervalValidator.
		/// </summary>
		public TextZoomValidator(GetIntValidationDataHandler getValidationData)
			: base(getValidationData, ValidValues.MinTextZoomPercents, ValidValues.MaxTextZoomPercents, "Text zoom percents")
		{
		}
	}

	public class PcDisplaySizeWidthMmValidator : IntervalValidator
	{
		public PcDisplaySizeWidthMmValidator(GetIntValidationDataHandler getValidationData)
			: base(getValidationData, ValidValues.MinDispMm, ValidValues.MaxDispMm, "PC display size width mm")
		{
		}
	}

	public class PcDisplaySizeHeightMmValidator : IntervalValidator
	{
		public PcDisplaySizeHeightMmValidator(GetIntValidationDataHandler getValidationData)
			: base(getValidationData, ValidValues.MinDispMm, ValidValues.MaxDispMm, "PC display size heigth mm")
		{
		}
	}

	public class TargetDisplaySizeWidthMmValidator : IntervalValidator
	{
		public TargetDisplaySizeWidthMmValidator(GetIntValidationDataHandler getValidationData)
			: base(getValidationData, ValidValues.MinDispMm, ValidValues.MaxDispMm, "Target display size width mm")
		{
		}
	}

	public class TargetDisplaySizeHeightMmValidator : IntervalValidator
	{
		public TargetDisplaySizeHeightMmValidator(GetIntValidationDataHandler getValidationData)
			: base(getValidationData, ValidValues.MinDispMm, ValidValues.MaxDispMm, "Target display size height mm")
		{
		}
	}

	public class TargetDisplaySizeWidthPxValidator : IntervalValidator
	{
		public TargetDisplaySizeWidthPxValidator(GetIntValidationDataHandler getValidationData)
			: base(getValidationData, ValidValues.MinDispPx, ValidValues.MaxDispPx, "Target display size width pixels")
		{
		}
	}

	public class TargetDisplaySizeHeightPxValidator : IntervalValidator
	{
		public TargetDisplaySizeHeightPxValidator(GetIntValidationDataHandler getValidationData)
			: base(getValidationData, ValidValues.MinDispPx, ValidValues.MaxDispPx, "Target display size height pixels")
		{
		}
	}

	/// <summary>
	/// Validates the minimum image size of the image filter by running two inner
	/// IntervalValidators, but only while the filter is enabled.
	/// </summary>
	public class ImageFilterValidator : IValidator
	{
		public delegate void GetValidationData(out int width, out int height, out bool enabled);

		IntervalValidator _widthValidator;
		IntervalValidator _heightValidator;
		GetValidationData _getValidationData;
		IValidationLog _log;
		/// <summary>
		/// Filled by InternalValidate from the handler. The inner validators read these fields
		/// through GetWidth and GetHeight, so they see the last fetched values, or 0 before the
		/// first validation.
		/// </summary>
		int _width;
		int _height;

		public ImageFilterValidator(GetValidationData getValidationData)
		{
			_getValidationData = getValidationData;
			// The subject strings become the inner validators' value names, so errors are reported
			// under these names rather than under "Image filter".
			_widthValidator = new IntervalValidator(GetWidth, ValidValues.MinImageFilterSizePx, ValidValues.MaxImageFilterSizePx, "Image filter min width mm");
			_heightValidator = new IntervalValidator(GetHeight, ValidValues.MinImageFilterSizePx, ValidValues.MaxImageFilterSizePx, "Image filter min height mm");
		}

		/// <summary>
		/// Exposes the inner validators so that one dimension can be checked alone. They read the
		/// cached fields, not the handler.
		/// </summary>
		public IIntValidator WidthValidator
		{
			get { return _widthValidator; }
		}

		public IIntValidator HeightValidator
		{
			get { return _heightValidator; }
		}

		int GetWidth()
		{
			return _width;
		}

		int GetHeight()
		{
			return _height;
		}

		bool InternalValidate(bool showError)
		{
			string errorMessage = "";
			string howToFix = "";
			string errorSubject = "Image filter";
			bool isValid = true;

			try
			{
				bool isEnabled;
				_getValidationData(out _width, out _height, out isEnabled);
				if (!isEnabled)
				{
					isValid = true;
					return isValid;
				}

				// A size of 0 skips that dimension. Because && short-circuits, a failing width
				// means the height is neither checked nor reported. Each inner validator logs its
				// own error through _log.
				isValid = (_width == 0 || (showError ? _widthValidator.Validate(_log) : _widthValidator.Validate())) &&
							(_height == 0 || (showError ? _heightValidator.Validate(_log) : _heightValidator.Validate()));
			}
			finally
			{
				// errorMessage is never assigned in this method, so this condition never holds,
				// and reporting is left to the inner validators.
				if (showError && !isValid && errorMessage.Length > 0)
				{
					_log.ShowError(0, errorSubject, errorMessage, howToFix);
				}
			}
			return isValid;
		}

		public bool Validate()
		{
			return InternalValidate(false);
		}

		public bool Validate(IValidationLog log)
		{
			try
			{
				_log = log;
				return InternalValidate(true);
			}
			finally
			{
				_log = null;
			}
		}
	}

	// Page 4
	public class OutputDirectoryValidator : IValidator
	{
		public delegate string GetValidationDataHandler();

		IValidationLog _log;
		GetValidationDataHandler _getValidationData;

		/// <summary>
		/// Caches the last checked directory text and its result. Repeating the same text returns
		/// the cached answer without touching the disk. _oldError and _oldHowToFix keep the message
		/// so that a cached failure is reported again.
		/// </summary>
		string _oldText;
		bool _oldValid;
		string _oldError = "";
		string _oldHowToFix = "";

		public OutputDirectoryValidator(GetValidationDataHandler getValidationData)
		{
			_getValidationData = getValidationData;
		}

		bool InternalValidate(bool showError)
		{
			bool isValid = _oldValid;
			string errorSubject = "Output directory";
			try
			{
				string directory = _getValidationData();
				// On a cache hit, isValid is set as well, because the finally block both reports
				// it and writes it back to _oldValid.
				if (_oldText == directory)
				{
					isValid = _oldValid;
					return _oldValid;
				}
				// Recorded before the checks, so a later call with the same text reuses this
				// call's outcome, including a failure.
				_oldText = directory;

				// A directory that already exists is accepted without any further test.
				if (System.IO.Directory.Exists(directory))
				{
					isValid = true;
					return isValid;
				}

				System.IO.DirectoryInfo dirInfo;
				try
				{
					// the topmost folder that doesn't exist yet holds all that CreateDirectory makes: it is deleted with them
					dirInfo = new System.IO.DirectoryInfo(directory);
					// Walks up while the parent is missing, stopping at the root or at the first
					// missing folder whose parent exists. For example, with only C:\out present,
					// C:\out\a\b stops at C:\out\a.
					while (dirInfo.Parent != null && !dirInfo.Parent.Exists)
						dirInfo = dirInfo.Parent;
					// The trial creation shows that the path can be created. The recursive delete
					// then removes every folder that was made, leaving the disk as it was.
					System.IO.Directory.CreateDirectory(directory);
					dirInfo.Delete(true);
					isValid = true;
					return isValid;
				}
				catch (Exception)
				{
					isValid = false;
					_oldError = string.Format("The directory '{0}' can't be created", directory);
					_oldHowToFix = "The possible reasons are: invalid directory name, read only location or insufficient permissions";
					return isValid;
				}
			}
			finally
			{
				if (showError && !isValid)
				{
					_log.ShowError(0, errorSubject, _oldError, _oldHowToFix);
				}
				// Runs on every path, including cache hits, so _oldValid always matches the most
				// recent result.
				_oldValid = isValid;
			}
		}

		public bool Validate(IValidationLog log)
		{
			try
			{
				_log = log;
				return InternalValidate(true);
			}
			finally
			{
				_log = null;
			}
		}


		public bool Validate()
		{
			return InternalValidate(false);
		}
	}

	/// <summary>
	/// Checks the settings of the generated HTML book, but only when generateHtml is true. Each
	/// failure is tagged with the constant of the field that failed.
	/// </summary>
	public class BookContentValidator : IValidator
	{
		/// <summary>
		/// These values are passed as the first argument of ShowError to identify which
		/// book-content field failed.
		/// </summary>
		public const int VALUE_FIRST_CONTENT_PAGE_FILENAME = 0;

		public const int VALUE_PAGE1_FILENAME = 1;
		public const int VALUE_FIRST_IMAGE_PAGE_NUMBER = 2;
		public const int VALUE_BOOK_PAGES_PER_IMAGE = 3;

		public delegate void GetValidationDataHandler(out IEnumerable<string> filenames,
			out string firstContentPageFilename,
			out string page1Filename, out int firstImagePageNumber, out int bookPagesPerImage, out bool generateHtml);

		IValidationLog _log;

		GetValidationDataHandler _getValidationData;

		public BookContentValidator(GetValidationDataHandler getValidationData)
		{
			SetGetValidationData(getValidationData);
		}

		public void SetGetValidationData(GetValidationDataHandler getValidationData)
		{
			_getValidationData = getValidationData;
		}

		/// <summary>
		/// Checks run in a fixed order: first content page file, Page 1 file or first image page
		/// number, then pages per image. Only the first failure is reported.
		/// </summary>
		bool InternalValidate(bool showError)
		{
			string errorMessage = "";
			string howToFix = "";
			bool isValid = false;

			string errorSubject = "Book content";

			// Defaults to the first field. It is changed only on the failing branches, before each
			// return.
			int errorItem = VALUE_FIRST_CONTENT_PAGE_FILENAME;

			string howToFixTemplate = "Please specify an integer number from {0} to {1}";
			try
			{
				IEnumerable<string> filenames;
				string firstContentPageFilename;
				string page1Filename;
				int firstImagePageNumber;
				int bookPagesPerImage;
				bool generateHtml;
				_getValidationData(out filenames, out firstContentPageFilename, out page1Filename,
					out firstImagePageNumber, out bookPagesPerImage, out generateHtml);

				if (!generateHtml)
				{
					isValid = true;
					return isValid;
				}

				int n;
				if (firstContentPageFilename != "")
				{
					n = Utils.IndexOfString(filenames, firstContentPageFilename);
					if (n == Utils.INDEX_NOTFOUND)
					{
						errorMessage = "The page image file specified as first content page is not found";
						howToFix = "Please specify another file as first content page or clear it.";
						isValid = false;
						errorSubject = "First content page file name";
						errorItem = VALUE_FIRST_CONTENT_PAGE_FILENAME;
						return false;
					}
				}

				if (page1Filename != "")
				{
					n = Utils.IndexOfString(filenames, page1Filename);
					if (n == Utils.INDEX_NOTFOUND)
					{
						errorMessage = "The page image file specified as Page 1 is not found";
						howToFix = "Please specify another file as Page 1 image or clear it";
						errorSubject = "Page 1 file name";
						errorItem = VALUE_PAGE1_FILENAME;
						isValid = false;
						return false;
					}
				}
				else if (firstImagePageNumber < ValidValues.MinFirstImagePageNumber || firstImagePageNumber > ValidValues.MaxFirstImagePageNumber)
				{
					errorMessage = "The page number of first image is too large or too small";
					howToFix = string.Format(howToFixTemplate, ValidValues.MinFirstImagePageNumber, ValidValues.MaxFirstImagePageNumber);
					errorSubject = "First image page number";
					isValid = false;
					errorItem = VALUE_FIRST_IMAGE_PAGE_NUMBER;
					return false;
				}

				if (bookPagesPerImage < ValidValues.MinPagesPerImage || bookPagesPerImage > ValidValues.MaxPagesPerImage)
				{
					errorMessage = "The number of pages per image is too large or too small";
					howToFix = string.Format(howToFixTemplate, ValidValues.MinPagesPerImage, ValidValues.MaxPagesPerImage);
					errorSubject = "Book pages per image";
					isValid = false;
					errorItem = VALUE_BOOK_PAGES_PER_IMAGE;
					return false;
				}

				errorMessage = "";
				howToFix = "";
				isValid = true;
				return isValid;
			}
			finally
			{
				// The _log null check is why this validator can report only during
				// Validate(IValidationLog).
				if (showError && !isValid && _log != null)
				{
					// The subject is prefixed, so the first check reports "Book content, First
					// content page file name".
					_log.ShowError(errorItem, "Book content, " + errorSubject, errorMessage, howToFix);
				}
			}
		}

		public bool Validate(IValidationLog log)
		{
			try
			{
				_log = log;
				return InternalValidate(true);
			}
			finally
			{
				_log = null;
			}
		}

		public bool Validate()
		{
			return InternalValidate(false);
		}
	}

	/// <summary>
	/// Runs all the wizard validators as one validator by delegating to a ValidatorCollection that
	/// is built once from the state data.
	/// </summary>
	public class ValidatorStateData : IValidator
	{
		ValidatorCollection _validators;

		/// <summary>
		/// Each delegate captures stateData and reads it only when called, so later edits to the
		/// state are seen by every validation.
		/// </summary>
		public ValidatorStateData(WizardPersistStateData stateData)
		{
			_validators = new ValidatorCollection();

			FilesToProcessValidator.GetFileListHandler getFileListHandler =
				delegate() { return stateData.Page2_PageImageFiles; };

			ConversionIntervalValidator.GetValidationDataHandler getConversionInterval =
				delegate(out string start, out string end, out IEnumerable<string> filenames)
				  {
					start = stateData.Page2_StartProcessingPageImageFile;
					end = stateData.Page2_FinishProcessingPageImageFile;
					filenames = stateData.Page2_PageImageFiles;
				  };

			MarginsStringValidator.GetValidationDataHandler getMarginsString =
				delegate(out string marginsStr, out DisplayInfo rotatedTargetDisplay)
				{
					marginsStr = stateData.Page3_MarginsString;
					// The margins are checked against the display after rotation, so with a
					// rotation the width and height limits may be swapped relative to
					// Page3_TargetDisplay.
					rotatedTargetDisplay = Utils.RotateDisplay(stateData.Page3_TargetDisplay,
						stateData.Page3_RotationAngleCCWPositive);
				};

			GetIntValidationDataHandler textZoomGetter = delegate() { return stateData.Page3_TextGrowPercents; };

			GetIntValidationDataHandler targetWidthMmGetter = delegate() { return stateData.Page3_TargetDisplay.WidthMm; };
			GetIntValidationDataHandler targetHeightMmGetter = delegate() { return stateData.Page3_TargetDisplay.HeightMm; };
			GetIntValidationDataHandler targetWidthPxGetter = delegate() { return stateData.Page3_TargetDisplay.WidthPixels; };
			GetIntValidationDataHandler targetHeightPxGetter =
				delegate() { return stateData.Page3_TargetDisplay.HeightPixels; };

			ImageFilterValidator.GetValidationData getImageFilterSize = delegate(out int width, out int height,
																				 out bool isEnabled)
																		{
																			width =
																				stateData.Page3_ImageFilter.MinTargetWidthPixels;
																			height =
																				stateData.Page3_ImageFilter.MinTargetHeightPixels;
																			isEnabled =
																				stateData.Page3_ImageFilter.Enabled;
																		};

			OutputDirectoryValidator.GetValidationDataHandler getOutputDir =
				delegate() { return stateData.Page4_OutputFolder; };

			BookContentValidator.GetValidationDataHandler getBookContent =
				delegate(out IEnumerable<string> filenames, out string firstContentPageFilename,
						 out string page1Filename,
						 out int firstImagePageNumber, out int bookPagesPerImage, out bool generateHtml)
				{
					filenames = stateData.Page2_PageImageFiles;
					firstContentPageFilename = stateData.Page4_HtmlFirstContentPageImage;
					page1Filename = stateData.Page4_HtmlFirstPrintedPageImage;
					firstImagePageNumber = stateData.Page4_HtmlOriginalPageNumberOnFirstImage;
					bookPagesPerImage = stateData.Page4_HtmlPagesPerImage;
					generateHtml = stateData.Page4_GenerateHtmlBook;
				};

			// Validators are registered in wizard page order. The PC display size validators
			// defined above are not included.
			_validators.AddValidator(new FilesToProcessValidator(getFileListHandler));
			_validators.AddValidator(new ConversionIntervalValidator(getConversionInterval));
			_validators.AddValidator(new MarginsStringValidator(getMarginsString));
			_validators.AddValidator(new TextZoomValidator(textZoomGetter));
			_validators.AddValidator(new TargetDisplaySizeWidthMmValidator(targetWidthMmGetter));
			_validators.AddValidator(new TargetDisplaySizeHeightMmValidator(targetHeightMmGetter));
			_validators.AddValidator(new TargetDisplaySizeWidthPxValidator(targetWidthPxGetter));
			_validators.AddValidator(new TargetDisplaySizeHeightPxValidator(targetHeightPxGetter));
			_validators.AddValidator(new ImageFilterValidator(getImageFilterSize));
			_validators.AddValidator(new OutputDirectoryValidator(getOutputDir));
			_validators.AddValidator(new BookContentValidator(getBookContent));
		}

		public bool Validate()
		{
			// The result comes from ValidatorCollection.Validate, which runs the registered
			// validators.
			return _validators.Validate();
		}

		public bool Validate(IValidationLog log)
		{
			return _validators.Validate(log);
		}
	}
}
