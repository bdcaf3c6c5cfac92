/*
 * A licence-activation dialog that shows this machine's name and takes a computer key typed by the
 * user. The constructor keeps the caller's licence object before the controls are built. On Load,
 * the labels are localized and the host name is filled in. Each edit of the key box writes the
 * text into that licence and rechecks it, and the form beeps and closes once it is valid. The link
 * runs a Rhino script command.
 */
using Resources;

using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using DevComponents.Editors;

using System;
using System.Media;
using System.Windows.Forms;

namespace RhinoEmboss.License
{
    public partial class OffLineDlg : Form
    {
        /// <summary>
        /// Shared with the caller, who keeps the reference; the dialog overwrites its ComputerKey
        /// with whatever text was last typed, valid or not.
        /// </summary>
        private RhinoEmboss.Kernel.License.License m_license;

        public OffLineDlg(RhinoEmboss.Kernel.License.License lic)
        {
            // Assigned before InitializeComponent wires up the TextChanged handler that
            // dereferences this field.
            this.m_license = lic;

            this.InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The designer creates no container-owned components here, so components can stay null
            // and must be checked.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OffLineDlg));
            this.textBoxRhinoCID = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.textBoxHostName = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.labelRhinoCID = new DevComponents.DotNetBar.LabelX();
            this.labelHostname = new DevComponents.DotNetBar.LabelX();
            this.linkLabelNgLicense = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // textBoxRhinoCID
            // 
            this.textBoxRhinoCID.Border.Class = "TextBoxBorder";
            this.textBoxRhinoCID.Border.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.textBoxRhinoCID.Location = new System.Drawing.Point(127, 39);
            this.textBoxRhinoCID.Name = "textBoxRhinoCID";
            this.textBoxRhinoCID.Size = new System.Drawing.Size(264, 20);
            this.textBoxRhinoCID.TabIndex = 13;
            this.textBoxRhinoCID.WatermarkText = StringResources.sPlease_type_your_Computer_Key;
            this.textBoxRhinoCID.TextChanged += new System.EventHandler(this.textBoxRhinoCID_TextChanged);
            // 
            // textBoxHostName
            // 
            this.textBoxHostName.Border.Class = "TextBoxBorder";
            this.textBoxHostName.Border.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.textBoxHostName.Enabled = false;
            this.textBoxHostName.Location = new System.Drawing.Point(127, 13);
            this.textBoxHostName.Name = "textBoxHostName";
            this.textBoxHostName.Size = new System.Drawing.Size(264, 20);
            this.textBoxHostName.TabIndex = 12;
            // 
            // labelRhinoCID
            // 
            this.labelRhinoCID.BackColor = System.Drawing.Color.Transparent;
            this.labelRhinoCID.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.labelRhinoCID.Location = new System.Drawing.Point(12, 38);
            this.labelRhinoCID.Name = "labelRhinoCID";
            this.labelRhinoCID.Size = new System.Drawing.Size(75, 20);
            this.labelRhinoCID.TabIndex = 14;
            this.labelRhinoCID.Text = "labelRhinoCID";
            // 
            // labelHostname
            // 
            this.labelHostname.BackColor = System.Drawing.Color.Transparent;
            this.labelHostname.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.labelHostname.Location = new System.Drawing.Point(12, 12);
            this.labelHostname.Name = "labelHostname";
            this.labelHostname.Size = new System.Drawing.Size(75, 20);
            this.labelHostname.TabIndex = 11;
            this.labelHostname.Text = "labelHostname";
            // 
            // linkLabelNgLicense
            // 
            this.linkLabelNgLicense.Location = new System.Drawing.Point(12, 65);
            this.linkLabelNgLicense.Name = "linkLabelNgLicense";
            this.linkLabelNgLicense.Size = new System.Drawing.Size(379, 23);
            this.linkLabelNgLicense.TabIndex = 15;
            this.linkLabelNgLicense.TabStop = true;
            this.linkLabelNgLicense.Text = "desc_OfflineLicenseLink";
            this.linkLabelNgLicense.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.linkLabelNgLicense.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelNgLicense_LinkClicked);
            // 
            // OffLineDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(400, 95);
            this.Controls.Add(this.linkLabelNgLicense);
            this.Controls.Add(this.textBoxRhinoCID);
            this.Controls.Add(this.textBoxHostName);
            this.Controls.Add(this.labelRhinoCID);
            this.Controls.Add(this.labelHostname);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OffLineDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Offline Activation Dlg";
            this.Load += new System.EventHandler(this.OfflineActivationForm_Load);
            this.ResumeLayout(false);
        }

        #region NG LICENSE
        private void _setLanguage()
        {
            this.Text = StringResources.sOffline_Activation;
            this.labelHostname.Text = StringResources.sMachine_ID;
            this.labelRhinoCID.Text = StringResources.sComputer_Key;
            this.textBoxRhinoCID.WatermarkText = StringResources.sPlease_type_your_Computer_Key;
            this.linkLabelNgLicense.Text = StringResources.sWhere_I_can_find_my_Computer_Key;
        }
        #endregion

        #region event handler
        private void OfflineActivationForm_Load(object sender, EventArgs e)
        {
            // Replaces the designer's placeholder texts with localized strings; runs on Load,
            // after InitializeComponent has created the controls.
            this._setLanguage();
            // Display only; the box is disabled so the name cannot be edited.
            this.textBoxHostName.Text = System.Environment.MachineName;
        }

        /// <summary>
        /// Runs on every keystroke, so each partial key is stored on the licence and checked; only
        /// a complete valid key passes.
        /// </summary>
        private void textBoxRhinoCID_TextChanged(object sender, EventArgs e)
        {
            string licStr = this.textBoxRhinoCID.Text;
            this.m_license.ComputerKey = licStr;
            // Empty or cleared text is stored and checked the same way; only IsValid decides
            // whether the dialog closes.
            this.m_license.CheckLicense();

            if (this.m_license.IsValid())
            {
                SystemSounds.Beep.Play();
                // Close sets no DialogResult, so a modal caller sees Cancel even on success and
                // should read the licence state instead.
                Close();
            }
        }

        private void linkLabelNgLicense_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The second argument makes Rhino echo the command on its command line.
            Rhino.RhinoApp.RunScript("Emboss_GetOfflineKey", true);
        }
        #endregion
        #endregion
    }
}
