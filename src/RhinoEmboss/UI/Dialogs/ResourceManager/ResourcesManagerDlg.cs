using System;
using System.Windows.Forms;

namespace RhinoEmboss.UI.Dialogs.ResourceManager
{
    /// <summary>
    /// The brush and texture libraries, one tab each.
    /// </summary>
    public partial class ResourcesManagerDlg : Form
    {
        public ResourcesManagerDlg()
        {
            InitializeComponent();
        }

        private void OnDialogLoad(object sender, EventArgs e)
        {
            brushManager.RefreshBrushes();
            textureManager.RefreshTextures();
        }
    }
}
