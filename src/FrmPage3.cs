/*
 * Wizard step that gathers conversion settings: PC screen size, target device display, rotation,
 * text zoom, margins, an image-size filter and pages excluded from reflow. It then previews what
 * the model page will produce. Loading the model page image runs a Segmenter that finds regions
 * and word samples, shown with a progress panel. Opening the result tab runs a Renderer, but only
 * when the parameters built from the UI differ from the last render. The host sets the public
 * properties first and then calls StateLoaded. The _calculating flag blocks ValidateData while
 * either background job is running.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Versioning;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Collections.Generic;

namespace renvedex {
public class FrmPage3: FrmBase {
	private System.ComponentModel.IContainer components;
	private System.Windows.Forms.Button btnBack;
	private System.Windows.Forms.Button btnCancel;
	private System.Windows.Forms.Button btnNext;
	private System.Windows.Forms.Button btnRegister;
	private System.Windows.Forms.TabControl tabMain;
	private System.Windows.Forms.TabPage tabPage1;
	private System.Windows.Forms.TabPage tabPage2;
	private System.Windows.Forms.TabPage tpResultPreview;
	private System.Windows.Forms.GroupBox groupBox2;
	private System.Windows.Forms.Label lblXDpi;
	private System.Windows.Forms.Label lblXPixels;
	private System.Windows.Forms.Label label1;
	private System.Windows.Forms.Label lblYDpi;
	private System.Windows.Forms.Label lblYPixels;
	private System.Windows.Forms.Label label8;
	private System.Windows.Forms.GroupBox groupBox3;
	private System.Windows.Forms.Label label9;
	private System.Windows.Forms.Label lblOriginalYDpi;
	private System.Windows.Forms.Label lblOriginalHeightMm;
	private System.Windows.Forms.Label lblOriginalHeightPx;
	private System.Windows.Forms.Label label13;
	private System.Windows.Forms.Label lblOriginalXDpi;
	private System.Windows.Forms.Label lblOriginalWidthMm;
	private System.Windows.Forms.Label lblOriginalWidthPx;
	private System.Windows.Forms.Label label17;
	private System.Windows.Forms.TextBox tbPageModelFile;
	private System.Windows.Forms.Label lblOriginalColorInfo;
	private System.Windows.Forms.Label label18;
	private System.Windows.Forms.GroupBox groupBox5;
	private System.Windows.Forms.Label label20;
	private System.Windows.Forms.TextBox tbTargetWidthPx;
	private System.Windows.Forms.Label label21;
	private System.Windows.Forms.ComboBox cmbTargetDeviceModel;
	private System.Windows.Forms.Label label28;
	private System.Windows.Forms.Label lblTargetYDpi;
	private System.Windows.Forms.Label label25;
	private System.Windows.Forms.TextBox tbTargetHeighMm;
	private System.Windows.Forms.Label label26;
	private System.Windows.Forms.TextBox tbTargetHeightPx;
	private System.Windows.Forms.Label label27;
	private System.Windows.Forms.Label lblTargetXDpi;
	private System.Windows.Forms.Label label22;
	private System.Windows.Forms.TextBox tbTargetWidthMm;
	private System.Windows.Forms.Label label33;
	private System.Windows.Forms.Label label30;
	private System.Windows.Forms.TextBox tbTextZoom;
	private System.Windows.Forms.PictureBox pbPrevieText;
	private System.Windows.Forms.Label label29;
	private System.Windows.Forms.CheckBox cbOriginalActualPixels;
	private System.Windows.Forms.PictureBox pbPreviewOriginal;
	private System.Windows.Forms.ComboBox cmbTargetRotationAngle;
	private System.Windows.Forms.Label label34;
	private System.Windows.Forms.TextBox tbMargins;
	private System.Windows.Forms.Label label35;
	private System.Windows.Forms.Button btnAddDevice;
	private System.Windows.Forms.Panel pnlProgress;
	private System.Windows.Forms.GroupBox grpProgress;
	private System.Windows.Forms.Label lblOverall;
	private System.Windows.Forms.ProgressBar pbarOverall;
	private System.Windows.Forms.Label lblCurrentOperation;
	private System.Windows.Forms.ProgressBar pbarCurrentOperation;
	private System.Windows.Forms.Label label2;
	private System.Windows.Forms.TextBox tbPcDispHeightMm;
	private System.Windows.Forms.Label label3;
	private System.Windows.Forms.TextBox tbPcDispWidthMm;
	private System.Windows.Forms.Panel pnlProgressRendering;
	private System.Windows.Forms.GroupBox groupBox6;
	private System.Windows.Forms.Label lblOverallRenderer;
	private System.Windows.Forms.ProgressBar pbarOverallRender;
	private System.Windows.Forms.Label lblCurrentOperationRender;
	private System.Windows.Forms.ProgressBar pbarCurrentOperationRender;
	private System.Windows.Forms.Panel pnlResultMainContent;
	private System.Windows.Forms.CheckBox cbResultActualPixels;
	private System.Windows.Forms.PictureBox pbPreviewResult;
	private System.Windows.Forms.ComboBox cmbPage;
	private System.Windows.Forms.CheckBox cbReadPosition;
	private System.Windows.Forms.TabControl tabControl1;
	private System.Windows.Forms.TabPage tabPage3;
	private System.Windows.Forms.TabPage tabPage4;
	private System.Windows.Forms.Label label4;
	private System.Windows.Forms.PictureBox pbImageFilter;
	private System.Windows.Forms.CheckBox cbEnableImageFilter;
	private System.Windows.Forms.Label label5;
	private System.Windows.Forms.TextBox tbImageFilterWidth;
	private System.Windows.Forms.Label label10;
	private System.Windows.Forms.Label label11;
	private System.Windows.Forms.Label label12;
	private System.Windows.Forms.TextBox tbImageFilterHeight;
	private System.Windows.Forms.Label label7;
	private System.Windows.Forms.Label label6;
	private System.Windows.Forms.TabPage tabPage5;
	private System.Windows.Forms.GroupBox groupBox4;
	private System.Windows.Forms.CheckBox cbRegionsImages;
	private System.Windows.Forms.CheckBox cbRegionsWords;
	private System.Windows.Forms.CheckBox cbRegionsLines;
	private System.Windows.Forms.CheckBox cbRegionsParagraphs;
	private System.Windows.Forms.CheckBox cbRegionsColumns;
	private System.Windows.Forms.CheckBox cbConnectCenters;
	private System.Windows.Forms.Label label15;
	private System.Windows.Forms.NumericUpDown nudNumOfRegions;
	private System.Windows.Forms.CheckBox cbRegionsShow;
	private System.Windows.Forms.TabPage tabPage6;
	private ImageFilesPreview ifpFilesPreview;
	private System.Windows.Forms.Button btnClearSelection;
	private System.Windows.Forms.ErrorProvider errorProvider;
	private System.Windows.Forms.CheckBox cbAlignWidth;
	private System.Windows.Forms.CheckBox cbUniteWords;
	/// <summary>
	/// Physical size of the PC monitor in millimetres. Margin drawing, sample drawing and the
	/// screen DPI shown on the page all depend on this value.
	/// </summary>
	private System.Drawing.Size _pcDispSizeMM = Constants.DisplayAsusR1E;
	private string _pageModelFileName;
	/// <summary>
	/// Image file the current regions and word samples were computed from. StateLoaded compares it
	/// with PageModelFile to decide whether segmentation must run again; the empty start value
	/// differs from any real file name.
	/// </summary>
	private string _pageModelFileNameCalculated = "";
	/// <summary>
	/// Word regions produced by the segmenter. They are drawn in the text preview at the current
	/// zoom.
	/// </summary>
	private List<SRegion> _wordSamples;
	/// <summary>
	/// Working region list used for painting, filtering and rendering. When "Unite word segments"
	/// applies, UniteWordsAndSetRegions replaces it with a merged copy of _regionsOriginal.
	/// </summary>
	private List<SRegion> _regions;
	/// <summary>
	/// Regions as delivered by the segmenter. They are kept unmodified so word uniting can always
	/// be redone from the same input.
	/// </summary>
	private List<SRegion> _regionsOriginal;

	/// <summary>
	/// Parameters of the last finished render, or null before any render. RenderedResultIsInvalid
	/// compares against it to skip re-rendering.
	/// </summary>
	private Renderer.InfoRender _renderResults;
	/// <summary>
	/// Excluded page files handed in through ExceptionsFiles. They are applied to the preview list
	/// only in StateLoaded, after its file names are loaded.
	/// </summary>
	private IEnumerable<string> _exceptionsPagesFileNames;
	private WizardState _wizardState;

	/// <summary>
	/// Text zoom value paired with its validator, so TextZoomPercents can fall back to the default
	/// when the text box holds an invalid number.
	/// </summary>
	private UIValue<int> _valueTextZoom;

	/// <summary>
	/// Image regions the current filter accepts, shown in the image filter preview. The list is
	/// cleared and refilled in place, never replaced.
	/// </summary>
	private List<SRegion> _filteredImagesSamples = new List<SRegion>();

	private FilterImages _imageFilter = new FilterImages(false);

	/// <summary>
	/// Raised only while the ImagesFilter setter pushes filter values into the controls.
	/// </summary>
	private bool _loading;
	/// <summary>
	/// True from the start of segmentation or rendering until its finished handler runs. While set,
	/// ValidateData returns false so the wizard cannot move on.
	/// </summary>
	private bool _calculating;

	public FrmPage3(WizardState ws) {
		_wizardState = ws;
		// The combo boxes and validators below refer to controls created here, so this call must
		// come first.
		InitializeComponent();

		cmbTargetRotationAngle.SelectedIndex = 0;
		// Index 0 is the designer's plain "Not specified" string rather than a DeviceInfo. The
		// selection handler therefore leaves the target display text boxes unchanged.
		cmbTargetDeviceModel.SelectedIndex = 0;

		ifpFilesPreview.AcceptFileDrop = false;
		ifpFilesPreview.MultiSelect = true;
		ifpFilesPreview.ProcessKeys = false;
		ifpFilesPreview.FileListCaption = "Don't reflow for selected:";

		Text = Utils.MakeCaption("Step 2 of 4: Setup conversion parameters");

		// Each validator is registered with the base form's _validators, so base.ValidateData
		// checks all of them together.
		_validators.AddValidator(new ValidatorTextboxInt(tbPcDispWidthMm, errorProvider, new PcDisplaySizeWidthMmValidator(null)));
		_validators.AddValidator(new ValidatorTextboxInt(tbPcDispHeightMm, errorProvider, new PcDisplaySizeHeightMmValidator(null)));

		_validators.AddValidator(new ValidatorTextboxInt(tbTargetWidthMm, errorProvider, new TargetDisplaySizeWidthMmValidator(null)));
		_validators.AddValidator(new ValidatorTextboxInt(tbTargetHeighMm, errorProvider, new TargetDisplaySizeHeightMmValidator(null)));
		_validators.AddValidator(new ValidatorTextboxInt(tbTargetWidthPx, errorProvider, new TargetDisplaySizeWidthPxValidator(null)));
		_validators.AddValidator(new ValidatorTextboxInt(tbTargetHeightPx, errorProvider, new TargetDisplaySizeHeightPxValidator(null)));

		_valueTextZoom = new UIValue<int>(Defaults.Init_Page3_TextGrowPercents, new ValidatorTextboxInt(tbTextZoom, errorProvider, new TextZoomValidator(null)));
		_validators.AddValidator(_valueTextZoom);

		// The margins validator pulls its input through GetMarginsData on demand, so it always
		// checks against the rotated target display as it is at that moment.
		_validators.AddValidator(new Validator_Page3_Margins(GetMarginsData, errorProvider, tbMargins));

		_validators.AddValidator(new Validator_Page3_ImageFilter(cbEnableImageFilter, tbImageFilterWidth, tbImageFilterHeight, errorProvider));
	}

	/// <summary>
	/// Callback for Validator_Page3_Margins. It returns the raw margin text and the target display
	/// after applying the selected rotation.
	/// </summary>
	private void GetMarginsData(out string marginsStr, out DisplayInfo rotatedTargetDisplay) {
		marginsStr = tbMargins.Text;
		rotatedTargetDisplay = Utils.RotateDisplay(TargetDisplay, TargetRotationAngleCCWPositive);
	}

	private DisplayInfo GetRotatedTargetDisplay() {
		return Utils.RotateDisplay(TargetDisplay, TargetRotationAngleCCWPositive);
	}

	public bool IsAlignWidth {
		get { return cbAlignWidth.Checked; }
		set { cbAlignWidth.Checked = value; }
	}

	public bool IsUniteWords {
		get { return cbUniteWords.Checked; }
		set { cbUniteWords.Checked = value; }
	}

	#region Interface properties
	public string PageModelFile {
		get { return _pageModelFileName; }
		set {
			_pageModelFileName = value;
			// Only the file name is shown; _pageModelFileName keeps the full path.
			tbPageModelFile.Text = new FileInfo(value).Name;

			// The image is decoded from an in-memory copy of the file bytes, not opened from the
			// file path. It becomes the original preview image and is also what ModelPageBitmap
			// returns.
			Bitmap bmp = (System.Drawing.Bitmap)Image.FromStream(new MemoryStream(File.ReadAllBytes(value)));
			Utils.BitmapInfo bi = Utils.GetBitmapInfo(bmp);
			lblOriginalWidthPx.Text = bi.Width.ToString() + " px";
			lblOriginalWidthMm.Text = bi.WidthMm.ToString() + " mm";
			lblOriginalXDpi.Text = bi.XDpi.ToString() + " dpi";

			lblOriginalHeightPx.Text = bi.Height.ToString() + " px";
			lblOriginalHeightMm.Text = bi.HeightMm.ToString() + " mm";
			lblOriginalYDpi.Text = bi.YDpi.ToString() + " dpi";

			lblOriginalColorInfo.Text = bi.PixelFormatStr;
			Image old = pbPreviewOriginal.Image;
			pbPreviewOriginal.Image = bmp;
			// The previous image is disposed only after the new one is assigned, so the picture
			// box never holds a disposed bitmap.
			if (old != null) old.Dispose();
		}
	}

	public string PageModelFileCalculated {
		get { return _pageModelFileNameCalculated; }
		set { _pageModelFileNameCalculated = value; }
	}

	/// <summary>
	/// The getter returns the original segmenter regions, not the possibly merged _regions. The
	/// setter copies the input into both lists so they start identical.
	/// </summary>
	public IEnumerable<SRegion> Regions {
		get { return _regionsOriginal; }
		set {
			_regionsOriginal = new List<SRegion>(value);
			_regions = new List<SRegion>(value);
		}
	}

	public IEnumerable<SRegion> WordSamples {
		get { return _wordSamples; }
		set {
			_wordSamples = new List<SRegion>(value);
		}
	}

	/// <summary>
	/// Maps the rotation combo index to degrees: 0, 90, 180 and 270 for indexes 0 to 3. The setter
	/// also accepts negative angles, so -90 selects index 3 (270) and -270 selects index 1. Any
	/// other value leaves the selection unchanged.
	/// </summary>
	public int TargetRotationAngleCCWPositive {
		get {
			int angle = 0;
			switch (cmbTargetRotationAngle.SelectedIndex) {
				case 0: angle = 0; break;
				case 1: angle = 90; break;
				case 2: angle = 180; break;
				case 3: angle = 270; break;
			}
			return angle;
		}
		set {
			switch (value) {
				case 0: cmbTargetRotationAngle.SelectedIndex = 0; break;
				case 90: cmbTargetRotationAngle.SelectedIndex = 1; break;
				case 180: cmbTargetRotationAngle.SelectedIndex = 2; break;
				case 270: cmbTargetRotationAngle.SelectedIndex = 3; break;
				case -90: cmbTargetRotationAngle.SelectedIndex = 3; break;
				case -180: cmbTargetRotationAngle.SelectedIndex = 2; break;
				case -270: cmbTargetRotationAngle.SelectedIndex = 1; break;
				default: break;
			}
		}
	}

	/// <summary>
	/// Reads the PC display millimetres from the text boxes. It refreshes the screen pixel and DPI
	/// labels only when the size changed or forceUpdate is set. If either box does not parse, the
	/// exception is swallowed and the previous size and labels stay.
	/// </summary>
	public void UpdateScreenDpi(bool forceUpdate) {
		try {
			int wMm = Convert.ToInt32(tbPcDispWidthMm.Text);
			int hMm = Convert.ToInt32(tbPcDispHeightMm.Text);
			if (_pcDispSizeMM.Width != wMm || _pcDispSizeMM.Height != hMm || forceUpdate) {
				_pcDispSizeMM.Width = wMm;
				_pcDispSizeMM.Height = hMm;
				// The text preview is redrawn because its margin box and samples are scaled by
				// _pcDispSizeMM.
				pbPrevieText.Invalidate();

				Screen s;
				Point dpi = Utils.GetScreenDpi(this, _pcDispSizeMM, out s);
				lblXPixels.Text = s.Bounds.Width.ToString() + " px";
				lblYPixels.Text = s.Bounds.Height.ToString() + " px";
				lblXDpi.Text = dpi.X.ToString() + " dpi";
				lblYDpi.Text = dpi.Y.ToString() + " dpi";
			}
		} catch {
		}
	}

	public Size PcDispSizeMm {
		get { return _pcDispSizeMM; }
		set {
			_pcDispSizeMM = value;
			tbPcDispWidthMm.Text = value.Width.ToString();
			tbPcDispHeightMm.Text = value.Height.ToString();

			UpdateScreenDpi(false);
		}
	}

	/// <summary>
	/// The getter builds a DisplayInfo from the four target text boxes and refreshes the DPI labels
	/// as a side effect. The setter writes the boxes, and each write also fires
	/// tbTargetDisplay_TextChanged.
	/// </summary>
	public DisplayInfo TargetDisplay {
		get {
			DisplayInfo ti;
			UpdateTargetDisplayDpi(out ti);
			return ti;
		}
		set {
			tbTargetWidthPx.Text = value.WidthPixels.ToString();
			tbTargetWidthMm.Text = value.WidthMm.ToString();
			tbTargetHeightPx.Text = value.HeightPixels.ToString();
			tbTargetHeighMm.Text = value.HeightMm.ToString();
			DisplayInfo ti;
			UpdateTargetDisplayDpi(out ti);
		}
	}

	/// <summary>
	/// DPI is pixels times Constants.MmPerInch divided by millimetres, truncated to int. A zero or
	/// unparsable millimetre value ends in the swallowed exception. Fields filled before the
	/// failure keep their parsed values, and the rest stay at DisplayInfo defaults.
	/// </summary>
	private void UpdateTargetDisplayDpi(out DisplayInfo info) {
		info = new DisplayInfo();
		try {
			info.WidthPixels = Convert.ToInt32(tbTargetWidthPx.Text);
			info.WidthMm = Convert.ToInt32(tbTargetWidthMm.Text);
			info.HeightPixels = Convert.ToInt32(tbTargetHeightPx.Text);
			info.HeightMm = Convert.ToInt32(tbTargetHeighMm.Text);

			lblTargetXDpi.Text = ((int)(info.WidthPixels * Constants.MmPerInch / info.WidthMm)).ToString() + " dpi";
			lblTargetYDpi.Text = ((int)(info.HeightPixels * Constants.MmPerInch / info.HeightMm)).ToString() + " dpi";
		} catch {
		}
	}

	public IEnumerable<DeviceInfo> DeviceLibrary {
		get {
			List<DeviceInfo> list = new List<DeviceInfo>();
			foreach (DeviceInfo item in cmbTargetDeviceModel.Items) {
				list.Add(item);
			}
			return list;
		}
		set {
			cmbTargetDeviceModel.Items.Clear();
			foreach (DeviceInfo info in value) {
				cmbTargetDeviceModel.Items.Add(info);
			}
		}
	}

	public string SelectedDeviceModel {
		get {
			int index = cmbTargetDeviceModel.SelectedIndex;
			if (index < 0) {
				return Constants.DeviceModelNotSpecified;
			}
			// The designer adds a plain string item, so the type check makes that entry report
			// DeviceModelNotSpecified instead of a model name.
			if (cmbTargetDeviceModel.Items[index] is DeviceInfo) {
				DeviceInfo info = (DeviceInfo)cmbTargetDeviceModel.Items[index];
				return info.ModelName;
			}
			else {
				return Constants.DeviceModelNotSpecified;
			}
		}
		set {
			// Model names are matched case-insensitively by lowercasing both sides. The first
			// match becomes selected, and if nothing matches the selection stays as it was.
			string value_s = value.ToLower();
			foreach (DeviceInfo item in cmbTargetDeviceModel.Items) {
				if (item.ModelName.ToLower() == value_s) {
					cmbTargetDeviceModel.SelectedItem = item;
					break;
				}
			}
		}
	}

	/// <summary>
	/// If validation fails, the getter returns the validator's default instead of the typed text,
	/// so drawing code always receives a usable percentage.
	/// </summary>
	public int TextZoomPercents {
		get {
			int v = _valueTextZoom.DefaultValue;
			if (_valueTextZoom.Validate()) {
				v = int.Parse(tbTextZoom.Text);
			}
			return v;
		}
		set {
			tbTextZoom.Text = value.ToString();
		}
	}
	public string Margins {
		get {
			return tbMargins.Text;
		}
		set {
			tbMargins.Text = value;
		}
	}

	public bool ResultPreviewActualPixels {
		get { return cbResultActualPixels.Checked; }
		set { cbResultActualPixels.Checked = value; }
	}

	public bool ResultPreviewReadPosition {
		get { return cbReadPosition.Checked; }
		set { cbReadPosition.Checked = value; }
	}

	/// <summary>
	/// The getter first copies the text boxes and check box into _imageFilter, so callers get the
	/// values as they stand in the UI.
	/// </summary>
	public FilterImages ImagesFilter {
		get {
			UpdateImageFilterFromUI(false);
			return _imageFilter;
		}
		set {
			_loading = true;
			_imageFilter = value;
			// A minimum of zero or less shows as an empty box, matching UpdateImageFilterFromUI,
			// which reads an empty box back as 0.
			if (_imageFilter.MinTargetWidthPixels > 0) {
				tbImageFilterWidth.Text = _imageFilter.MinTargetWidthPixels.ToString();
			} else {
				tbImageFilterWidth.Text = "";
			}
			if (_imageFilter.MinTargetHeightPixels > 0) {
				tbImageFilterHeight.Text = _imageFilter.MinTargetHeightPixels.ToString();
			} else {
				tbImageFilterHeight.Text = "";
			}
			cbEnableImageFilter.Checked = _imageFilter.Enabled;
			if (_imageFilter.Enabled) {
				// Samples are rebuilt only for an enabled filter. This runs against _regions, so
				// it depends on Regions having been set before.
				BuildFilteredImagesSamples(_regions, _filteredImagesSamples, _imageFilter);
			}
			_loading = false;
		}
	}

	/// <summary>
	/// The getter returns the live selection of the preview control, while the setter only stores
	/// the list for StateLoaded to apply later.
	/// </summary>
	public IEnumerable<string> ExceptionsFiles {
		get {
			return ifpFilesPreview.SelectedFiles;
		}
		set {
			_exceptionsPagesFileNames = value;
		}
	}
	#endregion

	#region UI utility functions

	/// <summary>
	/// Draws the margin rectangle in the text preview. Margins are entered in millimetres as "left,
	/// top, right, bottom". Left and right are converted with screen pixels per PC-display
	/// millimetre horizontally, top and bottom vertically. Example: 10 mm on a 1280 px wide screen
	/// whose width is set to 320 mm gives 10 * 1280 / 320 = 40 px. Multiplying before dividing
	/// keeps the integer result from truncating to zero.
	/// </summary>
	private void DrawMarginBox(Graphics g) {
		string[] strs = tbMargins.Text.Split(new char[] { ',' });
		// Anything other than exactly four comma-separated parts draws no box. A part that is not
		// a number throws, and pbPreviewText_Paint catches it.
		if (strs.Length != 4) return;

		Screen s = Screen.FromControl(this);
		int[] mPixels = new int[4];
		for (int i = 0; i < 4; i++) {
			if (i == 0 || i == 2) {
				mPixels[i] = Convert.ToInt32(strs[i]) * s.Bounds.Width / _pcDispSizeMM.Width;
			} else {
				mPixels[i] = Convert.ToInt32(strs[i]) * s.Bounds.Height / _pcDispSizeMM.Height;
			}
		}

		Rectangle rect = pbPrevieText.ClientRectangle;
		int w = rect.Width;
		int h = rect.Height;
		rect.X += mPixels[0];
		rect.Y += mPixels[1];
		rect.Width = w - mPixels[0] - mPixels[2];
		rect.Height = h - mPixels[1] - mPixels[3];
		g.DrawRectangle(Pens.Black, rect);
	}

	/// <summary>
	/// Gives the preview size for a display. With usePhysical, the display's millimetres are
	/// converted to PC screen pixels using the DPI from _pcDispSizeMM, so the preview matches the
	/// device's real size. Otherwise it uses the device's own pixel counts.
	/// </summary>
	private Rectangle GetPhysicalRectOnScreen(
		DisplayInfo targetDisplay,
		bool usePhysical) {
		Rectangle wnd;
		if (usePhysical) {
			Point dpi = GetScreenDpi();
			wnd = new Rectangle(
				0,
				0,
				(int)(targetDisplay.WidthMm / Constants.MmPerInch * dpi.X),
				(int)(targetDisplay.HeightMm / Constants.MmPerInch * dpi.Y)
			);
		} else {
			wnd = new Rectangle(
				0,
				0,
				targetDisplay.WidthPixels,
				targetDisplay.HeightPixels
			);
		}
		return wnd;
	}

	/// <summary>
	/// Shows the selected rendered page in the result preview. The old image is disposed first, and
	/// an empty selection leaves the box blank.
	/// </summary>
	private void UpdatePageImage() {
		Image old = pbPreviewResult.Image;
		pbPreviewResult.Image = null;
		if (old != null) old.Dispose();
		if (cmbPage.SelectedIndex < 0) {
			pbPreviewResult.Image = null;
			return;
		}

		Utils.NamedBitmap nb = (Utils.NamedBitmap)cmbPage.Items[cmbPage.SelectedIndex];
		int renderedWidth = nb.Bmp.Width, renderedHeight = nb.Bmp.Height, t;

		int angle = TargetRotationAngleCCWPositive;
		// For 90 or 270 degrees the page bitmap's width and height are swapped before working out
		// its physical size.
		if (angle == 90 || angle == 270) {
			t = renderedWidth;
			renderedWidth = renderedHeight;
			renderedHeight = t;
		}

		DisplayInfo finalTarget = TargetDisplay;
		DisplayInfo docBitmap = new DisplayInfo(renderedWidth, renderedHeight, 1, 1);
		// Millimetres are scaled in proportion to the target display. Example: a target 600 px and
		// 90 mm wide with a 1200 px wide page gives 90 * 1200 / 600 = 180 mm.
		docBitmap.WidthMm = (int)((double)finalTarget.WidthMm * docBitmap.WidthPixels / finalTarget.WidthPixels);
		docBitmap.HeightMm = (int)((double)finalTarget.HeightMm * docBitmap.HeightPixels / finalTarget.HeightPixels);

		DisplayInfo rotatedTargetDevice = (cbReadPosition.Checked) ?
			Utils.RotateDisplay(docBitmap, TargetRotationAngleCCWPositive) : docBitmap;

		// The check box is inverted: unchecked "Actual pixels" asks for a physical-size preview.
		Rectangle wnd = GetPhysicalRectOnScreen(rotatedTargetDevice, !cbResultActualPixels.Checked);

		pbPreviewResult.Image = Utils.DrawBmpRotated(wnd.Width, wnd.Height, nb.Bmp, TargetRotationAngleCCWPositive, cbReadPosition.Checked);
	}

	private void pbPreviewOriginal_Paint(object sender, PaintEventArgs e) {
		if (cbRegionsShow.Checked == false) return;

		// Overlays _regions, the possibly word-united list, filtered by the visualization check
		// boxes and region limit.
		PainterRegions.DrawRegionsOnPictureBox(e.Graphics, pbPreviewOriginal, _regions, RegionsFilterFromUI(), cbConnectCenters.Checked);
	}

	private FilterRegions RegionsFilterFromUI() {
		return new FilterRegions() {
			NumOfRegions = (int)nudNumOfRegions.Value,
			ShowColumns = cbRegionsColumns.Checked,
			ShowParagraphs = cbRegionsParagraphs.Checked,
			ShowLines = cbRegionsLines.Checked,
			ShowWords = cbRegionsWords.Checked,
			ShowImages = cbRegionsImages.Checked,
		};
	}

	/// <summary>
	/// Any drawing exception is swallowed so a half-typed margin or zoom value cannot break
	/// painting.
	/// </summary>
	private void pbPreviewText_Paint(object sender, PaintEventArgs e) {
		try {
			DrawMarginBox(e.Graphics);
			if (_wordSamples != null) {
				Utils.DrawSamples(pbPrevieText, _pcDispSizeMM, e.Graphics, _wordSamples, ModelPageBitmap, false, TextZoomPercents);
			}
		} catch {
		}
	}

	private void pbImageFilter_Paint(object sender, PaintEventArgs e) {
		try {
			// Passing true rebuilds the sample list when the size limits changed since the last
			// paint.
			UpdateImageFilterFromUI(true);
			if (_filteredImagesSamples != null) {
				Utils.DrawSamples(pbImageFilter, _pcDispSizeMM, e.Graphics, _filteredImagesSamples, ModelPageBitmap, true, TextZoomPercents);
			}
		} catch {
		}
	}

	private void tbImageFilter_TextChanged(object sender, EventArgs e) {
		pbImageFilter.Invalidate();
	}
	#endregion


	/// <summary>
	/// Shared handler for every region visualization check box and the region count box; it only
	/// triggers a repaint.
	/// </summary>
	private void regions_CheckedChanged(object sender, EventArgs e) {
		pbPreviewOriginal.Invalidate();
	}

	#region UI events
	private void btnAddDevice_Click(object sender, EventArgs e) {
		// The dialog starts from the current target display values. An accepted device is appended
		// to the list but not selected.
		FrmAddDevice fd = new FrmAddDevice(TargetDisplay);
		if (DialogResult.OK == fd.ShowDialog(this)) {
			cmbTargetDeviceModel.Items.Add(fd.Device);
		}
	}

	private void cmbTargetDeviceModel_SelectedIndexChanged(object sender, EventArgs e) {
		int index = cmbTargetDeviceModel.SelectedIndex;
		if (index < 0) {
			return;
		}
		if (cmbTargetDeviceModel.Items[index] is DeviceInfo) {
			DeviceInfo info = (DeviceInfo)cmbTargetDeviceModel.Items[index];
			// Assigning TargetDisplay rewrites the four target text boxes from the chosen device.
			TargetDisplay = info.Display;
		}
	}

	private void tbMargins_TextChanged(object sender, EventArgs e) {
		pbPrevieText.Invalidate();
	}

	private void tbTextZoom_TextChanged(object sender, EventArgs e) {
		try {
			if (_valueTextZoom.Validate()) {
				pbPrevieText.Invalidate();
			}
		} catch {
		}
	}

	/// <summary>
	/// Also wired to the height box. Nothing happens until both boxes contain text.
	/// </summary>
	private void tbPcDispWidthMm_TextChanged(object sender, EventArgs e) {
		if (tbPcDispWidthMm.Text.Length == 0 || tbPcDispHeightMm.Text.Length == 0) return;
		UpdateScreenDpi(false);
	}

	private void tabMain_SelectedIndexChanged(object sender, EventArgs e) {
		// Index 2 is the "Result preview" tab, the third page added to tabMain. Rendering starts
		// only when RenderedResultIsInvalid reports that the UI parameters differ from
		// _renderResults.
		if (tabMain.SelectedIndex == 2) {
			Renderer.InfoRender renderParamsFromUI;
			bool invalid = RenderedResultIsInvalid(out renderParamsFromUI);
			if (invalid) {
				_calculating = true;
				// need to render?
				Renderer r = new Renderer();
				r.OverallStarted += new Renderer.OverallStartedHandler(renderer_OverallStarted);
				r.OverallFinished += new Renderer.OverallFinishedHangler(renderer_OverallFinished);
				r.OverallProgressChanged += new Renderer.OverallProgressChangedHandler(renderer_OverallProgressChanged);
				r.OperationStarted += new Renderer.OperationStartedHandler(renderer_OperationStarted);
				r.OperationProgressChanged += new Renderer.OperationProgressChangedHandler(renderer_OperationProgressChanged);
				// The progress handlers attached above drive pnlProgressRendering.
				// renderer_OverallFinished stores the result and clears _calculating.
				r.RenderPages(this, renderParamsFromUI, null);
			} else {
				cmbPage.Focus();
			}
		}
	}

	private void cmbPage_SelectedIndexChanged(object sender, EventArgs e) {
		UpdatePageImage();
	}

	private void cbPrevieParams_CheckedChanged(object sender, EventArgs e) {
		UpdatePageImage();
		cmbPage.Focus();
	}

	private void cbImageFilter_CheckedChanged(object sender, EventArgs e) {
		EnableImageFilterControls(cbEnableImageFilter.Checked);
		pbImageFilter.Invalidate();
	}
	#endregion

	#region Progress of operations
	private void segmenter_OperationProgressChanged(string operationName, int operationPercents) {
		pbarCurrentOperation.Value = operationPercents;
	}

	private void segmenter_OperationStarted(string operationName) {
		lblCurrentOperation.Text = "Current operation: " + operationName;
	}

	private void segmenter_OverallProgressChanged(int overallPercents) {
		pbarOverall.Value = overallPercents;
	}

	private void segmenter_OverallStarted() {
		lblOverall.Text = "Overall progress: analyzing page image";
		pbarOverall.Value = 0;
		lblCurrentOperation.Text = "Current operation: initializing";
		pbarCurrentOperation.Value = 0;
		ShowProgress(true);
	}

	/// <summary>
	/// Runs when segmentation ends. Regions must be set before UniteWordsAndSetRegions, which reads
	/// _regionsOriginal. Recording pageImageFile lets StateLoaded skip re-segmentation of the same
	/// file. The image filter samples here come from the raw regions list, not the united one.
	/// </summary>
	private void segmenter_OverallFinished(
		string pageImageFile,
		string regionsFile,
		IEnumerable<SRegion> regions,
		IEnumerable<SRegion> wordSamples) {
		this.Regions = regions;
		UniteWordsAndSetRegions();
		this.WordSamples = wordSamples;
		_pageModelFileNameCalculated = pageImageFile;
		BuildFilteredImagesSamples(regions, _filteredImagesSamples, _imageFilter);
		ShowMainContent(true);
		_calculating = false;
	}

	private void renderer_OperationProgressChanged(string operationName, int operationPercents) {
		pbarCurrentOperationRender.Value = operationPercents;
	}

	private void renderer_OperationStarted(string operationName) {
		lblCurrentOperationRender.Text = "Current operation: " + operationName;
	}

	private void renderer_OverallProgressChanged(int overallPercents) {
		pbarOverallRender.Value = overallPercents;
	}

	/// <summary>
	/// Keeps the render parameters for later comparison. When pages were produced, the previous
	/// page bitmaps are disposed before the list is replaced by numbered pages plus an optional
	/// overview page. With zero pages the old list is left in place.
	/// </summary>
	private void renderer_OverallFinished(Renderer.InfoRender rendererParams) {
		_renderResults = rendererParams;
		int pagesCount = rendererParams.GeneratedPage.PageBitmaps.Count;
		if (pagesCount > 0) {
			foreach (Utils.NamedBitmap nb in cmbPage.Items)
				nb.Bmp.Dispose();
			cmbPage.Items.Clear();
			for (int i = 0; i < pagesCount; i++) {
				cmbPage.Items.Add(new Utils.NamedBitmap("Page " + (i + 1).ToString(), rendererParams.GeneratedPage.PageBitmaps[i]));
			}
			if (rendererParams.GeneratedPage.PageOverviewBitmpap != null) {
				cmbPage.Items.Add(new Utils.NamedBitmap("Page Overview", rendererParams.GeneratedPage.PageOverviewBitmpap));
			}
			cmbPage.SelectedIndex = 0;
		}
		ShowMainContent(false);
		if (pagesCount > 0) {
			cmbPage.SelectedIndex = 0;
			cmbPage.Focus();
		}
		_calculating = false;
	}

	private void renderer_OverallStarted() {
		lblOverallRenderer.Text = "Overall progress: rendering result pages";
		pbarOverallRender.Value = 0;
		lblCurrentOperationRender.Text = "Current operation: initializing";
		pbarCurrentOperationRender.Value = 0;
		ShowProgress(false);
	}

	/// <summary>
	/// Always rebuilds _regions from _regionsOriginal, so toggling word uniting never merges
	/// already merged regions. RenderedResultIsInvalid is called only for the parameters it builds;
	/// its result is ignored.
	/// </summary>
	private void UniteWordsAndSetRegions() {
		Renderer.InfoRender renderParams;

		RenderedResultIsInvalid(out renderParams);

		_regions = new List<SRegion>(Segmenter.UniteWords(_regionsOriginal, renderParams));
	}
	#endregion

	#region Validation
	/// <summary>
	/// Called after the wizard has filled the properties. It expects PageModelFile to be non-null.
	/// Segmentation reruns when the file differs from the one last computed, or when regions or
	/// word samples are empty. Otherwise the stored regions are re-united and the main tabs are
	/// shown right away.
	/// </summary>
	public override void StateLoaded(WizardState state) {
		UpdateScreenDpi(true);

		if (PageModelFile.Length > 0 && (PageModelFileCalculated != PageModelFile  || _regions.Count<1 || _wordSamples.Count<1)) {
			// need to recalculate model page regions
			CalculateModelPageRegions(PageModelFile);
		} else {
			UniteWordsAndSetRegions();
			ShowMainContent(true);
		}
		// File names are loaded before the stored selection is applied, so the selection refers to
		// entries that already exist.
		ifpFilesPreview.FileNames = state.PersistState.StateData.Page2_PageImageFiles;
		if (_exceptionsPagesFileNames != null) {
			ifpFilesPreview.SelectedFiles = _exceptionsPagesFileNames;
		}
	}
	#endregion

	#region Additional UI
	/// <summary>
	/// Copies the image filter controls into _imageFilter. An empty box means 0, and text that does
	/// not parse keeps the previous value. Samples are rebuilt only when a size limit actually
	/// changed and buildImageSamples is true; a change to Enabled alone does not trigger a rebuild.
	/// </summary>
	private void UpdateImageFilterFromUI(bool buildImageSamples) {
		int minWidth = _imageFilter.MinTargetWidthPixels;
		int minHeight = _imageFilter.MinTargetHeightPixels;

		_imageFilter.Enabled = cbEnableImageFilter.Checked;
		if (tbImageFilterWidth.Text.Length == 0) {
			minWidth = 0;
		} else {
			int iw = 0;
			bool valid = int.TryParse(tbImageFilterWidth.Text, out iw);
			if (valid) {
				minWidth = iw;
			}
		}
		if (tbImageFilterHeight.Text.Length == 0) {
			minHeight = 0;
		} else {
			int ih = 0;
			bool valid = int.TryParse(tbImageFilterHeight.Text, out ih);
			if (valid) {
				minHeight = ih;
			}
		}
		if (minWidth != _imageFilter.MinTargetWidthPixels || minHeight != _imageFilter.MinTargetHeightPixels) {
			_imageFilter.MinTargetWidthPixels = minWidth;
			_imageFilter.MinTargetHeightPixels = minHeight;
			if (buildImageSamples) {
				BuildFilteredImagesSamples(_regions, _filteredImagesSamples, _imageFilter);
			}
		}
	}

	/// <summary>
	/// Refills _filteredImagesSamples with image-type regions that the filter passes. It tests them
	/// against the rotated target display and current zoom, and leaves the list empty when the
	/// filter is disabled.
	/// </summary>
	private void BuildFilteredImagesSamples(IEnumerable<SRegion> regions, List<SRegion> filteredImages, FilterImages filter) {
		_filteredImagesSamples.Clear();
		if (filter.Enabled == false) return;

		foreach (SRegion sr in regions) {
			if (sr.RegionType == SRegionType.Image) {
				if (filter.IsPassed(
					sr,
					ModelPageBitmap,
					Utils.RotateDisplay(TargetDisplay, TargetRotationAngleCCWPositive),
					TextZoomPercents)) {
					_filteredImagesSamples.Add(sr);
				}
			}
		}
	}

	private void CalculateModelPageRegions(string modelPageFile) {
		_calculating = true;
		Segmenter s = new Segmenter();
		s.OverallFinished += new Segmenter.OverallFinishedHangler(segmenter_OverallFinished);
		s.OverallStarted += new Segmenter.OverallStartedHandler(segmenter_OverallStarted);
		s.OverallProgressChanged += new Segmenter.OverallProgressChangedHandler(segmenter_OverallProgressChanged);
		s.OperationStarted += new Segmenter.OperationStartedHandler(segmenter_OperationStarted);
		s.OperationProgressChanged += new Segmenter.OperationProgressChangedHandler(segmenter_OperationProgressChanged);

		// The results are written to model_page_regions.xml in the startup directory, and
		// segmenter_OverallFinished receives them.
		s.Segment(modelPageFile, Utils.MakeFileNameInStartupDir("model_page_regions.xml"), this, null);
	}

	/// <summary>
	/// For segmentation the whole tab control is replaced by the form-level progress panel. For
	/// rendering the tabs stay visible but disabled, and only the result tab swaps its content for
	/// the render progress panel. ShowMainContent with the same flag undoes each case.
	/// </summary>
	private void ShowProgress(bool trueForRegionsFalseForRendering) {
		if (trueForRegionsFalseForRendering) {
			tabMain.Visible = false;
			pnlProgress.Visible = true;
		} else {
			tabMain.Visible = true;
			tabMain.Enabled = false;
			pnlResultMainContent.Visible = false;
			pnlProgressRendering.Visible = true;
		}
	}

	private void ShowMainContent(bool trueIfRegionsCalculatedFalseIfPagesRendered) {
		if (trueIfRegionsCalculatedFalseIfPagesRendered) {
			pnlProgress.Visible = false;
			tabMain.Visible = true;
		} else {
			pnlProgressRendering.Visible = false;
			tabMain.Enabled = true;
			pnlResultMainContent.Visible = true;
		}
	}

	public Point GetScreenDpi() {
		Screen s;
		return Utils.GetScreenDpi(this, _pcDispSizeMM, out s);
	}

	/// <summary>
	/// The model page image currently held by the original preview box, set by PageModelFile.
	/// </summary>
	private Bitmap ModelPageBitmap {
		get {
			return (Bitmap)pbPreviewOriginal.Image;
		}
	}

	/// <summary>
	/// Builds render parameters from the current UI: rotated target display, zoom factors, margins,
	/// image filter, exceptions and word options. It reports whether they differ from
	/// _renderResults. As a side effect it syncs the image filter and may rebuild its samples. The
	/// model page is marked excluded when its file is among the selected exception files.
	/// </summary>
	private bool RenderedResultIsInvalid(out Renderer.InfoRender renderParamsFromUI) {
		Bitmap bmp = ModelPageBitmap;
		DisplayInfo modelDisp = Utils.RotateDisplay(TargetDisplay, TargetRotationAngleCCWPositive);

		double wFactor;
		double hFactor;
		Utils.GetPixelZoomFactor(bmp, TargetDisplay, TextZoomPercents, out wFactor, out hFactor);

		int[] margins = Utils.GetMarginsMmArray(tbMargins.Text);
		UpdateImageFilterFromUI(true);

		InfoPage p = new InfoPage(PageModelFile);

		renderParamsFromUI = new Renderer.InfoRender(
			bmp,
			Utils.EnumStringContains(ifpFilesPreview.SelectedFiles, PageModelFile),
			_regions,
			p,
			modelDisp,
			wFactor,
			hFactor,
			10,
			10,
			6,
			margins,
			TargetRotationAngleCCWPositive,
			true,
			_imageFilter,
			cbAlignWidth.Checked,
			cbUniteWords.Checked);
		// Equality is decided by Renderer.InfoRender.Equals; while _renderResults is null the
		// result compares as different.
		return !renderParamsFromUI.Equals(_renderResults);
	}

	private void EnableImageFilterControls(bool enable) {
		pbImageFilter.Enabled = enable;
		tbImageFilterWidth.Enabled = enable;
		tbImageFilterHeight.Enabled = enable;
	}

	/// <summary>
	/// Refuses to leave the page while segmentation or rendering is in progress, and otherwise
	/// defers to the registered validators.
	/// </summary>
	public override bool ValidateData() {
		if (_calculating == true) return false;
		return base.ValidateData();
	}

	private void btnAddToExceptions_Click(object sender, EventArgs e) {
		IEnumerable<string> files = ifpFilesPreview.SelectedFiles;
	}

	private void btnClearSelection_Click(object sender, EventArgs e) {
		// Setting an empty selected file clears the selection in the preview control.
		ifpFilesPreview.SelectedFile = "";
	}

	/// <summary>
	/// Shared by all four target display text boxes; it only refreshes the DPI labels.
	/// </summary>
	private void tbTargetDisplay_TextChanged(object sender, EventArgs e) {
		DisplayInfo info;
		UpdateTargetDisplayDpi(out info);
	}

	/// <summary>
	/// Redoes word uniting for the region preview; the render picks up the option through
	/// RenderedResultIsInvalid.
	/// </summary>
	private void cbUniteWords_CheckedChanged(object sender, EventArgs e) {
		UniteWordsAndSetRegions();
	}

	/// <summary>
	/// Saves the selected page as sample.png in the startup directory, replacing any earlier copy,
	/// and opens it through the shell.
	/// </summary>
	private void pbPreviewResult_DoubleClick(object sender, EventArgs e) {
		if (cmbPage.SelectedIndex < 0) return;
		ImageFormat fmt = ImageFormat.Png;
		string path = Utils.MakeFileNameInStartupDir("sample.png");
		Utils.NamedBitmap nb = (Utils.NamedBitmap)cmbPage.Items[cmbPage.SelectedIndex];
		nb.Bmp.Save(path, fmt);
		Utils.ShellExecute(path);
	}
	#endregion

	#region Designer generated

	/// <summary>
	/// Disposes the designer's component container, which owns errorProvider, before the base form
	/// cleans up.
	/// </summary>
	protected override void Dispose( bool disposing ) {
		if( disposing ) {
			if (components != null) {
				components.Dispose();
			}
		}
		base.Dispose( disposing );
	}

	/// <summary>
	/// Builds the layout and wires events. Both PC display boxes share one TextChanged handler, and
	/// the four target display boxes share another. The region visualization controls all repaint
	/// the original preview. tabMain's page order puts the result preview at index 2, which
	/// tabMain_SelectedIndexChanged relies on.
	/// </summary>
	private void InitializeComponent() {
		System.Windows.Forms.GroupBox groupBox1;
		this.components = new System.ComponentModel.Container();
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmPage3));
		this.btnBack = new System.Windows.Forms.Button();
		this.btnCancel = new System.Windows.Forms.Button();
		this.btnNext = new System.Windows.Forms.Button();
		this.btnRegister = new System.Windows.Forms.Button();
		this.tabMain = new System.Windows.Forms.TabControl();
		this.tabPage1 = new System.Windows.Forms.TabPage();
		this.tabControl1 = new System.Windows.Forms.TabControl();
		this.tabPage5 = new System.Windows.Forms.TabPage();
		this.groupBox2 = new System.Windows.Forms.GroupBox();
		this.label2 = new System.Windows.Forms.Label();
		this.tbPcDispHeightMm = new System.Windows.Forms.TextBox();
		this.label3 = new System.Windows.Forms.Label();
		this.tbPcDispWidthMm = new System.Windows.Forms.TextBox();
		this.lblYDpi = new System.Windows.Forms.Label();
		this.lblYPixels = new System.Windows.Forms.Label();
		this.label8 = new System.Windows.Forms.Label();
		this.lblXDpi = new System.Windows.Forms.Label();
		this.lblXPixels = new System.Windows.Forms.Label();
		this.label1 = new System.Windows.Forms.Label();
		this.groupBox5 = new System.Windows.Forms.GroupBox();
		this.btnAddDevice = new System.Windows.Forms.Button();
		this.cmbTargetRotationAngle = new System.Windows.Forms.ComboBox();
		this.label29 = new System.Windows.Forms.Label();
		this.cmbTargetDeviceModel = new System.Windows.Forms.ComboBox();
		this.label28 = new System.Windows.Forms.Label();
		this.lblTargetYDpi = new System.Windows.Forms.Label();
		this.label25 = new System.Windows.Forms.Label();
		this.tbTargetHeighMm = new System.Windows.Forms.TextBox();
		this.label26 = new System.Windows.Forms.Label();
		this.tbTargetHeightPx = new System.Windows.Forms.TextBox();
		this.label27 = new System.Windows.Forms.Label();
		this.lblTargetXDpi = new System.Windows.Forms.Label();
		this.label22 = new System.Windows.Forms.Label();
		this.tbTargetWidthMm = new System.Windows.Forms.TextBox();
		this.label20 = new System.Windows.Forms.Label();
		this.tbTargetWidthPx = new System.Windows.Forms.TextBox();
		this.label21 = new System.Windows.Forms.Label();
		this.groupBox3 = new System.Windows.Forms.GroupBox();
		this.lblOriginalColorInfo = new System.Windows.Forms.Label();
		this.label18 = new System.Windows.Forms.Label();
		this.lblOriginalYDpi = new System.Windows.Forms.Label();
		this.lblOriginalHeightMm = new System.Windows.Forms.Label();
		this.lblOriginalHeightPx = new System.Windows.Forms.Label();
		this.label13 = new System.Windows.Forms.Label();
		this.lblOriginalXDpi = new System.Windows.Forms.Label();
		this.lblOriginalWidthMm = new System.Windows.Forms.Label();
		this.lblOriginalWidthPx = new System.Windows.Forms.Label();
		this.label17 = new System.Windows.Forms.Label();
		this.tbPageModelFile = new System.Windows.Forms.TextBox();
		this.label9 = new System.Windows.Forms.Label();
		this.tabPage3 = new System.Windows.Forms.TabPage();
		this.cbUniteWords = new System.Windows.Forms.CheckBox();
		this.cbAlignWidth = new System.Windows.Forms.CheckBox();
		this.label33 = new System.Windows.Forms.Label();
		this.label35 = new System.Windows.Forms.Label();
		this.tbMargins = new System.Windows.Forms.TextBox();
		this.tbTextZoom = new System.Windows.Forms.TextBox();
		this.label34 = new System.Windows.Forms.Label();
		this.label30 = new System.Windows.Forms.Label();
		this.pbPrevieText = new System.Windows.Forms.PictureBox();
		this.tabPage4 = new System.Windows.Forms.TabPage();
		this.label10 = new System.Windows.Forms.Label();
		this.label11 = new System.Windows.Forms.Label();
		this.label12 = new System.Windows.Forms.Label();
		this.tbImageFilterHeight = new System.Windows.Forms.TextBox();
		this.label7 = new System.Windows.Forms.Label();
		this.label6 = new System.Windows.Forms.Label();
		this.label5 = new System.Windows.Forms.Label();
		this.tbImageFilterWidth = new System.Windows.Forms.TextBox();
		this.cbEnableImageFilter = new System.Windows.Forms.CheckBox();
		this.label4 = new System.Windows.Forms.Label();
		this.pbImageFilter = new System.Windows.Forms.PictureBox();
		this.tabPage6 = new System.Windows.Forms.TabPage();
		this.btnClearSelection = new System.Windows.Forms.Button();
		this.ifpFilesPreview = new ImageFilesPreview();
		this.tabPage2 = new System.Windows.Forms.TabPage();
		this.groupBox4 = new System.Windows.Forms.GroupBox();
		this.cbRegionsShow = new System.Windows.Forms.CheckBox();
		this.cbConnectCenters = new System.Windows.Forms.CheckBox();
		this.label15 = new System.Windows.Forms.Label();
		this.nudNumOfRegions = new System.Windows.Forms.NumericUpDown();
		this.cbRegionsImages = new System.Windows.Forms.CheckBox();
		this.cbRegionsWords = new System.Windows.Forms.CheckBox();
		this.cbRegionsLines = new System.Windows.Forms.CheckBox();
		this.cbRegionsParagraphs = new System.Windows.Forms.CheckBox();
		this.cbRegionsColumns = new System.Windows.Forms.CheckBox();
		this.cbOriginalActualPixels = new System.Windows.Forms.CheckBox();
		this.pbPreviewOriginal = new System.Windows.Forms.PictureBox();
		this.tpResultPreview = new System.Windows.Forms.TabPage();
		this.pnlResultMainContent = new System.Windows.Forms.Panel();
		this.cbReadPosition = new System.Windows.Forms.CheckBox();
		this.cmbPage = new System.Windows.Forms.ComboBox();
		this.cbResultActualPixels = new System.Windows.Forms.CheckBox();
		this.pbPreviewResult = new System.Windows.Forms.PictureBox();
		this.pnlProgressRendering = new System.Windows.Forms.Panel();
		this.groupBox6 = new System.Windows.Forms.GroupBox();
		this.lblOverallRenderer = new System.Windows.Forms.Label();
		this.pbarOverallRender = new System.Windows.Forms.ProgressBar();
		this.lblCurrentOperationRender = new System.Windows.Forms.Label();
		this.pbarCurrentOperationRender = new System.Windows.Forms.ProgressBar();
		this.pnlProgress = new System.Windows.Forms.Panel();
		this.grpProgress = new System.Windows.Forms.GroupBox();
		this.lblOverall = new System.Windows.Forms.Label();
		this.pbarOverall = new System.Windows.Forms.ProgressBar();
		this.lblCurrentOperation = new System.Windows.Forms.Label();
		this.pbarCurrentOperation = new System.Windows.Forms.ProgressBar();
		this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
		groupBox1 = new System.Windows.Forms.GroupBox();
		this.tabMain.SuspendLayout();
		this.tabPage1.SuspendLayout();
		this.tabControl1.SuspendLayout();
		this.tabPage5.SuspendLayout();
		this.groupBox2.SuspendLayout();
		this.groupBox5.SuspendLayout();
		this.groupBox3.SuspendLayout();
		this.tabPage3.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.pbPrevieText)).BeginInit();
		this.tabPage4.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.pbImageFilter)).BeginInit();
		this.tabPage6.SuspendLayout();
		this.tabPage2.SuspendLayout();
		this.groupBox4.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.nudNumOfRegions)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.pbPreviewOriginal)).BeginInit();
		this.tpResultPreview.SuspendLayout();
		this.pnlResultMainContent.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.pbPreviewResult)).BeginInit();
		this.pnlProgressRendering.SuspendLayout();
		this.groupBox6.SuspendLayout();
		this.pnlProgress.SuspendLayout();
		this.grpProgress.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
		this.SuspendLayout();
		// 
		// groupBox1
		// 
		groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
		groupBox1.Location = new System.Drawing.Point(-1, 499);
		groupBox1.Name = "groupBox1";
		groupBox1.Size = new System.Drawing.Size(776, 3);
		groupBox1.TabIndex = 12;
		groupBox1.TabStop = false;
		// 
		// btnBack
		// 
		this.btnBack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		this.btnBack.DialogResult = System.Windows.Forms.DialogResult.OK;
		this.btnBack.Location = new System.Drawing.Point(604, 518);
		this.btnBack.Name = "btnBack";
		this.btnBack.Size = new System.Drawing.Size(75, 23);
		this.btnBack.TabIndex = 11;
		this.btnBack.Text = "< Back";
		this.btnBack.UseVisualStyleBackColor = true;
		// 
		// btnCancel
		// 
		this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
		this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.btnCancel.Location = new System.Drawing.Point(10, 518);
		this.btnCancel.Name = "btnCancel";
		this.btnCancel.Size = new System.Drawing.Size(75, 23);
		this.btnCancel.TabIndex = 9;
		this.btnCancel.Text = "Cancel";
		this.btnCancel.UseVisualStyleBackColor = true;
		// 
		// btnNext
		// 
		this.btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		this.btnNext.DialogResult = System.Windows.Forms.DialogResult.OK;
		this.btnNext.Location = new System.Drawing.Point(685, 518);
		this.btnNext.Name = "btnNext";
		this.btnNext.Size = new System.Drawing.Size(75, 23);
		this.btnNext.TabIndex = 8;
		this.btnNext.Text = "Next >";
		this.btnNext.UseVisualStyleBackColor = true;
		// 
		// btnRegister
		// 
		this.btnRegister.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
		this.btnRegister.Location = new System.Drawing.Point(100, 518);
		this.btnRegister.Name = "btnRegister";
		this.btnRegister.Size = new System.Drawing.Size(75, 23);
		this.btnRegister.TabIndex = 10;
		this.btnRegister.Text = "Register";
		this.btnRegister.UseVisualStyleBackColor = true;
		// 
		// tabMain
		// 
		this.tabMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
		this.tabMain.Controls.Add(this.tabPage1);
		this.tabMain.Controls.Add(this.tabPage2);
		this.tabMain.Controls.Add(this.tpResultPreview);
		this.tabMain.Location = new System.Drawing.Point(10, 12);
		this.tabMain.Name = "tabMain";
		this.tabMain.SelectedIndex = 0;
		this.tabMain.Size = new System.Drawing.Size(750, 481);
		this.tabMain.TabIndex = 13;
		this.tabMain.SelectedIndexChanged += new System.EventHandler(this.tabMain_SelectedIndexChanged);
		// 
		// tabPage1
		// 
		this.tabPage1.Controls.Add(this.tabControl1);
		this.tabPage1.Location = new System.Drawing.Point(4, 22);
		this.tabPage1.Name = "tabPage1";
		this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
		this.tabPage1.Size = new System.Drawing.Size(742, 455);
		this.tabPage1.TabIndex = 0;
		this.tabPage1.Text = "Parameters";
		this.tabPage1.UseVisualStyleBackColor = true;
		// 
		// tabControl1
		// 
		this.tabControl1.Controls.Add(this.tabPage5);
		this.tabControl1.Controls.Add(this.tabPage3);
		this.tabControl1.Controls.Add(this.tabPage4);
		this.tabControl1.Controls.Add(this.tabPage6);
		this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
		this.tabControl1.Location = new System.Drawing.Point(3, 3);
		this.tabControl1.Name = "tabControl1";
		this.tabControl1.SelectedIndex = 0;
		this.tabControl1.Size = new System.Drawing.Size(736, 449);
		this.tabControl1.TabIndex = 16;
		// 
		// tabPage5
		// 
		this.tabPage5.Controls.Add(this.groupBox2);
		this.tabPage5.Controls.Add(this.groupBox5);
		this.tabPage5.Controls.Add(this.groupBox3);
		this.tabPage5.Location = new System.Drawing.Point(4, 22);
		this.tabPage5.Name = "tabPage5";
		this.tabPage5.Padding = new System.Windows.Forms.Padding(3);
		this.tabPage5.Size = new System.Drawing.Size(728, 423);
		this.tabPage5.TabIndex = 2;
		this.tabPage5.Text = "Target display";
		this.tabPage5.UseVisualStyleBackColor = true;
		// 
		// groupBox2
		// 
		this.groupBox2.Controls.Add(this.label2);
		this.groupBox2.Controls.Add(this.tbPcDispHeightMm);
		this.groupBox2.Controls.Add(this.label3);
		this.groupBox2.Controls.Add(this.tbPcDispWidthMm);
		this.groupBox2.Controls.Add(this.lblYDpi);
		this.groupBox2.Controls.Add(this.lblYPixels);
		this.groupBox2.Controls.Add(this.label8);
		this.groupBox2.Controls.Add(this.lblXDpi);
		this.groupBox2.Controls.Add(this.lblXPixels);
		this.groupBox2.Controls.Add(this.label1);
		this.groupBox2.Location = new System.Drawing.Point(6, 6);
		this.groupBox2.Name = "groupBox2";
		this.groupBox2.Size = new System.Drawing.Size(200, 119);
		this.groupBox2.TabIndex = 0;
		this.groupBox2.TabStop = false;
		this.groupBox2.Text = "PC display";
		// 
		// label2
		// 
		this.label2.AutoSize = true;
		this.label2.Location = new System.Drawing.Point(119, 46);
		this.label2.Name = "label2";
		this.label2.Size = new System.Drawing.Size(23, 13);
		this.label2.TabIndex = 19;
		this.label2.Text = "mm";
		// 
		// tbPcDispHeightMm
		// 
		this.tbPcDispHeightMm.Location = new System.Drawing.Point(74, 46);
		this.tbPcDispHeightMm.Name = "tbPcDispHeightMm";
		this.tbPcDispHeightMm.Size = new System.Drawing.Size(39, 20);
		this.tbPcDispHeightMm.TabIndex = 18;
		this.tbPcDispHeightMm.TextChanged += new System.EventHandler(this.tbPcDispWidthMm_TextChanged);
		// 
		// label3
		// 
		this.label3.AutoSize = true;
		this.label3.Location = new System.Drawing.Point(119, 23);
		this.label3.Name = "label3";
		this.label3.Size = new System.Drawing.Size(23, 13);
		this.label3.TabIndex = 17;
		this.label3.Text = "mm";
		// 
		// tbPcDispWidthMm
		// 
		this.tbPcDispWidthMm.Location = new System.Drawing.Point(74, 18);
		this.tbPcDispWidthMm.Name = "tbPcDispWidthMm";
		this.tbPcDispWidthMm.Size = new System.Drawing.Size(39, 20);
		this.tbPcDispWidthMm.TabIndex = 16;
		this.tbPcDispWidthMm.TextChanged += new System.EventHandler(this.tbPcDispWidthMm_TextChanged);
		// 
		// lblYDpi
		// 
		this.lblYDpi.AutoSize = true;
		this.lblYDpi.Location = new System.Drawing.Point(148, 46);
		this.lblYDpi.Name = "lblYDpi";
		this.lblYDpi.Size = new System.Drawing.Size(42, 13);
		this.lblYDpi.TabIndex = 7;
		this.lblYDpi.Text = "107 dpi";
		// 
		// lblYPixels
		// 
		this.lblYPixels.AutoSize = true;
		this.lblYPixels.Location = new System.Drawing.Point(23, 48);
		this.lblYPixels.Name = "lblYPixels";
		this.lblYPixels.Size = new System.Drawing.Size(45, 13);
		this.lblYPixels.TabIndex = 5;
		this.lblYPixels.Text = "1280 px";
		// 
		// label8
		// 
		this.label8.AutoSize = true;
		this.label8.Location = new System.Drawing.Point(6, 48);
		this.label8.Name = "label8";
		this.label8.Size = new System.Drawing.Size(17, 13);
		this.label8.TabIndex = 4;
		this.label8.Text = "Y:";
		// 
		// lblXDpi
		// 
		this.lblXDpi.AutoSize = true;
		this.lblXDpi.Location = new System.Drawing.Point(148, 23);
		this.lblXDpi.Name = "lblXDpi";
		this.lblXDpi.Size = new System.Drawing.Size(42, 13);
		this.lblXDpi.TabIndex = 3;
		this.lblXDpi.Text = "107 dpi";
		// 
		// lblXPixels
		// 
		this.lblXPixels.AutoSize = true;
		this.lblXPixels.Location = new System.Drawing.Point(23, 23);
		this.lblXPixels.Name = "lblXPixels";
		this.lblXPixels.Size = new System.Drawing.Size(45, 13);
		this.lblXPixels.TabIndex = 1;
		this.lblXPixels.Text = "1280 px";
		// 
		// label1
		// 
		this.label1.AutoSize = true;
		this.label1.Location = new System.Drawing.Point(6, 23);
		this.label1.Name = "label1";
		this.label1.Size = new System.Drawing.Size(17, 13);
		this.label1.TabIndex = 0;
		this.label1.Text = "X:";
		// 
		// groupBox5
		// 
		this.groupBox5.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
		this.groupBox5.Controls.Add(this.btnAddDevice);
		this.groupBox5.Controls.Add(this.cmbTargetRotationAngle);
		this.groupBox5.Controls.Add(this.label29);
		this.groupBox5.Controls.Add(this.cmbTargetDeviceModel);
		this.groupBox5.Controls.Add(this.label28);
		this.groupBox5.Controls.Add(this.lblTargetYDpi);
		this.groupBox5.Controls.Add(this.label25);
		this.groupBox5.Controls.Add(this.tbTargetHeighMm);
		this.groupBox5.Controls.Add(this.label26);
		this.groupBox5.Controls.Add(this.tbTargetHeightPx);
		this.groupBox5.Controls.Add(this.label27);
		this.groupBox5.Controls.Add(this.lblTargetXDpi);
		this.groupBox5.Controls.Add(this.label22);
		this.groupBox5.Controls.Add(this.tbTargetWidthMm);
		this.groupBox5.Controls.Add(this.label20);
		this.groupBox5.Controls.Add(this.tbTargetWidthPx);
		this.groupBox5.Controls.Add(this.label21);
		this.groupBox5.Location = new System.Drawing.Point(212, 6);
		this.groupBox5.Name = "groupBox5";
		this.groupBox5.Size = new System.Drawing.Size(507, 119);
		this.groupBox5.TabIndex = 0;
		this.groupBox5.TabStop = false;
		this.groupBox5.Text = "Target device display";
		// 
		// btnAddDevice
		// 
		this.btnAddDevice.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
		this.btnAddDevice.Image = ((System.Drawing.Image)(resources.GetObject("btnAddDevice.Image")));
		this.btnAddDevice.Location = new System.Drawing.Point(152, 88);
		this.btnAddDevice.Name = "btnAddDevice";
		this.btnAddDevice.Size = new System.Drawing.Size(23, 23);
		this.btnAddDevice.TabIndex = 21;
		this.btnAddDevice.UseVisualStyleBackColor = true;
		this.btnAddDevice.Click += new System.EventHandler(this.btnAddDevice_Click);
		// 
		// cmbTargetRotationAngle
		// 
		this.cmbTargetRotationAngle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.cmbTargetRotationAngle.FormattingEnabled = true;
		this.cmbTargetRotationAngle.Items.AddRange(new object[] {
            "No rotation",
            "90 CCW",
            "180 CCW",
            "270 CCW"});
		this.cmbTargetRotationAngle.Location = new System.Drawing.Point(188, 89);
		this.cmbTargetRotationAngle.Name = "cmbTargetRotationAngle";
		this.cmbTargetRotationAngle.Size = new System.Drawing.Size(78, 21);
		this.cmbTargetRotationAngle.TabIndex = 20;
		// 
		// label29
		// 
		this.label29.AutoSize = true;
		this.label29.Location = new System.Drawing.Point(188, 73);
		this.label29.Name = "label29";
		this.label29.Size = new System.Drawing.Size(53, 13);
		this.label29.TabIndex = 19;
		this.label29.Text = "Rotate by";
		// 
		// cmbTargetDeviceModel
		// 
		this.cmbTargetDeviceModel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.cmbTargetDeviceModel.FormattingEnabled = true;
		this.cmbTargetDeviceModel.Items.AddRange(new object[] {
            "Not specified"});
		this.cmbTargetDeviceModel.Location = new System.Drawing.Point(18, 89);
		this.cmbTargetDeviceModel.Name = "cmbTargetDeviceModel";
		this.cmbTargetDeviceModel.Size = new System.Drawing.Size(128, 21);
		this.cmbTargetDeviceModel.TabIndex = 18;
		this.cmbTargetDeviceModel.SelectedIndexChanged += new System.EventHandler(this.cmbTargetDeviceModel_SelectedIndexChanged);
		// 
		// label28
		// 
		this.label28.AutoSize = true;
		this.label28.Location = new System.Drawing.Point(15, 73);
		this.label28.Name = "label28";
		this.label28.Size = new System.Drawing.Size(75, 13);
		this.label28.TabIndex = 17;
		this.label28.Text = "Device model:";
		// 
		// lblTargetYDpi
		// 
		this.lblTargetYDpi.AutoSize = true;
		this.lblTargetYDpi.Location = new System.Drawing.Point(188, 51);
		this.lblTargetYDpi.Name = "lblTargetYDpi";
		this.lblTargetYDpi.Size = new System.Drawing.Size(42, 13);
		this.lblTargetYDpi.TabIndex = 16;
		this.lblTargetYDpi.Text = "107 dpi";
		// 
		// label25
		// 
		this.label25.AutoSize = true;
		this.label25.Location = new System.Drawing.Point(152, 51);
		this.label25.Name = "label25";
		this.label25.Size = new System.Drawing.Size(23, 13);
		this.label25.TabIndex = 15;
		this.label25.Text = "mm";
		// 
		// tbTargetHeighMm
		// 
		this.tbTargetHeighMm.Location = new System.Drawing.Point(107, 48);
		this.tbTargetHeighMm.Name = "tbTargetHeighMm";
		this.tbTargetHeighMm.Size = new System.Drawing.Size(39, 20);
		this.tbTargetHeighMm.TabIndex = 14;
		this.tbTargetHeighMm.TextChanged += new System.EventHandler(this.tbTargetDisplay_TextChanged);
		// 
		// label26
		// 
		this.label26.AutoSize = true;
		this.label26.Location = new System.Drawing.Point(83, 51);
		this.label26.Name = "label26";
		this.label26.Size = new System.Drawing.Size(18, 13);
		this.label26.TabIndex = 13;
		this.label26.Text = "px";
		// 
		// tbTargetHeightPx
		// 
		this.tbTargetHeightPx.Location = new System.Drawing.Point(38, 48);
		this.tbTargetHeightPx.Name = "tbTargetHeightPx";
		this.tbTargetHeightPx.Size = new System.Drawing.Size(39, 20);
		this.tbTargetHeightPx.TabIndex = 12;
		this.tbTargetHeightPx.TextChanged += new System.EventHandler(this.tbTargetDisplay_TextChanged);
		// 
		// label27
		// 
		this.label27.AutoSize = true;
		this.label27.Location = new System.Drawing.Point(15, 51);
		this.label27.Name = "label27";
		this.label27.Size = new System.Drawing.Size(17, 13);
		this.label27.TabIndex = 11;
		this.label27.Text = "Y:";
		// 
		// lblTargetXDpi
		// 
		this.lblTargetXDpi.AutoSize = true;
		this.lblTargetXDpi.Location = new System.Drawing.Point(188, 25);
		this.lblTargetXDpi.Name = "lblTargetXDpi";
		this.lblTargetXDpi.Size = new System.Drawing.Size(42, 13);
		this.lblTargetXDpi.TabIndex = 10;
		this.lblTargetXDpi.Text = "107 dpi";
		// 
		// label22
		// 
		this.label22.AutoSize = true;
		this.label22.Location = new System.Drawing.Point(152, 25);
		this.label22.Name = "label22";
		this.label22.Size = new System.Drawing.Size(23, 13);
		this.label22.TabIndex = 9;
		this.label22.Text = "mm";
		// 
		// tbTargetWidthMm
		// 
		this.tbTargetWidthMm.Location = new System.Drawing.Point(107, 22);
		this.tbTargetWidthMm.Name = "tbTargetWidthMm";
		this.tbTargetWidthMm.Size = new System.Drawing.Size(39, 20);
		this.tbTargetWidthMm.TabIndex = 8;
		this.tbTargetWidthMm.TextChanged += new System.EventHandler(this.tbTargetDisplay_TextChanged);
		// 
		// label20
		// 
		this.label20.AutoSize = true;
		this.label20.Location = new System.Drawing.Point(83, 25);
		this.label20.Name = "label20";
		this.label20.Size = new System.Drawing.Size(18, 13);
		this.label20.TabIndex = 7;
		this.label20.Text = "px";
		// 
		// tbTargetWidthPx
		// 
		this.tbTargetWidthPx.Location = new System.Drawing.Point(38, 22);
		this.tbTargetWidthPx.Name = "tbTargetWidthPx";
		this.tbTargetWidthPx.Size = new System.Drawing.Size(39, 20);
		this.tbTargetWidthPx.TabIndex = 6;
		this.tbTargetWidthPx.TextChanged += new System.EventHandler(this.tbTargetDisplay_TextChanged);
		// 
		// label21
		// 
		this.label21.AutoSize = true;
		this.label21.Location = new System.Drawing.Point(15, 25);
		this.label21.Name = "label21";
		this.label21.Size = new System.Drawing.Size(17, 13);
		this.label21.TabIndex = 5;
		this.label21.Text = "X:";
		// 
		// groupBox3
		// 
		this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
		this.groupBox3.Controls.Add(this.lblOriginalColorInfo);
		this.groupBox3.Controls.Add(this.label18);
		this.groupBox3.Controls.Add(this.lblOriginalYDpi);
		this.groupBox3.Controls.Add(this.lblOriginalHeightMm);
		this.groupBox3.Controls.Add(this.lblOriginalHeightPx);
		this.groupBox3.Controls.Add(this.label13);
		this.groupBox3.Controls.Add(this.lblOriginalXDpi);
		this.groupBox3.Controls.Add(this.lblOriginalWidthMm);
		this.groupBox3.Controls.Add(this.lblOriginalWidthPx);
		this.groupBox3.Controls.Add(this.label17);
		this.groupBox3.Controls.Add(this.tbPageModelFile);
		this.groupBox3.Controls.Add(this.label9);
		this.groupBox3.Location = new System.Drawing.Point(6, 131);
		this.groupBox3.Name = "groupBox3";
		this.groupBox3.Size = new System.Drawing.Size(713, 285);
		this.groupBox3.TabIndex = 1;
		this.groupBox3.TabStop = false;
		this.groupBox3.Text = "Original page";
		// 
		// lblOriginalColorInfo
		// 
		this.lblOriginalColorInfo.AutoSize = true;
		this.lblOriginalColorInfo.Location = new System.Drawing.Point(59, 115);
		this.lblOriginalColorInfo.Name = "lblOriginalColorInfo";
		this.lblOriginalColorInfo.Size = new System.Drawing.Size(33, 13);
		this.lblOriginalColorInfo.TabIndex = 17;
		this.lblOriginalColorInfo.Text = "32 bit";
		// 
		// label18
		// 
		this.label18.AutoSize = true;
		this.label18.Location = new System.Drawing.Point(19, 115);
		this.label18.Name = "label18";
		this.label18.Size = new System.Drawing.Size(34, 13);
		this.label18.TabIndex = 16;
		this.label18.Text = "Color:";
		// 
		// lblOriginalYDpi
		// 
		this.lblOriginalYDpi.AutoSize = true;
		this.lblOriginalYDpi.Location = new System.Drawing.Point(141, 93);
		this.lblOriginalYDpi.Name = "lblOriginalYDpi";
		this.lblOriginalYDpi.Size = new System.Drawing.Size(42, 13);
		this.lblOriginalYDpi.TabIndex = 15;
		this.lblOriginalYDpi.Text = "107 dpi";
		// 
		// lblOriginalHeightMm
		// 
		this.lblOriginalHeightMm.AutoSize = true;
		this.lblOriginalHeightMm.Location = new System.Drawing.Point(91, 93);
		this.lblOriginalHeightMm.Name = "lblOriginalHeightMm";
		this.lblOriginalHeightMm.Size = new System.Drawing.Size(44, 13);
		this.lblOriginalHeightMm.TabIndex = 14;
		this.lblOriginalHeightMm.Text = "300 mm";
		// 
		// lblOriginalHeightPx
		// 
		this.lblOriginalHeightPx.AutoSize = true;
		this.lblOriginalHeightPx.Location = new System.Drawing.Point(40, 93);
		this.lblOriginalHeightPx.Name = "lblOriginalHeightPx";
		this.lblOriginalHeightPx.Size = new System.Drawing.Size(45, 13);
		this.lblOriginalHeightPx.TabIndex = 13;
		this.lblOriginalHeightPx.Text = "1280 px";
		// 
		// label13
		// 
		this.label13.AutoSize = true;
		this.label13.Location = new System.Drawing.Point(17, 93);
		this.label13.Name = "label13";
		this.label13.Size = new System.Drawing.Size(17, 13);
		this.label13.TabIndex = 12;
		this.label13.Text = "Y:";
		// 
		// lblOriginalXDpi
		// 
		this.lblOriginalXDpi.AutoSize = true;
		this.lblOriginalXDpi.Location = new System.Drawing.Point(141, 76);
		this.lblOriginalXDpi.Name = "lblOriginalXDpi";
		this.lblOriginalXDpi.Size = new System.Drawing.Size(42, 13);
		this.lblOriginalXDpi.TabIndex = 11;
		this.lblOriginalXDpi.Text = "107 dpi";
		// 
		// lblOriginalWidthMm
		// 
		this.lblOriginalWidthMm.AutoSize = true;
		this.lblOriginalWidthMm.Location = new System.Drawing.Point(91, 76);
		this.lblOriginalWidthMm.Name = "lblOriginalWidthMm";
		this.lblOriginalWidthMm.Size = new System.Drawing.Size(44, 13);
		this.lblOriginalWidthMm.TabIndex = 10;
		this.lblOriginalWidthMm.Text = "300 mm";
		// 
		// lblOriginalWidthPx
		// 
		this.lblOriginalWidthPx.AutoSize = true;
		this.lblOriginalWidthPx.Location = new System.Drawing.Point(40, 76);
		this.lblOriginalWidthPx.Name = "lblOriginalWidthPx";
		this.lblOriginalWidthPx.Size = new System.Drawing.Size(45, 13);
		this.lblOriginalWidthPx.TabIndex = 9;
		this.lblOriginalWidthPx.Text = "1280 px";
		// 
		// label17
		// 
		this.label17.AutoSize = true;
		this.label17.Location = new System.Drawing.Point(17, 76);
		this.label17.Name = "label17";
		this.label17.Size = new System.Drawing.Size(17, 13);
		this.label17.TabIndex = 8;
		this.label17.Text = "X:";
		// 
		// tbPageModelFile
		// 
		this.tbPageModelFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
		this.tbPageModelFile.Location = new System.Drawing.Point(20, 40);
		this.tbPageModelFile.Name = "tbPageModelFile";
		this.tbPageModelFile.ReadOnly = true;
		this.tbPageModelFile.Size = new System.Drawing.Size(682, 20);
		this.tbPageModelFile.TabIndex = 1;
		// 
		// label9
		// 
		this.label9.AutoSize = true;
		this.label9.Location = new System.Drawing.Point(19, 24);
		this.label9.Name = "label9";
		this.label9.Size = new System.Drawing.Size(66, 13);
		this.label9.TabIndex = 0;
		this.label9.Text = "Page model:";
		// 
		// tabPage3
		// 
		this.tabPage3.Controls.Add(this.cbUniteWords);
		this.tabPage3.Controls.Add(this.cbAlignWidth);
		this.tabPage3.Controls.Add(this.label33);
		this.tabPage3.Controls.Add(this.label35);
		this.tabPage3.Controls.Add(this.tbMargins);
		this.tabPage3.Controls.Add(this.tbTextZoom);
		this.tabPage3.Controls.Add(this.label34);
		this.tabPage3.Controls.Add(this.label30);
		this.tabPage3.Controls.Add(this.pbPrevieText);
		this.tabPage3.Location = new System.Drawing.Point(4, 22);
		this.tabPage3.Name = "tabPage3";
		this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
		this.tabPage3.Size = new System.Drawing.Size(728, 423);
		this.tabPage3.TabIndex = 0;
		this.tabPage3.Text = "Text";
		this.tabPage3.UseVisualStyleBackColor = true;
		// 
		// cbUniteWords
		// 
		this.cbUniteWords.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
		this.cbUniteWords.AutoSize = true;
		this.cbUniteWords.Location = new System.Drawing.Point(596, 166);
		this.cbUniteWords.Name = "cbUniteWords";
		this.cbUniteWords.Size = new System.Drawing.Size(125, 17);
		this.cbUniteWords.TabIndex = 17;
		this.cbUniteWords.Text = "Unite word segments";
		this.cbUniteWords.UseVisualStyleBackColor = true;
		this.cbUniteWords.CheckedChanged += new System.EventHandler(this.cbUniteWords_CheckedChanged);
		// 
		// cbAlignWidth
		// 
		this.cbAlignWidth.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
		this.cbAlignWidth.AutoSize = true;
		this.cbAlignWidth.Location = new System.Drawing.Point(596, 143);
		this.cbAlignWidth.Name = "cbAlignWidth";
		this.cbAlignWidth.Size = new System.Drawing.Size(108, 17);
		this.cbAlignWidth.TabIndex = 16;
		this.cbAlignWidth.Text = "Align words width";
		this.cbAlignWidth.UseVisualStyleBackColor = true;
		// 
		// label33
		// 
		this.label33.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
		this.label33.Location = new System.Drawing.Point(3, 4);
		this.label33.Name = "label33";
		this.label33.Size = new System.Drawing.Size(584, 13);
		this.label33.TabIndex = 12;
		this.label33.Text = "Result text samples";
		this.label33.TextAlign = System.Drawing.ContentAlignment.TopCenter;
		// 
		// label35
		// 
		this.label35.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
		this.label35.AutoSize = true;
		this.label35.Location = new System.Drawing.Point(596, 73);
		this.label35.Name = "label35";
		this.label35.Size = new System.Drawing.Size(75, 13);
		this.label35.TabIndex = 15;
		this.label35.Text = "Margins ( mm )";
		// 
		// tbMargins
		// 
		this.tbMargins.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
		this.tbMargins.Location = new System.Drawing.Point(596, 102);
		this.tbMargins.Name = "tbMargins";
		this.tbMargins.Size = new System.Drawing.Size(103, 20);
		this.tbMargins.TabIndex = 14;
		this.tbMargins.TextChanged += new System.EventHandler(this.tbMargins_TextChanged);
		// 
		// tbTextZoom
		// 
		this.tbTextZoom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
		this.tbTextZoom.Location = new System.Drawing.Point(599, 38);
		this.tbTextZoom.Name = "tbTextZoom";
		this.tbTextZoom.Size = new System.Drawing.Size(103, 20);
		this.tbTextZoom.TabIndex = 8;
		this.tbTextZoom.TextChanged += new System.EventHandler(this.tbTextZoom_TextChanged);
		// 
		// label34
		// 
		this.label34.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
		this.label34.AutoSize = true;
		this.label34.Location = new System.Drawing.Point(596, 86);
		this.label34.Name = "label34";
		this.label34.Size = new System.Drawing.Size(106, 13);
		this.label34.TabIndex = 13;
		this.label34.Text = "left, top, right, bottom";
		// 
		// label30
		// 
		this.label30.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
		this.label30.AutoSize = true;
		this.label30.Location = new System.Drawing.Point(599, 21);
		this.label30.Name = "label30";
		this.label30.Size = new System.Drawing.Size(57, 13);
		this.label30.TabIndex = 9;
		this.label30.Text = "Grow by %";
		// 
		// pbPrevieText
		// 
		this.pbPrevieText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
		this.pbPrevieText.BackColor = System.Drawing.Color.White;
		this.pbPrevieText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.pbPrevieText.Location = new System.Drawing.Point(3, 21);
		this.pbPrevieText.Name = "pbPrevieText";
		this.pbPrevieText.Size = new System.Drawing.Size(584, 389);
		this.pbPrevieText.TabIndex = 6;
		this.pbPrevieText.TabStop = false;
		this.pbPrevieText.Paint += new PaintEventHandler(this.pbPreviewText_Paint);
		// 
		// tabPage4
		// 
		this.tabPage4.Controls.Add(this.label10);
		this.tabPage4.Controls.Add(this.label11);
		this.tabPage4.Controls.Add(this.label12);
		this.tabPage4.Controls.Add(this.tbImageFilterHeight);
		this.tabPage4.Controls.Add(this.label7);
		this.tabPage4.Controls.Add(this.label6);
		this.tabPage4.Controls.Add(this.label5);
		this.tabPage4.Controls.Add(this.tbImageFilterWidth);
		this.tabPage4.Controls.Add(this.cbEnableImageFilter);
		this.tabPage4.Controls.Add(this.label4);
		this.tabPage4.Controls.Add(this.pbImageFilter);
		this.tabPage4.Location = new System.Drawing.Point(4, 22);
		this.tabPage4.Name = "tabPage4";
		this.tabPage4.Padding = new System.Windows.Forms.Padding(3);
		this.tabPage4.Size = new System.Drawing.Size(728, 423);
		this.tabPage4.TabIndex = 1;
		this.tabPage4.Text = "Images";
		this.tabPage4.UseVisualStyleBackColor = true;
		// 
		// label10
		// 
		this.label10.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
		this.label10.AutoSize = true;
		this.label10.Location = new System.Drawing.Point(560, 161);
		this.label10.Name = "label10";
		this.label10.Size = new System.Drawing.Size(79, 13);
		this.label10.TabIndex = 23;
		this.label10.Text = "empty to ignore";
		// 
		// label11
		// 
		this.label11.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
		this.label11.AutoSize = true;
		this.label11.Location = new System.Drawing.Point(560, 147);
		this.label11.Name = "label11";
		this.label11.Size = new System.Drawing.Size(113, 13);
		this.label11.TabIndex = 22;
		this.label11.Text = "pixels on target screen";
		// 
		// label12
		// 
		this.label12.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
		this.label12.AutoSize = true;
		this.label12.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
		this.label12.Location = new System.Drawing.Point(560, 134);
		this.label12.Name = "label12";
		this.label12.Size = new System.Drawing.Size(99, 13);
		this.label12.TabIndex = 21;
		this.label12.Text = "Height less than";
		// 
		// tbImageFilterHeight
		// 
		this.tbImageFilterHeight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
		this.tbImageFilterHeight.Enabled = false;
		this.tbImageFilterHeight.Location = new System.Drawing.Point(560, 182);
		this.tbImageFilterHeight.Name = "tbImageFilterHeight";
		this.tbImageFilterHeight.Size = new System.Drawing.Size(124, 20);
		this.tbImageFilterHeight.TabIndex = 20;
		this.tbImageFilterHeight.TextChanged += new System.EventHandler(this.tbImageFilter_TextChanged);
		// 
		// label7
		// 
		this.label7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
		this.label7.AutoSize = true;
		this.label7.Location = new System.Drawing.Point(560, 83);
		this.label7.Name = "label7";
		this.label7.Size = new System.Drawing.Size(79, 13);
		this.label7.TabIndex = 19;
		this.label7.Text = "empty to ignore";
		// 
		// label6
		// 
		this.label6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
		this.label6.AutoSize = true;
		this.label6.Location = new System.Drawing.Point(560, 69);
		this.label6.Name = "label6";
		this.label6.Size = new System.Drawing.Size(113, 13);
		this.label6.TabIndex = 18;
		this.label6.Text = "pixels on target screen";
		// 
		// label5
		// 
		this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
		this.label5.AutoSize = true;
		this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
		this.label5.Location = new System.Drawing.Point(560, 56);
		this.label5.Name = "label5";
		this.label5.Size = new System.Drawing.Size(95, 13);
		this.label5.TabIndex = 17;
		this.label5.Text = "Width less than";
		// 
		// tbImageFilterWidth
		// 
		this.tbImageFilterWidth.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
		this.tbImageFilterWidth.Enabled = false;
		this.tbImageFilterWidth.Location = new System.Drawing.Point(560, 99);
		this.tbImageFilterWidth.Name = "tbImageFilterWidth";
		this.tbImageFilterWidth.Size = new System.Drawing.Size(124, 20);
		this.tbImageFilterWidth.TabIndex = 16;
		this.tbImageFilterWidth.TextChanged += new System.EventHandler(this.tbImageFilter_TextChanged);
		// 
		// cbEnableImageFilter
		// 
		this.cbEnableImageFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
		this.cbEnableImageFilter.AutoSize = true;
		this.cbEnableImageFilter.Location = new System.Drawing.Point(560, 26);
		this.cbEnableImageFilter.Name = "cbEnableImageFilter";
		this.cbEnableImageFilter.Size = new System.Drawing.Size(112, 17);
		this.cbEnableImageFilter.TabIndex = 15;
		this.cbEnableImageFilter.Text = "Enable image filter";
		this.cbEnableImageFilter.UseVisualStyleBackColor = true;
		this.cbEnableImageFilter.CheckedChanged += new System.EventHandler(this.cbImageFilter_CheckedChanged);
		// 
		// label4
		// 
		this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
		this.label4.Location = new System.Drawing.Point(6, 9);
		this.label4.Name = "label4";
		this.label4.Size = new System.Drawing.Size(535, 13);
		this.label4.TabIndex = 14;
		this.label4.Text = "Images to skip";
		this.label4.TextAlign = System.Drawing.ContentAlignment.TopCenter;
		// 
		// pbImageFilter
		// 
		this.pbImageFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
		this.pbImageFilter.BackColor = System.Drawing.Color.White;
		this.pbImageFilter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.pbImageFilter.Enabled = false;
		this.pbImageFilter.Location = new System.Drawing.Point(6, 26);
		this.pbImageFilter.Name = "pbImageFilter";
		this.pbImageFilter.Size = new System.Drawing.Size(535, 389);
		this.pbImageFilter.TabIndex = 13;
		this.pbImageFilter.TabStop = false;
		this.pbImageFilter.Paint += new PaintEventHandler(this.pbImageFilter_Paint);
		// 
		// tabPage6
		// 
		this.tabPage6.Controls.Add(this.btnClearSelection);
		this.tabPage6.Controls.Add(this.ifpFilesPreview);
		this.tabPage6.Location = new System.Drawing.Point(4, 22);
		this.tabPage6.Name = "tabPage6";
		this.tabPage6.Size = new System.Drawing.Size(728, 423);
		this.tabPage6.TabIndex = 3;
		this.tabPage6.Text = "Exceptions";
		this.tabPage6.UseVisualStyleBackColor = true;
		// 
		// btnClearSelection
		// 
		this.btnClearSelection.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
		this.btnClearSelection.Location = new System.Drawing.Point(6, 392);
		this.btnClearSelection.Name = "btnClearSelection";
		this.btnClearSelection.Size = new System.Drawing.Size(86, 23);
		this.btnClearSelection.TabIndex = 1;
		this.btnClearSelection.Text = "Clear selection";
		this.btnClearSelection.UseVisualStyleBackColor = true;
		this.btnClearSelection.Click += new System.EventHandler(this.btnClearSelection_Click);
		// 
		// ifpFilesPreview
		// 
		this.ifpFilesPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
		this.ifpFilesPreview.FileListCaption = "Pictures selected ( drop files )";
		this.ifpFilesPreview.FileNames = ((System.Collections.Generic.IEnumerable<string>)(resources.GetObject("ifpFilesPreview.FileNames")));
		this.ifpFilesPreview.Location = new System.Drawing.Point(4, 3);
		this.ifpFilesPreview.Name = "ifpFilesPreview";
		this.ifpFilesPreview.SelectedFile = "";
		this.ifpFilesPreview.SelectedFiles = ((System.Collections.Generic.IEnumerable<string>)(resources.GetObject("ifpFilesPreview.SelectedFiles")));
		this.ifpFilesPreview.Size = new System.Drawing.Size(721, 383);
		this.ifpFilesPreview.TabIndex = 0;
		// 
		// tabPage2
		// 
		this.tabPage2.Controls.Add(this.groupBox4);
		this.tabPage2.Controls.Add(this.cbOriginalActualPixels);
		this.tabPage2.Controls.Add(this.pbPreviewOriginal);
		this.tabPage2.Location = new System.Drawing.Point(4, 22);
		this.tabPage2.Name = "tabPage2";
		this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
		this.tabPage2.Size = new System.Drawing.Size(742, 455);
		this.tabPage2.TabIndex = 1;
		this.tabPage2.Text = "Original page";
		this.tabPage2.UseVisualStyleBackColor = true;
		// 
		// groupBox4
		// 
		this.groupBox4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
		this.groupBox4.Controls.Add(this.cbRegionsShow);
		this.groupBox4.Controls.Add(this.cbConnectCenters);
		this.groupBox4.Controls.Add(this.label15);
		this.groupBox4.Controls.Add(this.nudNumOfRegions);
		this.groupBox4.Controls.Add(this.cbRegionsImages);
		this.groupBox4.Controls.Add(this.cbRegionsWords);
		this.groupBox4.Controls.Add(this.cbRegionsLines);
		this.groupBox4.Controls.Add(this.cbRegionsParagraphs);
		this.groupBox4.Controls.Add(this.cbRegionsColumns);
		this.groupBox4.Location = new System.Drawing.Point(590, 29);
		this.groupBox4.Name = "groupBox4";
		this.groupBox4.Size = new System.Drawing.Size(146, 283);
		this.groupBox4.TabIndex = 2;
		this.groupBox4.TabStop = false;
		this.groupBox4.Text = " Regions visualization";
		// 
		// cbRegionsShow
		// 
		this.cbRegionsShow.AutoSize = true;
		this.cbRegionsShow.Checked = true;
		this.cbRegionsShow.CheckState = System.Windows.Forms.CheckState.Checked;
		this.cbRegionsShow.Location = new System.Drawing.Point(12, 21);
		this.cbRegionsShow.Name = "cbRegionsShow";
		this.cbRegionsShow.Size = new System.Drawing.Size(90, 17);
		this.cbRegionsShow.TabIndex = 13;
		this.cbRegionsShow.Text = "Show regions";
		this.cbRegionsShow.UseVisualStyleBackColor = true;
		this.cbRegionsShow.CheckedChanged += new System.EventHandler(this.regions_CheckedChanged);
		// 
		// cbConnectCenters
		// 
		this.cbConnectCenters.AutoSize = true;
		this.cbConnectCenters.Location = new System.Drawing.Point(12, 238);
		this.cbConnectCenters.Name = "cbConnectCenters";
		this.cbConnectCenters.Size = new System.Drawing.Size(104, 17);
		this.cbConnectCenters.TabIndex = 12;
		this.cbConnectCenters.Text = "Connect centers";
		this.cbConnectCenters.UseVisualStyleBackColor = true;
		this.cbConnectCenters.CheckedChanged += new System.EventHandler(this.regions_CheckedChanged);
		// 
		// label15
		// 
		this.label15.AutoSize = true;
		this.label15.Location = new System.Drawing.Point(12, 197);
		this.label15.Name = "label15";
		this.label15.Size = new System.Drawing.Size(65, 13);
		this.label15.TabIndex = 11;
		this.label15.Text = "Limit regions";
		// 
		// nudNumOfRegions
		// 
		this.nudNumOfRegions.Location = new System.Drawing.Point(12, 213);
		this.nudNumOfRegions.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
		this.nudNumOfRegions.Name = "nudNumOfRegions";
		this.nudNumOfRegions.Size = new System.Drawing.Size(131, 20);
		this.nudNumOfRegions.TabIndex = 10;
		this.nudNumOfRegions.ValueChanged += new System.EventHandler(this.regions_CheckedChanged);
		// 
		// cbRegionsImages
		// 
		this.cbRegionsImages.AutoSize = true;
		this.cbRegionsImages.BackColor = System.Drawing.Color.Orange;
		this.cbRegionsImages.Checked = true;
		this.cbRegionsImages.CheckState = System.Windows.Forms.CheckState.Checked;
		this.cbRegionsImages.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
		this.cbRegionsImages.ForeColor = System.Drawing.Color.Black;
		this.cbRegionsImages.Location = new System.Drawing.Point(12, 153);
		this.cbRegionsImages.Name = "cbRegionsImages";
		this.cbRegionsImages.Size = new System.Drawing.Size(66, 17);
		this.cbRegionsImages.TabIndex = 9;
		this.cbRegionsImages.Text = "Images";
		this.cbRegionsImages.UseVisualStyleBackColor = false;
		this.cbRegionsImages.CheckedChanged += new System.EventHandler(this.regions_CheckedChanged);
		// 
		// cbRegionsWords
		// 
		this.cbRegionsWords.AutoSize = true;
		this.cbRegionsWords.BackColor = System.Drawing.Color.Magenta;
		this.cbRegionsWords.Checked = true;
		this.cbRegionsWords.CheckState = System.Windows.Forms.CheckState.Checked;
		this.cbRegionsWords.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
		this.cbRegionsWords.ForeColor = System.Drawing.Color.Black;
		this.cbRegionsWords.Location = new System.Drawing.Point(12, 130);
		this.cbRegionsWords.Name = "cbRegionsWords";
		this.cbRegionsWords.Size = new System.Drawing.Size(62, 17);
		this.cbRegionsWords.TabIndex = 8;
		this.cbRegionsWords.Text = "Words";
		this.cbRegionsWords.UseVisualStyleBackColor = false;
		this.cbRegionsWords.CheckedChanged += new System.EventHandler(this.regions_CheckedChanged);
		// 
		// cbRegionsLines
		// 
		this.cbRegionsLines.AutoSize = true;
		this.cbRegionsLines.BackColor = System.Drawing.Color.Green;
		this.cbRegionsLines.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
		this.cbRegionsLines.ForeColor = System.Drawing.Color.Black;
		this.cbRegionsLines.Location = new System.Drawing.Point(12, 107);
		this.cbRegionsLines.Name = "cbRegionsLines";
		this.cbRegionsLines.Size = new System.Drawing.Size(56, 17);
		this.cbRegionsLines.TabIndex = 7;
		this.cbRegionsLines.Text = "Lines";
		this.cbRegionsLines.UseVisualStyleBackColor = false;
		this.cbRegionsLines.CheckedChanged += new System.EventHandler(this.regions_CheckedChanged);
		// 
		// cbRegionsParagraphs
		// 
		this.cbRegionsParagraphs.AutoSize = true;
		this.cbRegionsParagraphs.BackColor = System.Drawing.Color.Blue;
		this.cbRegionsParagraphs.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
		this.cbRegionsParagraphs.ForeColor = System.Drawing.Color.Black;
		this.cbRegionsParagraphs.Location = new System.Drawing.Point(12, 87);
		this.cbRegionsParagraphs.Name = "cbRegionsParagraphs";
		this.cbRegionsParagraphs.Size = new System.Drawing.Size(90, 17);
		this.cbRegionsParagraphs.TabIndex = 6;
		this.cbRegionsParagraphs.Text = "Paragraphs";
		this.cbRegionsParagraphs.UseVisualStyleBackColor = false;
		this.cbRegionsParagraphs.CheckedChanged += new System.EventHandler(this.regions_CheckedChanged);
		// 
		// cbRegionsColumns
		// 
		this.cbRegionsColumns.AutoSize = true;
		this.cbRegionsColumns.BackColor = System.Drawing.Color.Red;
		this.cbRegionsColumns.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
		this.cbRegionsColumns.ForeColor = System.Drawing.Color.Black;
		this.cbRegionsColumns.Location = new System.Drawing.Point(12, 63);
		this.cbRegionsColumns.Name = "cbRegionsColumns";
		this.cbRegionsColumns.Size = new System.Drawing.Size(73, 17);
		this.cbRegionsColumns.TabIndex = 5;
		this.cbRegionsColumns.Text = "Columns";
		this.cbRegionsColumns.UseVisualStyleBackColor = false;
		this.cbRegionsColumns.CheckedChanged += new System.EventHandler(this.regions_CheckedChanged);
		// 
		// cbOriginalActualPixels
		// 
		this.cbOriginalActualPixels.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
		this.cbOriginalActualPixels.AutoSize = true;
		this.cbOriginalActualPixels.Location = new System.Drawing.Point(590, 6);
		this.cbOriginalActualPixels.Name = "cbOriginalActualPixels";
		this.cbOriginalActualPixels.Size = new System.Drawing.Size(85, 17);
		this.cbOriginalActualPixels.TabIndex = 1;
		this.cbOriginalActualPixels.Text = "Actual pixels";
		this.cbOriginalActualPixels.UseVisualStyleBackColor = true;
		// 
		// pbPreviewOriginal
		// 
		this.pbPreviewOriginal.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
		this.pbPreviewOriginal.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.pbPreviewOriginal.Location = new System.Drawing.Point(6, 8);
		this.pbPreviewOriginal.Name = "pbPreviewOriginal";
		this.pbPreviewOriginal.Size = new System.Drawing.Size(578, 441);
		this.pbPreviewOriginal.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
		this.pbPreviewOriginal.TabIndex = 0;
		this.pbPreviewOriginal.TabStop = false;
		this.pbPreviewOriginal.Paint += new PaintEventHandler(this.pbPreviewOriginal_Paint);
		// 
		// tpResultPreview
		// 
		this.tpResultPreview.Controls.Add(this.pnlResultMainContent);
		this.tpResultPreview.Controls.Add(this.pnlProgressRendering);
		this.tpResultPreview.Location = new System.Drawing.Point(4, 22);
		this.tpResultPreview.Name = "tpResultPreview";
		this.tpResultPreview.Size = new System.Drawing.Size(742, 455);
		this.tpResultPreview.TabIndex = 2;
		this.tpResultPreview.Text = "Result preview";
		this.tpResultPreview.UseVisualStyleBackColor = true;
		// 
		// pnlResultMainContent
		// 
		this.pnlResultMainContent.Controls.Add(this.cbReadPosition);
		this.pnlResultMainContent.Controls.Add(this.cmbPage);
		this.pnlResultMainContent.Controls.Add(this.cbResultActualPixels);
		this.pnlResultMainContent.Controls.Add(this.pbPreviewResult);
		this.pnlResultMainContent.Dock = System.Windows.Forms.DockStyle.Fill;
		this.pnlResultMainContent.Location = new System.Drawing.Point(0, 0);
		this.pnlResultMainContent.Name = "pnlResultMainContent";
		this.pnlResultMainContent.Size = new System.Drawing.Size(742, 455);
		this.pnlResultMainContent.TabIndex = 16;
		// 
		// cbReadPosition
		// 
		this.cbReadPosition.AutoSize = true;
		this.cbReadPosition.Location = new System.Drawing.Point(252, 8);
		this.cbReadPosition.Name = "cbReadPosition";
		this.cbReadPosition.Size = new System.Drawing.Size(127, 17);
		this.cbReadPosition.TabIndex = 5;
		this.cbReadPosition.Text = "Show in read position";
		this.cbReadPosition.UseVisualStyleBackColor = true;
		this.cbReadPosition.CheckedChanged += new System.EventHandler(this.cbPrevieParams_CheckedChanged);
		// 
		// cmbPage
		// 
		this.cmbPage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.cmbPage.FormattingEnabled = true;
		this.cmbPage.Location = new System.Drawing.Point(6, 6);
		this.cmbPage.Name = "cmbPage";
		this.cmbPage.Size = new System.Drawing.Size(127, 21);
		this.cmbPage.TabIndex = 4;
		this.cmbPage.SelectedIndexChanged += new System.EventHandler(this.cmbPage_SelectedIndexChanged);
		// 
		// cbResultActualPixels
		// 
		this.cbResultActualPixels.AutoSize = true;
		this.cbResultActualPixels.Location = new System.Drawing.Point(161, 7);
		this.cbResultActualPixels.Name = "cbResultActualPixels";
		this.cbResultActualPixels.Size = new System.Drawing.Size(85, 17);
		this.cbResultActualPixels.TabIndex = 3;
		this.cbResultActualPixels.Text = "Actual pixels";
		this.cbResultActualPixels.UseVisualStyleBackColor = true;
		this.cbResultActualPixels.CheckedChanged += new System.EventHandler(this.cbPrevieParams_CheckedChanged);
		// 
		// pbPreviewResult
		// 
		this.pbPreviewResult.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
		this.pbPreviewResult.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.pbPreviewResult.Location = new System.Drawing.Point(6, 32);
		this.pbPreviewResult.Name = "pbPreviewResult";
		this.pbPreviewResult.Size = new System.Drawing.Size(730, 420);
		this.pbPreviewResult.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
		this.pbPreviewResult.TabIndex = 2;
		this.pbPreviewResult.TabStop = false;
		this.pbPreviewResult.DoubleClick += new System.EventHandler(this.pbPreviewResult_DoubleClick);
		// 
		// pnlProgressRendering
		// 
		this.pnlProgressRendering.Controls.Add(this.groupBox6);
		this.pnlProgressRendering.Location = new System.Drawing.Point(3, 3);
		this.pnlProgressRendering.Name = "pnlProgressRendering";
		this.pnlProgressRendering.Size = new System.Drawing.Size(438, 152);
		this.pnlProgressRendering.TabIndex = 15;
		// 
		// groupBox6
		// 
		this.groupBox6.Controls.Add(this.lblOverallRenderer);
		this.groupBox6.Controls.Add(this.pbarOverallRender);
		this.groupBox6.Controls.Add(this.lblCurrentOperationRender);
		this.groupBox6.Controls.Add(this.pbarCurrentOperationRender);
		this.groupBox6.Location = new System.Drawing.Point(3, 5);
		this.groupBox6.Name = "groupBox6";
		this.groupBox6.Size = new System.Drawing.Size(412, 133);
		this.groupBox6.TabIndex = 42;
		this.groupBox6.TabStop = false;
		this.groupBox6.Text = "Rendering pages";
		// 
		// lblOverallRenderer
		// 
		this.lblOverallRenderer.AutoSize = true;
		this.lblOverallRenderer.Location = new System.Drawing.Point(12, 74);
		this.lblOverallRenderer.Name = "lblOverallRenderer";
		this.lblOverallRenderer.Size = new System.Drawing.Size(89, 13);
		this.lblOverallRenderer.TabIndex = 45;
		this.lblOverallRenderer.Text = "Overall progress: ";
		// 
		// pbarOverallRender
		// 
		this.pbarOverallRender.Location = new System.Drawing.Point(15, 90);
		this.pbarOverallRender.Name = "pbarOverallRender";
		this.pbarOverallRender.Size = new System.Drawing.Size(385, 15);
		this.pbarOverallRender.TabIndex = 44;
		// 
		// lblCurrentOperationRender
		// 
		this.lblCurrentOperationRender.AutoSize = true;
		this.lblCurrentOperationRender.Location = new System.Drawing.Point(12, 30);
		this.lblCurrentOperationRender.Name = "lblCurrentOperationRender";
		this.lblCurrentOperationRender.Size = new System.Drawing.Size(91, 13);
		this.lblCurrentOperationRender.TabIndex = 43;
		this.lblCurrentOperationRender.Text = "Current operation:";
		// 
		// pbarCurrentOperationRender
		// 
		this.pbarCurrentOperationRender.Location = new System.Drawing.Point(15, 46);
		this.pbarCurrentOperationRender.Name = "pbarCurrentOperationRender";
		this.pbarCurrentOperationRender.Size = new System.Drawing.Size(385, 15);
		this.pbarCurrentOperationRender.TabIndex = 42;
		// 
		// pnlProgress
		// 
		this.pnlProgress.Controls.Add(this.grpProgress);
		this.pnlProgress.Location = new System.Drawing.Point(3, 1);
		this.pnlProgress.Name = "pnlProgress";
		this.pnlProgress.Size = new System.Drawing.Size(438, 168);
		this.pnlProgress.TabIndex = 14;
		// 
		// grpProgress
		// 
		this.grpProgress.Controls.Add(this.lblOverall);
		this.grpProgress.Controls.Add(this.pbarOverall);
		this.grpProgress.Controls.Add(this.lblCurrentOperation);
		this.grpProgress.Controls.Add(this.pbarCurrentOperation);
		this.grpProgress.Location = new System.Drawing.Point(7, 11);
		this.grpProgress.Name = "grpProgress";
		this.grpProgress.Size = new System.Drawing.Size(412, 133);
		this.grpProgress.TabIndex = 42;
		this.grpProgress.TabStop = false;
		this.grpProgress.Text = "Analyzing model page content";
		// 
		// lblOverall
		// 
		this.lblOverall.AutoSize = true;
		this.lblOverall.Location = new System.Drawing.Point(12, 74);
		this.lblOverall.Name = "lblOverall";
		this.lblOverall.Size = new System.Drawing.Size(89, 13);
		this.lblOverall.TabIndex = 45;
		this.lblOverall.Text = "Overall progress: ";
		// 
		// pbarOverall
		// 
		this.pbarOverall.Location = new System.Drawing.Point(15, 90);
		this.pbarOverall.Name = "pbarOverall";
		this.pbarOverall.Size = new System.Drawing.Size(385, 15);
		this.pbarOverall.TabIndex = 44;
		// 
		// lblCurrentOperation
		// 
		this.lblCurrentOperation.AutoSize = true;
		this.lblCurrentOperation.Location = new System.Drawing.Point(12, 30);
		this.lblCurrentOperation.Name = "lblCurrentOperation";
		this.lblCurrentOperation.Size = new System.Drawing.Size(91, 13);
		this.lblCurrentOperation.TabIndex = 43;
		this.lblCurrentOperation.Text = "Current operation:";
		// 
		// pbarCurrentOperation
		// 
		this.pbarCurrentOperation.Location = new System.Drawing.Point(15, 46);
		this.pbarCurrentOperation.Name = "pbarCurrentOperation";
		this.pbarCurrentOperation.Size = new System.Drawing.Size(385, 15);
		this.pbarCurrentOperation.TabIndex = 42;
		// 
		// errorProvider
		// 
		this.errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.AlwaysBlink;
		this.errorProvider.ContainerControl = this;
		// 
		// FrmPage3
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.ClientSize = new System.Drawing.Size(772, 553);
		this.Controls.Add(this.btnBack);
		this.Controls.Add(groupBox1);
		this.Controls.Add(this.btnCancel);
		this.Controls.Add(this.btnNext);
		this.Controls.Add(this.btnRegister);
		this.Controls.Add(this.tabMain);
		this.Controls.Add(this.pnlProgress);
		this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
		this.Name = "FrmPage3";
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		this.Text = "TS Reflow - Step 2 of 4: Setup conversion parameters";
		this.tabMain.ResumeLayout(false);
		this.tabPage1.ResumeLayout(false);
		this.tabControl1.ResumeLayout(false);
		this.tabPage5.ResumeLayout(false);
		this.groupBox2.ResumeLayout(false);
		this.groupBox2.PerformLayout();
		this.groupBox5.ResumeLayout(false);
		this.groupBox5.PerformLayout();
		this.groupBox3.ResumeLayout(false);
		this.groupBox3.PerformLayout();
		this.tabPage3.ResumeLayout(false);
		this.tabPage3.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this.pbPrevieText)).EndInit();
		this.tabPage4.ResumeLayout(false);
		this.tabPage4.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this.pbImageFilter)).EndInit();
		this.tabPage6.ResumeLayout(false);
		this.tabPage2.ResumeLayout(false);
		this.tabPage2.PerformLayout();
		this.groupBox4.ResumeLayout(false);
		this.groupBox4.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this.nudNumOfRegions)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.pbPreviewOriginal)).EndInit();
		this.tpResultPreview.ResumeLayout(false);
		this.pnlResultMainContent.ResumeLayout(false);
		this.pnlResultMainContent.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this.pbPreviewResult)).EndInit();
		this.pnlProgressRendering.ResumeLayout(false);
		this.groupBox6.ResumeLayout(false);
		this.groupBox6.PerformLayout();
		this.pnlProgress.ResumeLayout(false);
		this.grpProgress.ResumeLayout(false);
		this.grpProgress.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
		this.ResumeLayout(false);

	}

	#endregion

}

}
