using System.Drawing;
using System.Windows.Forms;
using Resources;

namespace RhinoEmboss.UI.Dialogs
{
    partial class NewProjectDialog
    {
        private System.ComponentModel.IContainer components = null;
        private Label XLabel;
        private Label YLabel;
        private Label ResolutionLabel;
        private Label PositionLabel;
        private Label CapTypeLabel;
        private Label ThicknessLabel;
        private NumericUpDown XInput;
        private NumericUpDown YInput;
        private NumericUpDown ResolutionInput;
        private ComboBox PositionCombo;
        private ComboBox CapTypeCombo;
        private NumericUpDown ThicknessInput;
        private CheckBox DeleteBaseCheck;
        private CheckBox BoundingBoxCheck;
        private CheckBox NurbsCheck;
        private Button OkButton;
        private Button CancelButton2;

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
            XLabel = new Label();
            YLabel = new Label();
            ResolutionLabel = new Label();
            PositionLabel = new Label();
            CapTypeLabel = new Label();
            ThicknessLabel = new Label();
            XInput = new NumericUpDown();
            YInput = new NumericUpDown();
            ResolutionInput = new NumericUpDown();
            PositionCombo = new ComboBox();
            CapTypeCombo = new ComboBox();
            ThicknessInput = new NumericUpDown();
            DeleteBaseCheck = new CheckBox();
            BoundingBoxCheck = new CheckBox();
            NurbsCheck = new CheckBox();
            OkButton = new Button();
            CancelButton2 = new Button();
            ((System.ComponentModel.ISupportInitialize)XInput).BeginInit();
            ((System.ComponentModel.ISupportInitialize)YInput).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ResolutionInput).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ThicknessInput).BeginInit();
            SuspendLayout();
            // 
            // XLabel
            // 
            XLabel.Location = new Point(12, 14);
            XLabel.Name = "XLabel";
            XLabel.Size = new Size(120, 20);
            XLabel.Text = StringResources.sWidth;
            // 
            // YLabel
            // 
            YLabel.Location = new Point(12, 41);
            YLabel.Name = "YLabel";
            YLabel.Size = new Size(120, 20);
            YLabel.Text = StringResources.sHeight;
            // 
            // ResolutionLabel
            // 
            ResolutionLabel.Location = new Point(12, 68);
            ResolutionLabel.Name = "ResolutionLabel";
            ResolutionLabel.Size = new Size(120, 20);
            ResolutionLabel.Text = StringResources.sResolution;
            // 
            // PositionLabel
            // 
            PositionLabel.Location = new Point(12, 95);
            PositionLabel.Name = "PositionLabel";
            PositionLabel.Size = new Size(120, 20);
            PositionLabel.Text = StringResources.sPosition;
            // 
            // CapTypeLabel
            // 
            CapTypeLabel.Location = new Point(12, 122);
            CapTypeLabel.Name = "CapTypeLabel";
            CapTypeLabel.Size = new Size(120, 20);
            CapTypeLabel.Text = StringResources.sCap_type;
            // 
            // ThicknessLabel
            // 
            ThicknessLabel.Location = new Point(12, 149);
            ThicknessLabel.Name = "ThicknessLabel";
            ThicknessLabel.Size = new Size(120, 20);
            ThicknessLabel.Text = StringResources.sThickness;
            // 
            // XInput
            // 
            XInput.DecimalPlaces = 2;
            XInput.Location = new Point(140, 12);
            XInput.Maximum = 10000;
            XInput.Minimum = 1;
            XInput.Name = "XInput";
            XInput.Size = new Size(120, 20);
            XInput.TabIndex = 0;
            XInput.Value = 100;
            // 
            // YInput
            // 
            YInput.DecimalPlaces = 2;
            YInput.Location = new Point(140, 39);
            YInput.Maximum = 10000;
            YInput.Minimum = 1;
            YInput.Name = "YInput";
            YInput.Size = new Size(120, 20);
            YInput.TabIndex = 1;
            YInput.Value = 100;
            // 
            // ResolutionInput
            // 
            ResolutionInput.Location = new Point(140, 66);
            ResolutionInput.Minimum = 1;
            ResolutionInput.Name = "ResolutionInput";
            ResolutionInput.Size = new Size(120, 20);
            ResolutionInput.TabIndex = 2;
            ResolutionInput.Value = 10;
            // 
            // PositionCombo
            // 
            PositionCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            PositionCombo.Items.AddRange(new object[] { StringResources.sCenter, StringResources.sTopLeft, StringResources.sTopRight, StringResources.sBottomLeft, StringResources.sBottomRight });
            PositionCombo.Location = new Point(140, 93);
            PositionCombo.Name = "PositionCombo";
            PositionCombo.Size = new Size(120, 21);
            PositionCombo.TabIndex = 3;
            // 
            // CapTypeCombo
            // 
            CapTypeCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            CapTypeCombo.Items.AddRange(new object[] { StringResources.sNone, StringResources.sThickness, StringResources.sCore, StringResources.sCavityCore });
            CapTypeCombo.Location = new Point(140, 120);
            CapTypeCombo.Name = "CapTypeCombo";
            CapTypeCombo.Size = new Size(120, 21);
            CapTypeCombo.TabIndex = 4;
            // 
            // ThicknessInput
            // 
            ThicknessInput.DecimalPlaces = 2;
            ThicknessInput.Location = new Point(140, 147);
            ThicknessInput.Maximum = 10000;
            ThicknessInput.Minimum = 0.01M;
            ThicknessInput.Name = "ThicknessInput";
            ThicknessInput.Size = new Size(120, 20);
            ThicknessInput.TabIndex = 5;
            ThicknessInput.Value = 1;
            // 
            // DeleteBaseCheck
            // 
            DeleteBaseCheck.Location = new Point(12, 176);
            DeleteBaseCheck.Name = "DeleteBaseCheck";
            DeleteBaseCheck.Size = new Size(248, 20);
            DeleteBaseCheck.TabIndex = 6;
            DeleteBaseCheck.Text = StringResources.sDelete_Base;
            // 
            // BoundingBoxCheck
            // 
            BoundingBoxCheck.Location = new Point(12, 200);
            BoundingBoxCheck.Name = "BoundingBoxCheck";
            BoundingBoxCheck.Size = new Size(248, 20);
            BoundingBoxCheck.TabIndex = 7;
            BoundingBoxCheck.Text = StringResources.sShow_Bounding_Box;
            // 
            // NurbsCheck
            // 
            NurbsCheck.Location = new Point(12, 224);
            NurbsCheck.Name = "NurbsCheck";
            NurbsCheck.Size = new Size(248, 20);
            NurbsCheck.TabIndex = 8;
            NurbsCheck.Text = StringResources.sGenerate_Surface;
            // 
            // OkButton
            // 
            OkButton.Location = new Point(104, 254);
            OkButton.Name = "OkButton";
            OkButton.Size = new Size(75, 23);
            OkButton.TabIndex = 9;
            OkButton.Text = StringResources.sOK;
            OkButton.Click += new System.EventHandler(OnOkClick);
            // 
            // CancelButton2
            // 
            CancelButton2.Location = new Point(185, 254);
            CancelButton2.Name = "CancelButton2";
            CancelButton2.Size = new Size(75, 23);
            CancelButton2.TabIndex = 10;
            CancelButton2.Text = StringResources.sCancel;
            CancelButton2.Click += new System.EventHandler(OnCancelClick);
            // 
            // NewProjectDialog
            // 
            AcceptButton = OkButton;
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = CancelButton2;
            ClientSize = new Size(272, 289);
            Controls.Add(XLabel);
            Controls.Add(YLabel);
            Controls.Add(ResolutionLabel);
            Controls.Add(PositionLabel);
            Controls.Add(CapTypeLabel);
            Controls.Add(ThicknessLabel);
            Controls.Add(XInput);
            Controls.Add(YInput);
            Controls.Add(ResolutionInput);
            Controls.Add(PositionCombo);
            Controls.Add(CapTypeCombo);
            Controls.Add(ThicknessInput);
            Controls.Add(DeleteBaseCheck);
            Controls.Add(BoundingBoxCheck);
            Controls.Add(NurbsCheck);
            Controls.Add(OkButton);
            Controls.Add(CancelButton2);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "NewProjectDialog";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = StringResources.sNewProject;
            Load += new System.EventHandler(OnDialogLoad);
            ((System.ComponentModel.ISupportInitialize)XInput).EndInit();
            ((System.ComponentModel.ISupportInitialize)YInput).EndInit();
            ((System.ComponentModel.ISupportInitialize)ResolutionInput).EndInit();
            ((System.ComponentModel.ISupportInitialize)ThicknessInput).EndInit();
            ResumeLayout(false);
        }
    }
}
