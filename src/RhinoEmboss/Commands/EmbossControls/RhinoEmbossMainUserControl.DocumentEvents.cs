/*
 * Keeps the emboss panel in step with the Rhino document and the current project. Document events
 * record deleted and replaced object ids, and the idle handler later applies them to the
 * operations that use those objects and refreshes their controls. Project events drive the
 * progress bar, the info text and the shader's z lights. While the visual assistant setting is on,
 * background workers blink the Add and Recompute buttons and each operation's curve button, and
 * every button change is marshalled back to the UI thread. SetDocumentEventHandlers(true) starts
 * the document and idle tracking and SetDocumentEventHandlers(false) stops it; the handlers share
 * deletedObjectIds, replacedObjectIds and skipNextDelete.
 */
#region Namespaces

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

using Rhino;
using Rhino.DocObjects;

using RhinoEmboss.Commands;
using RhinoEmboss.Kernel;
using RhinoEmboss.Kernel.Operations;
using RhinoEmboss.UI.Controls;

using Resources;

#endregion

namespace RhinoEmboss.Commands.EmbossControls
{
    public partial class RhinoEmbossMainUserControl
    {
        #region Event Handlers

        /// <summary>
        /// Returns silently while there is no project or no low density mesh. The first call builds
        /// the polyline tool on that mesh and wires its four events. Later calls only swap in the
        /// current mesh, so the handlers are never attached twice.
        /// </summary>
        private void UpdateMeshIntersection(object sender, System.EventArgs e)
        {
            if (RhinoEmbossPlugIn.ThePlugIn.Project == null)
            {
                return;
            }

            if (RhinoEmbossPlugIn.ThePlugIn.Project.LowDensityMesh == null)
            {
                return;
            }

            if (displayState == null)
            {
                displayState = new EmbossPolylineTool(RhinoEmbossPlugIn.ThePlugIn.Project.LowDensityMesh);
                // Undo state is saved when a stroke begins, heights are updated per added point,
                // and a cancel deactivates the mouse tools.
                displayState.DrawStarted += SaveUndoState;
                displayState.PointAdded += UpdateHeightsForMouseOperation;
                displayState.DrawFinished += OnSculptDrawFinished;
                displayState.DrawCancelled += DeactivateMouseTools;
            }
            else
            {
                displayState.IntersectionMesh = RhinoEmbossPlugIn.ThePlugIn.Project.LowDensityMesh;
            }
        }

        private void OnProjectZChanged(object sender,
                                         RhinoEmboss.Kernel.ProjectZchangedEventArgs e)
        {
            // The shader may not exist yet; in that case the new z value is dropped.
            if(Shader != null)
                Shader.SetZlights(e.Z);
        }

        private void OnCloseDialogRequested(object sender, System.EventArgs e)
        {
            if (RhinoEmbossPlugIn.ThePlugIn.Project != null)
            {
                // Closes only when a close was already requested and flagged through
                // closeDialogPending.
                if (closeDialogPending)
                {
                    SetCloseDialog(true);
                }
            }
        }

        private void OnProjectInfoText(object sender,
                                            RhinoEmboss.Kernel.ProjectInfoTextEventArgs e)
        {
            SetProgressTextValue(e.InfoText);
        }

        private void OnProjectProgressChanged(object sender,
                                            RhinoEmboss.Kernel.ProjectProgressEventArgs e)
        {
            // The three fields are applied in order: increment, then maximum, then current value.
            // An explicit CurrentValue therefore overrides the increment; for example, Increment
            // with CurrentValue 5 leaves the bar at 5.
            if (e.Increment)
            {
                SetProgressCurrentValue(progressBar.Value + 1);
            }

            if (e.MaxValue != null)
            {
                SetProgressMaxValue(e.MaxValue.Value);
            }

            if (e.CurrentValue != null)
            {
                SetProgressCurrentValue(e.CurrentValue.Value);
            }
        }

