/*
 * A fixed-size dialog where the user enters a new device's name and its screen width and height in
 * pixels and millimetres. The caller seeds the four size boxes through the constructor's
 * DisplayInfo, shows the dialog, and on OK reads Device, which parses the boxes into a fresh
 * DisplayInfo each time it is read.
 */
using System;
using System.Windows.Forms;

namespace renvedex
{
	public class FrmAddDevice : Form
	{
		public FrmAddDevice( DisplayInfo dispInfo )
		{
			InitializeComponent();
			TargetDisplay = dispInfo;
		}

		public DisplayInfo TargetDisplay
		{
			get
			{
				// Convert.ToInt32 throws FormatException for empty or non-numeric text, so read
				// this only when every size box holds an integer.
				return new DisplayInfo( )
				                  	{
				                  			WidthPixels = Convert.ToInt32( tbTargetWidthPx.Text ),
				                  			WidthMm = Convert.ToInt32( tbTargetWidthMm.Text ),
				                  			HeightPixels = Convert.ToInt32( tbTargetHeightPx.Text ),
				                  			HeightMm = Convert.ToInt32( tbTargetHeighMm.Text )
				                  	};
			}
			set
			{
				tbTargetWidthPx.Text = value.WidthPixels.ToString();
				tbTargetWidthMm.Text = value.WidthMm.ToString();
				tbTargetHeightPx.Text = value.HeightPixels.ToString();
				tbTargetHeighMm.Text = value.HeightMm.ToString();
			}
		}

		public DeviceInfo Device
		{
			get
			{
				// The name is taken exactly as typed, even when empty.
				return new DeviceInfo( TargetDisplay, tbDeviceName.Text );
			}
		}

