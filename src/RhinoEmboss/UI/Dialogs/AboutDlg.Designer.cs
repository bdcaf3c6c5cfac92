using System.Drawing;
using System.Windows.Forms;
using Resources;

namespace RhinoEmboss.UI.Dialogs
{
    partial class AboutDlg
    {
        private System.ComponentModel.IContainer components = null;
        private Label NameLabel;
        private Label VersionLabel;
        private Button LogButton;
        private Button OkButton;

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
            NameLabel = new Label();
            VersionLabel = new Label();
            LogButton = new Button();
            OkButton = new Button();
            SuspendLayout();
            // 
            // NameLabel
            // 
            NameLabel.Font = new Font(Font.FontFamily, 12f, FontStyle.Bold);
            NameLabel.Location = new Point(12, 12);
            NameLabel.Name = "NameLabel";
            NameLabel.Size = new Size(260, 24);
            // 
            // VersionLabel
            // 
            VersionLabel.Location = new Point(12, 40);
            VersionLabel.Name = "VersionLabel";
            VersionLabel.Size = new Size(260, 20);
            // 
            // LogButton
            // 
            LogButton.Location = new Point(116, 72);
            LogButton.Name = "LogButton";
            LogButton.Size = new Size(75, 23);
            LogButton.TabIndex = 1;
            LogButton.Text = StringResources.sLog;
            LogButton.UseVisualStyleBackColor = true;
            LogButton.Click += new System.EventHandler(OnLogClick);
            // 
            // OkButton
            // 
            OkButton.Location = new Point(197, 72);
            OkButton.Name = "OkButton";
            OkButton.Size = new Size(75, 23);
            OkButton.TabIndex = 0;
            OkButton.Text = StringResources.sOK;
            OkButton.UseVisualStyleBackColor = true;
            OkButton.Click += new System.EventHandler(OnOkClick);
            // 
            // AboutDlg
            // 
            AcceptButton = OkButton;
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(284, 107);
            Controls.Add(NameLabel);
            Controls.Add(VersionLabel);
            Controls.Add(LogButton);
            Controls.Add(OkButton);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "AboutDlg";
            StartPosition = FormStartPosition.CenterScreen;
            Load += new System.EventHandler(OnDialogLoad);
            ResumeLayout(false);
        }
    }
}
