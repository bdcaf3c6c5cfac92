/*
 * Runs the main command path and the new-project dialog against the shared plug-in. One test fills
 * the new-project dialog and checks that OK opens the main panel with a project of those sizes and
 * no operations. It then resets Settings and reloads them to see the values come back as defaults.
 * The other test installs a new License and calls the command's protected RunCommand by
 * reflection, expecting it to succeed while opening only the licence dialog.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Rhino;
using Rhino.Commands;
using RhinoEmboss.Commands;
using RhinoEmboss.Commands.EmbossControls;
using RhinoEmboss.Kernel;
using RhinoEmboss.License;
using RhinoEmboss.UI.Controls;
using RhinoEmboss.UI.Dialogs;
using Xunit;

namespace RhinoEmboss.Tests
{
    /// <summary>
    /// The main command and the panel it opens a project in.
    /// </summary>
    public class PanelTests
    {
        public PanelTests()
        {
            if (RhinoEmbossPlugIn.ThePlugIn == null) new RhinoEmbossPlugIn();
        }

        /// <summary>
        /// Finds a control by name anywhere in the form's tree and casts it; a missing name makes
        /// the [0] index throw IndexOutOfRangeException.
        /// </summary>
        private static T Find<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true)[0];

        [Fact]
        public void NewProjectDialogOpensAnEmptyProjectAndKeepsItsValuesAsDefaults()
        {
            // The panel host is opened first, because OK is expected to place the main user
            // control into the current panel control.
            RhinoEmbossPlugIn.OpenPanel();
            var dialog = new NewProjectDialog();
            dialog.Show();
            Find<NumericUpDown>(dialog, "XInput").Value = 120;
            Find<NumericUpDown>(dialog, "YInput").Value = 80;
            Find<NumericUpDown>(dialog, "ResolutionInput").Value = 2;
            Find<ComboBox>(dialog, "PositionCombo").SelectedIndex = (int)ProjectPosition.TopRight;
            Find<ComboBox>(dialog, "CapTypeCombo").SelectedIndex = (int)ProjectCapType.Core;
            Find<NumericUpDown>(dialog, "ThicknessInput").Value = 2.5m;
            Find<Button>(dialog, "OkButton").PerformClick();

            Assert.IsType<RhinoEmbossMainUserControl>(RhinoEmbossControl.GetCurrentControl().Controls[0]);
            EmbossProject project = RhinoEmbossPlugIn.ThePlugIn.Project;
            // Resolution 2 doubles the bitmap size, so 120 x 80 gives 240 x 160.
            Assert.Equal(new[] { 120.0, 80, 240, 160 }, new[] { project.X, project.Y, project.BitmapX, project.BitmapY });
            Assert.Equal(ProjectPosition.TopRight, project.ProjectPosition);
            Assert.Equal(ProjectCapType.Core, project.ProjectCapType);
            Assert.Empty(project.Operations);

            // The next start begins with empty settings and reads the values back from the registry.
            foreach (FieldInfo field in typeof(Settings).GetFields(BindingFlags.NonPublic | BindingFlags.Static))
                field.SetValue(null, System.Activator.CreateInstance(field.FieldType));
            // With every private static field of Settings reset to a new default of its type,
            // LoadSettings must restore 120, TopRight, Core and 2.5 for the next dialog.
            typeof(Settings).GetMethod("LoadSettings", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            var next = new NewProjectDialog();
            next.Show();
            Assert.Equal(120m, Find<NumericUpDown>(next, "XInput").Value);
            Assert.Equal((int)ProjectPosition.TopRight, Find<ComboBox>(next, "PositionCombo").SelectedIndex);
            Assert.Equal((int)ProjectCapType.Core, Find<ComboBox>(next, "CapTypeCombo").SelectedIndex);
            Assert.Equal(2.5m, Find<NumericUpDown>(next, "ThicknessInput").Value);
            next.Close();
            ((RhinoEmbossUserControl)RhinoEmbossControl.GetCurrentControl().Controls[0]).KillControl(false);
        }

        [Fact]
        public void TheCommandOpensTheLicenceDialogAndStops()
        {
            // A fresh License, which LicenseTests expects to be invalid, replaces the plug-in's
            // private one.
            typeof(RhinoEmbossPlugIn).GetField("_license", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(RhinoEmbossPlugIn.ThePlugIn, new Kernel.License.License());
            var before = Application.OpenForms.Cast<Form>().ToList();
            // RunCommand is protected, so it is called by reflection on the active document in
            // interactive mode.
            var result = typeof(RhinoEmbossCmd).GetMethod("RunCommand", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(new RhinoEmbossCmd(), new object[] { RhinoDoc.ActiveDoc, RunMode.Interactive });

            // The command reports Success even though it stops at the licence dialog, and exactly
            // one new form, the licence setup dialog, must be open.
            Assert.Equal(Result.Success, result);
            Form opened = Assert.Single(Application.OpenForms.Cast<Form>().Except(before));
            Assert.IsType<LicenseSetupDlg>(opened);
            opened.Close();
        }
    }
}