		private void FrmAddDevice_Load( object sender, EventArgs e )
		{
			// Prefixes the caption set in InitializeComponent with a fixed application title.
			Text = "ZebraDoc DJVU converter - " + this.Text;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( FrmAddDevice ) );
			this.btnOK = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.tbDeviceName = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label24 = new System.Windows.Forms.Label();
			this.label25 = new System.Windows.Forms.Label();
			this.tbTargetHeighMm = new System.Windows.Forms.TextBox();
			this.label26 = new System.Windows.Forms.Label();
			this.tbTargetHeightPx = new System.Windows.Forms.TextBox();
			this.label27 = new System.Windows.Forms.Label();
			this.label23 = new System.Windows.Forms.Label();
			this.label22 = new System.Windows.Forms.Label();
			this.tbTargetWidthMm = new System.Windows.Forms.TextBox();
			this.label20 = new System.Windows.Forms.Label();
			this.tbTargetWidthPx = new System.Windows.Forms.TextBox();
			this.label21 = new System.Windows.Forms.Label();
			System.Windows.Forms.Button btnCancle = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnCancle
			// 
			btnCancle.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) ) );
			btnCancle.DialogResult = DialogResult.Cancel;
			btnCancle.Location = new System.Drawing.Point( 182, 196 );
			btnCancle.Name = "btnCancle";
			btnCancle.Size = new System.Drawing.Size( 75, 23 );
			btnCancle.TabIndex = 0;
			btnCancle.Text = "Cancel";
			btnCancle.UseVisualStyleBackColor = true;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) ) );
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point( 101, 196 );
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size( 75, 23 );
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add( this.tbDeviceName );
			this.groupBox1.Controls.Add( this.label2 );
			this.groupBox1.Controls.Add( this.label24 );
			this.groupBox1.Controls.Add( this.label25 );
			this.groupBox1.Controls.Add( this.tbTargetHeighMm );
			this.groupBox1.Controls.Add( this.label26 );
			this.groupBox1.Controls.Add( this.tbTargetHeightPx );
			this.groupBox1.Controls.Add( this.label27 );
			this.groupBox1.Controls.Add( this.label23 );
			this.groupBox1.Controls.Add( this.label22 );
			this.groupBox1.Controls.Add( this.tbTargetWidthMm );
			this.groupBox1.Controls.Add( this.label20 );
			this.groupBox1.Controls.Add( this.tbTargetWidthPx );
			this.groupBox1.Controls.Add( this.label21 );
			this.groupBox1.Location = new System.Drawing.Point( 12, 12 );
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size( 246, 168 );
			this.groupBox1.TabIndex = 2;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Target device specification";
			// 
			// tbDeviceName
			// 
			this.tbDeviceName.Location = new System.Drawing.Point( 18, 124 );
			this.tbDeviceName.Name = "tbDeviceName";
			this.tbDeviceName.Size = new System.Drawing.Size( 212, 20 );
			this.tbDeviceName.TabIndex = 30;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point( 18, 97 );
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size( 164, 13 );
			this.label2.TabIndex = 29;
			this.label2.Text = "Device name ( e.g. My device 1 )";
			// 
			// label24
			// 
			this.label24.AutoSize = true;
			this.label24.Location = new System.Drawing.Point( 188, 57 );
			this.label24.Name = "label24";
			this.label24.Size = new System.Drawing.Size( 42, 13 );
			this.label24.TabIndex = 28;
			this.label24.Text = "107 dpi";
			// 
			// label25
			// 
			this.label25.AutoSize = true;
			this.label25.Location = new System.Drawing.Point( 152, 57 );
			this.label25.Name = "label25";
			this.label25.Size = new System.Drawing.Size( 23, 13 );
			this.label25.TabIndex = 27;
			this.label25.Text = "mm";
			// 
			// tbTargetHeighMm
			// 
			this.tbTargetHeighMm.Location = new System.Drawing.Point( 107, 54 );
			this.tbTargetHeighMm.Name = "tbTargetHeighMm";
			this.tbTargetHeighMm.Size = new System.Drawing.Size( 39, 20 );
			this.tbTargetHeighMm.TabIndex = 26;
			// 
			// label26
			// 
			this.label26.AutoSize = true;
			this.label26.Location = new System.Drawing.Point( 83, 57 );
			this.label26.Name = "label26";
			this.label26.Size = new System.Drawing.Size( 18, 13 );
			this.label26.TabIndex = 25;
			this.label26.Text = "px";
			// 
			// tbTargetHeightPx
			// 
			this.tbTargetHeightPx.Location = new System.Drawing.Point( 38, 54 );
			this.tbTargetHeightPx.Name = "tbTargetHeightPx";
			this.tbTargetHeightPx.Size = new System.Drawing.Size( 39, 20 );
			this.tbTargetHeightPx.TabIndex = 24;
			// 
			// label27
			// 
			this.label27.AutoSize = true;
			this.label27.Location = new System.Drawing.Point( 15, 57 );
			this.label27.Name = "label27";
			this.label27.Size = new System.Drawing.Size( 17, 13 );
			this.label27.TabIndex = 23;
			this.label27.Text = "Y:";
			// 
			// label23
			// 
			this.label23.AutoSize = true;
			this.label23.Location = new System.Drawing.Point( 188, 31 );
			this.label23.Name = "label23";
			this.label23.Size = new System.Drawing.Size( 42, 13 );
			this.label23.TabIndex = 22;
			this.label23.Text = "107 dpi";
			// 
			// label22
			// 
			this.label22.AutoSize = true;
			this.label22.Location = new System.Drawing.Point( 152, 31 );
			this.label22.Name = "label22";
			this.label22.Size = new System.Drawing.Size( 23, 13 );
			this.label22.TabIndex = 21;
			this.label22.Text = "mm";
			// 
			// tbTargetWidthMm
			// 
			this.tbTargetWidthMm.Location = new System.Drawing.Point( 107, 28 );
			this.tbTargetWidthMm.Name = "tbTargetWidthMm";
			this.tbTargetWidthMm.Size = new System.Drawing.Size( 39, 20 );
			this.tbTargetWidthMm.TabIndex = 20;
			// 
			// label20
			// 
			this.label20.AutoSize = true;
			this.label20.Location = new System.Drawing.Point( 83, 31 );
			this.label20.Name = "label20";
			this.label20.Size = new System.Drawing.Size( 18, 13 );
			this.label20.TabIndex = 19;
			this.label20.Text = "px";
			// 
			// tbTargetWidthPx
			// 
			this.tbTargetWidthPx.Location = new System.Drawing.Point( 38, 28 );
			this.tbTargetWidthPx.Name = "tbTargetWidthPx";
			this.tbTargetWidthPx.Size = new System.Drawing.Size( 39, 20 );
			this.tbTargetWidthPx.TabIndex = 18;
			// 
			// label21
			// 
			this.label21.AutoSize = true;
			this.label21.Location = new System.Drawing.Point( 15, 31 );
			this.label21.Name = "label21";
			this.label21.Size = new System.Drawing.Size( 17, 13 );
			this.label21.TabIndex = 17;
			this.label21.Text = "X:";
			// 
			// FrmAddDevice
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = btnCancle;
			this.ClientSize = new System.Drawing.Size( 275, 231 );
			this.Controls.Add( this.groupBox1 );
			this.Controls.Add( this.btnOK );
			this.Controls.Add( btnCancle );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ( (System.Drawing.Icon)( resources.GetObject( "$this.Icon" ) ) );
			this.Name = "FrmAddDevice";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Add new device";
			this.Load += new System.EventHandler( this.FrmAddDevice_Load );
			this.groupBox1.ResumeLayout( false );
			this.groupBox1.PerformLayout();
			this.ResumeLayout( false );

		}
		#endregion

		/// <summary>
		/// Stays null because InitializeComponent adds nothing to a container, so Dispose passes
		/// only to base.Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private Button btnOK;
		private GroupBox groupBox1;
		private TextBox tbDeviceName;
		private Label label2;
		private Label label24;
		private Label label25;
		private TextBox tbTargetHeighMm;
		private Label label26;
		private TextBox tbTargetHeightPx;
		private Label label27;
		private Label label23;
		private Label label22;
		private TextBox tbTargetWidthMm;
		private Label label20;
		private TextBox tbTargetWidthPx;
		private Label label21;
	}
}
