/*
 * Exercises the operation rows of the main panel: adding from a selected curve or mesh, moving,
 * duplicating and deleting rows, editing through the settings dialog, undo in sculpt mode, and
 * idle cleanup after a curve is deleted. Each test opens a fresh panel in a shown form over the
 * shared plug-in. It adds operations by calling the panel's private AddProfileOperation through
 * reflection and reads the rows back from the private operationPanel, sorted by operation
 * position. Row buttons are public fields and are clicked directly. The settings dialog is
 * non-modal, so tests find it among the open forms and edit its controls by name.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Rhino;
using Rhino.Geometry;
using RhinoEmboss.Commands.EmbossControls;
using RhinoEmboss.Kernel.Libraries;
using RhinoEmboss.Kernel.Operations;
using RhinoEmboss.UI.Controls;
using RhinoEmboss.UI.Dialogs;
using Xunit;

namespace RhinoEmboss.Tests
{
    /// <summary>
    /// The operation rows of the main panel, opened as the RhinoEmboss command opens a new project.
    /// </summary>
    public class OperationRowsTests : IDisposable
    {
        /// <summary>
        /// Disposing the form also disposes the panel it holds.
        /// </summary>
        private readonly Form _form = new Form();
        private readonly RhinoEmbossMainUserControl _panel;

        public OperationRowsTests()
        {
            // The plug-in is created once and shared; the brush library is renewed for each test.
            if (RhinoEmbossPlugIn.ThePlugIn == null) new RhinoEmbossPlugIn();
            RhinoEmbossPlugIn.ThePlugIn.BrushLibrary = new BrushLibrary();
            _panel = new RhinoEmbossMainUserControl(100, 100, 100, 100, 1, ProjectPosition.Centeredd, ProjectCapType.None, false, false, false);
            _form.Controls.Add(_panel);
            _form.Show();
        }

        public void Dispose()
        {
            _form.Dispose();
        }

        /// <summary>
        /// Adds a line from (0,0) to (10,5), selects only that line and calls AddProfileOperation,
        /// so the new operation gets that one curve.
        /// </summary>
        private OperationControl[] AddFromSelectedCurve()
        {
            Guid id = RhinoDoc.ActiveDoc.Objects.AddCurve(new LineCurve(new Point3d(0, 0, 0), new Point3d(10, 5, 0)));
            RhinoDoc.ActiveDoc.Objects.UnselectAll();
            RhinoDoc.ActiveDoc.Objects.Select(id, true);
            // AddProfileOperation has an event-handler signature, so it is given a null sender and
            // empty arguments.
            Call(_panel, typeof(RhinoEmbossMainUserControl), "AddProfileOperation", null, EventArgs.Empty);
            RhinoDoc.ActiveDoc.Objects.UnselectAll();
            // Returns every row, not only the new one.
            return Rows();
        }

        private static object Call(object target, Type type, string method, params object[] args)
        {
            // Only non-public instance methods are searched; for an unknown name GetMethod returns
            // null and the call throws.
            return type.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
        }

        private OperationControl[] Rows()
        {
            var operationPanel = (Panel)typeof(RhinoEmbossMainUserControl).GetField("operationPanel", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_panel);
            // Child order in the panel is not relied on; rows are sorted by their operation's
            // zero-based position.
            return operationPanel.Controls.OfType<OperationControl>()
                .OrderBy(row => row.Operation.Position).ToArray();
        }

        [Fact]
        public void RowButtonsAddMoveDuplicateAndDeleteOperations()
        {
            // The project's list is held once and read after each click, so it reflects every
            // change.
            var operations = RhinoEmbossPlugIn.ThePlugIn.Project.Operations;
            AddFromSelectedCurve();
            OperationControl[] rows = AddFromSelectedCurve();
            Assert.Equal(2, operations.Count);
            EmbossOperation first = rows[0].Operation, second = rows[1].Operation;
            // An operation added this way holds exactly the one selected curve.
            Assert.Single(first.CurvesID);

            // Moving the second row up swaps the two operations, giving the order second, first.
            rows[1].buttonUp.PerformClick();
            Assert.Equal(new[] { second, first }, Rows().Select(row => row.Operation));
            // The row now at position 1 shows that position number in its label.
            Assert.Equal("1", Rows()[1].labelNumOperation.Text);

            Rows()[1].buttonDuplicate.PerformClick();
            Assert.Equal(3, operations.Count);
            // The copy of first is added at position 2 and keeps the same curve ids.
            Assert.Equal(first.CurvesID, Rows()[2].Operation.CurvesID);

            // Deleting the row at position 0, which holds second, leaves two operations renumbered
            // 0 and 1.
            Rows()[0].buttonDelete.PerformClick();
            Assert.Equal(2, operations.Count);
            Assert.DoesNotContain(second, operations);
            Assert.Equal(new[] { 0, 1 }, Rows().Select(row => row.Operation.Position));
        }

        [Fact]
        public void AHeightTypedInTheSettingsReachesTheOperation()
        {
            OperationControl row = AddFromSelectedCurve()[0];
            // Cleared so that the assertion below shows the dialog set it.
            row.Operation.NeedToBeCalculate = false;
            object changedBy = null;
            // Records the sender, which the assertion expects to be the operation itself rather
            // than the row.
            row.OnSettingsChanged += (sender, e) => changedBy = sender;

            row.buttonSettings.PerformClick();
            // The settings dialog is shown non-modally, so it is found among the open forms;
            // Single also checks that only one is open.
            OperationSettingsDlg dialog = Application.OpenForms.OfType<OperationSettingsDlg>().Single();
            ((NumericUpDown)dialog.Controls.Find("numS6_Strength", true)[0]).Value = 2.5m;

            // The typed value reaches the operation at once, before the dialog is closed.
            Assert.Equal(2.5, ((IHeightProvider)row.Operation).Height);
            Assert.True(row.Operation.NeedToBeCalculate);
            Assert.Same(row.Operation, changedBy);
            row.HideSettings();
            Assert.Empty(Application.OpenForms.OfType<OperationSettingsDlg>());
        }

        [Fact]
        public void UndoGivesBackTheHeightsBeforeTheLastStroke()
        {
            OperationControl row = AddFromSelectedCurve()[0];
            // ChangeOperationType swaps the row's operation for a new one of the given type, and
            // the project list is checked to hold it.
            Call(row, typeof(OperationControl), "ChangeOperationType", typeof(EmbossOperationSmooth));
            Assert.IsType<EmbossOperationSmooth>(RhinoEmbossPlugIn.ThePlugIn.Project.Operations[0]);
            RhinoEmbossPlugIn.ThePlugIn.Project.Preview();
            // OnClick is protected on Control, so the switch is clicked through reflection; its
            // Value must become true.
            Call(row.switchButtonSculpt, typeof(Control), "OnClick", EventArgs.Empty);
            Assert.True(row.switchButtonSculpt.Value);

            // The panel's private displayState is passed as the sender of SaveUndoState.
            object tool = typeof(RhinoEmbossMainUserControl).GetField("displayState", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_panel);
            Call(_panel, typeof(RhinoEmbossMainUserControl), "SaveUndoState", tool, EventArgs.Empty);
            // After the state is saved, element 0 of the heights array is raised by 5; undo must
            // bring it back to the saved value.
            float[] heights = RhinoEmbossPlugIn.ThePlugIn.Project.HeightsDataForShader;
            float before = heights[0];
            heights[0] = before + 5;
            row.buttonXUndo.PerformClick();

            Assert.Equal(before, RhinoEmbossPlugIn.ThePlugIn.Project.HeightsDataForShader[0]);
            // Once the single saved state has been used, the undo button is disabled.
            Assert.False(row.buttonXUndo.Enabled);
        }

        [Fact]
        public void ASculptRowIsMadeWithoutTheDefaultBrushAndDuplicatedWithItsHeights()
        {
            OperationControl row = AddFromSelectedCurve()[0];
            Call(row, typeof(OperationControl), "ChangeOperationType", typeof(EmbossOperationSculpt));
            var sculpt = Assert.IsType<EmbossOperationSculpt>(RhinoEmbossPlugIn.ThePlugIn.Project.Operations[0]);
            // Heights 1 and 2 are set directly on the sculpt operation, and the duplicate must
            // carry the same values.
            sculpt.HeightsDataForShaderAlone = new[] { 1f, 2f };

            row.buttonDuplicate.PerformClick();
            var copy = Assert.IsType<EmbossOperationSculpt>(RhinoEmbossPlugIn.ThePlugIn.Project.Operations[1]);
            Assert.Equal(new[] { 1f, 2f }, copy.HeightsDataForShaderAlone);
        }

        [Fact]
        public void AGeometryRowIsDuplicatedWithItsObjectsAndSide()
        {
            // A 10 x 10 plane mesh of one face is selected instead of a curve, so the add makes a
            // geometry-based operation.
            Guid id = RhinoDoc.ActiveDoc.Objects.AddMesh(Mesh.CreateFromPlane(Plane.WorldXY, new Interval(0, 10), new Interval(0, 10), 1, 1));
            RhinoDoc.ActiveDoc.Objects.UnselectAll();
            RhinoDoc.ActiveDoc.Objects.Select(id, true);
            Call(_panel, typeof(RhinoEmbossMainUserControl), "AddProfileOperation", null, EventArgs.Empty);
            var geometry = Assert.IsType<EmbossOperationBasedOnGeometry>(Rows()[0].Operation);
            // Side is set to Down so the copy can be checked to keep it.
            geometry.Side = Kernel.Interfaces.Side.Down;

            Rows()[0].buttonDuplicate.PerformClick();
            var copy = Assert.IsType<EmbossOperationBasedOnGeometry>(Rows()[1].Operation);
            Assert.Equal(new[] { id }, copy.GeometryIds);
            Assert.Equal(Kernel.Interfaces.Side.Down, copy.Side);
            // The copy's curve id list must be a separate instance from the original's.
            Assert.NotSame(geometry.CurvesID, copy.CurvesID);
        }

        [Fact]
        public void ADeletedCurveLeavesBothAPlacedImageAndItsDuplicate()
        {
            // A 10 x 10 bitmap is placed on the project before the row is added.
            RhinoEmbossPlugIn.ThePlugIn.Project.PlaceImageBitmap = new System.Drawing.Bitmap(10, 10);
            OperationControl row = AddFromSelectedCurve()[0];
            Call(row, typeof(OperationControl), "ChangeOperationType", typeof(Resources.EmbossOperationBasic));
            row.buttonDuplicate.PerformClick();
            EmbossOperation[] operations = Rows().Select(r => r.Operation).ToArray();
            // Flags are cleared so that the idle pass must set them on both operations.
            foreach (EmbossOperation operation in operations) operation.NeedToBeCalculate = false;

            // Deleting the original's curve and raising idle must empty the curve lists of both
            // the original and its duplicate, which share that curve, and must mark both for
            // recalculation.
            RhinoDoc.ActiveDoc.Objects.Delete(operations[0].CurvesID[0], true);
            typeof(RhinoApp).GetMethod("RaiseIdle", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            Assert.All(operations, operation => Assert.True(operation.NeedToBeCalculate && !operation.CurvesID.Any()));
        }

        [Fact]
        public void ADuplicatedRevolutionKeepsTheSideChosenInTheSettings()
        {
            OperationControl row = AddFromSelectedCurve()[0];
            Call(row, typeof(OperationControl), "ChangeOperationType", typeof(Resources.OutlineOperation));
            // Side index 1 is chosen in the dialog before it is hidden; the duplicate must come
            // out with Side.Down.
            row.buttonSettings.PerformClick();
            OperationSettingsDlg dialog = Application.OpenForms.OfType<OperationSettingsDlg>().Single();
            ((ComboBox)dialog.Controls.Find("comboBoxExSide", true)[0]).SelectedIndex = 1;
            row.HideSettings();

            row.buttonDuplicate.PerformClick();
            Assert.Equal(Kernel.Interfaces.Side.Down, ((Resources.OutlineOperation)Rows()[1].Operation).Side);
        }

        [Fact]
        public void RestoringTheSettingsGivesTheOperationBackItsValues()
        {
            OperationControl row = AddFromSelectedCurve()[0];
            EmbossOperation operation = row.Operation;
            // Substract and a Z start of 2 are set before the dialog opens.
            operation.OperationType = OperationType.Substract;
            operation.ZStart = 2;
            row.buttonSettings.PerformClick();
            OperationSettingsDlg dialog = Application.OpenForms.OfType<OperationSettingsDlg>().Single();
            ((NumericUpDown)dialog.Controls.Find("numS2_Z0", true)[0]).Value = 5;
            ((ComboBox)dialog.Controls.Find("cbxS1_OperationType", true)[0]).SelectedIndex = 0;
            // Typing 5 reaches ZStart at once.
            Assert.Equal(5, operation.ZStart);

            ((Button)dialog.Controls.Find("buttonMetadata", true)[0]).PerformClick();
            // The metadata button restores the earlier values: ZStart goes from 5 back to 2, and
            // the type change to index 0 is undone, back to Substract.
            Assert.Equal(2, operation.ZStart);
            Assert.Equal(OperationType.Substract, operation.OperationType);
        }
    }
}
