/*
 * A Rhino side panel that turns a chosen raster image into curves. Picking an image stores its
 * path in `_imagen` and hands it to `_tracer`. Each rotate, mirror or invert button writes a new
 * PNG to the plugin temp folder and points both at that file. Preview copies the slider and
 * up-down values into `_tracer` and runs `Compute` on a background worker. Viewport draw handlers,
 * attached on Load and detached only in `KillControl`, show `_tracer.MeshImage` textured with the
 * current file and `_tracer.Curves` in red. OK adds the joined curves to the document inside one
 * undo record; Cancel closes without adding.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using RhinoEmboss.UI.Controls;
using Rhino.Display;
using Rhino;
using System.Drawing.Imaging;
using Rhino.Geometry;

namespace RhinoEmboss.Commands.Raster2Vector
{
    /// <summary>
    /// User interface control for raster to vector conversion
    /// </summary>
    public class RasterToVectorUserControl : RhinoEmbossUserControl
    {
        #region members

        // component designer members
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Shows a marquee with a computing caption while the worker runs; clicking it asks the
        /// tracer to cancel.
        /// </summary>
        private DevComponents.DotNetBar.Controls.ProgressBarX progressBarTaskOperation;
        private DevComponents.DotNetBar.ButtonX buttonPreview;
        private DevComponents.DotNetBar.ButtonX buttonOk;
        private DevComponents.DotNetBar.ButtonX buttonHelp;
        private DevComponents.DotNetBar.ButtonX buttonCancel;
        private DevComponents.DotNetBar.Controls.GroupPanel groupPanelChars;
        /// <summary>
        /// Its value becomes `_tracer.CornerTolerance`; the designer sets its maximum to 40 and its
        /// starting value to 1.
        /// </summary>
        private DevComponents.DotNetBar.Controls.Slider sliderSharpness;
        /// <summary>
        /// Its value becomes `_tracer.CleaningPixel`; the designer sets its maximum to 25 and its
        /// starting value to 1.
        /// </summary>
        private DevComponents.DotNetBar.Controls.Slider sliderCleaning;
        /// <summary>
        /// Its value becomes `_tracer.SmoothFactor`; the designer starts it at 50.
        /// </summary>
        private DevComponents.DotNetBar.Controls.Slider sliderSmoothing;
        /// <summary>
        /// Despite its name, its value is passed to `_tracer.Tolerance`, not `CornerTolerance`. It
        /// has two decimal places and starts at 0.25.
        /// </summary>
        private System.Windows.Forms.NumericUpDown nudCornerTolerance;
        private DevComponents.DotNetBar.LabelX labelXTolerance;
        /// <summary>
        /// Toggle for the red curve preview; it starts checked, and
        /// `DisplayPipelinePostDrawObjects` reads its `Checked` state each frame.
        /// </summary>
        private DevComponents.DotNetBar.ButtonX buttonRasterToVectorTrace;
        /// <summary>
        /// Toggle for the textured image preview; it starts checked, like the trace toggle.
        /// </summary>
        private DevComponents.DotNetBar.ButtonX buttonRasterToVectorColorPic;
        private DevComponents.DotNetBar.ButtonX buttonRasterToVectorFiltreImage;
        private DevComponents.DotNetBar.ButtonX buttonRasterToVectorR90;
        private DevComponents.DotNetBar.ButtonX buttonRasterToVectorL90;
        private DevComponents.DotNetBar.ButtonX buttonRasterToVectorFlipY;
        private DevComponents.DotNetBar.ButtonX buttonRasterToVectorFlipX;
        /// <summary>
        /// Image picker that accepts exactly one image and is marked required; its `ImagePath`
        /// seeds `_imagen` and the tracer.
        /// </summary>
        private RhinoEmboss.UI.Selectors.SelectGeometry selectGeometryPikcturePath;
        private System.ComponentModel.BackgroundWorker backgroundWorkerTask;

        // item members
        private string _imagen;

        // dialog values
        private readonly IXVANORRaster2Vector _tracer; 

        #endregion

        /// <summary>
        /// `InitializeComponent` must run first so the localization step finds the labels and
        /// sliders already created.
        /// </summary>
        public RasterToVectorUserControl()
        {
            InitializeComponent();
            InitializeRhinoEmbossComponent();
            _tracer = new IXVANORRaster2Vector();
        }
        #region Windows.Forms.Designer

        /// <summary>
        /// Disposes the designer container only when called from `Dispose()`, then lets the base
        /// class release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) components.Dispose();
            }
            base.Dispose(disposing);
        }

        // Llamado por el Diseñador de Windows Forms
        private void InitializeComponent()
        {

            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RasterToVectorUserControl));
            this.progressBarTaskOperation = new DevComponents.DotNetBar.Controls.ProgressBarX();
            this.buttonPreview = new DevComponents.DotNetBar.ButtonX();
            this.buttonOk = new DevComponents.DotNetBar.ButtonX();
            this.buttonHelp = new DevComponents.DotNetBar.ButtonX();
            this.buttonCancel = new DevComponents.DotNetBar.ButtonX();
            this.groupPanelChars = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.sliderSharpness = new DevComponents.DotNetBar.Controls.Slider();
            this.sliderCleaning = new DevComponents.DotNetBar.Controls.Slider();
            this.sliderSmoothing = new DevComponents.DotNetBar.Controls.Slider();
            this.nudCornerTolerance = new System.Windows.Forms.NumericUpDown();
            this.labelXTolerance = new DevComponents.DotNetBar.LabelX();
            this.buttonRasterToVectorTrace = new DevComponents.DotNetBar.ButtonX();
            this.buttonRasterToVectorColorPic = new DevComponents.DotNetBar.ButtonX();
            this.buttonRasterToVectorFiltreImage = new DevComponents.DotNetBar.ButtonX();
            this.buttonRasterToVectorR90 = new DevComponents.DotNetBar.ButtonX();
            this.buttonRasterToVectorL90 = new DevComponents.DotNetBar.ButtonX();
            this.buttonRasterToVectorFlipY = new DevComponents.DotNetBar.ButtonX();
            this.buttonRasterToVectorFlipX = new DevComponents.DotNetBar.ButtonX();
            this.selectGeometryPikcturePath = new RhinoEmboss.UI.Selectors.SelectGeometry();
            this.backgroundWorkerTask = new System.ComponentModel.BackgroundWorker();
            this.groupPanelChars.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudCornerTolerance)).BeginInit();
            this.SuspendLayout();
            // 
            // progressBarTaskOperation
            // 
            // 
            // 
            // 
            this.progressBarTaskOperation.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.progressBarTaskOperation.Location = new System.Drawing.Point(3, 318);
            this.progressBarTaskOperation.Name = "progressBarTaskOperation";
            this.progressBarTaskOperation.Size = new System.Drawing.Size(244, 23);
            this.progressBarTaskOperation.TabIndex = 62;
            this.progressBarTaskOperation.TextVisible = true;
            this.progressBarTaskOperation.Click += new System.EventHandler(this.progressBarTaskOperation_Click);
            // 
            // buttonPreview
            // 
            this.buttonPreview.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonPreview.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.buttonPreview.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.buttonPreview.Image = global::Resources.ImageResources.ICO_BUTTON_PREVIEW;
            this.buttonPreview.Location = new System.Drawing.Point(220, 346);
            this.buttonPreview.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.buttonPreview.Name = "buttonPreview";
            this.buttonPreview.Size = new System.Drawing.Size(27, 26);
            this.buttonPreview.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.buttonPreview.TabIndex = 61;
            this.buttonPreview.Click += new System.EventHandler(this.buttonPreview_Click);
            // 
            // buttonOk
            // 
            this.buttonOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.buttonOk.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.buttonOk.Image = global::Resources.ImageResources.ICO_BUTTON_OK;
            this.buttonOk.Location = new System.Drawing.Point(3, 346);
            this.buttonOk.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(22, 26);
            this.buttonOk.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.buttonOk.TabIndex = 58;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonHelp
            // 
            this.buttonHelp.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonHelp.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.buttonHelp.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.buttonHelp.Image = global::Resources.ImageResources.ICO_BUTTON_HELP;
            this.buttonHelp.Location = new System.Drawing.Point(58, 346);
            this.buttonHelp.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.Size = new System.Drawing.Size(27, 26);
            this.buttonHelp.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.buttonHelp.TabIndex = 60;
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.buttonCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.buttonCancel.Image = global::Resources.ImageResources.ICO_BUTTON_CANCEL;
            this.buttonCancel.Location = new System.Drawing.Point(31, 346);
            this.buttonCancel.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(22, 26);
            this.buttonCancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.buttonCancel.TabIndex = 59;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // groupPanelChars
            // 
            this.groupPanelChars.CanvasColor = System.Drawing.SystemColors.Control;
            this.groupPanelChars.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.groupPanelChars.Controls.Add(this.sliderSharpness);
            this.groupPanelChars.Controls.Add(this.sliderCleaning);
            this.groupPanelChars.Controls.Add(this.sliderSmoothing);
            this.groupPanelChars.Controls.Add(this.nudCornerTolerance);
            this.groupPanelChars.Controls.Add(this.labelXTolerance);
            this.groupPanelChars.Location = new System.Drawing.Point(3, 123);
            this.groupPanelChars.Name = "groupPanelChars";
            this.groupPanelChars.Size = new System.Drawing.Size(244, 188);
            // 
            // 
            // 
            this.groupPanelChars.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.groupPanelChars.Style.BackColorGradientAngle = 90;
            this.groupPanelChars.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.groupPanelChars.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanelChars.Style.BorderBottomWidth = 1;
            this.groupPanelChars.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.groupPanelChars.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanelChars.Style.BorderLeftWidth = 1;
            this.groupPanelChars.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanelChars.Style.BorderRightWidth = 1;
            this.groupPanelChars.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanelChars.Style.BorderTopWidth = 1;
            this.groupPanelChars.Style.CornerDiameter = 4;
            this.groupPanelChars.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.groupPanelChars.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.groupPanelChars.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.groupPanelChars.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            // 
            // 
            // 
            this.groupPanelChars.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.groupPanelChars.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupPanelChars.TabIndex = 57;
            this.groupPanelChars.Text = "Parámetros";
            // 
            // sliderSharpness
            // 
            this.sliderSharpness.BackColor = System.Drawing.Color.Transparent;
            // 
            // 
            // 
            this.sliderSharpness.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.sliderSharpness.LabelPosition = DevComponents.DotNetBar.eSliderLabelPosition.Top;
            this.sliderSharpness.Location = new System.Drawing.Point(3, 90);
            this.sliderSharpness.Maximum = 40;
            this.sliderSharpness.Name = "sliderSharpness";
            this.sliderSharpness.Size = new System.Drawing.Size(219, 37);
            this.sliderSharpness.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.sliderSharpness.TabIndex = 56;
            this.sliderSharpness.Text = "Nitidez";
            this.sliderSharpness.Value = 1;
            // 
            // sliderCleaning
            // 
            this.sliderCleaning.BackColor = System.Drawing.Color.Transparent;
            // 
            // 
            // 
            this.sliderCleaning.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.sliderCleaning.LabelPosition = DevComponents.DotNetBar.eSliderLabelPosition.Top;
            this.sliderCleaning.Location = new System.Drawing.Point(4, 47);
            this.sliderCleaning.Maximum = 25;
            this.sliderCleaning.Name = "sliderCleaning";
            this.sliderCleaning.Size = new System.Drawing.Size(218, 37);
            this.sliderCleaning.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.sliderCleaning.TabIndex = 13;
            this.sliderCleaning.Text = "Limpiar";
            this.sliderCleaning.Value = 1;
            // 
            // sliderSmoothing
            // 
            this.sliderSmoothing.BackColor = System.Drawing.Color.Transparent;
            // 
            // 
            // 
            this.sliderSmoothing.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.sliderSmoothing.LabelPosition = DevComponents.DotNetBar.eSliderLabelPosition.Top;
            this.sliderSmoothing.Location = new System.Drawing.Point(3, 4);
            this.sliderSmoothing.Name = "sliderSmoothing";
            this.sliderSmoothing.Size = new System.Drawing.Size(219, 37);
            this.sliderSmoothing.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.sliderSmoothing.TabIndex = 12;
            this.sliderSmoothing.Text = "Suavizar";
            this.sliderSmoothing.Value = 50;
            // 
            // nudCornerTolerance
            // 
            this.nudCornerTolerance.DecimalPlaces = 2;
            this.nudCornerTolerance.Location = new System.Drawing.Point(112, 140);
            this.nudCornerTolerance.Name = "nudCornerTolerance";
            this.nudCornerTolerance.Size = new System.Drawing.Size(78, 20);
            this.nudCornerTolerance.TabIndex = 8;
            this.nudCornerTolerance.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nudCornerTolerance.Value = new decimal(new int[] {
            25,
            0,
            0,
            131072});
            // 
            // labelXTolerance
            // 
            this.labelXTolerance.BackColor = System.Drawing.Color.Transparent;
            // 
            // 
            // 
            this.labelXTolerance.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelXTolerance.Location = new System.Drawing.Point(4, 137);
            this.labelXTolerance.Name = "labelXTolerance";
            this.labelXTolerance.Size = new System.Drawing.Size(102, 23);
            this.labelXTolerance.TabIndex = 9;
            this.labelXTolerance.Text = "Tolerancia";
            // 
            // buttonRasterToVectorTrace
            // 
            this.buttonRasterToVectorTrace.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonRasterToVectorTrace.Checked = true;
            this.buttonRasterToVectorTrace.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonRasterToVectorTrace.Image = global::Resources.ImageResources.ICO_BUTTON_R2V_TRACE;
            this.buttonRasterToVectorTrace.Location = new System.Drawing.Point(219, 93);
            this.buttonRasterToVectorTrace.Name = "buttonRasterToVectorTrace";
            this.buttonRasterToVectorTrace.Size = new System.Drawing.Size(24, 24);
            this.buttonRasterToVectorTrace.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.buttonRasterToVectorTrace.TabIndex = 69;
            this.buttonRasterToVectorTrace.Click += new System.EventHandler(this.buttonRasterToVectorTrace_Click);
            // 
            // buttonRasterToVectorColorPic
            // 
            this.buttonRasterToVectorColorPic.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonRasterToVectorColorPic.Checked = true;
            this.buttonRasterToVectorColorPic.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonRasterToVectorColorPic.Image = global::Resources.ImageResources.ICO_BUTTON_R2V_IMAGE;
            this.buttonRasterToVectorColorPic.Location = new System.Drawing.Point(184, 93);
            this.buttonRasterToVectorColorPic.Name = "buttonRasterToVectorColorPic";
            this.buttonRasterToVectorColorPic.Size = new System.Drawing.Size(24, 24);
            this.buttonRasterToVectorColorPic.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.buttonRasterToVectorColorPic.TabIndex = 68;
            this.buttonRasterToVectorColorPic.Click += new System.EventHandler(this.buttonRasterToVectorColorPic_Click);
            // 
            // buttonRasterToVectorFiltreImage
            // 
            this.buttonRasterToVectorFiltreImage.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonRasterToVectorFiltreImage.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonRasterToVectorFiltreImage.Image = global::Resources.ImageResources.ICO_BUTTON_R2V_INVERTIR;
            this.buttonRasterToVectorFiltreImage.Location = new System.Drawing.Point(149, 93);
            this.buttonRasterToVectorFiltreImage.Name = "buttonRasterToVectorFiltreImage";
            this.buttonRasterToVectorFiltreImage.Size = new System.Drawing.Size(24, 24);
            this.buttonRasterToVectorFiltreImage.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.buttonRasterToVectorFiltreImage.TabIndex = 64;
            this.buttonRasterToVectorFiltreImage.Click += new System.EventHandler(this.buttonRasterToVectorFiltreImage_Click);
            // 
            // buttonRasterToVectorR90
            // 
            this.buttonRasterToVectorR90.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonRasterToVectorR90.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonRasterToVectorR90.Image = global::Resources.ImageResources.BUTTON_R2V_VOLTEAR_DCHA;
            this.buttonRasterToVectorR90.Location = new System.Drawing.Point(114, 93);
            this.buttonRasterToVectorR90.Name = "buttonRasterToVectorR90";
            this.buttonRasterToVectorR90.Size = new System.Drawing.Size(24, 24);
            this.buttonRasterToVectorR90.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.buttonRasterToVectorR90.TabIndex = 67;
            this.buttonRasterToVectorR90.Click += new System.EventHandler(this.buttonRasterToVectorR90_Click);
            // 
            // buttonRasterToVectorL90
            // 
            this.buttonRasterToVectorL90.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonRasterToVectorL90.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonRasterToVectorL90.Image = global::Resources.ImageResources.ICO_BUTTON_R2V_VOLTEAR_IZQ;
            this.buttonRasterToVectorL90.Location = new System.Drawing.Point(79, 93);
            this.buttonRasterToVectorL90.Name = "buttonRasterToVectorL90";
            this.buttonRasterToVectorL90.Size = new System.Drawing.Size(24, 24);
            this.buttonRasterToVectorL90.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.buttonRasterToVectorL90.TabIndex = 66;
            this.buttonRasterToVectorL90.Click += new System.EventHandler(this.buttonRasterToVectorL90_Click);
            // 
            // buttonRasterToVectorFlipY
            // 
            this.buttonRasterToVectorFlipY.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonRasterToVectorFlipY.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonRasterToVectorFlipY.Image = global::Resources.ImageResources.ICO_BUTTON_R2V_MIRROR_VERTICAL;
            this.buttonRasterToVectorFlipY.Location = new System.Drawing.Point(44, 93);
            this.buttonRasterToVectorFlipY.Name = "buttonRasterToVectorFlipY";
            this.buttonRasterToVectorFlipY.Size = new System.Drawing.Size(24, 24);
            this.buttonRasterToVectorFlipY.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.buttonRasterToVectorFlipY.TabIndex = 65;
            this.buttonRasterToVectorFlipY.Click += new System.EventHandler(this.buttonRasterToVectorFlipY_Click);
            // 
            // buttonRasterToVectorFlipX
            // 
            this.buttonRasterToVectorFlipX.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonRasterToVectorFlipX.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonRasterToVectorFlipX.Image = global::Resources.ImageResources.ICO_BUTTON_R2V_MIRROR_HOZIONTAL;
            this.buttonRasterToVectorFlipX.Location = new System.Drawing.Point(9, 93);
            this.buttonRasterToVectorFlipX.Name = "buttonRasterToVectorFlipX";
            this.buttonRasterToVectorFlipX.Size = new System.Drawing.Size(24, 24);
            this.buttonRasterToVectorFlipX.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.buttonRasterToVectorFlipX.TabIndex = 63;
            this.buttonRasterToVectorFlipX.Click += new System.EventHandler(this.buttonRasterToVectorFlipX_Click);
            // 
            // selectGeometryPikcturePath
            // 
            this.selectGeometryPikcturePath.BackColor = System.Drawing.Color.Transparent;
            this.selectGeometryPikcturePath.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("selectGeometryPikcturePath.BackgroundImage")));
            this.selectGeometryPikcturePath.CurveType = RhinoEmboss.UI.Selectors.CurveType.Any;
            this.selectGeometryPikcturePath.CustomDisplayText = "";
            this.selectGeometryPikcturePath.CustomToolTipBottomLeftText = null;
            this.selectGeometryPikcturePath.CustomToolTipBottomRightText = null;
            this.selectGeometryPikcturePath.CustomToolTipMainText = null;
            this.selectGeometryPikcturePath.CustomToolTipTopLeftText = null;
            this.selectGeometryPikcturePath.CustomToolTipTopRightText = null;
            this.selectGeometryPikcturePath.Flip = false;
            this.selectGeometryPikcturePath.GeometryType = RhinoEmboss.UI.Selectors.GeometryType.Image;
            this.selectGeometryPikcturePath.HideElements = false;
            this.selectGeometryPikcturePath.ImagePath = null;
            this.selectGeometryPikcturePath.LoadDefaultElement = true;
            this.selectGeometryPikcturePath.Location = new System.Drawing.Point(3, 3);
            this.selectGeometryPikcturePath.LockElements = false;
            this.selectGeometryPikcturePath.Name = "selectGeometryPikcturePath";
            this.selectGeometryPikcturePath.QuantityInterval = false;
            this.selectGeometryPikcturePath.QuantityToSelect = ((uint)(1u));
            this.selectGeometryPikcturePath.Required = true;
            this.selectGeometryPikcturePath.ShowFlipButton = false;
            this.selectGeometryPikcturePath.ShowTextInViewport = true;
            this.selectGeometryPikcturePath.Size = new System.Drawing.Size(244, 75);
            this.selectGeometryPikcturePath.SubObjectSelection = false;
            this.selectGeometryPikcturePath.TabIndex = 70;
            this.selectGeometryPikcturePath.Texture = null;
            this.selectGeometryPikcturePath.WorkAsButton = false;
            this.selectGeometryPikcturePath.SelectedGeometry += new System.EventHandler<RhinoEmboss.UI.Selectors.GeometryArgs>(this.selectGeometryHMM_SelectedGeometry);
            // 
            // backgroundWorkerTask
            // 
            this.backgroundWorkerTask.WorkerSupportsCancellation = true;
            this.backgroundWorkerTask.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerOperation_DoWork);
            this.backgroundWorkerTask.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerOperation_RunWorkerCompleted);
            // 
            // RasterToVectorUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.selectGeometryPikcturePath);
            this.Controls.Add(this.buttonRasterToVectorTrace);
            this.Controls.Add(this.buttonRasterToVectorColorPic);
            this.Controls.Add(this.buttonRasterToVectorFiltreImage);
            this.Controls.Add(this.buttonRasterToVectorR90);
            this.Controls.Add(this.buttonRasterToVectorL90);
            this.Controls.Add(this.buttonRasterToVectorFlipY);
            this.Controls.Add(this.buttonRasterToVectorFlipX);
            this.Controls.Add(this.progressBarTaskOperation);
            this.Controls.Add(this.buttonPreview);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.groupPanelChars);
            this.Name = "RasterToVectorUserControl";
            this.Size = new System.Drawing.Size(250, 450);
            this.Load += new System.EventHandler(this.RasterVectorLoad);
            this.groupPanelChars.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudCornerTolerance)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        #region text helpers

        /// <summary>
        /// Replaces the Spanish literals from the designer with localized resource strings.
        /// </summary>
        private void InitializeRhinoEmbossComponent()
        {
            groupPanelChars.Text = global::Resources.StringResources.sParameters;
            labelXTolerance.Text = global::Resources.StringResources.sTolerance;
            sliderSmoothing.Text = global::Resources.StringResources.sSmoothing;
            sliderSharpness.Text = global::Resources.StringResources.sSharpness;
            sliderCleaning.Text = global::Resources.StringResources.sCleaning;
        }

        /// <summary>
        /// Sets the same localized captions again, this time when the control loads.
        /// </summary>
        private void TextHelpers()
        {
            groupPanelChars.Text = global::Resources.StringResources.sParameters;
            sliderCleaning.Text = global::Resources.StringResources.sCleaning;
            sliderSmoothing.Text = global::Resources.StringResources.sSmoothing;
            sliderSharpness.Text = global::Resources.StringResources.sSharpness;
            labelXTolerance.Text = global::Resources.StringResources.sTolerance;
        }

        #endregion

        // end control, optionally adding the curves to the document
        public override void KillControl(bool add)
        {
            // Only the OK path reaches here with `add` true; Cancel skips straight to detaching
            // the handlers.
            if (add)
            {
                // library to document
                uint id = RhinoDoc.ActiveDoc.BeginUndoRecord(global::Resources.StringResources.sRaster_to_vector);

                // create curve geometry
                if (_tracer.Curves != null)
                {
                    // `JoinCurves` merges traced segments whose ends meet, so fewer, longer curves
                    // are added. The begin/end undo record around the adds lets one undo remove
                    // them all.
                    Curve[] joined = Curve.JoinCurves(_tracer.Curves);
                    foreach (Curve curve in joined)
                    {
                        RhinoDoc.ActiveDoc.Objects.AddCurve(curve);
                    }
                }
                RhinoDoc.ActiveDoc.EndUndoRecord(id);
            }
            // Removes the three handlers attached in `RasterVectorLoad`; without this the preview
            // would keep drawing after the panel closes.
            DisplayPipeline.CalculateBoundingBox -= DisplayPipelineCalculateBoundingBox;
            DisplayPipeline.PostDrawObjects -= DisplayPipelinePostDrawObjects;
            DisplayPipeline.CalculateBoundingBoxZoomExtents -= DisplayPipelineCalculateBoundingBoxZoomExtents;
            // Redraws so the preview mesh and curves vanish from every view.
            RhinoDoc.ActiveDoc.Views.Redraw();
            base.KillControl(add);
        }

        // events for control and preview

        // add events
        private void RasterVectorLoad(object sender, EventArgs e)
        {
            // text
            TextHelpers();

            // Hooks the viewport so the image mesh and curves are previewed; `KillControl` undoes
            // these subscriptions.
            DisplayPipeline.CalculateBoundingBox += DisplayPipelineCalculateBoundingBox;
            DisplayPipeline.PostDrawObjects += DisplayPipelinePostDrawObjects;
            DisplayPipeline.CalculateBoundingBoxZoomExtents += DisplayPipelineCalculateBoundingBoxZoomExtents;
        }

        // -90 rotation
        private void buttonRasterToVectorL90_Click(object sender, EventArgs e)
        {
            // Each transform writes a new file, so the tracer is pointed at it before redrawing;
            // the same three steps follow in the other transform handlers.
            RotationImageLeft90();
            _tracer.FileImage = _imagen;
            RhinoDoc.ActiveDoc.Views.Redraw();
        }

        // 90 rotation
        private void buttonRasterToVectorR90_Click(object sender, EventArgs e)
        {
            RotationImageRight90();
            _tracer.FileImage = _imagen;
            RhinoDoc.ActiveDoc.Views.Redraw();
        }

        // mirror horizontal
        private void buttonRasterToVectorFlipX_Click(object sender, EventArgs e)
        {
            RotationImageHorizontalMirror();
            _tracer.FileImage = _imagen;
            RhinoDoc.ActiveDoc.Views.Redraw();
        }

        // mirror vertical
        private void buttonRasterToVectorFlipY_Click(object sender, EventArgs e)
        {
            RotationImageVerticalMirror();
            _tracer.FileImage = _imagen;
            RhinoDoc.ActiveDoc.Views.Redraw();
        }

        // invert picture
        private void buttonRasterToVectorFiltreImage_Click(object sender, EventArgs e)
        {
            InvertImage();
            _tracer.FileImage = _imagen;
            RhinoDoc.ActiveDoc.Views.Redraw();
        }

        // show preview picture
        private void buttonRasterToVectorColorPic_Click(object sender, EventArgs e)
        {
            // Toggling only flips `Checked`; the redraw makes the draw handler pick up the new
            // state.
            buttonRasterToVectorColorPic.Checked = !buttonRasterToVectorColorPic.Checked;
            RhinoDoc.ActiveDoc.Views.Redraw();
        }

        // show preview curves
        private void buttonRasterToVectorTrace_Click(object sender, EventArgs e)
        {
            buttonRasterToVectorTrace.Checked = !buttonRasterToVectorTrace.Checked;
            RhinoDoc.ActiveDoc.Views.Redraw();
        }

        // accept changes
        private void buttonOk_Click(object sender, EventArgs e)
        {
            KillControl(true);
        }

        // cancel
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            KillControl(false);
        }

        // start calculations
        private void buttonPreview_Click(object sender, EventArgs e)
        {
            // The sharpness slider feeds `CornerTolerance` while the up-down feeds `Tolerance`.
            // These values must be set before the worker starts, because `DoWork` reads only
            // `_tracer`.
            _tracer.SmoothFactor = sliderSmoothing.Value;
            _tracer.CleaningPixel = sliderCleaning.Value;
            _tracer.Tolerance = (double)nudCornerTolerance.Value;
            _tracer.CornerTolerance = sliderSharpness.Value;

            // operation
            CalculateOperation();

            RhinoDoc.ActiveDoc.Views.Redraw();
        }

        // abort calculation
        private void progressBarTaskOperation_Click(object sender, EventArgs e)
        {
            // Cancellation goes through the tracer itself rather than the `BackgroundWorker`.
            _tracer.Cancel();
        }

        // picture selected
        private void selectGeometryHMM_SelectedGeometry(object sender, EventArgs e)
        {
            // An empty or missing path is ignored, keeping any image already loaded.
            if (selectGeometryPikcturePath.ImagePath == null ||
                !selectGeometryPikcturePath.ImagePath.Any())
            {
                return;
            }

            // `_imagen` is stored before the tracer accepts the file, so it holds this path even
            // when loading fails below.
            _imagen = selectGeometryPikcturePath.ImagePath;

            try
            {
                _tracer.FileImage = selectGeometryPikcturePath.ImagePath;
            }
            catch (Exception ex)
            {
                // On a load failure the message is shown and the selector is cleared.
                DialogResult result = MessageBox.Show(ex.Message, global::Resources.StringResources.sLoading_problem);
                selectGeometryPikcturePath.ResetControl();
            }
        }

        // start calculation
        private void CalculateOperation()
        {
            // A second Preview click while the worker is busy cancels the running trace instead of
            // queuing another one.
            if (!backgroundWorkerTask.IsBusy)
            {
                progressBarTaskOperation.ProgressType = DevComponents.DotNetBar.eProgressItemType.Marquee;
                progressBarTaskOperation.Text = global::Resources.StringResources.sComputing_Curves___;
                backgroundWorkerTask.RunWorkerAsync();
            }
            else
            {
                _tracer.Cancel();
            }
        }

        // mirror horizontal
        private void RotationImageHorizontalMirror()
        {
            // Needs `_imagen` to name a readable image, so an image must have been picked first.
            // The same holds for the other transforms.
            Bitmap objBmpImage = new Bitmap(_imagen);
            objBmpImage.RotateFlip(RotateFlipType.RotateNoneFlipX);

            // image name
            _imagen = GetImageName();
            // The result goes to a fresh temp name rather than the file the `Bitmap` was loaded
            // from, which GDI+ keeps open. The user's original file is left untouched.
            objBmpImage.Save(_imagen);
            objBmpImage.Dispose();
        }

        // mirror vertical
        private void RotationImageVerticalMirror()
        {
            Bitmap objBmpImage = new Bitmap(_imagen);
            // Rotating 180° then flipping on X gives the same result as a plain vertical flip.
            objBmpImage.RotateFlip(RotateFlipType.Rotate180FlipX);

            // image name
            _imagen = GetImageName();
            objBmpImage.Save(_imagen);
            objBmpImage.Dispose();
        }

        // rotate -90º
        private void RotationImageLeft90()
        {
            Bitmap objBmpImage = new Bitmap(_imagen);
            // `Rotate270FlipNone` turns the image 90° counter-clockwise, swapping width and
            // height.
            objBmpImage.RotateFlip(RotateFlipType.Rotate270FlipNone);

            // image name
            _imagen = GetImageName();
            objBmpImage.Save(_imagen);
            objBmpImage.Dispose();
        }

        // rotate 90º
        private void RotationImageRight90()
        {
            Bitmap objBmpImage = new Bitmap(_imagen);
            // `Rotate90FlipNone` turns the image 90° clockwise.
            objBmpImage.RotateFlip(RotateFlipType.Rotate90FlipNone);

            // image name
            _imagen = GetImageName();
            objBmpImage.Save(_imagen);
            objBmpImage.Dispose();
        }

        // invert colors
        private void InvertImage()
        {
            Bitmap objBmpImage = new Bitmap(_imagen);
            // Cloning to 24bpp RGB drops any alpha channel; the source is disposed right after so
            // its file is released.
            Bitmap bmp = objBmpImage.Clone(new Rectangle(0, 0, objBmpImage.Width, objBmpImage.Height), PixelFormat.Format24bppRgb);
            objBmpImage.Dispose();
            for (int x = 0; x < bmp.Width; x++)
            {
                for (int y = 0; y < bmp.Height; y++)
                {
                    var pixel = bmp.GetPixel(x, y);
                    // Each channel is replaced by 255 minus itself, e.g. (10, 200, 255) becomes
                    // (245, 55, 0).
                    bmp.SetPixel(x, y, Color.FromArgb(255 - pixel.R, 255 - pixel.G, 255 - pixel.B));
                }
            }

            // image name
            _imagen = GetImageName();
            bmp.Save(_imagen);
            bmp.Dispose();
        }

        /// <summary>
        /// Each call yields a new GUID-based name in the plugin temp folder, so every transform
        /// leaves its own file there.
        /// </summary>
        private static string GetImageName()
        {
            string file = Guid.NewGuid().ToString() + global::Resources.StringResources.sPng;
            string path = Path.Combine(RhinoEmbossPlugIn.ThePlugIn.TempFolder, file);
            return path;
        }

        // worker methods

        private void backgroundWorkerOperation_DoWork(object sender, DoWorkEventArgs e)
        {
            // This runs off the UI thread. Only _tracer is touched here, with no controls.
            _tracer.Compute();
        }

        /// <summary>
        /// Runs back on the UI thread, so it may touch the progress bar and show dialogs.
        /// </summary>
        private void backgroundWorkerOperation_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Returns the bar from marquee to standard mode and clears the computing caption.
            progressBarTaskOperation.ProgressType = DevComponents.DotNetBar.eProgressItemType.Standard;
            progressBarTaskOperation.Text = string.Empty;
            // A failed trace is told, and no stale curves are shown for it.
            if (e.Error != null)
            {
                _tracer.Curves.Clear();
                MessageBox.Show(e.Error.Message, global::Resources.StringResources.sError);
            }
            RhinoDoc.ActiveDoc.Views.Redraw();
        }

        // draw events

        private void DisplayPipelineCalculateBoundingBoxZoomExtents(object sender, CalculateBoundingBoxEventArgs e)
        {
            // Adds the image mesh to zoom-extents bounds so Zoom Extents frames the preview.
            if (_tracer.MeshImage != null)
            {
                e.IncludeBoundingBox(_tracer.MeshImage.GetBoundingBox(false));
            }
        }

        private void DisplayPipelinePostDrawObjects(object sender, DrawEventArgs e)
        {
            // The image toggle and the curve toggle are checked separately, so either preview can
            // be shown alone.
            if (buttonRasterToVectorColorPic.Checked)
            {
                if (_tracer.MeshImage != null)
                {
                    // A new material is built each frame from `_tracer.FileImage`, so the latest
                    // transformed file shows without extra bookkeeping.
                    DisplayMaterial m = new DisplayMaterial();
                    bool result = m.SetBitmapTexture(_tracer.FileImage, true);

                    e.Display.DrawMeshShaded(_tracer.MeshImage, m);
                }
            }

            if (buttonRasterToVectorTrace.Checked)
            {
                // Returning here ends the handler, and the image part above has already drawn.
                if (_tracer.Curves == null)
                {
                    return;
                }

                // draw previews
                foreach (Curve curve in _tracer.Curves)
                {
                    // Curves are drawn in red at thickness 3, separate from document objects.
                    e.Display.DrawCurve(curve, Color.Red, 3);
                }
            }
        }

        private void DisplayPipelineCalculateBoundingBox(object sender, CalculateBoundingBoxEventArgs e)
        {
            // Adds the mesh's estimated box (`false` asks for a fast, not tight, box) so views do
            // not clip the preview.
            if (_tracer.MeshImage != null)
            {
                e.IncludeBoundingBox(_tracer.MeshImage.GetBoundingBox(false));
            }
        }

        // show help
        private void buttonHelp_Click(object sender, EventArgs e)
        {
            // Opens help by running the localized script named in the string resources.
            bool resultHelp = global::Resources.LocalizedScriptRunner.RunLocalizedScript(global::Resources.StringResources.sLocal_tted);
        }
    }
}
