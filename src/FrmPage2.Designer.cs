namespace renvedex
{
    partial class FrmPage2
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.GroupBox groupBox1;
            System.Windows.Forms.Label label1;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmPage2));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnRegister = new System.Windows.Forms.Button();
            this.btnBack = new System.Windows.Forms.Button();
            this.tbFolder = new System.Windows.Forms.TextBox();
            this.btnBrowseDirectory = new System.Windows.Forms.Button();
            this.tbStartProcessingFilename = new System.Windows.Forms.TextBox();
            this.grpConversionInterval = new System.Windows.Forms.GroupBox();
            this.btnClearConversionInterval = new System.Windows.Forms.Button();
            this.btnSetFinishProcessingFilename = new System.Windows.Forms.Button();
            this.btnSetStartProcessingFilename = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.tbFinishProcessingFilename = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.errConversionInterval = new System.Windows.Forms.ErrorProvider(this.components);
            this.ifpFilesPreview = new renvedex.ImageFilesPreview();
            this.errFilesList = new System.Windows.Forms.ErrorProvider(this.components);
            groupBox1 = new System.Windows.Forms.GroupBox();
            label1 = new System.Windows.Forms.Label();
            this.grpConversionInterval.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errConversionInterval)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errFilesList)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            groupBox1.Location = new System.Drawing.Point(-4, 499);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(776, 3);
            groupBox1.TabIndex = 7;
            groupBox1.TabStop = false;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(4, 9);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(115, 13);
            label1.TabIndex = 10;
            label1.Text = "Add all files from folder:";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(7, 518);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnNext
            // 
            this.btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNext.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnNext.Location = new System.Drawing.Point(682, 518);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(75, 23);
            this.btnNext.TabIndex = 0;
            this.btnNext.Text = "Next >";
            this.btnNext.UseVisualStyleBackColor = true;
            // 
            // btnRegister
            // 
            this.btnRegister.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnRegister.Location = new System.Drawing.Point(97, 518);
            this.btnRegister.Name = "btnRegister";
            this.btnRegister.Size = new System.Drawing.Size(75, 23);
            this.btnRegister.TabIndex = 2;
            this.btnRegister.Text = "Register";
            this.btnRegister.UseVisualStyleBackColor = true;
            // 
            // btnBack
            // 
            this.btnBack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBack.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnBack.Location = new System.Drawing.Point(601, 518);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(75, 23);
            this.btnBack.TabIndex = 3;
            this.btnBack.Text = "< Back";
            this.btnBack.UseVisualStyleBackColor = true;
            // 
            // tbFolder
            // 
            this.tbFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbFolder.Location = new System.Drawing.Point(7, 25);
            this.tbFolder.Name = "tbFolder";
            this.tbFolder.Size = new System.Drawing.Size(721, 20);
            this.tbFolder.TabIndex = 8;
            // 
            // btnBrowseDirectory
            // 
            this.btnBrowseDirectory.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowseDirectory.Location = new System.Drawing.Point(734, 23);
            this.btnBrowseDirectory.Name = "btnBrowseDirectory";
            this.btnBrowseDirectory.Size = new System.Drawing.Size(23, 23);
            this.btnBrowseDirectory.TabIndex = 9;
            this.btnBrowseDirectory.Text = "..";
            this.btnBrowseDirectory.UseVisualStyleBackColor = true;
            this.btnBrowseDirectory.Click += new System.EventHandler(this.btnBrowseDirectory_Click);
            // 
            // tbStartProcessingFilename
            // 
            this.tbStartProcessingFilename.Location = new System.Drawing.Point(16, 42);
            this.tbStartProcessingFilename.Name = "tbStartProcessingFilename";
            this.tbStartProcessingFilename.ReadOnly = true;
            this.tbStartProcessingFilename.Size = new System.Drawing.Size(78, 20);
            this.tbStartProcessingFilename.TabIndex = 21;
            // 
            // grpConversionInterval
            // 
            this.grpConversionInterval.Controls.Add(this.btnClearConversionInterval);
            this.grpConversionInterval.Controls.Add(this.btnSetFinishProcessingFilename);
            this.grpConversionInterval.Controls.Add(this.btnSetStartProcessingFilename);
            this.grpConversionInterval.Controls.Add(this.label3);
            this.grpConversionInterval.Controls.Add(this.tbFinishProcessingFilename);
            this.grpConversionInterval.Controls.Add(this.label2);
            this.grpConversionInterval.Controls.Add(this.tbStartProcessingFilename);
            this.grpConversionInterval.Location = new System.Drawing.Point(7, 71);
            this.grpConversionInterval.Name = "grpConversionInterval";
            this.grpConversionInterval.Size = new System.Drawing.Size(161, 171);
            this.grpConversionInterval.TabIndex = 22;
            this.grpConversionInterval.TabStop = false;
            this.grpConversionInterval.Text = "Convertion interval";
            // 
            // btnClearConversionInterval
            // 
            this.btnClearConversionInterval.Location = new System.Drawing.Point(16, 133);
            this.btnClearConversionInterval.Name = "btnClearConversionInterval";
            this.btnClearConversionInterval.Size = new System.Drawing.Size(129, 23);
            this.btnClearConversionInterval.TabIndex = 27;
            this.btnClearConversionInterval.Text = "Clear";
            this.btnClearConversionInterval.UseVisualStyleBackColor = true;
            this.btnClearConversionInterval.Click += new System.EventHandler(this.btnClearConversionInterval_Click);
            // 
            // btnSetFinishProcessingFilename
            // 
            this.btnSetFinishProcessingFilename.Location = new System.Drawing.Point(109, 90);
            this.btnSetFinishProcessingFilename.Name = "btnSetFinishProcessingFilename";
            this.btnSetFinishProcessingFilename.Size = new System.Drawing.Size(36, 23);
            this.btnSetFinishProcessingFilename.TabIndex = 26;
            this.btnSetFinishProcessingFilename.Text = "<<";
            this.btnSetFinishProcessingFilename.UseVisualStyleBackColor = true;
            this.btnSetFinishProcessingFilename.Click += new System.EventHandler(this.btnSetFinishProcessingFilename_Click);
            // 
            // btnSetStartProcessingFilename
            // 
            this.btnSetStartProcessingFilename.Location = new System.Drawing.Point(109, 41);
            this.btnSetStartProcessingFilename.Name = "btnSetStartProcessingFilename";
            this.btnSetStartProcessingFilename.Size = new System.Drawing.Size(36, 23);
            this.btnSetStartProcessingFilename.TabIndex = 25;
            this.btnSetStartProcessingFilename.Text = "<<";
            this.btnSetStartProcessingFilename.UseVisualStyleBackColor = true;
            this.btnSetStartProcessingFilename.Click += new System.EventHandler(this.btnSetStartProcessingFilename_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(16, 75);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(23, 13);
            this.label3.TabIndex = 24;
            this.label3.Text = "To:";
            // 
            // tbFinishProcessingFilename
            // 
            this.tbFinishProcessingFilename.Location = new System.Drawing.Point(16, 91);
            this.tbFinishProcessingFilename.Name = "tbFinishProcessingFilename";
            this.tbFinishProcessingFilename.ReadOnly = true;
            this.tbFinishProcessingFilename.Size = new System.Drawing.Size(78, 20);
            this.tbFinishProcessingFilename.TabIndex = 23;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(16, 26);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(33, 13);
            this.label2.TabIndex = 22;
            this.label2.Text = "From:";
            // 
            // errConversionInterval
            // 
            this.errConversionInterval.BlinkRate = 500;
            this.errConversionInterval.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.AlwaysBlink;
            this.errConversionInterval.ContainerControl = this;
            // 
            // ifpFilesPreview
            // 
            this.ifpFilesPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ifpFilesPreview.FileListCaption = "Pictures selected ( drop files )";
            this.ifpFilesPreview.FileNames = ((System.Collections.Generic.IEnumerable<string>)(resources.GetObject("ifpFilesPreview.FileNames")));
            this.ifpFilesPreview.Location = new System.Drawing.Point(174, 52);
            this.ifpFilesPreview.Name = "ifpFilesPreview";
            this.ifpFilesPreview.SelectedFile = "";
            this.ifpFilesPreview.SelectedFiles = ((System.Collections.Generic.IEnumerable<string>)(resources.GetObject("ifpFilesPreview.SelectedFiles")));
            this.ifpFilesPreview.Size = new System.Drawing.Size(583, 441);
            this.ifpFilesPreview.TabIndex = 20;
            // 
            // errFilesList
            // 
            this.errFilesList.BlinkRate = 500;
            this.errFilesList.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.AlwaysBlink;
            this.errFilesList.ContainerControl = this;
            // 
            // FrmPage2
            // 
            this.AcceptButton = this.btnNext;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(772, 553);
            this.Controls.Add(this.grpConversionInterval);
            this.Controls.Add(this.ifpFilesPreview);
            this.Controls.Add(label1);
            this.Controls.Add(this.btnBrowseDirectory);
            this.Controls.Add(this.tbFolder);
            this.Controls.Add(this.btnBack);
            this.Controls.Add(groupBox1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btnRegister);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FrmPage2";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "TS Reflow - Step 1 of 4: Select page images";
            this.Load += new System.EventHandler(this.FrmPage2_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmPage2_FormClosing);
            this.grpConversionInterval.ResumeLayout(false);
            this.grpConversionInterval.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errConversionInterval)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errFilesList)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.Button btnRegister;
        private System.Windows.Forms.Button btnBack;
        private System.Windows.Forms.TextBox tbFolder;
        private System.Windows.Forms.Button btnBrowseDirectory;
        private ImageFilesPreview ifpFilesPreview;
        private System.Windows.Forms.TextBox tbStartProcessingFilename;
        private System.Windows.Forms.GroupBox grpConversionInterval;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbFinishProcessingFilename;
        private System.Windows.Forms.Button btnSetFinishProcessingFilename;
        private System.Windows.Forms.Button btnSetStartProcessingFilename;
        private System.Windows.Forms.Button btnClearConversionInterval;
        private System.Windows.Forms.ErrorProvider errConversionInterval;
        private System.Windows.Forms.ErrorProvider errFilesList;



    }
}
