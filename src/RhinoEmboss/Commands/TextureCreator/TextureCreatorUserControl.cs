/*
 * Turns selected Rhino geometry into a texture image. Selecting objects merges them into one mesh
 * and places a two-point gumball around its bounding box. Apply reads the size spinners, builds a
 * mapper from the construction plane, the gumball box, the mesh and that size, and runs it on a
 * background worker. The mapper's change event drives the progress bar, and the finished bitmap is
 * shown in the picture box. OK asks for a name, saves the bitmap into the plug-in temp folder and
 * adds it to the texture library. The width and height handlers share last-seen values and a guard
 * flag that links the two spinners.
 */
#region Using directives

using DevComponents.DotNetBar;

using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;

using Resources;

using RhinoEmboss.Commands.TextureCreator;
using RhinoEmboss.Kernel;
using RhinoEmboss.Kernel.Gumballs;
using RhinoEmboss.UI.Controls;
using RhinoEmboss.UI.Dialogs;
using RhinoEmboss.UI.Selectors;

using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

#endregion

namespace RhinoEmboss.Commands.TextureCreator
{
    public class TextureCreatorUserControl : RhinoEmbossUserControl
    {

        #region Components

        private IContainer components = null;
        private DevComponents.DotNetBar.Controls.GroupPanel grp_parameters;
        private PictureBox picture;
        private NumericUpDown numeric_height;
        private NumericUpDown numeric_width;
        private SelectGeometry ctrl_selectObjects;
        internal DevComponents.DotNetBar.Controls.ProgressBarX progressBar;
        private ButtonX button_ratio;
        private ButtonX button_apply;
        private ButtonX button_ok;
        private ButtonX button_help;
        private ButtonX button_cancel;
        /// <summary>
        /// Runs the mapper's Compute off the UI thread; its DoWork and RunWorkerCompleted handlers
        /// are wired in InitializeComponent.
        /// </summary>
        private BackgroundWorker background_work = null;

        #endregion

        #region Variables

        /// <summary>
        /// control gumball
        /// </summary>
        private Gumball2Points gum2P;
        /// <summary>
        /// Mesh que se esta tratando como objeto
        /// </summary>
        private Mesh _mesh = null;
        /// <summary>
        /// Dimensiones del mapeado
        /// </summary>
        private Size _size;
        /// <summary>
        /// Mapeador
        /// </summary>
        private From3DtoBitmap _mapp;
        /// <summary>
        /// Variables de control del numeric
        /// </summary>
        private int height = 0,
        width = 0;
        /// <summary>
        /// bCambios is false while one spinner handler sets the other spinner, so the nested
        /// ValueChanged returns at once instead of pushing the change back. It starts false and
        /// Load sets it true, so spinner changes made before Load are ignored.
        /// </summary>
        private bool bCambios = false,
        mantenerRatio = true;
        #endregion

        #region constructor

        public TextureCreatorUserControl()
        {
            InitializeComponent();
            InitializeRhinoEmbossComponent();
        }

        #endregion

        #region vuelta al control

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region iniciar componentes

