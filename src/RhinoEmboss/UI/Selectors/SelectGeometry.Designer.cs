namespace RhinoEmboss.UI.Selectors
{
    partial class SelectGeometry
    {
        private System.ComponentModel.IContainer components = null;
        private DevComponents.DotNetBar.ButtonX buttonSelect;
        private DevComponents.DotNetBar.LabelX labelSelection;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.buttonSelect = new DevComponents.DotNetBar.ButtonX();
            this.labelSelection = new DevComponents.DotNetBar.LabelX();
            this.SuspendLayout();
            // 
            // buttonSelect
            // 
            this.buttonSelect.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonSelect.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSelect.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonSelect.Location = new System.Drawing.Point(3, 3);
            this.buttonSelect.Name = "buttonSelect";
            this.buttonSelect.Size = new System.Drawing.Size(238, 30);
            this.buttonSelect.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.buttonSelect.TabIndex = 0;
            this.buttonSelect.Click += new System.EventHandler(this.buttonSelect_Click);
            // 
            // labelSelection
            // 
            this.labelSelection.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelSelection.BackColor = System.Drawing.Color.Transparent;
            this.labelSelection.Location = new System.Drawing.Point(3, 39);
            this.labelSelection.Name = "labelSelection";
            this.labelSelection.Size = new System.Drawing.Size(238, 23);
            this.labelSelection.TabIndex = 1;
            // 
            // SelectGeometry
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelSelection);
            this.Controls.Add(this.buttonSelect);
            this.Name = "SelectGeometry";
            this.Size = new System.Drawing.Size(244, 75);
            this.Load += new System.EventHandler(this.SelectGeometry_Load);
            this.ResumeLayout(false);

        }
    }
}
