namespace RhinoEmboss.UI.Dialogs
{
  partial class BrushEditorDlg
  {
    private System.ComponentModel.IContainer components = null;
    private RhinoEmboss.UI.Controls.ProfileControl profileControl;
    private System.Windows.Forms.Label labelName;
    private System.Windows.Forms.TextBox textBoxName;
    private System.Windows.Forms.Button buttonOK;
    private System.Windows.Forms.Button buttonCancel;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
      this.profileControl = new RhinoEmboss.UI.Controls.ProfileControl();
      this.labelName = new System.Windows.Forms.Label();
      this.textBoxName = new System.Windows.Forms.TextBox();
      this.buttonOK = new System.Windows.Forms.Button();
      this.buttonCancel = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // profileControl
      // 
      this.profileControl.BackColor = System.Drawing.Color.White;
      this.profileControl.Location = new System.Drawing.Point(6, 6);
      this.profileControl.Name = "profileControl";
      this.profileControl.Size = new System.Drawing.Size(240, 240);
      this.profileControl.TabIndex = 0;
      // 
      // labelName
      // 
      this.labelName.Location = new System.Drawing.Point(6, 255);
      this.labelName.Name = "labelName";
      this.labelName.Size = new System.Drawing.Size(50, 20);
      this.labelName.TabIndex = 1;
      // 
      // textBoxName
      // 
      this.textBoxName.Location = new System.Drawing.Point(60, 252);
      this.textBoxName.Name = "textBoxName";
      this.textBoxName.Size = new System.Drawing.Size(186, 20);
      this.textBoxName.TabIndex = 2;
      // 
      // buttonOK
      // 
      this.buttonOK.Location = new System.Drawing.Point(90, 280);
      this.buttonOK.Name = "buttonOK";
      this.buttonOK.Size = new System.Drawing.Size(75, 24);
      this.buttonOK.TabIndex = 3;
      this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
      // 
      // buttonCancel
      // 
      this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.buttonCancel.Location = new System.Drawing.Point(171, 280);
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.Size = new System.Drawing.Size(75, 24);
      this.buttonCancel.TabIndex = 4;
      // 
      // BrushEditorDlg
      // 
      this.AcceptButton = this.buttonOK;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.buttonCancel;
      this.ClientSize = new System.Drawing.Size(252, 310);
      this.Controls.Add(this.profileControl);
      this.Controls.Add(this.labelName);
      this.Controls.Add(this.textBoxName);
      this.Controls.Add(this.buttonOK);
      this.Controls.Add(this.buttonCancel);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "BrushEditorDlg";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Brush Editor";
      this.Load += new System.EventHandler(this.BrushEditorDlg_Load);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }
}