        private void OnRhinoObjectDeleted(object sender, RhinoObjectEventArgs e)
        {
            // A replace event sets this flag, so the first delete event after it is dropped and
            // that id is handled only as a replacement.
            if (skipNextDelete)
            {
                skipNextDelete = false;
                return;
            }
            // Ids are only gathered here and processed in OnApplicationIdle, so many events raised
            // by one command lead to a single update pass.
            deletedObjectIds.Add(e.ObjectId);
        }

        private void OnRhinoObjectReplaced(object sender, RhinoReplaceObjectEventArgs e)
        {
            replacedObjectIds.Add(e.ObjectId);
            // Any delete that arrives next is treated as part of this replace; see
            // OnRhinoObjectDeleted.
            skipNextDelete = true;
        }

        private void OnRhinoObjectAdded(object sender, RhinoObjectEventArgs e)
        {

        }

        private void OnDocumentNew(object sender, DocumentEventArgs e)
        {
            // A new document discards all operations, their controls and their blinking workers.
            ResetOperations();
        }

        private void OnDocumentOpened(object sender, DocumentOpenEventArgs e)
        {
            // Opening a document resets operations the same way as creating a new one.
            ResetOperations();
        }

        private void OnApplicationIdle(object sender, System.EventArgs e)
        {
            // Replacements are processed before deletions. Each list is cleared after its pass, so
            // every recorded id is handled once.
            if (replacedObjectIds.Any())
            {
                var operations = RhinoEmbossPlugIn.ThePlugIn.Project.OperationsUsingThisObjects(replacedObjectIds);
                foreach (var operation in operations)
                {
                    // Each operation returned for the replaced ids is marked for recalculation and
                    // reloads its curves from the document.
                    operation.NeedToBeCalculate = true;
                    operation.ReloadCurves();
                }

                foreach (var control in operationPanel.Controls)
                {
                    if (control is RhinoEmboss.UI.Controls.OperationControl)
                    {
                        var operationControl = control as RhinoEmboss.UI.Controls.OperationControl;
                        if (operations.Contains(operationControl.Operation))
                        {
                            operationControl.RefreshControl();
                            operationControl.ResetGumballs();
                            operationControl.RefreshProfileCurve();

                            // Geometry based operations are recomputed on a background worker so
                            // this idle handler does not block; the worker is not stored anywhere.
                            if (operationControl.Operation is RhinoEmboss.Kernel.Interfaces.IGeometricBased)
                            {
                                var recalcState = new GeometryRecalcState();
                                recalcState.Geometry = operationControl.Operation as RhinoEmboss.Kernel.Interfaces.IGeometricBased;

                                var worker = new System.ComponentModel.BackgroundWorker();
                                worker.DoWork += recalcState.OnBackgroundWork;
                                worker.RunWorkerAsync();
                            }
                        }
                    }
                }
                replacedObjectIds.Clear();
                // Operations now need calculation, so the Recompute blink state is checked again.
                UpdateSecondaryBlink();
            }


            if (deletedObjectIds.Any())
            {
                var operations = RhinoEmbossPlugIn.ThePlugIn.Project.OperationsUsingThisObjects(deletedObjectIds);
                foreach (var operation in operations)
                {
                    // Only ids the operation actually references are removed, and only those
                    // removals mark it for recalculation.
                    foreach (var deletedId in deletedObjectIds)
                    {
                        if (operation.CurvesID.Contains(deletedId))
                        {
                            operation.CurvesID.Remove(deletedId);
                            operation.NeedToBeCalculate = true;
                        }
                    }
                }

                foreach (var control in operationPanel.Controls)
                {
                    if (control is RhinoEmboss.UI.Controls.OperationControl)
                    {
                        var operationControl = control as RhinoEmboss.UI.Controls.OperationControl;
                        if (operations.Contains(operationControl.Operation))
                        {
                            operationControl.RefreshControl();
                            operationControl.ResetGumballs();
                            operationControl.RefreshProfileCurve();
                            // An operation whose curve list has become empty starts blinking its
                            // curve button.
                            UpdateOperationBlink(operationControl);
                        }
                    }
                }
                deletedObjectIds.Clear();
                UpdateSecondaryBlink();
            }
        }

