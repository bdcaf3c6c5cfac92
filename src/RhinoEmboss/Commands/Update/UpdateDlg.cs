/*
 * Dialog that announces a new version. On Load it localizes its texts and fills the message with
 * the version number. Download starts a process on the stored link, No, Thanks closes the dialog,
 * and the checkbox saves the check-for-update setting immediately on every toggle.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using DevComponents.DotNetBar.Metro;
using Resources;
using RhinoEmboss.Kernel.Tools;

namespace RhinoEmboss.Commands.Update
{
    public class UpdateDlg : Form
    {
        private readonly string _newVersion;
        private readonly string _linkDownload;

        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.ButtonX buttonX1;
        private DevComponents.DotNetBar.ButtonX buttonX2;
        internal DevComponents.DotNetBar.LabelX messageLabel;
        private DevComponents.DotNetBar.StyleManager styleManager;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX1;

        /// <summary>
        /// If InitializeComponent throws, Close is called and construction continues, so both
        /// fields are still assigned.
        /// </summary>
        public UpdateDlg(string newVersion, string linkDownload)
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception )
            {
                Close();
            }
            _newVersion = newVersion;
            _linkDownload = linkDownload;
        }


        private void UpdateDlg_Load(object sender, EventArgs e)
        {
            LocalizeControls();
            // This runs at Load, after construction, so _newVersion is already set and fills
            // placeholder {0} of the resource format string.
            string s = string.Format(StringResources.sThere_is_a_new_version_available__RhinoEmboss__0__, _newVersion);
            messageLabel.Text = s;
        }

        private void buttonX2_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void buttonX1_Click(object sender, EventArgs e)
        {
            try
            {
                // FileName is the download link itself rather than an executable, and any
                // exception from Start closes the dialog.
                System.Diagnostics.Process _process = new System.Diagnostics.Process();
                _process.StartInfo.FileName = _linkDownload;
                bool _result = _process.Start();
            }
            catch
            {
                Close();
            }
        }

        private void checkBoxX1_CheckedChanged(object sender, EventArgs e)
        {
            try
            {

                const string _valueName = @"RegCheckForUpdate";
                // The value is inverted: checking the box stores NO and unchecking it stores YES,
                // under the value name RegCheckForUpdate.
                string _valueData = checkBoxX1.Checked ? @"NO" : @"YES";
                bool isSaveValue = Register.SaveOnCu(_valueName, _valueData);
            }
            catch
            {
                Close();
            }
        }

        private void LocalizeControls()
        {
            // Replaces the designer's fixed English texts with localized resources. It is called
            // from Load, so the controls are already built.
            Text = string.Format(@"{0} {1}", StringResources.sRhinoEmboss, StringResources.sUpdater);
            buttonX1.Text = StringResources.sDownload;
            buttonX2.Text = StringResources.sNo__Thanks_;
            checkBoxX1.Text = StringResources.sDont_show_again;
        }

        protected override void Dispose(bool disposing)
        {
            // components owns the StyleManager created in InitializeComponent, so disposing it
            // releases that too.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateDlg));
            this.buttonX1 = new DevComponents.DotNetBar.ButtonX();
            this.buttonX2 = new DevComponents.DotNetBar.ButtonX();
            this.messageLabel = new DevComponents.DotNetBar.LabelX();
            this.styleManager = new DevComponents.DotNetBar.StyleManager(this.components);
            this.checkBoxX1 = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.SuspendLayout();
            // 
            // buttonX1
            // 
            this.buttonX1.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonX1.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonX1.Location = new System.Drawing.Point(269, 6);
            this.buttonX1.Name = "buttonX1";
            this.buttonX1.Size = new System.Drawing.Size(101, 36);
            this.buttonX1.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.buttonX1.TabIndex = 0;
            this.buttonX1.Text = "Download";
            this.buttonX1.Click += new System.EventHandler(this.buttonX1_Click);
            // 
            // buttonX2
            // 
            this.buttonX2.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonX2.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonX2.Location = new System.Drawing.Point(269, 48);
            this.buttonX2.Name = "buttonX2";
            this.buttonX2.Size = new System.Drawing.Size(101, 36);
            this.buttonX2.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.buttonX2.TabIndex = 1;
            this.buttonX2.Text = "No, Thanks";
            this.buttonX2.Click += new System.EventHandler(this.buttonX2_Click);
            // 
            // messageLabel
            // 
            this.messageLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.messageLabel.Location = new System.Drawing.Point(9, 6);
            this.messageLabel.Name = "messageLabel";
            this.messageLabel.Size = new System.Drawing.Size(248, 55);
            this.messageLabel.TabIndex = 3;
            this.messageLabel.TextLineAlignment = System.Drawing.StringAlignment.Near;
            this.messageLabel.WordWrap = true;
            // 
            // styleManager
            // 
            this.styleManager.ManagerStyle = DevComponents.DotNetBar.eStyle.Metro;
            this.styleManager.MetroColorParameters = new DevComponents.DotNetBar.Metro.ColorTables.MetroColorGeneratorParameters(System.Drawing.Color.White, System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(142)))), ((int)(((byte)(0))))));
            // 
            // checkBoxX1
            // 
            this.checkBoxX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.checkBoxX1.Location = new System.Drawing.Point(9, 61);
            this.checkBoxX1.Name = "checkBoxX1";
            this.checkBoxX1.Size = new System.Drawing.Size(254, 23);
            this.checkBoxX1.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.checkBoxX1.TabIndex = 4;
            this.checkBoxX1.Text = "Don't show again";
            this.checkBoxX1.CheckedChanged += new System.EventHandler(this.checkBoxX1_CheckedChanged);
            // 
            // UpdateDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(376, 92);
            this.Controls.Add(this.checkBoxX1);
            this.Controls.Add(this.messageLabel);
            this.Controls.Add(this.buttonX2);
            this.Controls.Add(this.buttonX1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UpdateDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "RhinoEmboss Updater";
            this.Load += new System.EventHandler(this.UpdateDlg_Load);
            this.ResumeLayout(false);

        }
    }
}
