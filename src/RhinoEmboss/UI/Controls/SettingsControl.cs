/*
 * User control with no visible content of its own: it only sets up a Metro StyleManager with white
 * and RGB(237, 142, 0) base colours, and its Load handler does nothing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Resources;
using DevComponents.DotNetBar.Metro;
using RhinoEmboss.Kernel.Tools;

namespace RhinoEmboss.UI.Controls
{
    public class SettingsControl : UserControl 
    {
        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.StyleManager metroColorGenerator;

        public SettingsControl()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            // Disposing components also disposes the StyleManager registered with it.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.metroColorGenerator = new DevComponents.DotNetBar.StyleManager(this.components);
            this.SuspendLayout();
            // 
            // metroColorGenerator
            // 
            this.metroColorGenerator.ManagerStyle = DevComponents.DotNetBar.eStyle.Metro;
            this.metroColorGenerator.MetroColorParameters = new DevComponents.DotNetBar.Metro.ColorTables.MetroColorGeneratorParameters(System.Drawing.Color.White, System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(142)))), ((int)(((byte)(0))))));
            // 
            // SettingsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "SettingsControl";
            this.Size = new System.Drawing.Size(385, 455);
            this.Load += new System.EventHandler(this.SettingsControl_Load);
            this.ResumeLayout(false);

        }

        private void SettingsControl_Load(object sender, EventArgs e)
        {
        }
    }
}
