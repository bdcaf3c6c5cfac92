using System.Drawing;
using System.Windows.Forms;
using Resources;
using RhinoEmboss.UI.Settings;

namespace RhinoEmboss.UI.Dialogs.ResourceManager
{
    partial class ResourcesManagerDlg
    {
        private System.ComponentModel.IContainer components = null;
        private TabControl tabControl;
        private TabPage brushesPage;
        private TabPage texturesPage;
        private BrushManagerControl brushManager;
        private TextureManagerControl textureManager;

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
            tabControl = new TabControl();
            brushesPage = new TabPage();
            texturesPage = new TabPage();
            brushManager = new BrushManagerControl();
            textureManager = new TextureManagerControl();
            tabControl.SuspendLayout();
            SuspendLayout();
            // 
            // tabControl
            // 
            tabControl.Controls.Add(brushesPage);
            tabControl.Controls.Add(texturesPage);
            tabControl.Dock = DockStyle.Fill;
            tabControl.Name = "tabControl";
            // 
            // brushesPage
            // 
            brushesPage.Controls.Add(brushManager);
            brushesPage.Name = "brushesPage";
            brushesPage.Text = StringResources.sBrushes;
            // 
            // texturesPage
            // 
            texturesPage.Controls.Add(textureManager);
            texturesPage.Name = "texturesPage";
            texturesPage.Text = StringResources.sTextures;
            // 
            // brushManager
            // 
            brushManager.Dock = DockStyle.Fill;
            brushManager.Name = "brushManager";
            // 
            // textureManager
            // 
            textureManager.Dock = DockStyle.Fill;
            textureManager.Name = "textureManager";
            // 
            // ResourcesManagerDlg
            // 
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(400, 472);
            Controls.Add(tabControl);
            Name = "ResourcesManagerDlg";
            StartPosition = FormStartPosition.CenterScreen;
            Text = StringResources.sResources_Manager;
            Load += new System.EventHandler(OnDialogLoad);
            tabControl.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
