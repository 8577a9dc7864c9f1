/*
 * Connects data validators to Windows Forms error icons. ValidatorCollection runs every registered
 * IValidator and ANDs the results. ErrProviderValidator and its subclasses wrap a data validator
 * and pass themselves as its IValidationLog, so they capture the error and fix text it reports,
 * forward it to an outer log, and show it on one control's ErrorProvider icon.
 * Validator_Page3_ImageFilter and Validator_Page4_BookContent implement IValidator directly over
 * several controls. The first uses two integer text box validators; the second parses fields
 * itself before calling BookContentValidator and maps each reported value id to a control.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace renvedex
{
    public class ValidatorCollection
    {
        public void AddValidator(IValidator validator)
        {
            _validators.Add(validator);
        }

        public bool Validate()
        {
            bool areAllValid = true;
            // Every validator runs even after one fails, because each Validate call happens before
            // the AND, so every control gets its icon refreshed. A validator that throws counts as
            // invalid, and the loop goes on.
            foreach (IValidator v in _validators)
            {
                bool isValid = false;
                try
                {
                    isValid = v.Validate();
                }
                catch
                {
                }
                areAllValid = areAllValid && isValid;
            }
            return areAllValid;
        }

        /// <summary>
        /// Same loop, but the log is passed on, which for ErrProviderValidator also turns on the
        /// error icons.
        /// </summary>
        public bool Validate(IValidationLog log)
        {
            bool areAllValid = true;
            foreach (IValidator v in _validators)
            {
                bool isValid = false;
                try
                {
                    isValid = v.Validate(log);
                }
                catch
                {
                }
                areAllValid = areAllValid && isValid;
            }
            return areAllValid;
        }

        private List<IValidator> _validators = new List<IValidator>();
    }

    /// <summary>
    /// Adapts one IValidator to one control's ErrorProvider icon. It is also the log the wrapped
    /// validator reports into, so the last error and fix text land in _error and _howToFix.
    /// </summary>
    class ErrProviderValidator : IValidationLog, IValidator
    {
        protected IValidator _validator;
        private ErrorProvider _errProvider;
        private Control _ctrl;
        private IValidationLog _log;

        protected string _error = "";
        protected string _howToFix = "";

        public ErrProviderValidator(ErrorProvider errProvider, Control ctrl, IValidator validator)
        {
            _errProvider = errProvider;
            _ctrl = ctrl;
            _validator = validator;
        }

        /// <summary>
        /// Called by the wrapped validator; it keeps the text for the icon and passes it on to the
        /// log given to Validate(log), if any.
        /// </summary>
        void IValidationLog.ShowError(int valueId, string valueName, string error, string howToFix)
        {
            _error = error;
            _howToFix = howToFix;
            if (_log != null)
            {
                _log.ShowError(valueId, valueName, error, howToFix);
            }
        }

        /// <summary>
        /// Icons change only when showError is set, so Validate() leaves them as they are. On
        /// failure the two texts are joined, for example error "X" and fix "Y" become "X.\r\nY.".
        /// </summary>
        protected void SetError(bool showError, bool isValid)
        {
            if (showError)
            {
                if (isValid)
                {
                    _errProvider.SetError(_ctrl, "");
                }
                else
                {
                    _errProvider.SetError(_ctrl, _error + ".\r\n" + _howToFix + ".");
                }
            }
        }

        /// <summary>
        /// The finally updates the icon even when the wrapped validator throws. isValid is then
        /// still false, so the icon shows whatever _error last held, and the exception goes on to
        /// the caller.
        /// </summary>
        protected virtual bool InternalValidate(bool showError)
        {
            bool isValid = false;
            try
            {
                isValid = _validator.Validate(this);
            }
            finally
            {
                SetError(showError, isValid);
            }
            return isValid;
        }

        /// <summary>
        /// Only this overload shows icons.
        /// </summary>
        public bool Validate(IValidationLog log)
        {
            _log = log;
            return InternalValidate(true);
        }

        public bool Validate()
        {
            return InternalValidate(false);
        }
    }

    /// <summary>
    /// Validates a text box as an integer. It parses the text itself and gives the number to the
    /// data validator through the handler registered here, which returns _intValue.
    /// </summary>
    class ValidatorTextboxInt : ErrProviderValidator
    {
        public ValidatorTextboxInt(TextBox tb, ErrorProvider errProvider, IIntValidator dataValidator)
            : base(errProvider, tb, dataValidator)
        {
            _textbox = tb;
            dataValidator.SetGetValidationDataHandler(() => { return _intValue; });
        }

        public ValidatorTextboxInt(TextBox tb, ErrorProvider errProvider, bool isEmptyValid, IIntValidator dataValidator)
            : base(errProvider, tb, dataValidator)
        {
            _textbox = tb;
            _isEmptyValid = isEmptyValid;
            dataValidator.SetGetValidationDataHandler(() => { return _intValue; });
        }    

        protected override bool InternalValidate(bool showError)
        {
            bool isValid = false;

            try
            {
                // Blank or whitespace-only text passes outright when allowed. The early return
                // still runs the finally, which clears the icon when it is shown.
                if (_isEmptyValid && (_textbox.Text.Trim() == String.Empty))
                {
                    isValid = true;
                    return isValid;
                }

                int intValue;
                // TryParse accepts surrounding spaces and a sign, but not "12a" or a value outside
                // int range. Those fail with this class's own message, and the data validator is
                // not called.
                bool parsed = int.TryParse(_textbox.Text, out intValue);

                if (!parsed)
                {
                    _error = "The string entered is not a number";
                    _howToFix = "Please enter an integer number";
                    isValid = false;
                    return isValid;
                }

                // This is stored before the data validator runs, because the handler reads it
                // during that call.
                _intValue = intValue;
                isValid = _validator.Validate(this);
            }
            finally
            {
                SetError(showError, isValid);
            }

            return isValid;
        }

        /// <summary>
        /// Hides the base method, but both reach InternalValidate(false), since the base version
        /// calls the virtual override.
        /// </summary>
        public new bool Validate()
        {
            return InternalValidate(false);
        }

        /// <summary>
        /// Shows the icon without setting a log.
        /// </summary>
        public bool ValidateAndShowError()
        {
            return InternalValidate(true);
        }
             
        private TextBox _textbox;
        private bool _isEmptyValid = false;
        private int _intValue = 0;
    }

    class ValidatorTextBoxDirectoryPath : ErrProviderValidator
    {
        /// <summary>
        /// The base gets no data validator; _validator is assigned right after, with a lambda that
        /// reads the text box at validation time.
        /// </summary>
        public ValidatorTextBoxDirectoryPath(TextBox tb, ErrorProvider errProvider)
            : base(errProvider, tb, null)
        {
            _textbox = tb;
            _validator = new OutputDirectoryValidator(() => { return _textbox.Text; });
        }

        private TextBox _textbox;
    }

    /// <summary>
    /// Page-specific wrappers that only pair a data validator with an icon and a control.
    /// </summary>
    class Validator_Page2_ConversionInterval : ErrProviderValidator
    {
        public Validator_Page2_ConversionInterval(ConversionIntervalValidator.GetValidationDataHandler getValidationData, ErrorProvider errProvider, Control ctrl)
            : base(errProvider, ctrl, new ConversionIntervalValidator(getValidationData))
        {
        }
    }

    class Validator_Page2_FilesList : ErrProviderValidator
    {
        public Validator_Page2_FilesList(FilesToProcessValidator.GetFileListHandler getFileList, ErrorProvider errProvider, Control ctrl)
            : base(errProvider, ctrl, new FilesToProcessValidator(getFileList))
        {
        }  
    }

    class Validator_Page3_Margins : ErrProviderValidator
    {
        public Validator_Page3_Margins(MarginsStringValidator.GetValidationDataHandler getValidationData, ErrorProvider errProvider, Control ctrl)
            : base(errProvider, ctrl, new MarginsStringValidator(getValidationData))
        {
        }
    }

    /// <summary>
    /// Checks the width and height boxes only while the checkbox is ticked. Blank boxes are
    /// accepted because both integer validators allow empty text.
    /// </summary>
    class Validator_Page3_ImageFilter : IValidator
    {
        public Validator_Page3_ImageFilter(CheckBox cbEnabled, TextBox tbWidth, TextBox tbHeight, 
            ErrorProvider errProvider)
        {
            _cbEnabled = cbEnabled;
            _tbWidth = tbWidth;
            _tbHeight = tbHeight;
            _errProvider = errProvider;
            ImageFilterValidator v = new ImageFilterValidator(GetValidationData);
            _widthValidator = new ValidatorTextboxInt(tbWidth, errProvider, true, v.WidthValidator);
            _heightValidator = new ValidatorTextboxInt(tbHeight, errProvider, true, v.HeightValidator);
        }

        /// <summary>
        /// Supplies only the enabled flag to ImageFilterValidator, with width and height given as
        /// 0. The parsed numbers reach the per-box validators through ValidatorTextboxInt's own
        /// handler.
        /// </summary>
        private void GetValidationData(out int width, out int height, out bool isEnabled) 
        {
            width = 0;
            height = 0;
            isEnabled = _cbEnabled.Checked; 
        }

        public bool Validate()
        {
            if (!_cbEnabled.Checked)
            {
                return true;
            }

            // With &&, height is checked only when width passes, so after a width error the height
            // icon is not updated in this call.
            return _widthValidator.Validate() && _heightValidator.Validate();
        }

        public bool Validate(IValidationLog log)
        {
            if (!_cbEnabled.Checked)
            {
                // When unticked, icons on both boxes are cleared and the filter counts as valid.
                _errProvider.SetError(_tbWidth, "");
                _errProvider.SetError(_tbHeight, "");
                return true;
            }

            return _widthValidator.Validate(log) && _heightValidator.Validate(log);
        }

        private CheckBox _cbEnabled;
        private TextBox _tbWidth;
        private TextBox _tbHeight;
        private ErrorProvider _errProvider;

        private ValidatorTextboxInt _widthValidator;
        private ValidatorTextboxInt _heightValidator;
    }

    /// <summary>
    /// Validates the book content step. The file list and two file names come from the caller's
    /// handler, the two number boxes are parsed here, and BookContentValidator then checks the
    /// combination and reports back through ShowError.
    /// </summary>
    class Validator_Page4_BookContent : IValidator, IValidationLog
    {
        public delegate void GetValidationDataHandler(
           out IEnumerable<string> filenames, out string firstContentPageImageFilename, out string page1Filename);
        
        public Validator_Page4_BookContent(GetValidationDataHandler getValidationData,
            TextBox firsContentPageFilenameTextbox, TextBox page1FilenameTextbox,
            TextBox firstImagePageNumberTextbox, 
            TextBox bookPagesPerImageTextbox, 
            CheckBox generateHtmlCheckbox,
            ErrorProvider errProvider)
        {
            _errProvider = errProvider;

            _firsContentPageFilenameTextbox = firsContentPageFilenameTextbox;
            _page1FilenameTextbox = page1FilenameTextbox;
            _firstImagePageNumberTextbox = firstImagePageNumberTextbox;
            _bookPagesPerImageTextbox = bookPagesPerImageTextbox;
            _generataHtmlCheckbox = generateHtmlCheckbox;

            _validator = new BookContentValidator(GetValidationData);
            _getValidationData = getValidationData;
        }

        #region IValidator Members

        /// <summary>
        /// Reads the fields InternalValidate has just filled, so BookContentValidator must be
        /// called only after the parsing steps.
        /// </summary>
        private void GetValidationData(out IEnumerable<string> filenames,
            out string firstContentPageFilename, out string page1Filename,
            out int firstImagePageNumber, out int bookPagesPerImage, out bool generateHtml)
        {
            filenames = _filenames;
            firstContentPageFilename = _firstContentPageFilenameStr;
            page1Filename = _page1FilenameStr;
            firstImagePageNumber = _firstImagePageNumber;
            bookPagesPerImage = _bookPagesPerImage;
            generateHtml = _generataHtmlCheckbox.Checked;
        }

        private bool InternalValidate(IValidationLog log)
        {
            try
            {
                _log = log;

                // All four icons are cleared first, so only errors from this run remain.
                ResetAllErrors();

                _getValidationData(out _filenames, out _firstContentPageFilenameStr, out _page1FilenameStr);

                bool parsed;
                bool isValid = true;
                // The first image page number is parsed only when no page-1 file is given.
                // Otherwise _firstImagePageNumber keeps its earlier value, which is 1 at first.
                if (_page1FilenameStr == "")
                {
                    parsed = int.TryParse(_firstImagePageNumberTextbox.Text, out _firstImagePageNumber);
                    if (!parsed)
                    {
                        ShowError(BookContentValidator.VALUE_FIRST_IMAGE_PAGE_NUMBER, "", "The string entered is not a number", "Please enter an integer number");
                        isValid = false;
                        return isValid;
                    }
                }

                parsed = int.TryParse(_bookPagesPerImageTextbox.Text, out _bookPagesPerImage);
                if (!parsed)
                {
                    ShowError(BookContentValidator.VALUE_BOOK_PAGES_PER_IMAGE, "", "The string entered is not a number", "Please enter an integer number");
                    isValid = false;
                    return isValid;
                }

                return _validator.Validate(this);
            }
            finally
            {
                // Cleared on every exit, including early returns and exceptions, so later
                // ShowError calls do not forward to this log.
                _log = null;
            }
        }

        private void ResetAllErrors()
        {
            _errProvider.SetError(_firsContentPageFilenameTextbox, "");
            _errProvider.SetError(_page1FilenameTextbox, "");
            _errProvider.SetError(_firstImagePageNumberTextbox, "");
            _errProvider.SetError(_bookPagesPerImageTextbox, "");
        }

        private Control GetControlByValueId(int valueId)
        {
            // Unknown ids fall back to the first content page box.
            Control ctrl = _firsContentPageFilenameTextbox;
            switch(valueId)
            {
                case BookContentValidator.VALUE_FIRST_CONTENT_PAGE_FILENAME:
                    ctrl = _firsContentPageFilenameTextbox;
                    break;

                case BookContentValidator.VALUE_FIRST_IMAGE_PAGE_NUMBER:
                    ctrl = _firstImagePageNumberTextbox;
                    break;

                case BookContentValidator.VALUE_PAGE1_FILENAME:
                    ctrl = _page1FilenameTextbox;
                    break;

                case BookContentValidator.VALUE_BOOK_PAGES_PER_IMAGE:
                    ctrl = _bookPagesPerImageTextbox;
                    break;
            }
            return ctrl;
        }

        public bool Validate(IValidationLog log)
        {
            return InternalValidate(log);
        }

        public bool Validate()
        {
            // Unlike ErrProviderValidator, this still sets icons without a log, since ShowError
            // always does.
            return InternalValidate(null);
        }

        public void ShowError(int valueId, string valueName, string error, string howToFix)
        {
            Control ctrl = GetControlByValueId(valueId);
            _errProvider.SetError(ctrl, error + ".\r\n" + howToFix + ".");

            if (_log != null)
            {
                _log.ShowError(valueId, valueName, error, howToFix);
            }
        }

        #endregion

        private BookContentValidator _validator;
        private ErrorProvider _errProvider;
        private IValidationLog _log;
        IEnumerable<string> _filenames;
        private TextBox _firsContentPageFilenameTextbox;
        private TextBox _page1FilenameTextbox;
        private TextBox _firstImagePageNumberTextbox;
        private TextBox _bookPagesPerImageTextbox;
        private CheckBox _generataHtmlCheckbox;
        private GetValidationDataHandler _getValidationData;

        private string _firstContentPageFilenameStr = "";
        private string _page1FilenameStr = "";
        private int _firstImagePageNumber = 1;
        private int _bookPagesPerImage = 1;
    }
} // namespace
