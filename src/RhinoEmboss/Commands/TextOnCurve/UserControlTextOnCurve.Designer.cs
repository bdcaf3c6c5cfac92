namespace RhinoEmboss.Commands.TextOnCurve
{
    partial class UserControlTextOnCurve
    {
        private System.ComponentModel.IContainer components = null;
        private DevComponents.DotNetBar.ButtonX buttonSelectCurve;
        private DevComponents.DotNetBar.LabelX labelXText;
        private DevComponents.DotNetBar.Controls.TextBoxX textBoxXText;
        private DevComponents.DotNetBar.LabelX labelXFont;
        private DevComponents.DotNetBar.Controls.ComboBoxEx comboBoxFont;
        private DevComponents.DotNetBar.LabelX labelXSize;
        private System.Windows.Forms.NumericUpDown nudSize;
        private DevComponents.DotNetBar.LabelX labelXDistance;
        private System.Windows.Forms.NumericUpDown nudDistance;
        private DevComponents.DotNetBar.LabelX labelXHeight;
        private System.Windows.Forms.NumericUpDown nudHeight;
        private DevComponents.DotNetBar.Controls.ComboBoxEx comboBoxVAlign;
        private DevComponents.DotNetBar.Controls.ComboBoxEx comboBoxHAlign;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxXSolid;
        private DevComponents.DotNetBar.ButtonX buttonFlip;
        private DevComponents.DotNetBar.ButtonX buttonOk;
        private DevComponents.DotNetBar.ButtonX buttonCancel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.buttonSelectCurve = new DevComponents.DotNetBar.ButtonX();
            this.labelXText = new DevComponents.DotNetBar.LabelX();
            this.textBoxXText = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.labelXFont = new DevComponents.DotNetBar.LabelX();
            this.comboBoxFont = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.labelXSize = new DevComponents.DotNetBar.LabelX();
            this.nudSize = new System.Windows.Forms.NumericUpDown();
            this.labelXDistance = new DevComponents.DotNetBar.LabelX();
            this.nudDistance = new System.Windows.Forms.NumericUpDown();
            this.labelXHeight = new DevComponents.DotNetBar.LabelX();
            this.nudHeight = new System.Windows.Forms.NumericUpDown();
            this.comboBoxVAlign = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.comboBoxHAlign = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.checkBoxXSolid = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.buttonFlip = new DevComponents.DotNetBar.ButtonX();
            this.buttonOk = new DevComponents.DotNetBar.ButtonX();
            this.buttonCancel = new DevComponents.DotNetBar.ButtonX();
            ((System.ComponentModel.ISupportInitialize)(this.nudSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDistance)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudHeight)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonSelectCurve
            // 
            this.buttonSelectCurve.Location = new System.Drawing.Point(3, 3);
            this.buttonSelectCurve.Name = "buttonSelectCurve";
            this.buttonSelectCurve.Size = new System.Drawing.Size(244, 23);
            this.buttonSelectCurve.TabIndex = 0;
            this.buttonSelectCurve.Click += new System.EventHandler(this.buttonSelectCurve_Click);
            // 
            // labelXText
            // 
            this.labelXText.Location = new System.Drawing.Point(3, 32);
            this.labelXText.Name = "labelXText";
            this.labelXText.Size = new System.Drawing.Size(84, 20);
            this.labelXText.TabIndex = 1;
            // 
            // textBoxXText
            // 
            this.textBoxXText.Location = new System.Drawing.Point(90, 32);
            this.textBoxXText.Name = "textBoxXText";
            this.textBoxXText.Size = new System.Drawing.Size(157, 20);
            this.textBoxXText.TabIndex = 2;
            this.textBoxXText.TextChanged += new System.EventHandler(this.ParametersChanged);
            // 
            // labelXFont
            // 
            this.labelXFont.Location = new System.Drawing.Point(3, 58);
            this.labelXFont.Name = "labelXFont";
            this.labelXFont.Size = new System.Drawing.Size(84, 20);
            this.labelXFont.TabIndex = 3;
            // 
            // comboBoxFont
            // 
            this.comboBoxFont.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFont.Location = new System.Drawing.Point(90, 58);
            this.comboBoxFont.Name = "comboBoxFont";
            this.comboBoxFont.Size = new System.Drawing.Size(157, 21);
            this.comboBoxFont.TabIndex = 4;
            this.comboBoxFont.SelectedIndexChanged += new System.EventHandler(this.ParametersChanged);
            // 
            // labelXSize
            // 
            this.labelXSize.Location = new System.Drawing.Point(3, 84);
            this.labelXSize.Name = "labelXSize";
            this.labelXSize.Size = new System.Drawing.Size(84, 20);
            this.labelXSize.TabIndex = 5;
            // 
            // nudSize
            // 
            this.nudSize.DecimalPlaces = 2;
            this.nudSize.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.nudSize.Value = new decimal(new int[] { 10, 0, 0, 0 });
            this.nudSize.Location = new System.Drawing.Point(90, 84);
            this.nudSize.Name = "nudSize";
            this.nudSize.Size = new System.Drawing.Size(157, 20);
            this.nudSize.TabIndex = 6;
            this.nudSize.ValueChanged += new System.EventHandler(this.ParametersChanged);
            // 
            // labelXDistance
            // 
            this.labelXDistance.Location = new System.Drawing.Point(3, 110);
            this.labelXDistance.Name = "labelXDistance";
            this.labelXDistance.Size = new System.Drawing.Size(84, 20);
            this.labelXDistance.TabIndex = 7;
            // 
            // nudDistance
            // 
            this.nudDistance.DecimalPlaces = 2;
            this.nudDistance.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.nudDistance.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudDistance.Location = new System.Drawing.Point(90, 110);
            this.nudDistance.Name = "nudDistance";
            this.nudDistance.Size = new System.Drawing.Size(157, 20);
            this.nudDistance.TabIndex = 8;
            this.nudDistance.ValueChanged += new System.EventHandler(this.ParametersChanged);
            // 
            // labelXHeight
            // 
            this.labelXHeight.Location = new System.Drawing.Point(3, 136);
            this.labelXHeight.Name = "labelXHeight";
            this.labelXHeight.Size = new System.Drawing.Size(84, 20);
            this.labelXHeight.TabIndex = 9;
            // 
            // nudHeight
            // 
            this.nudHeight.DecimalPlaces = 2;
            this.nudHeight.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.nudHeight.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudHeight.Location = new System.Drawing.Point(90, 136);
            this.nudHeight.Name = "nudHeight";
            this.nudHeight.Size = new System.Drawing.Size(157, 20);
            this.nudHeight.TabIndex = 10;
            // 
            // comboBoxVAlign
            // 
            this.comboBoxVAlign.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxVAlign.Location = new System.Drawing.Point(3, 162);
            this.comboBoxVAlign.Name = "comboBoxVAlign";
            this.comboBoxVAlign.Size = new System.Drawing.Size(120, 21);
            this.comboBoxVAlign.TabIndex = 11;
            this.comboBoxVAlign.SelectedIndexChanged += new System.EventHandler(this.ParametersChanged);
            // 
            // comboBoxHAlign
            // 
            this.comboBoxHAlign.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxHAlign.Location = new System.Drawing.Point(127, 162);
            this.comboBoxHAlign.Name = "comboBoxHAlign";
            this.comboBoxHAlign.Size = new System.Drawing.Size(120, 21);
            this.comboBoxHAlign.TabIndex = 12;
            this.comboBoxHAlign.SelectedIndexChanged += new System.EventHandler(this.ParametersChanged);
            // 
            // checkBoxXSolid
            // 
            this.checkBoxXSolid.Location = new System.Drawing.Point(3, 189);
            this.checkBoxXSolid.Name = "checkBoxXSolid";
            this.checkBoxXSolid.Size = new System.Drawing.Size(120, 23);
            this.checkBoxXSolid.TabIndex = 13;
            // 
            // buttonFlip
            // 
            this.buttonFlip.Location = new System.Drawing.Point(127, 189);
            this.buttonFlip.Name = "buttonFlip";
            this.buttonFlip.Size = new System.Drawing.Size(120, 23);
            this.buttonFlip.TabIndex = 14;
            this.buttonFlip.Click += new System.EventHandler(this.buttonFlip_Click);
            // 
            // buttonOk
            // 
            this.buttonOk.Image = global::Resources.ImageResources.ICO_BUTTON_OK;
            this.buttonOk.Location = new System.Drawing.Point(3, 220);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(22, 26);
            this.buttonOk.TabIndex = 15;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Image = global::Resources.ImageResources.ICO_BUTTON_CANCEL;
            this.buttonCancel.Location = new System.Drawing.Point(31, 220);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(22, 26);
            this.buttonCancel.TabIndex = 16;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // UserControlTextOnCurve
            // 
            this.Controls.Add(this.buttonSelectCurve);
            this.Controls.Add(this.labelXText);
            this.Controls.Add(this.textBoxXText);
            this.Controls.Add(this.labelXFont);
            this.Controls.Add(this.comboBoxFont);
            this.Controls.Add(this.labelXSize);
            this.Controls.Add(this.nudSize);
            this.Controls.Add(this.labelXDistance);
            this.Controls.Add(this.nudDistance);
            this.Controls.Add(this.labelXHeight);
            this.Controls.Add(this.nudHeight);
            this.Controls.Add(this.comboBoxVAlign);
            this.Controls.Add(this.comboBoxHAlign);
            this.Controls.Add(this.checkBoxXSolid);
            this.Controls.Add(this.buttonFlip);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.Name = "UserControlTextOnCurve";
            this.Size = new System.Drawing.Size(250, 450);
            this.Load += new System.EventHandler(this.TextOnCurveLoad);
            ((System.ComponentModel.ISupportInitialize)(this.nudSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDistance)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudHeight)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
