/*
 * Drives the main panel from code inside a shown form, covering baking, saving, closing, the
 * settings dialog, idle cleanup of deleted curves and the blink workers of empty operations. Each
 * test builds a fresh panel over the shared plug-in and a new brush library, and clicks buttons
 * through the panel's private fields. Any modal window is answered by a timer that passes it to
 * the one-shot _onModal handler. Private members are reached by reflection, and waits pump the
 * message loop so work queued on the UI thread can finish.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using RhinoEmboss.Commands.EmbossControls;
using RhinoEmboss.Kernel;
using RhinoEmboss.Kernel.Libraries;
using RhinoEmboss.Kernel.Operations;
using RhinoEmboss.UI.Selectors;
using Xunit;

namespace RhinoEmboss.Tests
{
    /// <summary>
    /// The main panel's own buttons on a new 100 x 100 project centred on the origin.
    /// </summary>
    public class MainPanelTests : IDisposable
    {
        /// <summary>
        /// Shown in the constructor so the panel's controls get window handles; disposing it in
        /// Dispose also disposes the panel it holds.
        /// </summary>
        private readonly Form _form = new Form();
        private readonly RhinoEmbossMainUserControl _panel;
        /// <summary>
        /// Ticks on the UI thread every 20 ms; a modal dialog's own message loop keeps dispatching
        /// these ticks, which is how a click blocked in a dialog still gets that dialog answered.
        /// </summary>
        private readonly System.Windows.Forms.Timer _answer = new System.Windows.Forms.Timer { Interval = 20 };
        /// <summary>
        /// One-shot answer for the next modal window; while null, the next modal is simply closed.
        /// </summary>
        private Action<Form> _onModal;

        public MainPanelTests()
        {
            // The plug-in singleton is created once and shared by every test, while the brush
            // library is replaced so each test starts from a new one.
            if (RhinoEmbossPlugIn.ThePlugIn == null) new RhinoEmbossPlugIn();
            RhinoEmbossPlugIn.ThePlugIn.BrushLibrary = new BrushLibrary();
            _panel = new RhinoEmbossMainUserControl(100, 100, 100, 100, 1, ProjectPosition.Centeredd, ProjectCapType.None, false, false, false);
            _form.Controls.Add(_panel);
            _form.Show();
            // A modal window (message box, dialog) is handed to _onModal once it shows; an unexpected one is closed.
            _answer.Tick += (s, e) =>
            {
                // Takes the most recently opened visible modal form, so a dialog opened over
                // another is answered first.
                Form modal = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                if (modal == null) return;
                Action<Form> answer = _onModal ?? (f => f.Close());
                // Cleared before it runs, so each handler answers exactly one window and any later
                // modal falls back to being closed.
                _onModal = null;
                answer(modal);
            };
            _answer.Start();
        }

        public void Dispose()
        {
            _answer.Dispose();
            _form.Dispose();
        }

        /// <summary>
        /// Reads a private instance field of the panel by name; an unknown name gives a null
        /// FieldInfo and a NullReferenceException.
        /// </summary>
        private T Field<T>(string name) => (T)typeof(RhinoEmbossMainUserControl).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_panel);

        /// <summary>
        /// The handler is armed before the click, because a modal window shown by the click blocks
        /// until the timer answers it.
        /// </summary>
        private void Click(string button, Action<Form> onModal)
        {
            _onModal = onModal;
            object item = Field<object>(button);
            // WinForms buttons are clicked directly; any other field is cast to a DotNetBar item
            // and raised with RaiseClick, so a field of a third type throws InvalidCastException.
            if (item is Button b) b.PerformClick();
            else ((DevComponents.DotNetBar.BaseItem)item).RaiseClick();
        }

        private static void Wait(Func<bool> done)
        {
            // Polls for up to 60 seconds, pumping messages and sleeping 5 ms a round; the
            // assertion after the loop fails the test if the condition never became true.
            var until = DateTime.Now.AddSeconds(60);
            while (!done() && DateTime.Now < until)
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }
            Assert.True(done());
        }

        /// <summary>
        /// A 20 x 20 square selected and added with the Add button, raising 2 over its inside.
        /// </summary>
        private EmbossOperationByProfile AddSquare()
        {
            var square = new PolylineCurve(new[] { new Point3d(-10, -10, 0), new Point3d(10, -10, 0), new Point3d(10, 10, 0), new Point3d(-10, 10, 0), new Point3d(-10, -10, 0) });
            Guid id = RhinoDoc.ActiveDoc.Objects.AddCurve(square);
            RhinoDoc.ActiveDoc.Objects.UnselectAll();
            RhinoDoc.ActiveDoc.Objects.Select(id, true);
            Click("AddButton", null);
            RhinoDoc.ActiveDoc.Objects.UnselectAll();
            // The operation made by Add is the last in the project's list; the cast throws if Add
            // made a different kind.
            var operation = (EmbossOperationByProfile)RhinoEmbossPlugIn.ThePlugIn.Project.Operations.Last();
            // Brush, height and offset are set directly on the operation after it is added, not
            // through the row's settings dialog.
            operation.Brush = new BrushTemplate(new PolylineCurve(new[] { new Point3d(0, 0, 0), new Point3d(1, 1, 0) }), "ramp");
            operation.Height = 2;
            operation.Offset = 1;
            return operation;
        }

        /// <summary>
        /// Hidden objects are included so that a saved project mesh, which is hidden, is still
        /// listed.
        /// </summary>
        private static List<RhinoObject> Meshes() =>
            RhinoDoc.ActiveDoc.Objects.GetObjectList(new ObjectEnumeratorSettings { HiddenObjects = true, ObjectTypeFilter = ObjectType.Mesh }).ToList();

        /// <summary>
        /// Project meshes are told apart from other meshes by the primary key in their geometry's
        /// user dictionary.
        /// </summary>
        private static bool IsProject(RhinoObject o) => o.Geometry.UserDictionary.ContainsKey(ProjectUserDictionary.PrimaryKey());

        [Fact]
        public void BakeAddsTheReliefMeshAndEmptiesThePanel()
        {
            AddSquare();
            var before = Meshes();
            Click("OkButton", null);
            // The panel is not expected to be disposed right after the click, so messages are
            // pumped until it is.
            Wait(() => _panel.IsDisposed);

            // Exactly one mesh must be new compared with the list taken before baking.
            RhinoObject relief = Assert.Single(Meshes().Except(before));
            Assert.True(IsProject(relief));
            // The highest vertex must sit at the operation height of 2, compared to three decimal
            // places.
            Assert.Equal(2, ((Mesh)relief.Geometry).Vertices.Max(v => v.Z), 3);
            Assert.Empty(Field<Panel>("operationPanel").Controls);
            Assert.Empty(_form.Controls);
        }

        [Fact]
        public void SavedProjectIsHiddenInTheDocumentAndOfferedByTheProjectSelector()
        {
            AddSquare();
            Click("SaveProjectItem", modal => modal.Close());
            // The panel's private projectObjectId holds the id of the object the save wrote.
            RhinoObject saved = RhinoDoc.ActiveDoc.Objects.Find(Field<Guid>("projectObjectId"));
            Assert.True(IsProject(saved));
            Assert.False(saved.Visible);
            Assert.False(RhinoEmbossPlugIn.ThePlugIn.Project.NeedToSave);

            // The open command hands every mesh to the selector, which offers only the projects.
            _onModal = modal =>
            {
                var list = (ListView)modal.Controls.Find("listViewProjects", true)[0];
                // The last row is selected; the closing assertion expects it to be the project
                // saved above.
                list.Items[list.Items.Count - 1].Selected = true;
                // OnDoubleClick is found by its (object, EventArgs) signature and called with the
                // list as sender, as a double-click on the row would call it.
                typeof(SelectorProjectDlg).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(object), typeof(EventArgs) }, null).Invoke(modal, new object[] { list, EventArgs.Empty });
            };
            // OpenSelector blocks in its dialog until the timer runs the handler above, then
            // returns the chosen object.
            Assert.Equal(saved.Id, ProjectSelectorThrower.OpenSelector(Meshes()).Id);
        }

        [Fact]
        public void CloseWithoutBakingSavesTheProjectWhenAskedAndEmptiesThePanel()
        {
            AddSquare();
            // Setting DialogResult on a modal form closes it, so the save question is answered
            // Yes.
            Click("CloseButton", modal => modal.DialogResult = DialogResult.Yes);
            // No wait is used here: closing is expected to finish before the click returns.
            Assert.True(_panel.IsDisposed);
            Assert.Null(RhinoEmbossPlugIn.ThePlugIn.Project);
            RhinoObject saved = RhinoDoc.ActiveDoc.Objects.Find(Field<Guid>("projectObjectId"));
            Assert.True(IsProject(saved));
        }

        [Fact]
        public void SettingsDialogMovesTheProject()
        {
            // The settings dialog is modal, so its inputs are set and OK is clicked from inside
            // the handler.
            Click("SettingsButton", modal =>
            {
                ((NumericUpDown)modal.Controls.Find("XInput", true)[0]).Value = 5;
                ((NumericUpDown)modal.Controls.Find("YInput", true)[0]).Value = 7;
                ((Button)modal.Controls.Find("OkButton", true)[0]).PerformClick();
            });
            Assert.Equal(new Vector3d(5, 7, 0), RhinoEmbossPlugIn.ThePlugIn.Project.Translation);
            // The expected corner is (100, 100, 0) shifted by the translation (5, 7, 0).
            Assert.Equal(new Point3d(105, 107, 0), RhinoEmbossPlugIn.ThePlugIn.Project.BoundingBox.Max);
        }

        [Fact]
        public void ACurveDeletedAfterASaveLeavesItsOperationOnIdle()
        {
            EmbossOperation operation = AddSquare();
            // Saving replaces the project object; the host follows a replace with a delete and an add.
            Click("SaveProjectItem", modal => modal.Close());
            // Cleared first, so the final assertion shows that the idle pass set the flag.
            operation.NeedToBeCalculate = false;
            RhinoDoc.ActiveDoc.Objects.Delete(operation.CurvesID[0], true);
            // Deleting does not drop the id at once; the operation still lists its curve until
            // idle runs.
            Assert.Single(operation.CurvesID);
            // RaiseIdle is private, so it is invoked by reflection to run the idle handlers
            // without the host's loop.
            typeof(RhinoApp).GetMethod("RaiseIdle", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            Assert.Empty(operation.CurvesID);
            Assert.True(operation.NeedToBeCalculate);
        }

        [Fact]
        public void TheBlinkOfAnEmptyOperationStopsWhenItsRowGoesOrANewDocumentComes()
        {
            // Settings are static and shared with the other tests, so the switch is turned off
            // again in finally.
            Settings.VisualAssistant = true;
            try
            {
                // With nothing selected, each Add click makes an operation without curves, and
                // each such row gets a running worker.
                RhinoDoc.ActiveDoc.Objects.UnselectAll();
                Click("AddButton", null);
                Click("AddButton", null);
                var workers = Field<Dictionary<UI.Controls.OperationControl, System.ComponentModel.BackgroundWorker>>("backgroundWorkers");
                // The workers are copied out first, because the dictionary loses entries as rows
                // go away.
                var blinks = workers.Values.ToArray();
                Assert.True(blinks.All(worker => worker.IsBusy));

                // Deleting the row at position 1 must stop one worker.
                workers.Keys.First(row => row.Operation.Position == 1).buttonDelete.PerformClick();
                Wait(() => !blinks[1].IsBusy);
                // OnDocumentNew is called directly with a null sender and null arguments; it must
                // stop the remaining worker and leave the dictionary empty.
                typeof(RhinoEmbossMainUserControl).GetMethod("OnDocumentNew", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(_panel, new object[] { null, null });
                Wait(() => !blinks[0].IsBusy);
                Assert.Empty(workers);
            }
            finally
            {
                Settings.VisualAssistant = false;
            }
        }
    }
}