        /// <summary>
        /// Runs on the worker thread. Flips the button's Checked state every 500 ms until
        /// cancellation is requested, so a stop can take up to half a second to show. The button is
        /// left unchecked when the loop ends.
        /// </summary>
        private void BlinkButtonWork(object sender,
                                          System.ComponentModel.DoWorkEventArgs e)
        {
            var worker = sender as System.ComponentModel.BackgroundWorker;
            var button = e.Argument as DevComponents.DotNetBar.ButtonX;

            if (worker == null || button == null)
            {
                return;
            }

            while (!worker.CancellationPending)
            {
                SetButtonChecked(button, !button.Checked);
                System.Threading.Thread.Sleep(500);
            }

            SetButtonChecked(button, false);
        }

        /// <summary>
        /// Works like BlinkButtonWork, but alternates the back color between LightYellow and
        /// Transparent, and leaves the button Transparent when it ends.
        /// </summary>
        private void BlinkOperationWork(object sender,
                                         System.ComponentModel.DoWorkEventArgs e)
        {
            var worker = sender as System.ComponentModel.BackgroundWorker;
            var button = e.Argument as System.Windows.Forms.Button;

            if (worker == null || button == null)
            {
                return;
            }

            while (!worker.CancellationPending)
            {
                SetButtonBackColor(button, button.BackColor == System.Drawing.Color.LightYellow ? System.Drawing.Color.Transparent : System.Drawing.Color.LightYellow);
                System.Threading.Thread.Sleep(500);
            }

            SetButtonBackColor(button, System.Drawing.Color.Transparent);
        }

        #endregion

        #region Members

        /// <summary>
        /// The Rhino events are static, so they hold this control until they are removed with
        /// false. Calls should be paired, because calling with true twice attaches every handler
        /// twice.
        /// </summary>
        private void SetDocumentEventHandlers(bool enable)
        {
            if (enable)
            {
                {
                    Rhino.RhinoDoc.DeleteRhinoObject += OnRhinoObjectDeleted;
                    Rhino.RhinoDoc.ReplaceRhinoObject += OnRhinoObjectReplaced;
                    Rhino.RhinoDoc.AddRhinoObject += OnRhinoObjectAdded;
                    Rhino.RhinoDoc.NewDocument += OnDocumentNew;
                    Rhino.RhinoDoc.EndOpenDocument += OnDocumentOpened;
                }
                {
                    // Idle is where the ids gathered by the delete and replace handlers are acted
                    // on.
                    Rhino.RhinoApp.Idle += OnApplicationIdle;
                }
            }
            else
            {
                {
                    Rhino.RhinoDoc.DeleteRhinoObject -= OnRhinoObjectDeleted;
                    Rhino.RhinoDoc.ReplaceRhinoObject -= OnRhinoObjectReplaced;
                    Rhino.RhinoDoc.AddRhinoObject -= OnRhinoObjectAdded;
                    Rhino.RhinoDoc.NewDocument -= OnDocumentNew;
                    Rhino.RhinoDoc.EndOpenDocument -= OnDocumentOpened;
                }
                {
                    Rhino.RhinoApp.Idle -= OnApplicationIdle;
                }
            }
        }

