/*
 * The wizard's first page shows a welcome text and the WizardState's registration text; its Next
 * button returns OK, which FrmBase's OnLoad sets only after the button's other Click handlers run.
 */
using System.Drawing;
using System.Windows.Forms;

namespace renvedex
{
    /// <summary>
    /// Welcome page of the wizard, shows the registration state
    /// </summary>
    public class FrmPage1 : FrmBase
    {
        private WizardState _wizardState;
        private Label lblWelcome;
        private Label lblRegistration;
        private Button btnCancel;
        private Button btnNext;
        private Button btnRegister;

        public FrmPage1(WizardState ws)
        {
            _wizardState = ws;
            InitializeComponent();
            Text = Utils.MakeCaption("Welcome");
            lblRegistration.Text = ws.RegistrationInfo;
        }

        private void InitializeComponent()
        {
            this.lblWelcome = new Label();
            this.lblRegistration = new Label();
            this.btnCancel = new Button();
            this.btnNext = new Button();
            this.btnRegister = new Button();
            this.SuspendLayout();
            // 
            // lblWelcome
            // 
            this.lblWelcome.Location = new Point(12, 12);
            this.lblWelcome.Name = "lblWelcome";
            this.lblWelcome.Size = new Size(476, 120);
            this.lblWelcome.Text = "Welcome to ZebraDoc DJVU converter.\r\n\r\n" +
                "The wizard reflows scanned book page images for the small screen of a reading device " +
                "and writes an HTML book, a PDF and a DjVu file.\r\n\r\nPress Next to select the page images.";
            // 
            // lblRegistration
            // 
            this.lblRegistration.Location = new Point(12, 140);
            this.lblRegistration.Name = "lblRegistration";
            this.lblRegistration.Size = new Size(476, 20);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(12, 225);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.Text = "Cancel";
            // 
            // btnRegister
            // 
            this.btnRegister.Location = new Point(102, 225);
            this.btnRegister.Name = "btnRegister";
            this.btnRegister.Size = new Size(75, 23);
            this.btnRegister.Text = "Register";
            // 
            // btnNext
            // 
            this.btnNext.DialogResult = DialogResult.OK;
            this.btnNext.Location = new Point(413, 225);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new Size(75, 23);
            this.btnNext.Text = "Next >";
            // 
            // FrmPage1
            // 
            this.AcceptButton = this.btnNext;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(500, 260);
            this.Controls.Add(this.lblWelcome);
            this.Controls.Add(this.lblRegistration);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnRegister);
            this.Controls.Add(this.btnNext);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "FrmPage1";
            this.StartPosition = FormStartPosition.Manual;
            this.ResumeLayout(false);
        }
    }
}
