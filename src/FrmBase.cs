using System;
using System.Windows.Forms;

namespace renvedex
{
    /// <summary>
    /// Base of the wizard pages: keeps the page's validators and the reason why the page closes.
    /// </summary>
    public class FrmBase : Form, IWizardForm
    {
        protected ValidatorCollection _validators = new ValidatorCollection();

        public WizardChangeStateReason PageClosingReason { get; set; }

        public virtual void StateLoaded(WizardState state)
        {
        }

        public virtual void BeforeNext(out bool bCancel)
        {
            bCancel = false;
        }

        public virtual void BeforeBack()
        {
        }

        /// <summary>
        /// Mono closes a modal form as soon as a button sets its DialogResult, before the button's Click
        /// handlers run, and the wizard's Click handlers (attached on Load) tell why the page closes:
        /// the Next and Back buttons set the DialogResult after them, as on Windows.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            foreach (Control ctrl in Controls)
            {
                Button btn = ctrl as Button;
                if (btn != null && btn.DialogResult == DialogResult.OK)
                {
                    btn.DialogResult = DialogResult.None;
                    btn.Click += delegate { DialogResult = DialogResult.OK; };
                }
            }
        }

        /// <summary>
        /// Windows gives a modal page closed by Close() the DialogResult Cancel, which ends the wizard; Mono leaves None
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (Modal && DialogResult == DialogResult.None)
                DialogResult = DialogResult.Cancel;
            base.OnFormClosing(e);
        }

        /// <summary>
        /// Validates the page's values, marking the invalid ones
        /// </summary>
        public virtual bool ValidateData()
        {
            return _validators.Validate(null);
        }
    }
}