        /// <summary>
        /// Each operation control has its pipeline disabled, its gumballs hidden, its blinking
        /// stopped and its worker entry removed before it is disposed. This happens before the
        /// panel and the project's operation list are cleared.
        /// </summary>
        private void ResetOperations()
        {
            projectObjectId = System.Guid.Empty;
            skipNextDelete = false;
            // Iterates over a copy of the collection, so disposing a control inside the loop
            // cannot disturb the enumeration.
            foreach (object control in this.operationPanel.Controls.Cast<System.Windows.Forms.Control>().ToArray())
            {
                if (control is RhinoEmboss.UI.Controls.OperationControl)
                {
                    RhinoEmboss.UI.Controls.OperationControl controlOp = control as RhinoEmboss.UI.Controls.OperationControl;
                    controlOp.DisablePipeline();
                    controlOp.SetGumballsVisible(false);
                    StopOperationBlinking(controlOp);
                    backgroundWorkers?.Remove(controlOp);
                    controlOp.Dispose();
                }
            }

            operationPanel.Controls.Clear();
            RhinoEmbossPlugIn.ThePlugIn.Project.Operations.Clear();
            // Replaces the heights with a zeroed array of the same length, and flags the shader so
            // it picks up the change.
            RhinoEmbossPlugIn.ThePlugIn.Project.HeightsDataForShader = new float[RhinoEmbossPlugIn.ThePlugIn.Project.HeightsDataForShader.Length];
            RhinoEmbossPlugIn.ThePlugIn.Project.UpdateShader = true;

            RefreshOperationControls();
        }

        #endregion

        #region Private

        /// <summary>
        /// The Add button blinks only while the panel holds no controls. Nothing happens when the
        /// visual assistant is off.
        /// </summary>
        private void UpdatePrimaryBlink()
        {
            if (!RhinoEmboss.Kernel.Settings.VisualAssistant)
                return;

            if (operationPanel.Controls.Count == 0)
            {
                StartBlinking(ref primaryBlinkWorker, AddButton);
            }
            else
            {
                StopBlinking(ref primaryBlinkWorker);
            }
        }

        /// <summary>
        /// The Recompute button blinks when any operation control needs calculation, or when
        /// forceBlink is set. The scan stops at the first control that needs calculation.
        /// </summary>
        private void UpdateSecondaryBlink(bool forceBlink = false)
        {
            if (!RhinoEmboss.Kernel.Settings.VisualAssistant)
                return;

            bool needsCalculation = false;
            foreach (var control in operationPanel.Controls)
            {
                var operationControl = control as RhinoEmboss.UI.Controls.OperationControl;
                if(operationControl != null)
                {
                    if(operationControl.Operation.NeedToBeCalculate)
                    {
                        needsCalculation = true;
                        break;
                    }
                }
            }

            if (needsCalculation || forceBlink)
            {
                StartBlinking(ref secondaryBlinkWorker, RecomputeButton);
            }
            else
            {
                StopBlinking(ref secondaryBlinkWorker);
            }
        }

        /// <summary>
        /// Geometry based operations count as empty when GeometryIds is null or empty; all other
        /// operations are checked on CurvesID. An empty operation blinks its curve button.
        /// </summary>
        private void UpdateOperationBlink(OperationControl operationControl)
        {
            if (!RhinoEmboss.Kernel.Settings.VisualAssistant)
                return;

            if (operationControl == null)
            {
                return;
            }

            bool isEmpty = false;
            if(operationControl.Operation is EmbossOperationBasedOnGeometry)
            {
                var geometryOperation = operationControl.Operation as EmbossOperationBasedOnGeometry;
                isEmpty = geometryOperation.GeometryIds == null || !geometryOperation.GeometryIds.Any();
            }
            else
            {
                isEmpty = operationControl.Operation.CurvesID == null || !operationControl.Operation.CurvesID.Any();
            }
            
            if (isEmpty)
            {
                StartOperationBlinking(operationControl);
            }
            else
            {
                StopOperationBlinking(operationControl);
            }
        }

        /// <summary>
        /// Only requests cancellation; the worker notices it on its next loop check and resets the
        /// button itself.
        /// </summary>
        private void StopBlinking(ref System.ComponentModel.BackgroundWorker worker)
        {
            if (worker != null)
            {
                if (worker.IsBusy)
                {
                    worker.CancelAsync();
                }
            }
        }

        private void StopOperationBlinking(RhinoEmboss.UI.Controls.OperationControl operationControl)
        {
            if(backgroundWorkers == null)
            {
                return;
            }
            // A control that has never blinked has no worker entry and is ignored.
            if(backgroundWorkers.ContainsKey(operationControl))
            {
                var worker = backgroundWorkers[operationControl];
                if (worker != null)
                {
                    if (worker.IsBusy)
                    {
                        worker.CancelAsync();
                    }
                }
            }
        }

