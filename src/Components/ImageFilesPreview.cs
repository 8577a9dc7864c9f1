/*
 * A Windows Forms user control with a caption above a detail list of image files and a zoomed
 * preview of the selected file on the right. Each list item's Tag is read as that file's path, and
 * FileNames and SelectedFiles read and write the list through those paths. Items come in through
 * Utils.TryAddImageFile from the FileNames setter, from AddFilesFromFolder, or from files and
 * folders dropped on the list. A change of selection reloads the preview, and the Delete key
 * removes the selected items while ProcessKeys is on.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace renvedex
{
    /// <summary>
    /// Captioned list of page image files, in conversion order, with a preview of the selected image
    /// </summary>
    public class ImageFilesPreview : UserControl
    {
        private Label lblCaption;
        private ListView lvFiles;
        private PictureBox pbPreview;
        private bool _processKeys = true;

        public ImageFilesPreview()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Files and folders dropped on the list are added
        /// </summary>
        public bool AcceptFileDrop
        {
            get { return lvFiles.AllowDrop; }
            set { lvFiles.AllowDrop = value; }
        }

        public bool MultiSelect
        {
            get { return lvFiles.MultiSelect; }
            set { lvFiles.MultiSelect = value; }
        }

        /// <summary>
        /// The Delete key removes the selected files
        /// </summary>
        public bool ProcessKeys
        {
            get { return _processKeys; }
            set { _processKeys = value; }
        }

        public string FileListCaption
        {
            get { return lblCaption.Text; }
            set { lblCaption.Text = value; }
        }

        public IEnumerable<string> FileNames
        {
            get
            {
                List<string> files = new List<string>();
                // Paths come back in list order, which is the order the items were added, as a new
                // list that later changes to the control do not touch.
                foreach (ListViewItem item in lvFiles.Items)
                    files.Add((string)item.Tag);
                return files;
            }
            set
            {
                // Setting this replaces every item, so the old selection is lost as well.
                lvFiles.Items.Clear();
                foreach (string file in value)
                    Utils.TryAddImageFile(lvFiles, file, false);
            }
        }

        /// <summary>
        /// "" when none is selected; setting "" clears the selection
        /// </summary>
        public string SelectedFile
        {
            get
            {
                // With MultiSelect on, this returns the first selected item in list order.
                foreach (string file in SelectedFiles)
                    return file;
                return "";
            }
            set { SelectedFiles = new string[] { value }; }
        }

        public IEnumerable<string> SelectedFiles
        {
            get
            {
                // the items keep their selection before the list is created (Mono's SelectedItems is empty then)
                List<string> files = new List<string>();
                foreach (ListViewItem item in lvFiles.Items)
                {
                    if (item.Selected)
                        files.Add((string)item.Tag);
                }
                return files;
            }
            set
            {
                // Every item is visited, so items missing from value are deselected, and an empty
                // sequence clears the selection.
                foreach (ListViewItem item in lvFiles.Items)
                    item.Selected = Utils.EnumStringContains(value, (string)item.Tag);
            }
        }

        public void AddFilesFromFolder(string folder)
        {
            // Only files directly in the folder are listed, not those in subfolders; the default
            // string sort puts "page10.png" before "page2.png".
            string[] files = Directory.GetFiles(folder);
            System.Array.Sort(files);
            foreach (string file in files)
                Utils.TryAddImageFile(lvFiles, file, false);
        }

        private void lvFiles_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The old image is detached from the PictureBox before it is disposed, so the box
            // never holds a disposed image.
            Image old = pbPreview.Image;
            pbPreview.Image = null;
            if (old != null)
                old.Dispose();
            string file = SelectedFile;
            if (file.Length > 0)
            {
                // Image.FromFile keeps the file locked while the image lives, so it is copied into
                // a new Bitmap and released at once.
                using (Image img = Image.FromFile(file))
                    pbPreview.Image = new Bitmap(img);
            }
        }

        private void lvFiles_KeyDown(object sender, KeyEventArgs e)
        {
            if (!_processKeys || e.KeyCode != Keys.Delete)
                return;
            // The selection is copied into an array first, because removing items changes
            // SelectedItems while the loop would still be walking it.
            ListViewItem[] selected = new ListViewItem[lvFiles.SelectedItems.Count];
            lvFiles.SelectedItems.CopyTo(selected, 0);
            foreach (ListViewItem item in selected)
                lvFiles.Items.Remove(item);
        }

        private void lvFiles_DragEnter(object sender, DragEventArgs e)
        {
            // Only file-drop data is accepted, as a copy; anything else shows the no-drop cursor.
            e.Effect = e.Data.GetDataPresent(DataFormats.FileDrop) ? DragDropEffects.Copy : DragDropEffects.None;
        }

        private void lvFiles_DragDrop(object sender, DragEventArgs e)
        {
            // A dropped folder adds its files in sorted order, and single files are tried one by
            // one in the order they were dropped.
            foreach (string path in (string[])e.Data.GetData(DataFormats.FileDrop))
            {
                if (Directory.Exists(path))
                    AddFilesFromFolder(path);
                else
                    Utils.TryAddImageFile(lvFiles, path, false);
            }
        }

        /// <summary>
        /// Docking is applied from the last added control to the first, so the caption takes the
        /// top, then the preview takes the right, and the list fills what is left.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblCaption = new Label();
            this.lvFiles = new ListView();
            this.pbPreview = new PictureBox();
            this.SuspendLayout();
            // 
            // lblCaption
            // 
            this.lblCaption.Dock = DockStyle.Top;
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new Size(400, 18);
            // 
            // lvFiles
            // 
            this.lvFiles.AllowDrop = true;
            this.lvFiles.Columns.Add("Name", 150);
            this.lvFiles.Columns.Add("Size", 60);
            this.lvFiles.Columns.Add("Time", 80);
            this.lvFiles.Dock = DockStyle.Fill;
            this.lvFiles.FullRowSelect = true;
            this.lvFiles.HideSelection = false;
            this.lvFiles.Name = "lvFiles";
            this.lvFiles.View = View.Details;
            this.lvFiles.SelectedIndexChanged += new System.EventHandler(this.lvFiles_SelectedIndexChanged);
            this.lvFiles.KeyDown += new KeyEventHandler(this.lvFiles_KeyDown);
            this.lvFiles.DragEnter += new DragEventHandler(this.lvFiles_DragEnter);
            this.lvFiles.DragDrop += new DragEventHandler(this.lvFiles_DragDrop);
            // 
            // pbPreview
            // 
            this.pbPreview.BorderStyle = BorderStyle.FixedSingle;
            this.pbPreview.Dock = DockStyle.Right;
            this.pbPreview.Name = "pbPreview";
            this.pbPreview.Size = new Size(220, 300);
            this.pbPreview.SizeMode = PictureBoxSizeMode.Zoom;
            // 
            // ImageFilesPreview
            // 
            this.Controls.Add(this.lvFiles);
            this.Controls.Add(this.pbPreview);
            this.Controls.Add(this.lblCaption);
            this.Name = "ImageFilesPreview";
            this.Size = new Size(500, 300);
            this.ResumeLayout(false);
        }
    }
}
