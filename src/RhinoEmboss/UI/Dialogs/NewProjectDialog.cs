/*
 * Collects the parameters of a new emboss project. On load, the form shows the last-used values
 * from Settings. OK saves the edited values back, opens the panel and fills it with a main control
 * built from them. That control is only created when the panel holds some other content; if it
 * already shows a RhinoEmbossMainUserControl, that one stays and only the settings are saved.
 * Cancel closes without saving.
 */
using System;
using System.Windows.Forms;
using Rhino.UI;
using RhinoEmboss.Commands.EmbossControls;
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
            SetValue(XInput, Kernel.Settings.LastX);
            SetValue(YInput, Kernel.Settings.LastY);
            SetValue(ResolutionInput, Kernel.Settings.LastFactorResolution);
            // The combo items must be in the same order as the enum values, because indices and
            // enum values are cast in both directions.
            PositionCombo.SelectedIndex = (int)Kernel.Settings.LastProjectPosition;
            CapTypeCombo.SelectedIndex = (int)Kernel.Settings.LastCapType;
            SetValue(ThicknessInput, Kernel.Settings.LastMeshThickness);
            DeleteBaseCheck.Checked = Kernel.Settings.LastDeleteBase;
            BoundingBoxCheck.Checked = Kernel.Settings.ShowBoundingBox;
            NurbsCheck.Checked = Kernel.Settings.GenerateNURBS;
        }

        // A stored value outside the box's range (0 when nothing is stored yet) keeps the designed one.
        private static void SetValue(NumericUpDown box, double value)
        {
            // Comparing as double before the cast also skips NaN, since both comparisons are false
            // for it.
            if (value >= (double)box.Minimum && value <= (double)box.Maximum)
                box.Value = (decimal)value;
        }

        private void OnOkClick(object sender, EventArgs e)
        {
            // Example: width 100, height 50 and resolution 10 give a height map of 1000 by 500
            // pixels further down.
            double x = (double)XInput.Value, y = (double)YInput.Value;
            int factorResolution = (int)ResolutionInput.Value;
            var position = (ProjectPosition)PositionCombo.SelectedIndex;
            var capType = (ProjectCapType)CapTypeCombo.SelectedIndex;
            Kernel.Settings.LastX = x;
            Kernel.Settings.LastY = y;
            Kernel.Settings.LastFactorResolution = factorResolution;
            Kernel.Settings.LastProjectPosition = position;
            Kernel.Settings.LastCapType = capType;
            Kernel.Settings.LastMeshThickness = (double)ThicknessInput.Value;
            Kernel.Settings.LastDeleteBase = DeleteBaseCheck.Checked;
            Kernel.Settings.ShowBoundingBox = BoundingBoxCheck.Checked;
            Kernel.Settings.GenerateNURBS = NurbsCheck.Checked;

            // Both open calls run before the lookup, because GetCurrentControl returns null unless
            // the panel is visible.
            RhinoEmbossPlugIn.OpenPanel();
            Panels.OpenPanel(RhinoEmbossControl.Id);
            RhinoEmbossControl dockedControl = RhinoEmbossControl.GetCurrentControl();
            if (dockedControl != null)
            {
                RhinoEmbossUserControl control = null;
                if (dockedControl.Controls.Count > 0)
                    control = (RhinoEmbossUserControl)dockedControl.Controls[0];
                // The type check is exact, so a subclass of the main control would also be
                // replaced.
                if (control == null || control.GetType() != typeof(RhinoEmbossMainUserControl))
                {
                    if (control != null)
                        control.KillControl(true);
                    // The height map has factorResolution pixels per unit of the work area.
                    var embossMainUserControl = new RhinoEmbossMainUserControl(x, y,
                        (int)Math.Round(x * factorResolution), (int)Math.Round(y * factorResolution), factorResolution,
                        position, capType, DeleteBaseCheck.Checked, BoundingBoxCheck.Checked, NurbsCheck.Checked);
                    embossMainUserControl.Dock = DockStyle.Fill;
                    embossMainUserControl.Height = dockedControl.Height;
                    embossMainUserControl.Width = dockedControl.Width;
                    dockedControl.Controls.Add(embossMainUserControl);
                }
            }
            // The dialog closes even when no panel was found; the settings stay saved, but no
            // project is created.
            Close();
        }

        private void OnCancelClick(object sender, EventArgs e)
        {
            Close();
        }
    }
}