        /// <summary>
        /// The worker is passed by ref so the field is created once, and again when the last one
        /// is still ending a cancelled blink. RunWorkerAsync throws on a worker that is still busy,
        /// hence the IsBusy check.
        /// </summary>
        private void StartBlinking(ref System.ComponentModel.BackgroundWorker worker,
                                                  DevComponents.DotNetBar.ButtonX button)
        {
            if(worker == null || worker.CancellationPending)
            {
                worker = new System.ComponentModel.BackgroundWorker {WorkerSupportsCancellation = true};
                worker.DoWork += BlinkButtonWork;
            }

            // A worker that is already blinking is left running, so repeated calls do not restart
            // it.
            if (!worker.IsBusy)
            {
                worker.RunWorkerAsync(button);
            }
        }

        /// <summary>
        /// One worker per operation control, created on first use, or when the last one is still
        /// ending a cancelled blink, and kept in the dictionary for later starts.
        /// </summary>
        private void StartOperationBlinking(RhinoEmboss.UI.Controls.OperationControl operationControl)
        {
            if(backgroundWorkers == null)
            {
                backgroundWorkers = new System.Collections.Generic.Dictionary<RhinoEmboss.UI.Controls.OperationControl, System.ComponentModel.BackgroundWorker>();
            }
            
            if(!backgroundWorkers.ContainsKey(operationControl) || backgroundWorkers[operationControl].CancellationPending)
            {
                var newWorker = new System.ComponentModel.BackgroundWorker {
                    WorkerSupportsCancellation = true };
                newWorker.DoWork += BlinkOperationWork;
                backgroundWorkers[operationControl] = newWorker;
            }
            
            var worker = backgroundWorkers[operationControl];
            if (!worker.IsBusy)
            {
                // The control's curve button is the argument that BlinkOperationWork toggles.
                worker.RunWorkerAsync(operationControl.buttonCurve);
            }
        }

        /// <summary>
        /// Called from worker threads. Off the UI thread, it re-invokes itself through Invoke,
        /// which waits until the UI thread has set the value.
        /// </summary>
        private void SetButtonChecked(DevComponents.DotNetBar.ButtonX button,
                                         bool isChecked)
        {
            if (this.InvokeRequired)
            {
                ButtonBoolSetter setter = SetButtonChecked;
                Invoke(setter, new object[] { button, isChecked });
                return;
            }

            button.Checked = isChecked;
        }

        /// <summary>
        /// Marshals the back color change to the UI thread in the same way as SetButtonChecked.
        /// </summary>
        private void SetButtonBackColor(System.Windows.Forms.Button button,
                                         System.Drawing.Color color)
        {
            if (this.InvokeRequired)
            {
                ButtonColorSetter setter = SetButtonBackColor;
                Invoke(setter, new object[] { button, color });
                return;
            }

            button.BackColor = color;
        }

        /// <summary>
        /// Works as a toggle. When the button is unchecked it asks for an image file, and OK stores
        /// the image and enables the image state. Cancelling the dialog, or calling this while the
        /// button is checked, falls through to disabling.
        /// </summary>
        private void LoadPlaceImage()
        {
            if (RhinoEmbossPlugIn.ThePlugIn.Project == null)
            {
                return;
            }

            if (!placeImageButton.Checked)
            {
                var dialog = new System.Windows.Forms.OpenFileDialog();
                dialog.Filter = StringResources.sImage_files____png___bmp___jpg;
                // FilterIndex is 1-based, so the second entry of the filter string is preselected.
                dialog.FilterIndex = 2;
                dialog.RestoreDirectory = true;

                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(dialog.FileName);
                    // A copy is stored and the bitmap loaded from the file is disposed, so the
                    // stored image does not keep the file open.
                    RhinoEmbossPlugIn.ThePlugIn.Project.PlaceImageBitmapOriginal = new System.Drawing.Bitmap(bitmap);
                    bitmap.Dispose();
                    SetPlaceImageState(true);
                    // Returns before NeedToSave is set; only the disabling path marks the project
                    // as needing a save.
                    return;
                }
            }

