using System.Drawing;
using System.Windows.Forms;
using Resources;

namespace RhinoEmboss.UI.Dialogs
{
    partial class EmbossProjectSettingsDlg
    {
        private System.ComponentModel.IContainer components = null;
        private Label XLabel;
        private Label YLabel;
        private NumericUpDown XInput;
        private NumericUpDown YInput;
        private CheckBox DeleteBaseCheck;
        private CheckBox BoundingBoxCheck;
        private CheckBox NurbsCheck;
        private CheckBox VisualAssistantCheck;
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
            XInput = new NumericUpDown();
            YInput = new NumericUpDown();
            DeleteBaseCheck = new CheckBox();
            BoundingBoxCheck = new CheckBox();
            NurbsCheck = new CheckBox();
            VisualAssistantCheck = new CheckBox();
            OkButton = new Button();
            CancelButton2 = new Button();
            ((System.ComponentModel.ISupportInitialize)XInput).BeginInit();
            ((System.ComponentModel.ISupportInitialize)YInput).BeginInit();
            SuspendLayout();
            // 
            // XLabel
            // 
            XLabel.Location = new Point(12, 14);
            XLabel.Name = "XLabel";
            XLabel.Size = new Size(120, 20);
            XLabel.Text = StringResources.sX_Axis;
            // 
            // YLabel
            // 
            YLabel.Location = new Point(12, 41);
            YLabel.Name = "YLabel";
            YLabel.Size = new Size(120, 20);
            YLabel.Text = StringResources.sY_Axis;
            // 
            // XInput
            // 
            XInput.DecimalPlaces = 2;
            XInput.Location = new Point(140, 12);
            XInput.Maximum = 100000;
            XInput.Minimum = -100000;
            XInput.Name = "XInput";
            XInput.Size = new Size(120, 20);
            XInput.TabIndex = 0;
            // 
            // YInput
            // 
            YInput.DecimalPlaces = 2;
            YInput.Location = new Point(140, 39);
            YInput.Maximum = 100000;
            YInput.Minimum = -100000;
            YInput.Name = "YInput";
            YInput.Size = new Size(120, 20);
            YInput.TabIndex = 1;
            // 
            // DeleteBaseCheck
            // 
            DeleteBaseCheck.Location = new Point(12, 68);
            DeleteBaseCheck.Name = "DeleteBaseCheck";
            DeleteBaseCheck.Size = new Size(248, 20);
            DeleteBaseCheck.TabIndex = 2;
            DeleteBaseCheck.Text = StringResources.sDelete_Base;
            // 
            // BoundingBoxCheck
            // 
            BoundingBoxCheck.Location = new Point(12, 92);
            BoundingBoxCheck.Name = "BoundingBoxCheck";
            BoundingBoxCheck.Size = new Size(248, 20);
            BoundingBoxCheck.TabIndex = 3;
            BoundingBoxCheck.Text = StringResources.sShow_Bounding_Box;
            // 
            // NurbsCheck
            // 
            NurbsCheck.Location = new Point(12, 116);
            NurbsCheck.Name = "NurbsCheck";
            NurbsCheck.Size = new Size(248, 20);
            NurbsCheck.TabIndex = 4;
            NurbsCheck.Text = StringResources.sGenerate_Surface;
            // 
            // VisualAssistantCheck
            // 
            VisualAssistantCheck.Location = new Point(12, 140);
            VisualAssistantCheck.Name = "VisualAssistantCheck";
            VisualAssistantCheck.Size = new Size(248, 20);
            VisualAssistantCheck.TabIndex = 5;
            VisualAssistantCheck.Text = StringResources.sVisualAssistant;
            // 
            // OkButton
            // 
            OkButton.Location = new Point(104, 170);
            OkButton.Name = "OkButton";
            OkButton.Size = new Size(75, 23);
            OkButton.TabIndex = 6;
            OkButton.Text = StringResources.sOK;
            OkButton.Click += new System.EventHandler(OnOkClick);
            // 
            // CancelButton2
            // 
            CancelButton2.Location = new Point(185, 170);
            CancelButton2.Name = "CancelButton2";
            CancelButton2.Size = new Size(75, 23);
            CancelButton2.TabIndex = 7;
            CancelButton2.Text = StringResources.sCancel;
            CancelButton2.Click += new System.EventHandler(OnCancelClick);
            // 
            // EmbossProjectSettingsDlg
            // 
            AcceptButton = OkButton;
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = CancelButton2;
            ClientSize = new Size(272, 205);
            Controls.Add(XLabel);
            Controls.Add(YLabel);
            Controls.Add(XInput);
            Controls.Add(YInput);
            Controls.Add(DeleteBaseCheck);
            Controls.Add(BoundingBoxCheck);
            Controls.Add(NurbsCheck);
            Controls.Add(VisualAssistantCheck);
            Controls.Add(OkButton);
            Controls.Add(CancelButton2);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "EmbossProjectSettingsDlg";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = StringResources.sProject_Settings;
            Load += new System.EventHandler(OnDialogLoad);
            ((System.ComponentModel.ISupportInitialize)XInput).EndInit();
            ((System.ComponentModel.ISupportInitialize)YInput).EndInit();
            ResumeLayout(false);
        }
    }
}
