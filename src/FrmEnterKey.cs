/*
 * A fixed dialog with one text box: OK or Enter returns OK, Cancel or Escape returns Cancel, and
 * RegistrationKey gives the typed text trimmed of surrounding whitespace.
 */
using System.Drawing;
using System.Windows.Forms;

namespace renvedex
{
    /// <summary>
    /// Asks for the registration key
    /// </summary>
    public class FrmEnterKey : Form
    {
        private Label lblKey;
        private TextBox tbKey;
        private Button btnOK;
        private Button btnCancel;

        public FrmEnterKey()
        {
            InitializeComponent();
        }

        public string RegistrationKey
        {
            get { return tbKey.Text.Trim(); }
        }

        private void InitializeComponent()
        {
            this.lblKey = new Label();
            this.tbKey = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lblKey
            // 
            this.lblKey.AutoSize = true;
            this.lblKey.Location = new Point(12, 12);
            this.lblKey.Name = "lblKey";
            this.lblKey.Text = "Registration key:";
            // 
            // tbKey
            // 
            this.tbKey.Location = new Point(12, 30);
            this.tbKey.Name = "tbKey";
            this.tbKey.Size = new Size(376, 20);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(232, 65);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.Text = "OK";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(313, 65);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.Text = "Cancel";
            // 
            // FrmEnterKey
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(400, 100);
            this.Controls.Add(this.lblKey);
            this.Controls.Add(this.tbKey);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "FrmEnterKey";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
