using System;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
namespace RhinoEmboss.UI.Dialogs
{
  partial class ToBitmapDlg
  {
    /// <summary>
    /// Variable del diseñador necesaria.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Limpiar los recursos que se estén utilizando.
    /// </summary>
    /// <param name="disposing">true si los recursos administrados se deben eliminar; false en caso contrario, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Código generado por el Diseñador de Windows Forms

    /// <summary>
    /// Método necesario para admitir el Diseñador. No se puede modificar
    /// el contenido del método con el editor de código.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RhinoEmboss.UI.Dialogs.ToBitmapDlg));
      this.styleManager = new DevComponents.DotNetBar.StyleManager(this.components);
      this.panelExFondo = new DevComponents.DotNetBar.PanelEx();
      this.btnAccept = new DevComponents.DotNetBar.ButtonX();
      this.btnClose = new DevComponents.DotNetBar.ButtonX();
      this.btnInfo = new DevComponents.DotNetBar.ButtonX();
      this.btnCancel = new DevComponents.DotNetBar.ButtonX();
      this.progressBar = new System.Windows.Forms.ProgressBar();
      this.panelPreview = new DevComponents.DotNetBar.Controls.GroupPanel();
      this.imgPreview = new System.Windows.Forms.PictureBox();
      this.panelParameters = new DevComponents.DotNetBar.Controls.GroupPanel();
      this.pboxAccept = new System.Windows.Forms.PictureBox();
      this.lblParameter1 = new System.Windows.Forms.Label();
      this.lblParameter0 = new System.Windows.Forms.Label();
      this.numParameter1 = new System.Windows.Forms.NumericUpDown();
      this.numParameter0 = new System.Windows.Forms.NumericUpDown();
      this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
      this.panelExFondo.SuspendLayout();
      this.panelPreview.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.imgPreview)).BeginInit();
      this.panelParameters.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pboxAccept)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numParameter1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numParameter0)).BeginInit();
      this.SuspendLayout();
      // 
      // styleManager
      // 
      this.styleManager.ManagerStyle = DevComponents.DotNetBar.eStyle.Office2010Silver;
      this.styleManager.MetroColorParameters = new DevComponents.DotNetBar.Metro.ColorTables.MetroColorGeneratorParameters(System.Drawing.Color.White, System.Drawing.Color.FromArgb(237, 142, 0));
      // 
      // panelExFondo
      // 
      this.panelExFondo.CanvasColor = System.Drawing.SystemColors.Control;
      this.panelExFondo.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
      this.panelExFondo.Controls.Add(this.btnAccept);
      this.panelExFondo.Controls.Add(this.btnClose);
      this.panelExFondo.Controls.Add(this.btnInfo);
      this.panelExFondo.Controls.Add(this.btnCancel);
      this.panelExFondo.Controls.Add(this.progressBar);
      this.panelExFondo.Controls.Add(this.panelPreview);
      this.panelExFondo.Controls.Add(this.panelParameters);
      this.panelExFondo.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panelExFondo.Location = new System.Drawing.Point(0, 0);
      this.panelExFondo.Name = "panelExFondo";
      this.panelExFondo.Size = new System.Drawing.Size(204, 375);
      this.panelExFondo.Style.Alignment = System.Drawing.StringAlignment.Center;
      this.panelExFondo.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
      this.panelExFondo.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
      this.panelExFondo.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
      this.panelExFondo.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
      this.panelExFondo.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
      this.panelExFondo.Style.GradientAngle = 90;
      this.panelExFondo.TabIndex = 0;
      // 
      // btnAccept
      // 
      this.btnAccept.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.btnAccept.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.btnAccept.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2010WithBackground;
      this.btnAccept.Image = global::Resources.ImageResources.ICO_BUTTON_PREVIEW;
      this.btnAccept.Location = new System.Drawing.Point(167, 340);
      this.btnAccept.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
      this.btnAccept.Name = "btnAccept";
      this.btnAccept.Size = new System.Drawing.Size(27, 26);
      this.btnAccept.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
      this.btnAccept.TabIndex = 59;
      this.btnAccept.Click += new System.EventHandler(this.onBtnAccept);
      // 
      // btnClose
      // 
      this.btnClose.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.btnClose.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2010WithBackground;
      this.btnClose.Image = global::Resources.ImageResources.ICO_BUTTON_OK;
      this.btnClose.Location = new System.Drawing.Point(12, 340);
      this.btnClose.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
      this.btnClose.Name = "btnClose";
      this.btnClose.Size = new System.Drawing.Size(22, 26);
      this.btnClose.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
      this.btnClose.TabIndex = 56;
      this.btnClose.Click += new System.EventHandler(this.onBtnClose);
      // 
      // btnInfo
      // 
      this.btnInfo.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.btnInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.btnInfo.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2010WithBackground;
      this.btnInfo.Image = global::Resources.ImageResources.ICO_BUTTON_HELP;
      this.btnInfo.Location = new System.Drawing.Point(67, 340);
      this.btnInfo.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
      this.btnInfo.Name = "btnInfo";
      this.btnInfo.Size = new System.Drawing.Size(27, 26);
      this.btnInfo.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
      this.btnInfo.TabIndex = 58;
      this.btnInfo.Click += new System.EventHandler(this.onBtnInfo);
      // 
      // btnCancel
      // 
      this.btnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.btnCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2010WithBackground;
      this.btnCancel.Image = global::Resources.ImageResources.ICO_BUTTON_CANCEL;
      this.btnCancel.Location = new System.Drawing.Point(40, 340);
      this.btnCancel.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(22, 26);
      this.btnCancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
      this.btnCancel.TabIndex = 57;
      this.btnCancel.Click += new System.EventHandler(this.onBtnCancel);
      // 
      // progressBar
      // 
      this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.progressBar.Location = new System.Drawing.Point(12, 317);
      this.progressBar.Name = "progressBar";
      this.progressBar.Size = new System.Drawing.Size(182, 18);
      this.progressBar.TabIndex = 2;
      // 
      // panelPreview
      // 
      this.panelPreview.CanvasColor = System.Drawing.SystemColors.Control;
      this.panelPreview.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
      this.panelPreview.Controls.Add(this.imgPreview);
      this.panelPreview.Location = new System.Drawing.Point(12, 110);
      this.panelPreview.Name = "panelPreview";
      this.panelPreview.Size = new System.Drawing.Size(182, 198);
      this.panelPreview.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
      this.panelPreview.Style.BackColorGradientAngle = 90;
      this.panelPreview.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
      this.panelPreview.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
      this.panelPreview.Style.BorderBottomWidth = 1;
      this.panelPreview.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
      this.panelPreview.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
      this.panelPreview.Style.BorderLeftWidth = 1;
      this.panelPreview.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
      this.panelPreview.Style.BorderRightWidth = 1;
      this.panelPreview.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
      this.panelPreview.Style.BorderTopWidth = 1;
      this.panelPreview.Style.CornerDiameter = 4;
      this.panelPreview.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
      this.panelPreview.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
      this.panelPreview.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
      this.panelPreview.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
      this.panelPreview.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.panelPreview.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.panelPreview.TabIndex = 1;
      this.panelPreview.Text = "Preview";
      // 
      // imgPreview
      // 
      this.imgPreview.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
      this.imgPreview.Location = new System.Drawing.Point(8, 8);
      this.imgPreview.Name = "imgPreview";
      this.imgPreview.Size = new System.Drawing.Size(160, 160);
      this.imgPreview.TabIndex = 0;
      this.imgPreview.TabStop = false;
      // 
      // panelParameters
      // 
      this.panelParameters.CanvasColor = System.Drawing.SystemColors.Control;
      this.panelParameters.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
      this.panelParameters.Controls.Add(this.pboxAccept);
      this.panelParameters.Controls.Add(this.lblParameter1);
      this.panelParameters.Controls.Add(this.lblParameter0);
      this.panelParameters.Controls.Add(this.numParameter1);
      this.panelParameters.Controls.Add(this.numParameter0);
      this.panelParameters.Location = new System.Drawing.Point(12, 12);
      this.panelParameters.Name = "panelParameters";
      this.panelParameters.Size = new System.Drawing.Size(182, 92);
      this.panelParameters.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
      this.panelParameters.Style.BackColorGradientAngle = 90;
      this.panelParameters.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
      this.panelParameters.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
      this.panelParameters.Style.BorderBottomWidth = 1;
      this.panelParameters.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
      this.panelParameters.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
      this.panelParameters.Style.BorderLeftWidth = 1;
      this.panelParameters.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
      this.panelParameters.Style.BorderRightWidth = 1;
      this.panelParameters.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
      this.panelParameters.Style.BorderTopWidth = 1;
      this.panelParameters.Style.CornerDiameter = 4;
      this.panelParameters.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
      this.panelParameters.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
      this.panelParameters.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
      this.panelParameters.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
      this.panelParameters.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.panelParameters.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.panelParameters.TabIndex = 0;
      this.panelParameters.Text = "Parameters";
      // 
      // pboxAccept
      // 
      this.pboxAccept.Location = new System.Drawing.Point(143, 17);
      this.pboxAccept.Name = "pboxAccept";
      this.pboxAccept.Size = new System.Drawing.Size(30, 44);
      this.pboxAccept.TabIndex = 4;
      this.pboxAccept.TabStop = false;
      // 
      // lblParameter1
      // 
      this.lblParameter1.AutoSize = true;
      this.lblParameter1.Location = new System.Drawing.Point(3, 18);
      this.lblParameter1.Name = "lblParameter1";
      this.lblParameter1.Size = new System.Drawing.Size(38, 13);
      this.lblParameter1.TabIndex = 3;
      this.lblParameter1.Text = "Height";
      // 
      // lblParameter0
      // 
      this.lblParameter0.AutoSize = true;
      this.lblParameter0.Location = new System.Drawing.Point(4, 44);
      this.lblParameter0.Name = "lblParameter0";
      this.lblParameter0.Size = new System.Drawing.Size(35, 13);
      this.lblParameter0.TabIndex = 2;
      this.lblParameter0.Text = "Width";
      // 
      // numParameter1
      // 
      this.numParameter1.Location = new System.Drawing.Point(69, 16);
      this.numParameter1.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
      this.numParameter1.Name = "numParameter1";
      this.numParameter1.Size = new System.Drawing.Size(71, 20);
      this.numParameter1.TabIndex = 1;
      this.numParameter1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.numParameter1.Value = new decimal(new int[] {
            256,
            0,
            0,
            0});
      // 
      // numParameter0
      // 
      this.numParameter0.Location = new System.Drawing.Point(69, 42);
      this.numParameter0.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
      this.numParameter0.Name = "numParameter0";
      this.numParameter0.Size = new System.Drawing.Size(71, 20);
      this.numParameter0.TabIndex = 0;
      this.numParameter0.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.numParameter0.Value = new decimal(new int[] {
            256,
            0,
            0,
            0});
      // 
      // backgroundWorker
      // 
      this.backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_DoWork);
      this.backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker_RunWorkerCompleted);
      // 
      // ToBitmapDlg
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(204, 375);
      this.Controls.Add(this.panelExFondo);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "ToBitmapDlg";
      this.Text = "ToBitmap";
      this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ToBitmapDlg_FormClosed);
      this.Load += new System.EventHandler(this.ToBitmapDlg_Load);
      this.panelExFondo.ResumeLayout(false);
      this.panelPreview.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.imgPreview)).EndInit();
      this.panelParameters.ResumeLayout(false);
      this.panelParameters.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pboxAccept)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numParameter1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numParameter0)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion

    private DevComponents.DotNetBar.StyleManager styleManager;
    private DevComponents.DotNetBar.PanelEx panelExFondo;
    private System.Windows.Forms.ProgressBar progressBar;
    private DevComponents.DotNetBar.Controls.GroupPanel panelPreview;
    private System.Windows.Forms.PictureBox imgPreview;
    private DevComponents.DotNetBar.Controls.GroupPanel panelParameters;
    private System.Windows.Forms.Label lblParameter1;
    private System.Windows.Forms.Label lblParameter0;
    private System.Windows.Forms.NumericUpDown numParameter1;
    private System.Windows.Forms.NumericUpDown numParameter0;
    private DevComponents.DotNetBar.ButtonX btnAccept;
    private DevComponents.DotNetBar.ButtonX btnClose;
    private DevComponents.DotNetBar.ButtonX btnInfo;
    private DevComponents.DotNetBar.ButtonX btnCancel;
    private System.Windows.Forms.PictureBox pboxAccept;
    private System.ComponentModel.BackgroundWorker backgroundWorker;

    private void assignCaptions()
    {
      panelParameters.Text = global::Resources.StringResources.sParameters;
      panelPreview.Text = global::Resources.StringResources.sPreview;
      lblParameter0.Text = global::Resources.StringResources.sHeight;
      lblParameter1.Text = global::Resources.StringResources.sWidth;
    }

    private void backgroundWorker_ProgressChanged(
      object sender,
      EventArgs e)
    {
      progressChange(createProgressBitmap.Progressvalue);
    }

    private delegate void ProgressDelegate(int valor);
    private void progressChange(int value)
    {
      if (progressBar.InvokeRequired)
      {
        ProgressDelegate func = new ProgressDelegate(progressChange);
        progressBar.Invoke(func, new object[] { value });
      }
      else
      {
        progressBar.Value = value;
        progressBar.Refresh();
      }
    }
  }
}