            SetPlaceImageState(false);

            RhinoEmbossPlugIn.ThePlugIn.Project.NeedToSave = true;
        }

        private void HideAllSettings()
        {
            foreach (object control in this.operationPanel.Controls)
            {
                if (control is RhinoEmboss.UI.Controls.OperationControl)
                {
                    RhinoEmboss.UI.Controls.OperationControl operationControl = control as RhinoEmboss.UI.Controls.OperationControl;
                    operationControl.HideSettings();
                }
            }
        }

        /// <summary>
        /// Returns the lowest bottom edge among the panel's controls. For example, controls at Y 0
        /// with height 40 and at Y 45 with height 30 give 75. An empty panel gives 0.
        /// </summary>
        private int GetPanelContentHeight()
        {
            if (this.operationPanel.Controls.Count == 0)
            {
                return 0;
            }

            int result = 0;
            if (this.operationPanel.Controls.Count > 0)
            {
                for (int i = 0; i < this.operationPanel.Controls.Count; i++)
                {
                    var control = this.operationPanel.Controls[i];
                    if (control.Location.Y + control.Size.Height > result)
                    {
                        result = control.Location.Y + control.Size.Height;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Enabling refreshes the placed image and, when a bitmap exists, shows it scaled to the
        /// settings button on every basic operation's control and enables that operation. Disabling
        /// clears the bitmap, material and mesh, and disables every basic operation.
        /// </summary>
        private void SetPlaceImageState(bool enabled)
        {
            if (enabled)
            {
                UpdatePlaceImage();
                System.Drawing.Bitmap bitmap = RhinoEmbossPlugIn.ThePlugIn.Project.PlaceImageBitmapOriginal;
                if(bitmap != null)
                {
                    foreach (object control in this.operationPanel.Controls)
                    {
                        var operationControl = control as RhinoEmboss.UI.Controls.OperationControl;
                        if (operationControl != null)
                        {
                            if (operationControl.Operation is EmbossOperationBasic)
                            {
                                operationControl.buttonSettings.Image = new Bitmap(bitmap, operationControl.buttonSettings.Size);
                                operationControl.EnableOperationInControl(true, true);
                            }
                        }
                    }
                }
            }
            else
            {
                RhinoEmbossPlugIn.ThePlugIn.Project.PlaceImageBitmapOriginal = null;
                RhinoEmbossPlugIn.ThePlugIn.Project.PlaceImageDisplayMaterial = null;
                RhinoEmbossPlugIn.ThePlugIn.Project.PlaceImageMesh = null;


                if (RhinoEmbossPlugIn.ThePlugIn.Project != null)
                {
                    // Controls are matched to the disabled operations by their Position value.
                    var disabledPositions = new System.Collections.Generic.List<int>();
                    foreach (var operation in RhinoEmbossPlugIn.ThePlugIn.Project.Operations)
                    {
                        if (operation is EmbossOperationBasic)
                        {
                            operation.Enable = false;
                            disabledPositions.Add(operation.Position);
                        }
                    }

                    foreach (object control in this.operationPanel.Controls)
                    {
                        if (control is RhinoEmboss.UI.Controls.OperationControl)
                        {
                            RhinoEmboss.UI.Controls.OperationControl controlOp = control as RhinoEmboss.UI.Controls.OperationControl;
                            if (disabledPositions.Contains(controlOp.Operation.Position))
                            {
                                controlOp.EnableOperationInControl(false, true);
                                // The settings button loses the image thumbnail along with the
                                // operation.
                                controlOp.buttonSettings.Image = null;
                            }
                        }
                    }
                }
            }

            // Both paths finish by syncing the toggle button with the new state and redrawing the
            // active document's views.
            placeImageButton.Checked = enabled;
            Rhino.RhinoDoc.ActiveDoc.Views.Redraw();
        }

        #endregion
    }
}
