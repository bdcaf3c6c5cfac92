/*
 * Edits the plug-in's current project in place. On load, the fields are copied from the project
 * and from the VisualAssistant setting. OK writes them all back, and Cancel closes without
 * changing anything.
 */
using System;
using System.Windows.Forms;
using Rhino.Geometry;
using RhinoEmboss.Kernel;

namespace RhinoEmboss.UI.Dialogs
{
    /// <summary>
    /// Edits the current project's translation and flags, and the visual assistant setting.
    /// </summary>
    public partial class EmbossProjectSettingsDlg : Form
    {
        public EmbossProjectSettingsDlg()
        {
            InitializeComponent();
        }

        private void OnDialogLoad(object sender, EventArgs e)
        {
            EmbossProject project = RhinoEmbossPlugIn.ThePlugIn.Project;
            // The translation must lie within the boxes' ±100000 range, because the Value setter
            // rejects anything outside it.
            XInput.Value = (decimal)project.Translation.X;
            YInput.Value = (decimal)project.Translation.Y;
            DeleteBaseCheck.Checked = project.DeleteBase;
            BoundingBoxCheck.Checked = project.ShowBoundingBox;
            NurbsCheck.Checked = project.GenerateNurbs;
            VisualAssistantCheck.Checked = Kernel.Settings.VisualAssistant;
        }

        private void OnOkClick(object sender, EventArgs e)
        {
            EmbossProject project = RhinoEmbossPlugIn.ThePlugIn.Project;
            // Only X and Y are editable; Z is carried over from the current translation.
            project.Translation = new Vector3d((double)XInput.Value, (double)YInput.Value, project.Translation.Z);
            project.DeleteBase = DeleteBaseCheck.Checked;
            project.ShowBoundingBox = BoundingBoxCheck.Checked;
            project.GenerateNurbs = NurbsCheck.Checked;
            Kernel.Settings.VisualAssistant = VisualAssistantCheck.Checked;
            // OK tells a ShowDialog caller that the project was changed.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void OnCancelClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
