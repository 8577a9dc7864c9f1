/*
 * Declares the contracts the wizard is built on. Pages implement IWizardForm so the state object
 * can ask for validation and the closing reason. Output builders turn generated pages and
 * persisted settings into a file. Validators report errors through a log callback. The file also
 * holds the enums for page change reasons and region kinds.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Drawing;

namespace renvedex
{
    public interface IIntValidator : IValidator
    {
        void SetGetValidationDataHandler(GetIntValidationDataHandler getValidationData);
    }

    public delegate int GetIntValidationDataHandler();

    internal interface ILog
    {
        void ReportMessage(string msg);
        void ReportException(Exception ex);
    }

    internal enum DConExceptionReason
    {
        OperationCancelledByTheUser
    }

    /// <summary>
    /// Implemented by wizard pages. WizardState sets PageClosingReason from button clicks and reads
    /// it on closing to call BeforeNext, which may veto the close, or BeforeBack. It also polls
    /// ValidateData on a timer to enable Next.
    /// </summary>
    interface IWizardForm
    {
        WizardChangeStateReason PageClosingReason { get; set; }
        void StateLoaded(WizardState state);
        void BeforeNext(out bool bCancel);
        void BeforeBack();

        bool ValidateData();
    }

    public enum WizardChangeStateReason { Next, Back, Cancel, Unknown }

    public interface IOutputBuilder
    {
        string DisplayName { get;}
        void Build(IEnumerable<InfoPage> generatedPages,
            WizardPersistStateData stateData);
        string FileToOpen { get; }
        string FileToOpenFileSize { get; }
    }

    public interface IValidationLog
    {
        void ShowError(int valueId, String valueName, String error, String howToFix);
    }

    public interface IValidator
    {
        bool Validate(IValidationLog log);
        bool Validate();
    }

    public interface IValuesVisitor
    {
        void OnValueSection(string sectionName);
        void OnValue(string valueName, string value);
    }

    public enum SRegionType
    {
        Page,
        Column,
        Paragraph,
        Line,
        Word,
        Image,
        Math,
        Table,
        Logo,
        DrawingImage,
        HalfToneImage,
        Ruling,
        Noise
    }
}