        /// <summary>
        /// Both spinners start at 256 with a maximum of 10000, and button_ratio starts checked to
        /// match mantenerRatio being true.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TextureCreatorUserControl));
            this.grp_parameters = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.button_ratio = new DevComponents.DotNetBar.ButtonX();
            this.picture = new System.Windows.Forms.PictureBox();
            this.numeric_height = new System.Windows.Forms.NumericUpDown();
            this.numeric_width = new System.Windows.Forms.NumericUpDown();
            this.ctrl_selectObjects = new RhinoEmboss.UI.Selectors.SelectGeometry();
            this.progressBar = new DevComponents.DotNetBar.Controls.ProgressBarX();
            this.button_apply = new DevComponents.DotNetBar.ButtonX();
            this.button_ok = new DevComponents.DotNetBar.ButtonX();
            this.button_help = new DevComponents.DotNetBar.ButtonX();
            this.button_cancel = new DevComponents.DotNetBar.ButtonX();
            this.background_work = new System.ComponentModel.BackgroundWorker();
            this.grp_parameters.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picture)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numeric_height)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numeric_width)).BeginInit();
            this.SuspendLayout();
            // 
            // grp_parameters
            // 
            this.grp_parameters.CanvasColor = System.Drawing.SystemColors.Control;
            this.grp_parameters.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.grp_parameters.Controls.Add(this.button_ratio);
            this.grp_parameters.Controls.Add(this.picture);
            this.grp_parameters.Controls.Add(this.numeric_height);
            this.grp_parameters.Controls.Add(this.numeric_width);
            this.grp_parameters.Location = new System.Drawing.Point(3, 85);
            this.grp_parameters.Name = "grp_parameters";
            this.grp_parameters.Size = new System.Drawing.Size(244, 185);
            // 
            // 
            // 
            this.grp_parameters.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.grp_parameters.Style.BackColorGradientAngle = 90;
            this.grp_parameters.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.grp_parameters.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.grp_parameters.Style.BorderBottomWidth = 1;
            this.grp_parameters.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.grp_parameters.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.grp_parameters.Style.BorderLeftWidth = 1;
            this.grp_parameters.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.grp_parameters.Style.BorderRightWidth = 1;
            this.grp_parameters.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.grp_parameters.Style.BorderTopWidth = 1;
            this.grp_parameters.Style.CornerDiameter = 4;
            this.grp_parameters.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.grp_parameters.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.grp_parameters.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.grp_parameters.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.grp_parameters.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.grp_parameters.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.grp_parameters.TabIndex = 1;
            this.grp_parameters.Text = StringResources.sParameters;
            // 
            // button_ratio
            // 
            this.button_ratio.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.button_ratio.Checked = true;
            this.button_ratio.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.button_ratio.Image = ((System.Drawing.Image)(resources.GetObject("button_ratio.Image")));
            this.button_ratio.Location = new System.Drawing.Point(212, 11);
            this.button_ratio.Name = "button_ratio";
            this.button_ratio.Size = new System.Drawing.Size(23, 47);
            this.button_ratio.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.button_ratio.TabIndex = 6;
            this.button_ratio.Click += new System.EventHandler(this.button_ratio_Click);
            // 
            // picture
            // 
            this.picture.BackgroundImage = global::Resources.ImageResources.Background_quadrats;
            this.picture.Location = new System.Drawing.Point(3, 12);
            this.picture.Name = "picture";
            this.picture.Size = new System.Drawing.Size(150, 150);
            this.picture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picture.TabIndex = 5;
            this.picture.TabStop = false;
            // 
            // numeric_height
            // 
            this.numeric_height.Location = new System.Drawing.Point(159, 12);
            this.numeric_height.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numeric_height.Name = "numeric_height";
            this.numeric_height.Size = new System.Drawing.Size(52, 20);
            this.numeric_height.TabIndex = 1;
            this.numeric_height.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numeric_height.Value = new decimal(new int[] {
            256,
            0,
            0,
            0});
            this.numeric_height.ValueChanged += new System.EventHandler(this.numeric_height_ValueChanged);
            // 
            // numeric_width
            // 
            this.numeric_width.Location = new System.Drawing.Point(159, 38);
            this.numeric_width.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numeric_width.Name = "numeric_width";
            this.numeric_width.Size = new System.Drawing.Size(52, 20);
            this.numeric_width.TabIndex = 0;
            this.numeric_width.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numeric_width.Value = new decimal(new int[] {
            256,
            0,
            0,
            0});
            this.numeric_width.ValueChanged += new System.EventHandler(this.numeric_width_ValueChanged);
            // 
            // ctrl_selectObjects
            // 
            this.ctrl_selectObjects.BackColor = System.Drawing.Color.Transparent;
            this.ctrl_selectObjects.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ctrl_selectObjects.BackgroundImage")));
            this.ctrl_selectObjects.CurveType = RhinoEmboss.UI.Selectors.CurveType.Any;
            this.ctrl_selectObjects.CustomDisplayText = "";
            this.ctrl_selectObjects.CustomToolTipBottomLeftText = null;
            this.ctrl_selectObjects.CustomToolTipBottomRightText = null;
            this.ctrl_selectObjects.CustomToolTipMainText = null;
            this.ctrl_selectObjects.CustomToolTipTopLeftText = null;
            this.ctrl_selectObjects.CustomToolTipTopRightText = null;
            this.ctrl_selectObjects.Flip = false;
            this.ctrl_selectObjects.GeometryType = RhinoEmboss.UI.Selectors.GeometryType.Any;
            this.ctrl_selectObjects.HideElements = false;
            this.ctrl_selectObjects.ImagePath = null;
            this.ctrl_selectObjects.LoadDefaultElement = true;
            this.ctrl_selectObjects.Location = new System.Drawing.Point(3, 4);
            this.ctrl_selectObjects.LockElements = false;
            this.ctrl_selectObjects.Name = "ctrl_selectObjects";
            this.ctrl_selectObjects.QuantityInterval = false;
            this.ctrl_selectObjects.QuantityToSelect = ((uint)(0u));
            this.ctrl_selectObjects.Required = true;
            this.ctrl_selectObjects.ShowFlipButton = false;
            this.ctrl_selectObjects.ShowTextInViewport = true;
            this.ctrl_selectObjects.Size = new System.Drawing.Size(244, 75);
            this.ctrl_selectObjects.SubObjectSelection = false;
            this.ctrl_selectObjects.TabIndex = 2;
            this.ctrl_selectObjects.Texture = null;
            this.ctrl_selectObjects.WorkAsButton = false;
            this.ctrl_selectObjects.SelectedGeometry += new System.EventHandler<RhinoEmboss.UI.Selectors.GeometryArgs>(this.ctrl_selectObjects_SelectGeometry);
            // 
            // progressBar
            // 
            this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar.BackColor = System.Drawing.Color.Transparent;
            // 
            // 
            // 
            this.progressBar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.progressBar.Location = new System.Drawing.Point(3, 276);
            this.progressBar.Name = "progress";
            this.progressBar.Size = new System.Drawing.Size(244, 23);
            this.progressBar.TabIndex = 83;
            this.progressBar.TextVisible = true;
            // 
            // button_apply
            // 
            this.button_apply.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.button_apply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.button_apply.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.button_apply.Image = global::Resources.ImageResources.ICO_BUTTON_PREVIEW;
            this.button_apply.Location = new System.Drawing.Point(220, 304);
            this.button_apply.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.button_apply.Name = "button_apply";
            this.button_apply.Size = new System.Drawing.Size(27, 26);
            this.button_apply.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.button_apply.TabIndex = 87;
            this.button_apply.Click += new System.EventHandler(this.button_apply_Click);
            // 
            // button_ok
            // 
            this.button_ok.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.button_ok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.button_ok.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.button_ok.Image = global::Resources.ImageResources.ICO_BUTTON_OK;
            this.button_ok.Location = new System.Drawing.Point(3, 304);
            this.button_ok.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.button_ok.Name = "button_ok";
            this.button_ok.Size = new System.Drawing.Size(22, 26);
            this.button_ok.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.button_ok.TabIndex = 84;
            this.button_ok.Click += new System.EventHandler(this.button_ok_Click);
            // 
            // button_help
            // 
            this.button_help.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.button_help.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.button_help.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.button_help.Image = global::Resources.ImageResources.ICO_BUTTON_HELP;
            this.button_help.Location = new System.Drawing.Point(58, 304);
            this.button_help.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.button_help.Name = "button_help";
            this.button_help.Size = new System.Drawing.Size(27, 26);
            this.button_help.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.button_help.TabIndex = 86;
            this.button_help.Click += new System.EventHandler(this.button_help_Click);
            // 
            // button_cancel
            // 
            this.button_cancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.button_cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.button_cancel.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.button_cancel.Image = global::Resources.ImageResources.ICO_BUTTON_CANCEL;
            this.button_cancel.Location = new System.Drawing.Point(31, 304);
            this.button_cancel.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.button_cancel.Name = "button_cancel";
            this.button_cancel.Size = new System.Drawing.Size(22, 26);
            this.button_cancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.button_cancel.TabIndex = 85;
            this.button_cancel.Click += new System.EventHandler(this.button_cancel_Click);
            // 
            // background_work
            // 
            this.background_work.DoWork += new System.ComponentModel.DoWorkEventHandler(this.background_work_DoWork);
            this.background_work.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.background_work_RunWorkerCompleted);
            // 
            // TextureCreatorUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.button_apply);
            this.Controls.Add(this.button_ok);
            this.Controls.Add(this.button_help);
            this.Controls.Add(this.button_cancel);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.ctrl_selectObjects);
            this.Controls.Add(this.grp_parameters);
            this.Name = "TextureCreatorUserControl";
            this.Size = new System.Drawing.Size(250, 450);
            this.Load += new System.EventHandler(this.RhinoEmboss_Load);
            this.grp_parameters.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picture)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numeric_height)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numeric_width)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Inicia componentes parte 2
        /// </summary>
        private void InitializeRhinoEmbossComponent()
        {
            // textos
            this.grp_parameters.Text = StringResources.sParameters;
        }

        private void RefreshTexts()
        {
            // textos
            this.grp_parameters.Text = StringResources.sParameters;
        }

        #endregion

        #region Cosas antiguas

        private void SelectSurface()
        {
            if (_mesh == null)
                return;

            // A new mapper is built on every Apply from the current construction plane and the
            // current gumball box. gum2P is set together with _mesh in the selection handler, so
            // it exists once _mesh is non-null.
            _mapp = new From3DtoBitmap(RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.ConstructionPlane(),
                                        gum2P.GetBoundingBox(), _mesh, _size);
            // The subscription is removed again in RunWorkerCompleted.
            _mapp.onChange += _mapp_onChange;

            // Controls stay disabled until RunWorkerCompleted re-enables them. The marquee style
            // shows until the first progress report switches the bar to standard.
            if (!background_work.IsBusy)
            {
                SetControlsEnabled(false);
                progressBar.ProgressType = DevComponents.DotNetBar.eProgressItemType.Marquee;
                background_work.RunWorkerAsync();
            }
        }

        private delegate void ProgressUpdateHandler(int valor);
        /// <summary>
        /// onChange may fire on the worker thread, so the call is marshalled to the UI thread with
        /// a blocking Invoke before the bar is touched.
        /// </summary>
        private void VerBarra(int valor)
        {
            if (progressBar.InvokeRequired)
            {
                ProgressUpdateHandler d = new ProgressUpdateHandler(VerBarra);
                progressBar.Invoke(d, new object[] { valor });
            }
            else
            {
                progressBar.ProgressType = DevComponents.DotNetBar.eProgressItemType.Standard;
                progressBar.Value = valor;
                progressBar.Refresh();
            }
        }

        private void _mapp_onChange(object sender, EventArgs e)
        {
            VerBarra(_mapp.Progressvalue);
        }

        /// <summary>
        /// BackgroundWorker raises this handler on the thread that started it, so the picture and
        /// bar can be set directly. If the mapper produced no bitmap, the previous image stays.
        /// </summary>
        private void background_work_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            _mapp.onChange -= _mapp_onChange;

            if (_mapp.Bitmap != null)
                picture.Image = _mapp.Bitmap;

            progressBar.Value = 0;

            SetControlsEnabled(true);
        }

        /// <summary>
        /// Runs on a pool thread. The completion handler takes the result from _mapp.Bitmap rather
        /// than from this method.
        /// </summary>
        private void background_work_DoWork(object sender, DoWorkEventArgs e)
        {
            bool bRet = _mapp.Compute();
        }

        /// <summary>
        /// OK and Cancel are disabled too, so the panel cannot be closed while the mapper is
        /// running.
        /// </summary>
        private void SetControlsEnabled(bool bOn)
        {
            button_ok.Enabled = bOn;
            button_cancel.Enabled = bOn;
            button_help.Enabled = bOn;
            button_apply.Enabled = bOn;
            button_ratio.Enabled = bOn;
            numeric_width.Enabled = bOn;
            numeric_height.Enabled = bOn;
            ctrl_selectObjects.Enabled = bOn;
        }

        #endregion

        #region eventos controlados por el tamaño

        /// <summary>
        /// Inicia todos los controles
        /// </summary>
        private void RhinoEmboss_Load(object sender, EventArgs e)
        {
            RefreshTexts();

            // Ponemos ancho y alto
            _size = new Size() { Height = (int)numeric_height.Value, Width = (int)numeric_width.Value };
            // These seed the last-known values that the spinner handlers subtract from to get a
            // difference.
            height = _size.Height;
            width = _size.Width;
            bCambios = true;

            mantenerRatio = true;

            ctrl_selectObjects.LoadRhinoPreSelectedGeometry(null, true);
        }

        #endregion

        #region eventos relativos con objeto

        /// <summary>
        /// Gathers every selected object into one mesh. Mesh objects are appended as they are,
        /// while other objects first get render meshes and each of those is appended.
        /// </summary>
        private void ctrl_selectObjects_SelectGeometry(object sender, GeometryArgs e)
        {
            Plane _plane = RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.ConstructionPlane();
            Mesh mesh_temp = new Rhino.Geometry.Mesh();
            foreach (Guid id in ctrl_selectObjects.ObjectsID)
            {
                ObjRef _object = new ObjRef(id);

                // es Mesh
                if (_object.Object().ObjectType == ObjectType.Mesh)
                {
                    mesh_temp.Append(_object.Mesh());
                    continue;
                }

                // A nonzero result is taken to mean render meshes exist to fetch.
                int __rc = _object.Object().CreateMeshes(MeshType.Render, MeshingParameters.Default, false);
                if (__rc != 0)
                {
                    Mesh[] mesh_o = _object.Object().GetMeshes(MeshType.Render);
                    if (!System.DBNull.Value.Equals(mesh_o))
                    {
                        foreach (Mesh m in mesh_o)
                        {
                            mesh_temp.Append(m);
                        }
                    }
                }
            }

            // If nothing produced a valid mesh, the earlier _mesh and gumball are kept unchanged.
            if (!mesh_temp.IsValid)
                return;

            _mesh = mesh_temp.DuplicateMesh();

            // The old gumball is hidden and disabled before it is replaced, so only one stays
            // visible in the viewport.
            if (gum2P != null)
            {
                gum2P.ShowRectangle = false;
                gum2P.EnableGumball = false;
                gum2P = null;
            }

            // The gumball starts on the mesh's bounding box, aligned to the active construction
            // plane.
            gum2P = new Gumball2Points(_plane, _mesh.GetBoundingBox(true))
            {
                ShowRectangle = true,
                EnableGumball = true
            };
        }

        #endregion

        #region eventos de los botones

        /// <summary>
        /// Evento de presionar el botón apply.
        /// </summary>
        private void button_apply_Click(object sender, System.EventArgs e)
        {
            // The spinners only take effect here, so changing them does nothing until Apply is
            // pressed.
            _size.Height = (int)numeric_height.Value;
            _size.Width = (int)numeric_width.Value;
            SelectSurface();
        }

        /// <summary>
        /// Evento de presionar el botón cancel.
        /// </summary>
        private void button_cancel_Click(object sender, System.EventArgs e)
        {
            this.KillControl(false);
        }

        /// <summary>
        /// Evento de presionar el botón para cambiar ratio.
        /// </summary>
        private void button_ratio_Click(object sender, System.EventArgs e)
        {
            // The button toggles its own checked state, and that state is the only thing that sets
            // mantenerRatio.
            button_ratio.Checked = !button_ratio.Checked;
            mantenerRatio = button_ratio.Checked;
        }

        /// <summary>
        /// Evento de presionar el botón ok
        /// </summary>
        private void button_ok_Click(object sender, System.EventArgs e)
        {
            this.KillControl(true);
        }

        /// <summary>
        /// Evento de presionar el botón help.
        /// </summary>
        private void button_help_Click(object sender, System.EventArgs e)
        {
            // Colocar comando de Ayuda
            bool bRet = LocalizedScriptRunner.RunLocalizedScript(StringResources.sCommand_Help);
        }

        #endregion

        #region eventos del numeric

        private void numeric_width_ValueChanged(object sender, System.EventArgs e)
        {
            if (!bCambios)
                return;

            bCambios = false;
            // Hay que cambiar el width
            if (mantenerRatio)
            {
                // Ratio mode keeps the difference, not the proportion: moving width from 256 to
                // 300 adds 44 to height, so 256x512 becomes 300x556. Both spinners run 0 to 10000,
                // so the other value stops at the end of that range.
                int iDif = (int)numeric_width.Value - width;
                width = (int)numeric_width.Value;
                numeric_height.Value = Math.Max(numeric_height.Minimum, Math.Min(numeric_height.Maximum, numeric_height.Value + iDif));
                height = (int)numeric_height.Value;
            }
            else
                width = (int)numeric_width.Value;

            // The guard is restored only after both values and both stored fields agree.
            bCambios = true;
        }

        private void numeric_height_ValueChanged(object sender, System.EventArgs e)
        {
            if (!bCambios)
                return;

            bCambios = false;

            //Hay que cambiar el height
            if (mantenerRatio)
            {
                // This mirrors the width handler: moving height from 256 to 200 takes 56 from
                // width, so 256x256 becomes 200x200, clamped to the spinner range.
                int iDif = (int)numeric_height.Value - height;
                height = (int)numeric_height.Value;
                numeric_width.Value = Math.Max(numeric_width.Minimum, Math.Min(numeric_width.Maximum, numeric_width.Value + iDif));
                width = (int)numeric_width.Value;
            }
            else
                height = (int)numeric_height.Value;

            bCambios = true;

        }

        #endregion

        #region vuelta al padre

        /// <summary>
        /// With add true, a texture is saved only if a bitmap has been computed. If the name dialog
        /// is cancelled, saving is skipped but the panel still closes.
        /// </summary>
        public override void KillControl(bool add)
        {
            if (add)
            {
                //Seleccionar el nombre du textura
                if (_mapp != null && _mapp.Bitmap != null)
                {
                    InputBoxDlg inputbox = new InputBoxDlg
                    {
                        Title = StringResources.sTexture_name,
                        TopicText = StringResources.sPlease_type_a_name_for_this_new_texture,
                    };

                    if (inputbox.ShowDialog() == DialogResult.OK)
                    {
                        // The typed name gets a .png suffix and goes into the plug-in temp folder.
                        string nombre = inputbox.InputText + ".png";
                        string ruta = Path.Combine(RhinoEmbossPlugIn.ThePlugIn.TempFolder, nombre);

                        // The mapper's bitmap is copied into a new Bitmap, and the copy is what
                        // gets written to disk.
                        Bitmap imagen = new Bitmap(_mapp.Bitmap);
                        imagen.Save(ruta);

                        // The library receives the file path, not the bitmap.
                        bool bRet = RhinoEmbossPlugIn.ThePlugIn.TextureLibrary.AddNewTexture(ruta);

                    }
                }
            }


            // The gumball is disabled on both OK and Cancel before the base class handles the
            // close.
            if (gum2P != null)
            {
                gum2P.EnableGumball = false;
            }

            base.KillControl(add);
        }

        #endregion


    }
}
