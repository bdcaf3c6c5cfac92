namespace RhinoEmboss.UI.Controls
{
  partial class OperationControl
  {
    private System.ComponentModel.IContainer components = null;
    public System.Windows.Forms.Label labelNumOperation;
    public System.Windows.Forms.Button buttonCurve;
    public SwitchButton switchButtonSculpt;
    public DevComponents.DotNetBar.ButtonX buttonXUndo;
    public System.Windows.Forms.Button buttonReliefType;
    public System.Windows.Forms.Button buttonVisible;
    public System.Windows.Forms.Button buttonSettings;
    public System.Windows.Forms.Button buttonShowGumballs;
    public System.Windows.Forms.Button buttonDuplicate;
    public System.Windows.Forms.Button buttonUp;
    public System.Windows.Forms.Button buttonDown;
    public System.Windows.Forms.Button buttonDelete;

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // The row's viewport drawing and mouse tools are static hooks: they go with the row.
        DisablePipeline();
        ShowGumballs(false);
        HideSettings();
        if (components != null)
          components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    private void InitializeComponent()
    {
      this.labelNumOperation = new System.Windows.Forms.Label();
      this.buttonCurve = new System.Windows.Forms.Button();
      this.switchButtonSculpt = new SwitchButton();
      this.buttonXUndo = new DevComponents.DotNetBar.ButtonX();
      this.buttonReliefType = new System.Windows.Forms.Button();
      this.buttonVisible = new System.Windows.Forms.Button();
      this.buttonSettings = new System.Windows.Forms.Button();
      this.buttonShowGumballs = new System.Windows.Forms.Button();
      this.buttonDuplicate = new System.Windows.Forms.Button();
      this.buttonUp = new System.Windows.Forms.Button();
      this.buttonDown = new System.Windows.Forms.Button();
      this.buttonDelete = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // labelNumOperation
      // 
      this.labelNumOperation.Location = new System.Drawing.Point(0, 3);
      this.labelNumOperation.Name = "labelNumOperation";
      this.labelNumOperation.Size = new System.Drawing.Size(18, 44);
      this.labelNumOperation.TabIndex = 0;
      this.labelNumOperation.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      this.labelNumOperation.Click += new System.EventHandler(this.labelNumOperation_Click);
      // 
      // buttonCurve
      // 
      this.buttonCurve.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.buttonCurve.Location = new System.Drawing.Point(20, 3);
      this.buttonCurve.Name = "buttonCurve";
      this.buttonCurve.Size = new System.Drawing.Size(44, 44);
      this.buttonCurve.TabIndex = 1;
      this.buttonCurve.Click += new System.EventHandler(this.buttonCurve_Click);
      // 
      // switchButtonSculpt
      // 
      this.switchButtonSculpt.Appearance = System.Windows.Forms.Appearance.Button;
      this.switchButtonSculpt.Image = global::Resources.ImageResources.ICO_SCULPT_01DRAW;
      this.switchButtonSculpt.Location = new System.Drawing.Point(20, 3);
      this.switchButtonSculpt.Name = "switchButtonSculpt";
      this.switchButtonSculpt.Size = new System.Drawing.Size(44, 22);
      this.switchButtonSculpt.TabIndex = 2;
      this.switchButtonSculpt.Visible = false;
      this.switchButtonSculpt.Click += new System.EventHandler(this.switchButtonSculpt_Click);
      // 
      // buttonXUndo
      // 
      this.buttonXUndo.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.buttonXUndo.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
      this.buttonXUndo.Enabled = false;
      this.buttonXUndo.Image = global::Resources.ImageResources.ICO_BUTTON_CANCEL;
      this.buttonXUndo.Location = new System.Drawing.Point(20, 25);
      this.buttonXUndo.Name = "buttonXUndo";
      this.buttonXUndo.Size = new System.Drawing.Size(44, 22);
      this.buttonXUndo.TabIndex = 3;
      this.buttonXUndo.Visible = false;
      this.buttonXUndo.Click += new System.EventHandler(this.buttonXUndo_Click);
      // 
      // buttonReliefType
      // 
      this.buttonReliefType.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.buttonReliefType.Location = new System.Drawing.Point(66, 3);
      this.buttonReliefType.Name = "buttonReliefType";
      this.buttonReliefType.Size = new System.Drawing.Size(24, 22);
      this.buttonReliefType.TabIndex = 4;
      this.buttonReliefType.Click += new System.EventHandler(this.buttonReliefType_Click);
      // 
      // buttonVisible
      // 
      this.buttonVisible.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.buttonVisible.Location = new System.Drawing.Point(66, 25);
      this.buttonVisible.Name = "buttonVisible";
      this.buttonVisible.Size = new System.Drawing.Size(24, 22);
      this.buttonVisible.TabIndex = 5;
      this.buttonVisible.Click += new System.EventHandler(this.buttonVisible_Click);
      // 
      // buttonSettings
      // 
      this.buttonSettings.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.buttonSettings.Location = new System.Drawing.Point(92, 3);
      this.buttonSettings.Name = "buttonSettings";
      this.buttonSettings.Size = new System.Drawing.Size(44, 44);
      this.buttonSettings.TabIndex = 6;
      this.buttonSettings.Click += new System.EventHandler(this.buttonSettings_Click);
      // 
      // buttonShowGumballs
      // 
      this.buttonShowGumballs.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.buttonShowGumballs.Location = new System.Drawing.Point(138, 3);
      this.buttonShowGumballs.Name = "buttonShowGumballs";
      this.buttonShowGumballs.Size = new System.Drawing.Size(24, 22);
      this.buttonShowGumballs.TabIndex = 7;
      this.buttonShowGumballs.Click += new System.EventHandler(this.buttonShowGumballs_Click);
      // 
      // buttonDuplicate
      // 
      this.buttonDuplicate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.buttonDuplicate.Image = global::Resources.ImageResources.ICO_ADD;
      this.buttonDuplicate.Location = new System.Drawing.Point(138, 25);
      this.buttonDuplicate.Name = "buttonDuplicate";
      this.buttonDuplicate.Size = new System.Drawing.Size(24, 22);
      this.buttonDuplicate.TabIndex = 8;
      this.buttonDuplicate.Click += new System.EventHandler(this.buttonDuplicate_Click);
      // 
      // buttonUp
      // 
      this.buttonUp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.buttonUp.Image = global::Resources.ImageResources.ReliefArrowUp;
      this.buttonUp.Location = new System.Drawing.Point(164, 3);
      this.buttonUp.Name = "buttonUp";
      this.buttonUp.Size = new System.Drawing.Size(24, 22);
      this.buttonUp.TabIndex = 9;
      this.buttonUp.Click += new System.EventHandler(this.buttonUp_Click);
      // 
      // buttonDown
      // 
      this.buttonDown.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.buttonDown.Image = global::Resources.ImageResources.ReliefArrowDown;
      this.buttonDown.Location = new System.Drawing.Point(164, 25);
      this.buttonDown.Name = "buttonDown";
      this.buttonDown.Size = new System.Drawing.Size(24, 22);
      this.buttonDown.TabIndex = 10;
      this.buttonDown.Click += new System.EventHandler(this.buttonDown_Click);
      // 
      // buttonDelete
      // 
      this.buttonDelete.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.buttonDelete.Image = global::Resources.ImageResources.ReliefTrash16p;
      this.buttonDelete.Location = new System.Drawing.Point(190, 3);
      this.buttonDelete.Name = "buttonDelete";
      this.buttonDelete.Size = new System.Drawing.Size(24, 22);
      this.buttonDelete.TabIndex = 11;
      this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
      // 
      // OperationControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.Controls.Add(this.labelNumOperation);
      this.Controls.Add(this.buttonCurve);
      this.Controls.Add(this.switchButtonSculpt);
      this.Controls.Add(this.buttonXUndo);
      this.Controls.Add(this.buttonReliefType);
      this.Controls.Add(this.buttonVisible);
      this.Controls.Add(this.buttonSettings);
      this.Controls.Add(this.buttonShowGumballs);
      this.Controls.Add(this.buttonDuplicate);
      this.Controls.Add(this.buttonUp);
      this.Controls.Add(this.buttonDown);
      this.Controls.Add(this.buttonDelete);
      this.Name = "OperationControl";
      this.Size = new System.Drawing.Size(220, 50);
      this.MouseEnter += new System.EventHandler(this.OperationControl_MouseEnter);
      this.ResumeLayout(false);
    }

    #endregion
  }
}
