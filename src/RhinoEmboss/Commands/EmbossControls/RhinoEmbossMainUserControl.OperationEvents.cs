namespace RhinoEmboss.Commands.EmbossControls
{
  using System;
  using System.Collections.Generic;
  using System.Drawing;
  using System.Globalization;
  using System.Linq;
  using System.Windows.Forms;

  using Rhino;
  using Rhino.DocObjects;
  using Rhino.Geometry;

  using RhinoEmboss.Kernel;
  using RhinoEmboss.Kernel.Operations;
  using RhinoEmboss.UI.Controls;

  using Resources;

  /// <summary>
  /// Represents a RhinoEmboss main UI control.
  /// </summary>
  public partial class RhinoEmbossMainUserControl : RhinoEmboss.UI.Controls.RhinoEmbossUserControl
  {
    #region private methods

    #region user control event handlers

    /// <summary>
    /// Event called when an operation from the list is deleted.
    /// </summary>
    /// <param name="sender">The object who launched the event.</param>
    /// <param name="e">The event arguments.</param>
    private void DeleteOperation(object sender, EventArgs e)
    {
      var operation = sender as EmbossOperation;
      if (RhinoEmbossPlugIn.ThePlugIn.Project == null) return;
      if (operation == null) return;
      // Number of operations after the deleted one that must shift up by one place. With 5
      // operations and position 1 deleted, 5 - 1 - 1 = 3 rows (positions 2, 3 and 4) move.
      int nbOperationsToMove = RhinoEmbossPlugIn.ThePlugIn.Project.Operations.Count - operation.Position - 1;

      OperationControl operationControlToRemove = null;
      List<OperationControl> operationControlForDecalage = new List<OperationControl>();

      int currentOperation = operation.Position + 1;
      int loops = 0;
      foreach (var item in this.operationPanel.Controls)
      {
        var operationControl = item as OperationControl;
        if (operationControl == null) continue;
        if (operationControl.Operation.Position != operation.Position) continue;
        operationControlToRemove = operationControl;
      }

      // One pass over the panel may not collect every row, because the panel's order need not
      // follow position order; a row is taken only when it holds the next expected position.
      // Passes repeat until all followers are found. The bound of Count + 1 passes stops the loop
      // if a position is missing from the panel.
      while (operationControlForDecalage.Count < nbOperationsToMove && loops <= RhinoEmbossPlugIn.ThePlugIn.Project.Operations.Count)
      {
        foreach (var item in this.operationPanel.Controls)
        {
          var operationControl = item as OperationControl;
          if (operationControl == null) continue;
          if (operationControl.Operation.Position != currentOperation) continue;
          operationControlForDecalage.Add(operationControl);
          currentOperation++;
        }

        loops++;
      }

      // All rows are taken to share one height. It is read while the deleted row is still in the
      // panel, since that row is only removed further down.
      int deleteOperationHeight = this.operationPanel.Controls[0].Size.Height;

      foreach (var opCtrl in operationControlForDecalage)
      {
        // Positions are decremented before the operation leaves the project list. This keeps them
        // contiguous and equal to list indices once Remove runs. Shifted operations are flagged
        // for recalculation, and their number is shown in red.
        opCtrl.Operation.Position -= 1;
        opCtrl.Location = new Point(opCtrl.Location.X, opCtrl.Location.Y - deleteOperationHeight);
        opCtrl.Operation.NeedToBeCalculate = true;

        opCtrl.labelNumOperation.ForeColor = Color.Red;
        opCtrl.labelNumOperation.Text = opCtrl.Operation.Position.ToString(CultureInfo.InvariantCulture);
      }

      if (operationControlToRemove != null)
      {
        this.operationPanel.Controls.Remove(operationControlToRemove);
      }

      RhinoEmbossPlugIn.ThePlugIn.Project.Operations.Remove(operation);

      this.OnResize();
      RhinoEmbossPlugIn.ThePlugIn.Project.NeedToSave = true;

      // With operations left, the secondary blink is refreshed with recalculation. With none left,
      // the primary blink is shown instead.
      if (RhinoEmbossPlugIn.ThePlugIn.Project.Operations.Any())
      {
        bool recalcul = true;
        this.UpdateSecondaryBlink(recalcul);
      }
      else
      {
        this.UpdatePrimaryBlink();
      }

      // The removed row's background worker entry is dropped, so the dictionary does not keep the
      // control alive.
      if (operationControlToRemove != null && this.backgroundWorkers != null && this.backgroundWorkers.ContainsKey(operationControlToRemove))
      {
        this.StopOperationBlinking(operationControlToRemove);
        var removed = this.backgroundWorkers.Remove(operationControlToRemove);
      }
    }

    /// <summary>
    /// Event called when an operation shows its settings; hides all settings.
    /// </summary>
    /// <param name="sender">The object who launched the event.</param>
    /// <param name="e">The event arguments.</param>
    private void OnOperationSettingsShown(object sender, EventArgs e)
    {
      this.HideAllSettings();
    }

    /// <summary>
    /// Event called when the curves of an operation must be checked.
    /// </summary>
    /// <param name="sender">The object who launched the event.</param>
    /// <param name="e">The event arguments.</param>
    private void UpdateCurvesForOperation(object sender, EventArgs e)
    {
      var item = sender as OperationControl;
      if (item == null) return;
      EmbossOperation operation = item.Operation;

      // Curve rules per operation type. Profile operations only need curves that still exist.
      // Extrude and height-field operations also need closed curves. Outline operations need open
      // curves. Objects whose geometry is not a Curve are kept.
      if (operation is EmbossOperationByProfile)
      {
        if (operation == null || operation.CurvesID == null) return;  //Need curves to be validate
        var wrongCurve = new List<Guid>();
        foreach (Guid curveId in operation.CurvesID)
        {
          var curve = RhinoDoc.ActiveDoc.Objects.Find(curveId);
          if (curve == null || curve.Geometry == null)
          {
            wrongCurve.Add(curveId);
          }
        }

        if (wrongCurve.Any())
        {
          // The filtered list is a new list assigned to CurvesID, not the original mutated in
          // place. An ID listed twice is added to wrongCurve twice, so each Remove drops one
          // occurrence and both copies go.
          var newList = new List<Guid>(operation.CurvesID);
          foreach (Guid guid in wrongCurve)
          {
            newList.Remove(guid);
          }

          operation.CurvesID = newList;
        }
      }
      else if (operation is EmbossOperationExtrude)
      {
        if (operation == null || operation.CurvesID == null) return;  //Need curves to be validate. Curves must be closed
        var wrongCurve = new List<Guid>();
        foreach (Guid curveId in operation.CurvesID)
        {
          var curve = RhinoDoc.ActiveDoc.Objects.Find(curveId);
          if (curve == null || curve.Geometry == null)
          {
            wrongCurve.Add(curveId);
            continue;
          }

          var curve2 = curve.Geometry as Curve;
          if (curve2 != null)
          {
            if (!curve2.IsClosed)
            {
              wrongCurve.Add(curveId);
            }
          }
        }

        if (wrongCurve.Any())
        {
          var newList = new List<Guid>(operation.CurvesID);
          foreach (Guid guid in wrongCurve)
          {
            var removed = newList.Remove(guid);
          }

          operation.CurvesID = newList;
        }
      }
      else if (operation is OutlineOperation)
      {
        if (operation == null || operation.CurvesID == null) return;  //Need open curves to be validate
        var wrongCurve = new List<Guid>();
        foreach (Guid curveId in operation.CurvesID)
        {
          var curve = RhinoDoc.ActiveDoc.Objects.Find(curveId);
          if (curve == null || curve.Geometry == null)
          {
            wrongCurve.Add(curveId);
            continue;
          }

          var curve2 = curve.Geometry as Curve;
          if (curve2 != null)
          {
            if (curve2.IsClosed)
            {
              wrongCurve.Add(curveId);
            }
          }
        }

        if (wrongCurve.Any())
        {
          var newList = new List<Guid>(operation.CurvesID);
          foreach (Guid guid in wrongCurve)
          {
            var removed = newList.Remove(guid);
          }

          operation.CurvesID = newList;
        }
      }
      else if (operation is EmbossOperationHeightField)
      {
        if (operation == null || operation.CurvesID == null) return;  //Need curves to be validate. Curves must be closed
        var wrongCurve = new List<Guid>();
        foreach (Guid curveId in operation.CurvesID)
        {
          var curve = RhinoDoc.ActiveDoc.Objects.Find(curveId);
          if (curve == null || curve.Geometry == null)
          {
            wrongCurve.Add(curveId);
            continue;
          }

          var curve2 = curve.Geometry as Curve;
          if (curve2 != null)
          {
            if (!curve2.IsClosed)
            {
              wrongCurve.Add(curveId);
            }
          }
        }

        if (wrongCurve.Any())
        {
          var newList = new List<Guid>(operation.CurvesID);
          foreach (Guid guid in wrongCurve)
          {
            var removed = newList.Remove(guid);
          }

          operation.CurvesID = newList;
        }
      }
      else if (operation is EmbossOperationBasedOnGeometry)
      {
        // Geometry-based operations carry no curves, so their list is emptied.
        operation.CurvesID = new List<Guid>();
      }

      // The operation is written back to its slot only when its position is a valid index in the
      // project list.
      if (item.Operation.Position < RhinoEmbossPlugIn.ThePlugIn.Project.Operations.Count)
      {
        RhinoEmbossPlugIn.ThePlugIn.Project.Operations[item.Operation.Position] = item.Operation;
      }

      RhinoDoc.ActiveDoc.Views.Redraw();
      this.UpdateSecondaryBlink(false);
    }

    /// <summary>
    /// Event called when an operation has changed his state.
    /// </summary>
    /// <param name="sender">The object who launched the event.</param>
    /// <param name="e">The event arguments.</param>
    private void SelectOperationControl(object sender, EventArgs e)
    {
      var item = sender as EmbossOperation;
      if (item != null)
      {
        int numOperation = item.Position;
        foreach (var control in this.operationPanel.Controls)
        {
          var operationControl = control as OperationControl;
          if (operationControl == null) continue;
          if (operationControl.Operation.Position != numOperation) continue;
          // Only the first row with that position is enabled.
          operationControl.EnableOperationInControl(true, true);
          break;
        }
      }

      this.UpdateSecondaryBlink(false);
    }

    /// <summary>
    /// Event called when an operation has finished selecting its curves.
    /// </summary>
    /// <param name="sender">The object who launched the event.</param>
    /// <param name="e">The event arguments.</param>
    private void OnCurveSelectionEnded(object sender, EventArgs e)
    {
      // Set before the redraw so the viewport draws the project again.
      this.displayHooked = true;
      var item = sender as OperationControl;
      if (item == null) return;
      item.EnableOperationInControl(true, true);

      RhinoDoc.ActiveDoc.Views.Redraw();
      this.UpdateOperationBlink(item);
      this.UpdateSecondaryBlink(false);
    }

    /// <summary>
    /// Event called when an operation starts selecting its curves.
    /// </summary>
    /// <param name="sender">The object who launched the event.</param>
    /// <param name="e">The event arguments.</param>
    private void OnCurveSelectionStarted(object sender, EventArgs e)
    {
      // Cleared before the redraw so the project is not drawn while curves are picked.
      this.displayHooked = false;
      RhinoDoc.ActiveDoc.Views.Redraw();
    }

    /// <summary>
    /// Event called when an operation must be duplicated.
    /// </summary>
    /// <param name="sender">The object who launched the event.</param>
    /// <param name="e">The event arguments.</param>
    private void DuplicateOperation(object sender, EventArgs e)
    {
      this.HideAllSettings();
      var item = sender as OperationControl;
      if (item == null) return;
      EmbossOperation newEmbossOperation = item.Operation.Duplicate();
      // The copy is added to the project first and then given its own row in the panel.
      RhinoEmbossPlugIn.ThePlugIn.Project.AddOperation(newEmbossOperation);
      this.AddOperationControl(newEmbossOperation);  // Add the operation to the panel
      this.UpdateSecondaryBlink(false);
    }

    /// <summary>
    /// Event called when the last sculpt step of an operation must be undone.
    /// </summary>
    /// <param name="sender">The object who launched the event.</param>
    /// <param name="e">The event arguments.</param>
    private void OnUndoClicked(object sender, EventArgs e)
    {
      var item = sender as OperationControl;
      if (item != null)
      {
        var embossOperationMouse = item.Operation as EmbossOperationMouse;
        this.UndoSculptStep(embossOperationMouse);
      }
    }

    /// <summary>
    /// Event called when an operation display Gumball must be changed.
    /// </summary>
    /// <param name="sender">The object who launched the event.</param>
    /// <param name="e">The event arguments.</param>
    private void SyncGumballsVisibility(object sender, EventArgs e)
    {
      var operation = sender as OperationControl;
      if (operation == null) return;

      foreach (var item in this.operationPanel.Controls)
      {
        var control = item as OperationControl;
        if (control == null) continue;

        // Every row is aligned to the sender's setting. Only rows that differ are touched, so the
        // sender itself is left unchanged.
        if (control.Operation.ShowGumballs != operation.Operation.ShowGumballs)
        {
          control.SetGumballsVisible(operation.Operation.ShowGumballs);
        }
      }
    }

    /// <summary>
    /// Event called to load the place image.
    /// </summary>
    /// <param name="sender">The object who launched the event.</param>
    /// <param name="e">The event arguments.</param>
    private void OnPlaceImageRequested(object sender, EventArgs e)
    {
      this.LoadPlaceImage();
    }

    /// <summary>
    /// Event called when an operation is selected in user control.
    /// </summary>
    /// <param name="sender">The object who launched the event.</param>
    /// <param name="e">The event arguments.</param>
    private void DisableHighlightsExcept(object sender, EventArgs e)
    {
      foreach (var item in this.operationPanel.Controls)
      {
        var control = item as OperationControl;
        if (control == null) continue;

        // Reference comparison, so only the control that raised the event keeps its highlight.
        if (control != sender)
        {
          control.DisableHighLight();
        }
      }

      RhinoDoc.ActiveDoc.Views.Redraw();
    }
    
    /// <summary>
    /// Event called when an operation is unselected in user control.
    /// </summary>
    /// <param name="sender">The object who launched the event.</param>
    /// <param name="e">The event arguments.</param>
    private void DisableAllHighlights(object sender, EventArgs e)
    {
      foreach (var item in this.operationPanel.Controls)
      {
        var control = item as OperationControl;
        if (control == null) continue;

        control.DisableHighLight();
      }
      
      RhinoDoc.ActiveDoc.Views.Redraw();
    }
    
    /// <summary>
    /// Event called when mesh need to be saved for undo operation.
    /// </summary>
    /// <param name="sender">The object who launched the event.</param>
    /// <param name="e">The event arguments.</param>
    private void SaveUndoState(object sender, EventArgs e)
    {
      // The mesh is copied even when there is no display state, because this call comes before the
      // null checks.
      RhinoEmbossPlugIn.ThePlugIn.Project.CopyMesh();  // Save mesh before creating the base

      if (this.displayState == null) return;
      if (this.displayState.EmbossOperation == null) return;

      if (this.displayState.EmbossOperation != null)
      {
        // Save all information already present on the mesh before the sculpt
        var embossUndoOperations = new EmbossBuffers();

        if (this.displayState.EmbossOperation == null) return;

        // The per-operation buffer is reallocated when it is missing or its length no longer
        // matches the project buffer, so both snapshots have equal length. A fresh float array
        // holds zeros, and it is filled with NaN only when DeleteBase is set.
        if (this.displayState.EmbossOperation.HeightsDataForShaderAlone == null
              || this.displayState.EmbossOperation.HeightsDataForShaderAlone.Length
              != RhinoEmbossPlugIn.ThePlugIn.Project.HeightsDataForShader.Length)
        {
          this.displayState.EmbossOperation.HeightsDataForShaderAlone = new float[RhinoEmbossPlugIn.ThePlugIn.Project.HeightsDataForShader.Length];
          if (RhinoEmbossPlugIn.ThePlugIn.Project.DeleteBase)
          {
            for (int i = 0; i < this.displayState.EmbossOperation.HeightsDataForShaderAlone.Length; i++)
            {
              this.displayState.EmbossOperation.HeightsDataForShaderAlone[i] = float.NaN;
            } 
          }
        }

        // Snapshots are copies, so later strokes that write into the live arrays leave the saved
        // state untouched.
        var array1 = new float[this.displayState.EmbossOperation.HeightsDataForShaderAlone.Length];
        var array2 = new float[RhinoEmbossPlugIn.ThePlugIn.Project.HeightsDataForShader.Length];

        embossUndoOperations.operation = this.displayState.EmbossOperation;
        Array.Copy(this.displayState.EmbossOperation.HeightsDataForShaderAlone, array1, this.displayState.EmbossOperation.HeightsDataForShaderAlone.Length);
        Array.Copy(RhinoEmbossPlugIn.ThePlugIn.Project.HeightsDataForShader, array2, RhinoEmbossPlugIn.ThePlugIn.Project.HeightsDataForShader.Length);
        // The operation's own heights go to SecondBuffer and the project's combined heights go to
        // FirstBuffer. UndoSculptStep restores them in the same pairing.
        embossUndoOperations.SecondBuffer = array1;
        embossUndoOperations.FirstBuffer = array2;
        // Snapshots are appended, so the newest one for an operation is always the last match in
        // the list.
        this.sculptUndoBuffers.Add(embossUndoOperations);

        foreach (var item in this.operationPanel.Controls)
        {
          var control = item as OperationControl;
          if (control == null) continue;
          if (control.Operation == this.displayState.EmbossOperation)
          {
            control.buttonXUndo.Enabled = true;
          }
        }
      }
    }
    
    /// <summary>
    /// Event handler that does nothing.
    /// </summary>
    /// <param name="sender">The object who launched the event.</param>
    /// <param name="e">The event arguments.</param>
    private void OnSculptDrawFinished(object sender, EventArgs e)
    {
    }

    #endregion

    /// <summary>
    /// Restores the last saved sculpt state of an operation.
    /// </summary>
    /// <param name="embossOperationMouse">Operation who be concerned by the deformation.</param>
    private void UndoSculptStep(EmbossOperationMouse embossOperationMouse)
    {
      if (this.sculptUndoBuffers != null)
      {
        if (this.sculptUndoBuffers.Any())
        {
          bool isThereSeveralOperations = false;
          int operationNum = -1;
          // Scans from the newest snapshot backwards. The first match is the one to restore. The
          // scan continues only to learn whether an older snapshot for the same operation remains.
          for (int i = this.sculptUndoBuffers.Count - 1; i >= 0; i--)
          {
            if (this.sculptUndoBuffers[i].operation == embossOperationMouse)
            {
              if (operationNum == -1)
              {
                operationNum = i;
              }
              else
              {
                isThereSeveralOperations = true;
                break;
              }
            }
          }

          if (operationNum != -1)
          {
            EmbossBuffers sculptUndo = this.sculptUndoBuffers[operationNum];
            if (sculptUndo.operation != null)
            {
              // The snapshot arrays become the live buffers rather than being copied back.
              // Removing the entry afterwards leaves no second holder of those arrays.
              sculptUndo.operation.HeightsDataForShaderAlone = sculptUndo.SecondBuffer;
              RhinoEmbossPlugIn.ThePlugIn.Project.HeightsDataForShader = sculptUndo.FirstBuffer;
              // The shader is flagged so the restored heights are pushed before the redraw.
              RhinoEmbossPlugIn.ThePlugIn.Project.UpdateShader = true;
              RhinoDoc.ActiveDoc.Views.Redraw();
              this.sculptUndoBuffers.RemoveAt(operationNum);
            }
          }

          // Once the last snapshot for the operation has been used, the undo button is disabled.
          if (!isThereSeveralOperations)
          {
            foreach (var item in this.operationPanel.Controls)
            {
              var control = item as OperationControl;
              if (control == null) continue;
              if (control.Operation == embossOperationMouse)
              {
                control.buttonXUndo.Enabled = false;
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Event called when sculpt operation must be canceled.
    /// </summary>
    /// <param name="sender">The object who launched the event.</param>
    /// <param name="e">The event arguments.</param>
    private void DeactivateMouseTools(object sender, EventArgs e)
    {
      var item = sender as EmbossPolylineTool;
      if (item == null) return;
      item.Enabled = false;

      OperationControl operationControl = null;

      foreach (var control in this.operationPanel.Controls)
      {
        var operationCtrl = control as OperationControl;
        if (operationCtrl == null) continue;
        
        // Every sculpt switch is turned off, not only the one belonging to this tool's operation.
        // The matching row is passed on and stays null when no row holds that operation.
        if (!(operationCtrl.Operation is EmbossOperationMouse)) continue;
        operationCtrl.switchButtonSculpt.Value = false;
        if (operationCtrl.Operation == item.EmbossOperation)
        {
          operationControl = operationCtrl;
        }
      }

      this.OnSwitchButtonSculptChanged(operationControl, null);
      RhinoDoc.ActiveDoc.Views.Redraw();
    }

    /// <summary>
    /// Event called when the mouse move on the deformed mesh for sculpture.
    /// </summary>
    /// <param name="sender">The object who launched the event.</param>
    /// <param name="e">The event arguments.</param>
    private void UpdateHeightsForMouseOperation(object sender, EventArgs e)
    {
      if (this.displayState == null) return;
      if (this.displayState.EmbossOperation == null) return;

      if (this.displayState.EmbossOperation is EmbossOperationSculpt)
      {
        // A sculpt stroke is applied along the segment from the current point to the last point.
        // Smoothing uses only the last point.
        var list = new List<Point3d> { this.displayState.CurrentPoint, this.displayState.LastPoint };
        
        RhinoEmbossPlugIn.ThePlugIn.Project.UpdateHeightsDataForShader(this.displayState.EmbossOperation as EmbossOperationSculpt, list);
      }
      else if (this.displayState.EmbossOperation is EmbossOperationSmooth)
      {
        RhinoEmbossPlugIn.ThePlugIn.Project.SmoothHeight(this.displayState.EmbossOperation as EmbossOperationSmooth, this.displayState.LastPoint);
      }
    }

    /// <summary>
    /// Event called to refresh the operation controls.
    /// </summary>
    /// <param name="sender">The object who launched the event.</param>
    /// <param name="e">The event argument.</param>
    private void OnProjectChanged(object sender, EventArgs e)
    {
      this.RefreshOperationControls();
      RhinoDoc.ActiveDoc.Views.Redraw();
    }

    /// <summary>
    /// Event call when the main user control is activate.
    /// </summary>
    /// <param name="sender">The object who launched the event.</param>
    /// <param name="e">The event arguments.</param>
    private void RefreshOperationsView(object sender, EventArgs e)
    {
      if (this.Shader != null)
      {
        // The project's black list is handed to the shader before the rows are refreshed.
        this.Shader.SetBlackList(RhinoEmbossPlugIn.ThePlugIn.Project.BlackList);
      }

      this.SetControlsEnabled(true, true);
      if (this.gumballIndices != null && this.gumballIndices.Any() && this.operationPanel != null)
      {
        // These are indices into the panel's Controls, not operation positions. Indices beyond the
        // panel are skipped.
        foreach (int operationNum in this.gumballIndices)
        {
          if (operationNum >= this.operationPanel.Controls.Count) continue;
          var control = this.operationPanel.Controls[operationNum];
          var operationControl = control as OperationControl;
          if (operationControl != null)
          {
            operationControl.SetGumballsVisible(true);
          }
        }

        // Cleared so the saved gumball visibility is restored only once.
        this.gumballIndices.Clear();
      }

      this.RefreshOperationControls();
      this.UpdateSecondaryBlink(false);
      RhinoDoc.ActiveDoc.Views.Redraw();
    }

    #endregion
  }
}
