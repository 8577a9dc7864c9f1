/*
 * A wizard step that collects where and how the book is written out: the output folder, which
 * formats to build (HTML, PDF, DjVu), the HTML book content settings, a monochrome option for PDF
 * and the DjVuLibre folder. The constructor keeps the wizard state and registers two validators:
 * one checks the folder text, the other checks the content choices. StateLoaded loads the page
 * image list into the preview. The Set and Clear buttons copy the preview's selected file into
 * private fields and show only its file name. The public properties let the caller read and write
 * every setting, mostly straight from the controls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace renvedex
{
    public class FrmPage4 : FrmBase
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnBack;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.Button btnRegister;
        private System.Windows.Forms.Button btnBrowseDirectory;
        private System.Windows.Forms.TextBox tbFolder;
        private System.Windows.Forms.CheckBox cbBuildHtml;
        private System.Windows.Forms.CheckBox cbPdf;
        private System.Windows.Forms.TabControl tabMain;
        private System.Windows.Forms.TabPage tpHtml;
        private System.Windows.Forms.TabPage tpPdf;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbContentFirstPageImage;
        private System.Windows.Forms.TextBox tbPrintedPagesPerImage;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbHtmlFirstPrintedPageImage;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tbHtmlFirstImagePrintedPageNumber;
        private System.Windows.Forms.Label label5;
        private ImageFilesPreview ifpFilesPreview;
        private System.Windows.Forms.Button btnContentSetPage1Image;
        private System.Windows.Forms.Button btnContentSetFirstContentPageImage;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.Label lblOutputFolder;
        private System.Windows.Forms.Button btnContentClearPage1Image;
        private System.Windows.Forms.Button btnContentClearFirstContentPage;
        private System.Windows.Forms.TabPage tpDjvu;
        private System.Windows.Forms.CheckBox cbDjvu;
        private System.Windows.Forms.Button btnBrowseDjvuLibreDirectory;
        private System.Windows.Forms.TextBox tbDjvuLibrePath;
        private System.Windows.Forms.LinkLabel linkDjvuLibre;
        private System.Windows.Forms.CheckBox cbPdfMakeBW;

        /// <summary>
        /// Kept so the OutputFolder setter can build a default folder from the first page image
        /// path.
        /// </summary>
        private WizardState _wizardState;
        /// <summary>
        /// Full path of the first content page image; "" means none chosen. The text box shows only
        /// the file name.
        /// </summary>
        private string _firstContentPageImage;
        /// <summary>
        /// Full path of the image holding printed page 1; "" means none chosen.
        /// </summary>
        private string _firstPrintedPageImage;

        /// <summary>
        /// Neither page model field is read by any code here; both are only stored and returned
        /// through their properties.
        /// </summary>
        private string _pageModelFileName;
        private string _pageModelFileNameCalculated;

        /// <summary>
        /// Pairs a sample image file in one format with the label that shows its size on disk and
        /// the radio button that marks it as chosen.
        /// </summary>
        private class InfoImgSample
        {
            public string Filename;
            public ImageFormat ImgFormat;
            private Label _sizeLabel;
            private RadioButton _selectRbtn;

            public InfoImgSample(ImageFormat imgFormat, Label sizeLabel, RadioButton selectRbtn)
            {
                // The path is the sample constant plus an extension for the format, placed in the
                // startup directory. For example, Gif gives the constant plus ".gif".
                Filename = Constants.HtmlImgSampleFilename + ImageFormatToExtension(imgFormat);
                Filename = Utils.MakeFileNameInStartupDir(Filename);
                ImgFormat = imgFormat;
                _sizeLabel = sizeLabel;
                _selectRbtn = selectRbtn;
            }

            private static string ImageFormatToExtension(ImageFormat imgFormat)
            {
                // Any format other than Gif, Jpeg or Png falls through to ".bmp", the same as Bmp
                // itself.
                if (imgFormat == ImageFormat.Gif)
                    return ".gif";
                else if (imgFormat == ImageFormat.Jpeg)
                    return ".jpeg";
                else if (imgFormat == ImageFormat.Png)
                    return ".png";
                else if (imgFormat == ImageFormat.Bmp)
                    return ".bmp";
                else
                    return ".bmp";
            }

            /// <summary>
            /// Writes the image to Filename in ImgFormat, replacing any file already at that path.
            /// </summary>
            public void Save(Image img)
            {
                img.Save(Filename, ImgFormat);
            }

            /// <summary>
            /// Reads the size from the file on disk, so Save must run first; FileInfo.Length fails
            /// for a missing file.
            /// </summary>
            public void SetSizeToLabel()
            {
                FileInfo fi = new FileInfo(Filename);
                _sizeLabel.Text = Utils.GetFileSizeStr(fi.Length);
            }

            public bool Selected
            {
                get { return _selectRbtn.Checked; }
            }
        }

        private List<InfoImgSample> _imageSamples = new List<InfoImgSample>();

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmPage4));
            this.lblOutputFolder = new System.Windows.Forms.Label();
            this.btnBack = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnRegister = new System.Windows.Forms.Button();
            this.btnBrowseDirectory = new System.Windows.Forms.Button();
            this.tbFolder = new System.Windows.Forms.TextBox();
            this.cbBuildHtml = new System.Windows.Forms.CheckBox();
            this.cbPdf = new System.Windows.Forms.CheckBox();
            this.tabMain = new System.Windows.Forms.TabControl();
            this.tpHtml = new System.Windows.Forms.TabPage();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btnContentClearPage1Image = new System.Windows.Forms.Button();
            this.btnContentClearFirstContentPage = new System.Windows.Forms.Button();
            this.btnContentSetPage1Image = new System.Windows.Forms.Button();
            this.btnContentSetFirstContentPageImage = new System.Windows.Forms.Button();
            this.ifpFilesPreview = new ImageFilesPreview();
            this.tbHtmlFirstImagePrintedPageNumber = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tbHtmlFirstPrintedPageImage = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tbContentFirstPageImage = new System.Windows.Forms.TextBox();
            this.tbPrintedPagesPerImage = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tpPdf = new System.Windows.Forms.TabPage();
            this.tpDjvu = new System.Windows.Forms.TabPage();
            this.linkDjvuLibre = new System.Windows.Forms.LinkLabel();
            label1 = new System.Windows.Forms.Label();
            this.btnBrowseDjvuLibreDirectory = new System.Windows.Forms.Button();
            this.tbDjvuLibrePath = new System.Windows.Forms.TextBox();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.cbDjvu = new System.Windows.Forms.CheckBox();
            groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbPdfMakeBW = new System.Windows.Forms.CheckBox();
            this.tabMain.SuspendLayout();
            this.tpHtml.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.tpPdf.SuspendLayout();
            this.tpDjvu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // lblOutputFolder
            // 
            this.lblOutputFolder.AutoSize = true;
            this.lblOutputFolder.Location = new System.Drawing.Point(12, 24);
            this.lblOutputFolder.Name = "lblOutputFolder";
            this.lblOutputFolder.Size = new System.Drawing.Size(68, 13);
            this.lblOutputFolder.TabIndex = 20;
            this.lblOutputFolder.Text = "Output folder";
            // 
            // btnBack
            // 
            this.btnBack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBack.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnBack.Location = new System.Drawing.Point(605, 538);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(75, 23);
            this.btnBack.TabIndex = 16;
            this.btnBack.Text = "< Back";
            this.btnBack.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(11, 538);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 14;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnNext
            // 
            this.btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNext.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnNext.Location = new System.Drawing.Point(686, 538);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(75, 23);
            this.btnNext.TabIndex = 13;
            this.btnNext.Text = "Next >";
            this.btnNext.UseVisualStyleBackColor = true;
            // 
            // btnRegister
            // 
            this.btnRegister.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnRegister.Location = new System.Drawing.Point(101, 538);
            this.btnRegister.Name = "btnRegister";
            this.btnRegister.Size = new System.Drawing.Size(75, 23);
            this.btnRegister.TabIndex = 15;
            this.btnRegister.Text = "Register";
            this.btnRegister.UseVisualStyleBackColor = true;
            // 
            // btnBrowseDirectory
            // 
            this.btnBrowseDirectory.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowseDirectory.Location = new System.Drawing.Point(737, 38);
            this.btnBrowseDirectory.Name = "btnBrowseDirectory";
            this.btnBrowseDirectory.Size = new System.Drawing.Size(23, 23);
            this.btnBrowseDirectory.TabIndex = 19;
            this.btnBrowseDirectory.Text = "..";
            this.btnBrowseDirectory.UseVisualStyleBackColor = true;
            this.btnBrowseDirectory.Click += new System.EventHandler(this.btnBrowseDirectory_Click);
            // 
            // tbFolder
            // 
            this.tbFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tbFolder.Location = new System.Drawing.Point(12, 40);
            this.tbFolder.Name = "tbFolder";
            this.tbFolder.Size = new System.Drawing.Size(719, 20);
            this.tbFolder.TabIndex = 18;
            // 
            // cbBuildHtml
            // 
            this.cbBuildHtml.AutoSize = true;
            this.cbBuildHtml.Location = new System.Drawing.Point(12, 76);
            this.cbBuildHtml.Name = "cbBuildHtml";
            this.cbBuildHtml.Size = new System.Drawing.Size(56, 17);
            this.cbBuildHtml.TabIndex = 21;
            this.cbBuildHtml.Text = "HTML";
            this.cbBuildHtml.UseVisualStyleBackColor = true;
            // 
            // cbPdf
            // 
            this.cbPdf.AutoSize = true;
            this.cbPdf.Location = new System.Drawing.Point(96, 76);
            this.cbPdf.Name = "cbPdf";
            this.cbPdf.Size = new System.Drawing.Size(47, 17);
            this.cbPdf.TabIndex = 23;
            this.cbPdf.Text = "PDF";
            this.cbPdf.UseVisualStyleBackColor = true;
            // 
            // tabMain
            // 
            this.tabMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tabMain.Controls.Add(this.tpHtml);
            this.tabMain.Controls.Add(this.tpPdf);
            this.tabMain.Controls.Add(this.tpDjvu);
            this.tabMain.Location = new System.Drawing.Point(12, 99);
            this.tabMain.Name = "tabMain";
            this.tabMain.SelectedIndex = 0;
            this.tabMain.Size = new System.Drawing.Size(748, 414);
            this.tabMain.TabIndex = 24;
            // 
            // tpHtml
            // 
            this.tpHtml.Controls.Add(this.groupBox2);
            this.tpHtml.Location = new System.Drawing.Point(4, 22);
            this.tpHtml.Name = "tpHtml";
            this.tpHtml.Padding = new System.Windows.Forms.Padding(3);
            this.tpHtml.Size = new System.Drawing.Size(740, 388);
            this.tpHtml.TabIndex = 0;
            this.tpHtml.Text = "HTML Settings";
            this.tpHtml.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.btnContentClearPage1Image);
            this.groupBox2.Controls.Add(this.btnContentClearFirstContentPage);
            this.groupBox2.Controls.Add(this.btnContentSetPage1Image);
            this.groupBox2.Controls.Add(this.btnContentSetFirstContentPageImage);
            this.groupBox2.Controls.Add(this.ifpFilesPreview);
            this.groupBox2.Controls.Add(this.tbHtmlFirstImagePrintedPageNumber);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.tbHtmlFirstPrintedPageImage);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.tbContentFirstPageImage);
            this.groupBox2.Controls.Add(this.tbPrintedPagesPerImage);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox2.Location = new System.Drawing.Point(3, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(734, 382);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Book content setup";
            // 
            // btnContentClearPage1Image
            // 
            this.btnContentClearPage1Image.Location = new System.Drawing.Point(16, 168);
            this.btnContentClearPage1Image.Name = "btnContentClearPage1Image";
            this.btnContentClearPage1Image.Size = new System.Drawing.Size(75, 23);
            this.btnContentClearPage1Image.TabIndex = 12;
            this.btnContentClearPage1Image.Text = "Clear";
            this.btnContentClearPage1Image.UseVisualStyleBackColor = true;
            this.btnContentClearPage1Image.Click += new System.EventHandler(this.btnContentClearPage1Image_Click);
            // 
            // btnContentClearFirstContentPage
            // 
            this.btnContentClearFirstContentPage.Location = new System.Drawing.Point(16, 86);
            this.btnContentClearFirstContentPage.Name = "btnContentClearFirstContentPage";
            this.btnContentClearFirstContentPage.Size = new System.Drawing.Size(75, 23);
            this.btnContentClearFirstContentPage.TabIndex = 11;
            this.btnContentClearFirstContentPage.Text = "Clear";
            this.btnContentClearFirstContentPage.UseVisualStyleBackColor = true;
            this.btnContentClearFirstContentPage.Click += new System.EventHandler(this.btnContentClearFirstContentPage_Click);
            // 
            // btnContentSetPage1Image
            // 
            this.btnContentSetPage1Image.Location = new System.Drawing.Point(151, 140);
            this.btnContentSetPage1Image.Name = "btnContentSetPage1Image";
            this.btnContentSetPage1Image.Size = new System.Drawing.Size(36, 23);
            this.btnContentSetPage1Image.TabIndex = 10;
            this.btnContentSetPage1Image.Text = "<<";
            this.btnContentSetPage1Image.UseVisualStyleBackColor = true;
            this.btnContentSetPage1Image.Click += new System.EventHandler(this.btnContentSetPage1Image_Click);
            // 
            // btnContentSetFirstContentPageImage
            // 
            this.btnContentSetFirstContentPageImage.Location = new System.Drawing.Point(151, 58);
            this.btnContentSetFirstContentPageImage.Name = "btnContentSetFirstContentPageImage";
            this.btnContentSetFirstContentPageImage.Size = new System.Drawing.Size(36, 23);
            this.btnContentSetFirstContentPageImage.TabIndex = 9;
            this.btnContentSetFirstContentPageImage.Text = "<<";
            this.btnContentSetFirstContentPageImage.UseVisualStyleBackColor = true;
            this.btnContentSetFirstContentPageImage.Click += new System.EventHandler(this.btnContentSetFirstContentPageImage_Click);
            // 
            // ifpFilesPreview
            // 
            this.ifpFilesPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ifpFilesPreview.FileListCaption = "Pictures selected ( drop files )";
            this.ifpFilesPreview.FileNames = ((System.Collections.Generic.IEnumerable<string>)(resources.GetObject("ifpFilesPreview.FileNames")));
            this.ifpFilesPreview.Location = new System.Drawing.Point(193, 19);
            this.ifpFilesPreview.Name = "ifpFilesPreview";
            this.ifpFilesPreview.SelectedFile = "";
            this.ifpFilesPreview.SelectedFiles = ((System.Collections.Generic.IEnumerable<string>)(resources.GetObject("ifpFilesPreview.SelectedFiles")));
            this.ifpFilesPreview.Size = new System.Drawing.Size(535, 354);
            this.ifpFilesPreview.TabIndex = 8;
            // 
            // tbHtmlFirstImagePrintedPageNumber
            // 
            this.tbHtmlFirstImagePrintedPageNumber.Location = new System.Drawing.Point(16, 219);
            this.tbHtmlFirstImagePrintedPageNumber.Name = "tbHtmlFirstImagePrintedPageNumber";
            this.tbHtmlFirstImagePrintedPageNumber.Size = new System.Drawing.Size(123, 20);
            this.tbHtmlFirstImagePrintedPageNumber.TabIndex = 7;
            this.tbHtmlFirstImagePrintedPageNumber.Text = "1";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(16, 203);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(125, 13);
            this.label5.TabIndex = 6;
            this.label5.Text = "First image page number:";
            // 
            // tbHtmlFirstPrintedPageImage
            // 
            this.tbHtmlFirstPrintedPageImage.AcceptsReturn = true;
            this.tbHtmlFirstPrintedPageImage.Location = new System.Drawing.Point(16, 142);
            this.tbHtmlFirstPrintedPageImage.Name = "tbHtmlFirstPrintedPageImage";
            this.tbHtmlFirstPrintedPageImage.ReadOnly = true;
            this.tbHtmlFirstPrintedPageImage.Size = new System.Drawing.Size(123, 20);
            this.tbHtmlFirstPrintedPageImage.TabIndex = 5;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(16, 126);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(75, 13);
            this.label4.TabIndex = 4;
            this.label4.Text = "Page 1 image:";
            // 
            // tbContentFirstPageImage
            // 
            this.tbContentFirstPageImage.Location = new System.Drawing.Point(16, 60);
            this.tbContentFirstPageImage.Name = "tbContentFirstPageImage";
            this.tbContentFirstPageImage.ReadOnly = true;
            this.tbContentFirstPageImage.Size = new System.Drawing.Size(123, 20);
            this.tbContentFirstPageImage.TabIndex = 3;
            // 
            // tbPrintedPagesPerImage
            // 
            this.tbPrintedPagesPerImage.AcceptsReturn = true;
            this.tbPrintedPagesPerImage.Location = new System.Drawing.Point(16, 269);
            this.tbPrintedPagesPerImage.Name = "tbPrintedPagesPerImage";
            this.tbPrintedPagesPerImage.Size = new System.Drawing.Size(124, 20);
            this.tbPrintedPagesPerImage.TabIndex = 2;
            this.tbPrintedPagesPerImage.Text = "1";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(16, 253);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(116, 13);
            this.label3.TabIndex = 1;
            this.label3.Text = "Pages per page image:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(16, 44);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(126, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "First content page image:";
            // 
            // tpPdf
            // 
            this.tpPdf.Controls.Add(this.cbPdfMakeBW);
            this.tpPdf.Location = new System.Drawing.Point(4, 22);
            this.tpPdf.Name = "tpPdf";
            this.tpPdf.Padding = new System.Windows.Forms.Padding(3);
            this.tpPdf.Size = new System.Drawing.Size(740, 388);
            this.tpPdf.TabIndex = 1;
            this.tpPdf.Text = "PDF settings";
            this.tpPdf.UseVisualStyleBackColor = true;
            // 
            // tpDjvu
            // 
            this.tpDjvu.Controls.Add(this.linkDjvuLibre);
            this.tpDjvu.Controls.Add(label1);
            this.tpDjvu.Controls.Add(this.btnBrowseDjvuLibreDirectory);
            this.tpDjvu.Controls.Add(this.tbDjvuLibrePath);
            this.tpDjvu.Location = new System.Drawing.Point(4, 22);
            this.tpDjvu.Name = "tpDjvu";
            this.tpDjvu.Padding = new System.Windows.Forms.Padding(3);
            this.tpDjvu.Size = new System.Drawing.Size(740, 388);
            this.tpDjvu.TabIndex = 2;
            this.tpDjvu.Text = "DjVu settings";
            this.tpDjvu.UseVisualStyleBackColor = true;
            // 
            // linkDjvuLibre
            // 
            this.linkDjvuLibre.AutoSize = true;
            this.linkDjvuLibre.Location = new System.Drawing.Point(6, 73);
            this.linkDjvuLibre.Name = "linkDjvuLibre";
            this.linkDjvuLibre.Size = new System.Drawing.Size(134, 13);
            this.linkDjvuLibre.TabIndex = 23;
            this.linkDjvuLibre.TabStop = true;
            this.linkDjvuLibre.Text = "Download DjVuLibre library";
            this.linkDjvuLibre.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkDjvuLibre_LinkClicked);
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(6, 18);
            label1.Name = "DjVuLibre";
            label1.Size = new System.Drawing.Size(129, 13);
            label1.TabIndex = 22;
            label1.Text = "DjVuLibre installation path";
            // 
            // btnBrowseDjvuLibreDirectory
            // 
            this.btnBrowseDjvuLibreDirectory.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowseDjvuLibreDirectory.Location = new System.Drawing.Point(711, 31);
            this.btnBrowseDjvuLibreDirectory.Name = "btnBrowseDjvuLibreDirectory";
            this.btnBrowseDjvuLibreDirectory.Size = new System.Drawing.Size(23, 23);
            this.btnBrowseDjvuLibreDirectory.TabIndex = 21;
            this.btnBrowseDjvuLibreDirectory.Text = "..";
            this.btnBrowseDjvuLibreDirectory.UseVisualStyleBackColor = true;
            this.btnBrowseDjvuLibreDirectory.Click += new System.EventHandler(this.btnBrowseDjvuLibreDirectory_Click);
            // 
            // tbDjvuLibrePath
            // 
            this.tbDjvuLibrePath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tbDjvuLibrePath.Location = new System.Drawing.Point(6, 34);
            this.tbDjvuLibrePath.Name = "tbDjvuLibrePath";
            this.tbDjvuLibrePath.Size = new System.Drawing.Size(699, 20);
            this.tbDjvuLibrePath.TabIndex = 20;
            // 
            // errorProvider
            // 
            this.errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider.ContainerControl = this;
            // 
            // cbDjvu
            // 
            this.cbDjvu.AutoSize = true;
            this.cbDjvu.Location = new System.Drawing.Point(166, 76);
            this.cbDjvu.Name = "cbDjvu";
            this.cbDjvu.Size = new System.Drawing.Size(49, 17);
            this.cbDjvu.TabIndex = 25;
            this.cbDjvu.Text = "DjVu";
            this.cbDjvu.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            groupBox1.Location = new System.Drawing.Point(0, 519);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(776, 3);
            groupBox1.TabIndex = 17;
            groupBox1.TabStop = false;
            // 
            // cbPdfMakeBW
            // 
            this.cbPdfMakeBW.AutoSize = true;
            this.cbPdfMakeBW.Location = new System.Drawing.Point(9, 23);
            this.cbPdfMakeBW.Name = "cbPdfMakeBW";
            this.cbPdfMakeBW.Size = new System.Drawing.Size(235, 17);
            this.cbPdfMakeBW.TabIndex = 0;
            this.cbPdfMakeBW.Text = "Make Monochrome (reduces output file size)";
            this.cbPdfMakeBW.UseVisualStyleBackColor = true;
            // 
            // FrmPage4
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(772, 573);
            this.Controls.Add(this.cbDjvu);
            this.Controls.Add(this.tabMain);
            this.Controls.Add(this.cbPdf);
            this.Controls.Add(this.cbBuildHtml);
            this.Controls.Add(this.lblOutputFolder);
            this.Controls.Add(this.btnBrowseDirectory);
            this.Controls.Add(this.tbFolder);
            this.Controls.Add(this.btnBack);
            this.Controls.Add(groupBox1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btnRegister);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FrmPage4";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "TS Reflow - Step 3 of 4: Select output folders";
            this.tabMain.ResumeLayout(false);
            this.tpHtml.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.tpPdf.ResumeLayout(false);
            this.tpPdf.PerformLayout();
            this.tpDjvu.ResumeLayout(false);
            this.tpDjvu.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Fields start as "" so the validator delegate and the properties never see null before a
        /// selection is made.
        /// </summary>
        public FrmPage4(WizardState ws)
        {
            _wizardState = ws;
            _firstContentPageImage = "";
            _firstPrintedPageImage = "";

            _pageModelFileName = "";
            _pageModelFileNameCalculated = "";

            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // The link spans the whole label text and carries the download address as its
            // LinkData, which linkDjvuLibre_LinkClicked opens.
            linkDjvuLibre.Links.Add(0, linkDjvuLibre.Text.Length, Constants.DownloadDjvuLibreLink);
            // The preview only views files: no drop, one selection at a time and no key handling,
            // so SelectedFile names at most one file.
            ifpFilesPreview.AcceptFileDrop = false;
            ifpFilesPreview.MultiSelect = false;
            ifpFilesPreview.ProcessKeys = false;

            // Flags a bad output folder path on tbFolder through errorProvider.
            _validators.AddValidator(new ValidatorTextBoxDirectoryPath(tbFolder, errorProvider));
            // The delegate reads the file list and both fields when the validator calls it. It
            // therefore sees the current selections, not the empty values set above.
            _validators.AddValidator(new Validator_Page4_BookContent(
                                        delegate(out IEnumerable<string> filenames,
                                                out string firstContentPageImageFilename,
                                                out string page1Filename)
                                        {
                                            filenames = ws.PersistState.StateData.Page2_PageImageFiles;
                                            firstContentPageImageFilename = _firstContentPageImage;
                                            page1Filename = _firstPrintedPageImage;
                                        },
                                        tbContentFirstPageImage,
                                        tbHtmlFirstPrintedPageImage,
                                        tbHtmlFirstImagePrintedPageNumber,
                                        tbPrintedPagesPerImage,
                                        cbBuildHtml,
                                        errorProvider));

            // Replaces the caption set in InitializeComponent.
            ifpFilesPreview.FileListCaption = "Original pages images";

            this.Text = Utils.MakeCaption("Step 3 of 4: Select output folders");
        }

        /// <summary>
        /// Stores the full path but shows only the name. For example, "C:\scans\p007.png" shows as
        /// "p007.png".
        /// </summary>
        private void SetFirstContentPageImage(string filename)
        {
            _firstContentPageImage = filename;
            tbContentFirstPageImage.Text = Path.GetFileName(_firstContentPageImage);
        }

        private void SetPage1Image(string filename)
        {
            _firstPrintedPageImage = filename;
            tbHtmlFirstPrintedPageImage.Text = Path.GetFileName(_firstPrintedPageImage);
        }

        /// <summary>
        /// Refreshes the preview from the saved page list. A first content page image that is no
        /// longer in that list is reset to "", and the text box is then redrawn to match. The page
        /// 1 image is not checked this way.
        /// </summary>
        public override void StateLoaded(WizardState state)
        {
            ifpFilesPreview.FileNames = state.PersistState.StateData.Page2_PageImageFiles;
            if (!Utils.EnumStringContains(state.PersistState.StateData.Page2_PageImageFiles, _firstContentPageImage))
                _firstContentPageImage = "";
            SetFirstContentPageImage(_firstContentPageImage);
        }

        public bool PdfProcessAsBW
        {
            get { return cbPdfMakeBW.Checked; }
            set { cbPdfMakeBW.Checked = value; }
        }

        public string DjvuLibrePath
        {
            get { return tbDjvuLibrePath.Text; }
            set { tbDjvuLibrePath.Text = value; }
        }

        public bool IsGenerateDjvu
        {
            get { return cbDjvu.Checked; }
            set { cbDjvu.Checked = value; }
        }

        public string PageModelFileCalculated
        {
            get { return _pageModelFileNameCalculated; }
            set { _pageModelFileNameCalculated = value; }
        }

        public string PageModelFileName
        {
            get { return _pageModelFileName; }
            set { _pageModelFileName = value; }
        }

        /// <summary>
        /// Keeps the text box in step with the field, as SetPage1Image does.
        /// </summary>
        public string HtmlFirstPrintedPageImage
        {
            get { return _firstPrintedPageImage; }
            set { _firstPrintedPageImage = value; tbHtmlFirstPrintedPageImage.Text = Path.GetFileName(_firstPrintedPageImage); }
        }

        /// <summary>
        /// Any text that TryParse rejects (empty, non-numeric or beyond the int range) yields the
        /// default; there is no range check. For example, "12" gives 12, "abc" gives the default
        /// and "-3" gives -3.
        /// </summary>
        public int HtmlOriginalPageNumberOnFirstImage
        {
            get
            {
                int v;
                bool res = Int32.TryParse(tbHtmlFirstImagePrintedPageNumber.Text, out v);
                if (!res)
                    return Defaults.BookContentFirstImagePageNumber;
                return v;
            }
            set { tbHtmlFirstImagePrintedPageNumber.Text = value.ToString(); }
        }

        /// <summary>
        /// Same parsing as HtmlOriginalPageNumberOnFirstImage: text that does not parse gives the
        /// default, and any integer is returned unchanged.
        /// </summary>
        public int HtmlPagesPerImage
        {
            get
            {
                int v;
                bool res = Int32.TryParse(tbPrintedPagesPerImage.Text, out v);
                if (!res)
                    return Defaults.BookContentPagesPerImage;
                return v;
            }
            set { tbPrintedPagesPerImage.Text = value.ToString(); }
        }

        /// <summary>
        /// Unlike SetFirstContentPageImage, the setter does not touch the text box; StateLoaded
        /// redraws it later.
        /// </summary>
        public string FirstContentPageImage
        {
            get { return _firstContentPageImage; }
            set { _firstContentPageImage = value; }
        }

        public bool IsGenerateHtmlBook
        {
            get { return cbBuildHtml.Checked; }
            set { cbBuildHtml.Checked = value; }
        }

        public bool IsGeneratePdf
        {
            get { return cbPdf.Checked; }
            set { cbPdf.Checked = value; }
        }

        /// <summary>
        /// The getter always returns false and the setter discards its value.
        /// </summary>
        public bool IsGeneratePageOverview
        {
            get { return false; }
            set { }
        }

        public string OutputFolder
        {
            get { return tbFolder.Text; }
            set
            {
                // An empty value becomes a default folder beside the first page image. For
                // example, "C:\scans\p001.png" gives Path.Combine("C:\scans",
                // Constants.DefaultOutputFolder). This needs at least one page image in the list,
                // and a null value fails on Length.
                if (value.Length == 0)
                    value = Path.Combine(Path.GetDirectoryName(_wizardState.PersistState.StateData.Page2_PageImageFiles[0]), Constants.DefaultOutputFolder);
                tbFolder.Text = value;
            }
        }

        /// <summary>
        /// The dialog opens at the current folder if one is typed. The text changes only on OK, and
        /// the dialog is disposed either way.
        /// </summary>
        private void btnBrowseDirectory_Click(object sender, System.EventArgs e)
        {
            FolderBrowserDialog fd = new FolderBrowserDialog();
            if (tbFolder.Text.Length > 0)
                fd.SelectedPath = tbFolder.Text;
            if (DialogResult.OK == fd.ShowDialog(this))
                tbFolder.Text = fd.SelectedPath;
            fd.Dispose();
        }

        private void btnContentSetFirstContentPageImage_Click(object sender, EventArgs e)
        {
            // An empty SelectedFile means nothing is selected in the preview; the current choice
            // is then kept.
            string s = ifpFilesPreview.SelectedFile;
            if (s.Length > 0)
                SetFirstContentPageImage(s);
        }

        private void btnContentSetPage1Image_Click(object sender, EventArgs e)
        {
            // Same rule as the first content page button: an empty selection leaves the page 1
            // choice unchanged.
            string s = ifpFilesPreview.SelectedFile;
            if (s.Length > 0)
                SetPage1Image(s);
        }

        private void btnContentClearFirstContentPage_Click(object sender, EventArgs e)
        {
            // Clears both the field and the text box, so the validator delegate then reports "".
            _firstContentPageImage = "";
            tbContentFirstPageImage.Text = "";
        }

        private void btnContentClearPage1Image_Click(object sender, EventArgs e)
        {
            _firstPrintedPageImage = "";
            tbHtmlFirstPrintedPageImage.Text = "";
        }

        /// <summary>
        /// Works like btnBrowseDirectory_Click, but for the DjVuLibre path box.
        /// </summary>
        private void btnBrowseDjvuLibreDirectory_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog fd = new FolderBrowserDialog();
            if (tbDjvuLibrePath.Text.Length > 0)
                fd.SelectedPath = tbDjvuLibrePath.Text;
            if (DialogResult.OK == fd.ShowDialog(this))
                tbDjvuLibrePath.Text = fd.SelectedPath;
            fd.Dispose();
        }

        private void linkDjvuLibre_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Determine which link was clicked within the LinkLabel.
            this.linkDjvuLibre.Links[linkDjvuLibre.Links.IndexOf(e.Link)].Visited = true;

            // Open the target stored in the LinkData property of the link.
            string target = e.Link.LinkData as string;
            // Nothing opens if LinkData is not a string. Otherwise Process.Start hands the address
            // to the shell, which opens it in the default handler.
            if (target != null)
                System.Diagnostics.Process.Start(target);
        }
    }
}
