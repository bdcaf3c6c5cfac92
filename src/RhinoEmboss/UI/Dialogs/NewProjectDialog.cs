using System;
using System.Windows.Forms;
using Rhino.UI;
using RhinoEmboss.Commands.EmbossControls;
using RhinoEmboss.Kernel;
using RhinoEmboss.UI.Controls;

namespace RhinoEmboss.UI.Dialogs
{
    /// <summary>
    /// Asks for the parameters of a new project, remembers them in Settings and opens the panel
    /// on the new project.
    /// </summary>
    public partial class NewProjectDialog : Form
    {
        public NewProjectDialog()
        {
            InitializeComponent();
        }

        private void OnDialogLoad(object sender, EventArgs e)
        {
            SetValue(XInput, Settings.LastX);
            SetValue(YInput, Settings.LastY);
            SetValue(ResolutionInput, Settings.LastFactorResolution);
            PositionCombo.SelectedIndex = (int)Settings.LastProjectPosition;
            CapTypeCombo.SelectedIndex = (int)Settings.LastCapType;
            DeleteBaseCheck.Checked = Settings.LastDeleteBase;
            BoundingBoxCheck.Checked = Settings.ShowBoundingBox;
            NurbsCheck.Checked = Settings.GenerateNURBS;
        }

        // A stored value outside the box's range (0 when nothing is stored yet) keeps the designed one.
        private static void SetValue(NumericUpDown box, double value)
        {
            if (value >= (double)box.Minimum && value <= (double)box.Maximum)
                box.Value = (decimal)value;
        }

        private void OnOkClick(object sender, EventArgs e)
        {
            Settings.LastX = (double)XInput.Value;
            Settings.LastY = (double)YInput.Value;
            Settings.LastFactorResolution = (int)ResolutionInput.Value;
            Settings.LastProjectPosition = (ProjectPosition)PositionCombo.SelectedIndex;
            Settings.LastCapType = (ProjectCapType)CapTypeCombo.SelectedIndex;
            Settings.LastDeleteBase = DeleteBaseCheck.Checked;
            Settings.ShowBoundingBox = BoundingBoxCheck.Checked;
            Settings.GenerateNURBS = NurbsCheck.Checked;

            RhinoEmbossPlugIn.OpenPanel();
            Panels.OpenPanel(RhinoEmbossControl.Id);
            RhinoEmbossControl dockedControl = RhinoEmbossControl.GetCurrentControl();
            if (dockedControl != null)
            {
                RhinoEmbossUserControl control = null;
                if (dockedControl.Controls.Count > 0)
                    control = (RhinoEmbossUserControl)dockedControl.Controls[0];
                if (control == null || control.GetType() != typeof(RhinoEmbossMainUserControl))
                {
                    if (control != null)
                        control.KillControl(true);
                    // The height map has ResolutionInput pixels per unit of the work area.
                    var embossMainUserControl = new RhinoEmbossMainUserControl(Settings.LastX, Settings.LastY,
                        (int)Math.Round(Settings.LastX * Settings.LastFactorResolution),
                        (int)Math.Round(Settings.LastY * Settings.LastFactorResolution),
                        Settings.LastFactorResolution, Settings.LastProjectPosition, Settings.LastCapType,
                        Settings.LastDeleteBase, Settings.ShowBoundingBox, Settings.GenerateNURBS);
                    embossMainUserControl.Dock = DockStyle.Fill;
                    embossMainUserControl.Height = dockedControl.Height;
                    embossMainUserControl.Width = dockedControl.Width;
                    dockedControl.Controls.Add(embossMainUserControl);
                }
            }
            Close();
        }

        private void OnCancelClick(object sender, EventArgs e)
        {
            Close();
        }
    }
}
