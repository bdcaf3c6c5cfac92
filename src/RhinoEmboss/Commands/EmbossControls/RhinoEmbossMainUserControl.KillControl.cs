/*
 * Closes the emboss panel and handles events raised by the operation controls it hosts.
 * KillControl either writes the project geometry and its cavity back into the active Rhino
 * document or offers to save before dropping the project. It then disposes the operation controls,
 * unhooks display and document handlers, and redraws. The other handlers toggle sculpt mode, mark
 * operations for recalculation, swap neighbouring operations and flip an operation's Enable flag.
 * All of them work through the plug-in's shared Project, the document object ids projectObjectId
 * and StoredGuid, operationPanel, displayState and sculptUndoBuffers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Rhino;
using Rhino.DocObjects;
using Rhino.Display;
using Rhino.Geometry;
using RhinoEmboss.Kernel.Operations;
using RhinoEmboss.UI.Controls;
using Resources;

namespace RhinoEmboss.Commands.EmbossControls
{
  public partial class RhinoEmbossMainUserControl : RhinoEmbossUserControl
  {
    #region -   Kill control   -
    /// <summary>
    /// When add is true and the project has geometry, the geometry is committed to the document.
    /// Otherwise the user may be asked to save and the project reference is cleared. Choosing
    /// Cancel in that prompt returns at once, so no control is disposed and no handler is unhooked.
    /// </summary>
    public override void KillControl(bool add)
    {
      // Makes the project's document object visible before anything is replaced or torn down.
      if (projectObjectId != Guid.Empty) Rhino.RhinoDoc.ActiveDoc.Objects.Show(projectObjectId, true);

      if (add && RhinoEmbossPlugIn.ThePlugIn.Project != null && RhinoEmbossPlugIn.ThePlugIn.Project.Geometry != null)
      {
        try
        {
          var geometryBase = RhinoEmbossPlugIn.ThePlugIn.Project.Geometry;
          // A WireDensity of -1 is applied only when a Brep is added as a new object. Replaced
          // objects and newly added meshes do not get these attributes.
          ObjectAttributes projectObjectAtributes = new ObjectAttributes
          {
            WireDensity = -1
          };

          // If a cavity exists, it updates the stored cavity object in place or adds a new one. If
          // there is no cavity, any stored cavity object is deleted.
          if (RhinoEmbossPlugIn.ThePlugIn.Project.MeshGeometryCavity != null)
          {
            bool cavityUpdated = false;
            // The cavity counts as updated only when StoredGuid still resolves to a document
            // object. Otherwise control falls to the Add below, which stores a fresh id in
            // StoredGuid.
            if (StoredGuid != Guid.Empty)
            {
              var cavityObjRef =
                Rhino.RhinoDoc.ActiveDoc.Objects.Find(StoredGuid);
              if (cavityObjRef != null)
              {
                cavityUpdated = true;
                // The existence check uses StoredGuid, but the Show and Replace calls target
                // EditingCoreCavityMesh.
                Rhino.RhinoDoc.ActiveDoc.Objects.Show(EditingCoreCavityMesh, true);
                // For any cap type other than CavityCore, the cavity object is deleted and its id
                // cleared. cavityUpdated stays true, so nothing is re-added.
                if (RhinoEmbossPlugIn.ThePlugIn.Project.ProjectCapType !=
                  ProjectCapType.CavityCore)
                {
                  Rhino.RhinoDoc.ActiveDoc.Objects.Delete(StoredGuid, true);
                  StoredGuid = Guid.Empty;
                }
                else if (RhinoEmbossPlugIn.ThePlugIn.Project.MeshGeometryCavity.ObjectType ==
                    ObjectType.Mesh)
                {
                  // A cavity whose object type is neither Mesh nor Brep leaves the document object
                  // unchanged.
                  var m = RhinoEmbossPlugIn.ThePlugIn.Project.MeshGeometryCavity as Rhino.Geometry.Mesh;
                  if (m != null)
                  {
                    var ert = Rhino.RhinoDoc.ActiveDoc.Objects.Replace(EditingCoreCavityMesh,
                      m);
                  }
                }
                else if (RhinoEmbossPlugIn.ThePlugIn.Project.MeshGeometryCavity.ObjectType ==
                    ObjectType.Brep)
                {
                  var brep = RhinoEmbossPlugIn.ThePlugIn.Project.MeshGeometryCavity as Brep;
                  if (brep != null)
                  {
                    var ert = Rhino.RhinoDoc.ActiveDoc.Objects.Replace(EditingCoreCavityMesh, brep
                      );
                  }
                }
              }
            }

            if (!cavityUpdated)
            {
              //Adding cavity to the doc
              StoredGuid = Rhino.RhinoDoc.ActiveDoc.Objects.Add(RhinoEmbossPlugIn.ThePlugIn.Project.MeshGeometryCavity);
            }
          }
          else
          {
            //Delete old cavity from the doc
            var o = Rhino.RhinoDoc.ActiveDoc.Objects.Find(StoredGuid);
            // On this path StoredGuid keeps its value after the delete.
            if (o != null)
            {
              var gd = Rhino.RhinoDoc.ActiveDoc.Objects.Delete(StoredGuid, true);
            }
          }

          // Geometry reaches the document only when SaveInfoToRhinoObj reports success. Here the
          // cavity argument is EditingCoreCavityMesh, while the non-add path below passes
          // StoredGuid.
          if (SaveInfoToRhinoObj(geometryBase, EditingCoreCavityMesh))
          {
            // If the project object still exists, Replace keeps its id. Otherwise a new object is
            // added, and its returned id is not written back to projectObjectId.
            if (Rhino.RhinoDoc.ActiveDoc.Objects.Find(projectObjectId) != null)
            {
              if (geometryBase.ObjectType == ObjectType.Mesh)
              {
                var m = geometryBase as Mesh;
                if (m != null)
                {
                  var t34 = Rhino.RhinoDoc.ActiveDoc.Objects.Replace(projectObjectId, m);
                }
              }
              else if (geometryBase.ObjectType == ObjectType.Brep)
              {
                var b = geometryBase as Brep;
                if (b != null)
                {
                  var sd = Rhino.RhinoDoc.ActiveDoc.Objects.Replace(projectObjectId, b);
                }
              }
            }
            else
            {
              if (geometryBase.ObjectType == ObjectType.Mesh)
              {
                var m = geometryBase as Mesh;
                if (m != null)
                {
                  var q = Rhino.RhinoDoc.ActiveDoc.Objects.Add(m);
                }
              }

              if (geometryBase.ObjectType == ObjectType.Brep)
              {
                var b = geometryBase as Brep;
                if (b != null)
                {
                  var w = Rhino.RhinoDoc.ActiveDoc.Objects.AddBrep(b, projectObjectAtributes);
                }
              }
            }
          }
          else
          {
            // Reports through a formatted resource string that the project was not saved. The
            // document is left untouched.
            var k1 = MessageBox.Show(string.Format(StringTable2.GetString(25874), StringResources.sProject_is_NOT_Saved));
          }
        }
        catch (Exception ex)
        {
          // Any failure while committing is only shown to the user. The teardown below still runs.
          MessageBox.Show(ex.Message);
        }
      }
      else
      {
        // Reached when add is false or the project has no geometry.
        if (RhinoEmbossPlugIn.ThePlugIn.Project != null)
        {
          // The prompt appears only for unsaved projects. Yes saves, and No skips saving. Both
          // reach the Project = null line below.
          if (RhinoEmbossPlugIn.ThePlugIn.Project.NeedToSave)
          {
            var q2 = MessageBox.Show(StringResources.sNot_saved_save_now, StringResources.sRhinoEmboss, MessageBoxButtons.YesNoCancel);
            switch (q2)
            {
              case DialogResult.Cancel:
                return;
              case DialogResult.Yes:
                {
                  // With no project object in the scene, a 10 by 10 quad at the origin in the XY
                  // plane is built. Its vertices are 0,0 / 0,10 / 10,10 / 10,0, with one face
                  // using indices 0-1-2-3. It becomes the project geometry and is added to the
                  // document, so the save below has a target id.
                  if (projectObjectId == Guid.Empty)
                  {
                    //No Mesh in the scene. Lets create one
                    var mesh = new Rhino.Geometry.Mesh();
                    var _ = mesh.Vertices.Add(new Point3d(0, 0, 0));
                    var __ = mesh.Vertices.Add(new Point3d(0, 10, 0));
                    var ___ = mesh.Vertices.Add(new Point3d(10, 10, 0));
                    var ____ = mesh.Vertices.Add(new Point3d(10, 0, 0));
                    var _____ = mesh.Faces.AddFace(0, 1, 2, 3);
                    RhinoEmbossPlugIn.ThePlugIn.Project.Geometry = mesh;
                    projectObjectId = Rhino.RhinoDoc.ActiveDoc.Objects.Add(mesh);
                  }

                  // Missing project geometry is recovered from the document object, but only when
                  // that object holds a Mesh or a Brep.
                  if (RhinoEmbossPlugIn.ThePlugIn.Project.Geometry == null)
                  {
                    var k2 = Rhino.RhinoDoc.ActiveDoc.Objects.Find(projectObjectId);
                    if (k2 != null)
                    {
                      if (k2.Geometry is Rhino.Geometry.Mesh)
                      {
                        RhinoEmbossPlugIn.ThePlugIn.Project.Geometry = k2.Geometry as Rhino.Geometry.Mesh;
                      }
                      else if (k2.Geometry is Rhino.Geometry.Brep)
                      {
                        RhinoEmbossPlugIn.ThePlugIn.Project.Geometry = k2.Geometry as Rhino.Geometry.Brep;
                      }
                    }
                  }

                  // After a successful save, the document object is shown and replaced with the
                  // project geometry. Only Mesh and Brep geometry is written.
                  if (SaveInfoToRhinoObj(RhinoEmbossPlugIn.ThePlugIn.Project.Geometry, StoredGuid))
                  {
                    if (Rhino.RhinoDoc.ActiveDoc.Objects.Find(projectObjectId) != null)
                    {
                      if (projectObjectId != Guid.Empty)
                      {
                        Rhino.RhinoDoc.ActiveDoc.Objects.Show(projectObjectId, true);

                        if (RhinoEmbossPlugIn.ThePlugIn.Project.Geometry != null)
                        {
                          if (RhinoEmbossPlugIn.ThePlugIn.Project.Geometry.ObjectType == ObjectType.Mesh)
                          {
                            var m = RhinoEmbossPlugIn.ThePlugIn.Project.Geometry as Rhino.Geometry.Mesh;
                            if (m != null)
                            {
                              var t34 = Rhino.RhinoDoc.ActiveDoc.Objects.Replace(projectObjectId, m);
                            }
                          }
                        }

                        if (RhinoEmbossPlugIn.ThePlugIn.Project.Geometry != null)
                        {
                          if (RhinoEmbossPlugIn.ThePlugIn.Project.Geometry.ObjectType == ObjectType.Brep)
                          {
                            var b = RhinoEmbossPlugIn.ThePlugIn.Project.Geometry as Brep;
                            if (b != null)
                            {
                              var we = Rhino.RhinoDoc.ActiveDoc.Objects.Replace(projectObjectId, b);
                            }
                          }
                        }

                      }
                    }

                  }
                  else
                  {
                    var k1 = MessageBox.Show(string.Format(StringTable2.GetString(25874), StringResources.sProject_is_NOT_Saved));
                  }
                  break;
                }
            }
          }
          // Clearing the shared project here means the Dispose call further down is skipped on
          // this path.
          RhinoEmbossPlugIn.ThePlugIn.Project = null;
        }
      }

      // Each control is unsubscribed before it is disposed. Dispose is marshalled with Invoke when
      // called off the UI thread. Exceptions are swallowed, so one failing control does not stop
      // the rest of the teardown.
      foreach (OperationControl w in operationControls)
      {
        SubscribeOperationEvents(w, false);
        try
        {
          if (w.InvokeRequired)
          {
            ControlAction ecf = w.Dispose;
            w.Invoke(ecf);
          }
          else
          {
            w.Dispose();
          }
        }
        catch (Exception)
        {
        }
      }

      try
      {
        // The panel is emptied on its own thread in the same way, and failures are ignored.
        if (operationPanel.InvokeRequired)
        {
          ControlAction ecf = operationPanel.Controls.Clear;
          operationPanel.Invoke(ecf);
        }
        else
        {
          operationPanel.Controls.Clear();
        }
      }
      catch (Exception)
      {
      }

      SubscribeProjectEvents(false);

      // Only reached with a live project on the add path or when there was nothing to prompt
      // about. The project is disposed but the shared reference is kept.
      if (RhinoEmbossPlugIn.ThePlugIn.Project != null)
      {
        RhinoEmbossPlugIn.ThePlugIn.Project.Dispose();
      }
      // Removes the display pipeline handlers. Resetting displayHooked lets a later session hook
      // them again, and the redraw removes the project overlay.
      DisplayPipeline.CalculateBoundingBox -= OnCalculateProjectBoundsOnly;
      DisplayPipeline.CalculateBoundingBoxZoomExtents -= OnCalculateProjectBoundingBox;
      DisplayPipeline.PostDrawObjects -= OnDrawProjectOverlay;
      SetDocumentEventHandlers(false);
      displayHooked = false;
      RhinoDoc.ActiveDoc.Views.Redraw();
      base.KillControl(add);
    }
    #endregion

    #region -   EH_OperationMouseSculptStateChange   -
    /// <summary>
    /// Runs when the sculpt switch on a hosted control changes. It returns early if the sender is
    /// not an OperationControl, if displayState is null, or if the control's operation is not an
    /// EmbossOperationMouse. Any exception is swallowed.
    /// </summary>
    private void OnSwitchButtonSculptChanged(object sender, EventArgs e)
    {
      try
      {
        OperationControl hostedOperationControl = sender as RhinoEmboss.UI.Controls.OperationControl;
        if (hostedOperationControl == null) return;
        var ena = hostedOperationControl.switchButtonSculpt.Value;
        if (displayState == null)
        {
          return;
        }

        EmbossOperationMouse embossOperationMouse = hostedOperationControl.Operation as EmbossOperationMouse;
        if (embossOperationMouse == null) return;
        // While sculpting, the buttons that reorder, duplicate, delete, show or hide this
        // operation are disabled or hidden.
        hostedOperationControl.buttonReliefType.Enabled = !ena;
        hostedOperationControl.buttonDown.Enabled = !ena;
        hostedOperationControl.buttonUp.Enabled = !ena;
        hostedOperationControl.buttonDuplicate.Visible = !ena;
        hostedOperationControl.buttonDelete.Visible = !ena;
        hostedOperationControl.labelNumOperation.Enabled = !ena;
        hostedOperationControl.buttonVisible.Visible = !ena;
        hostedOperationControl.buttonShowGumballs.Visible = !ena;

        // Only one mouse operation may sculpt at a time, so the switch is turned off on every
        // other mouse operation's control.
        foreach (var o in operationPanel.Controls)
        {
          var opControl = o as OperationControl;
          if (opControl != null)
          {
            if (opControl.Operation is EmbossOperationMouse)
            {
              if (opControl.Operation != embossOperationMouse)
              {
                opControl.switchButtonSculpt.Value = false;
              }
            }
          }
        }

        // Turning sculpt on binds displayState to this operation and disables the main controls
        // and every other operation control.
        if (ena)
        {
          displayState.Enabled = true;
          displayState.EmbossOperation = embossOperationMouse;
          SetControlsEnabled(false, false);
          foreach (var c in operationPanel.Controls)
          {
            var operationControlE = c as OperationControl;
            if (operationControlE != null && operationControlE != sender)
            {
              operationControlE.Enabled = false;
            }
          }
        }
        else
        {
          // Turning sculpt off re-enables the other controls, disables this control's undo button
          // and deactivates displayState.
          SetControlsEnabled(true, false);
          foreach (var c in operationPanel.Controls)
          {
            var operationControlE = c as OperationControl;
            if (operationControlE != null)
            {
              if (operationControlE == sender)
              {
                operationControlE.buttonXUndo.Enabled = false;
              }
              else
              {
                operationControlE.Enabled = true;
              }
            }
          }
          displayState.Enabled = false;
          // Undo buffers owned by the operation last bound to displayState are gathered first and
          // then disposed and removed. This avoids changing sculptUndoBuffers while it is being
          // enumerated.
          if (sculptUndoBuffers != null && sculptUndoBuffers.Any())
          {
            var opToDelete = new List<EmbossBuffers>();
            foreach (var undoBuffer in sculptUndoBuffers)
            {
              if (undoBuffer.operation == displayState.EmbossOperation)
              {
                opToDelete.Add(undoBuffer);
              }
            }

            foreach (var toolToDelete in opToDelete)
            {
              toolToDelete.Dispose();
              bool res = sculptUndoBuffers.Remove(toolToDelete);
            }
          }
          Rhino.RhinoDoc.ActiveDoc.Views.Redraw();
        }
      }
      catch
      {
      }
    }
    #endregion

    #region -   EH_RhinoEmbossMainUserControl_ProjectChange:POSTOP_   -
    /// <summary>
    /// Marks the sender and every later operation for recalculation. For example, Position 2 in a
    /// list of five marks indices 2, 3 and 4. The controls are then refreshed even when the sender
    /// is not an EmbossOperation.
    /// </summary>
    private void OnOperationRecalcRequested(object sender, EventArgs e)
    {
      EmbossOperation op = sender as EmbossOperation;
      if (op != null)
      {
        int m_nCodS = op.Position;

        for (int cd = m_nCodS; cd < RhinoEmbossPlugIn.ThePlugIn.Project.Operations.Count; cd++)
        {
          RhinoEmbossPlugIn.ThePlugIn.Project.Operations[cd].NeedToBeCalculate = true;
        }
      }
      RefreshOperationControls();
      UpdateSecondaryBlink(false);
    }
    #endregion

    #region -   EH_RhinoEmbossMainUserControl_ProjectChange:POSTDOWN_   -
    /// <summary>
    /// Swaps the sender with the operation at Position + 1. Out-of-range positions only update the
    /// blink state.
    /// </summary>
    private void OnMoveOperationDown(object sender, EventArgs e)
    {
      EmbossOperation op = sender as EmbossOperation;
      if (op == null) return;
      if (op.Position >= operationPanel.Controls.Count || op.Position < 0)
      {
        UpdateSecondaryBlink(false);
        return;
      }
      OperationControl opc_s = null;
      OperationControl opc_s1 = null;
      // Sorting the controls by position lets the loop meet them in operation order.
      var op_cs = operationPanel.Controls.OfType<OperationControl>().Select(
             (c) => { return c; }).ToList().OrderBy((c4) => c4.Operation.Position).ToList();

      // The moved operation, its lower neighbour and every later operation are marked for
      // recalculation, and their number labels turn red.
      foreach (var operationControl in op_cs)
      {
        if (operationControl != null)
        {
          if (operationControl.Operation.Position == op.Position)
          {
            opc_s = operationControl;
            operationControl.Operation.NeedToBeCalculate = true;
            operationControl.labelNumOperation.ForeColor = System.Drawing.Color.Red;
          }
          else if (operationControl.Operation.Position == op.Position + 1)
          {
            opc_s1 = operationControl;
            operationControl.Operation.NeedToBeCalculate = true;
            operationControl.labelNumOperation.ForeColor = System.Drawing.Color.Red;
          }
          else if (operationControl.Operation.Position > op.Position)
          {
            operationControl.Operation.NeedToBeCalculate = true;
            operationControl.labelNumOperation.ForeColor = System.Drawing.Color.Red;
          }
          else
          {
            if (opc_s != null && opc_s1 != null)
            {
              break;
            }

          }
        }
      }

      // When there is no next operation, for example when moving the last one down, the method
      // returns without swapping or updating the blink state.
      if (opc_s1 == null || opc_s == null) return;
      var p = opc_s1.Location;
      var p1 = opc_s.Location;
      // The two controls trade screen locations and positions. For example, operations at 1 and 2
      // become 2 and 1. The labels are rewritten with invariant culture.
      opc_s1.Location = p1;
      opc_s.Location = p;
      opc_s.Operation.Position += 1;
      opc_s1.Operation.Position -= 1;
      opc_s.labelNumOperation.Text = opc_s.Operation.Position.ToString(System.Globalization.CultureInfo.InvariantCulture);
      opc_s1.labelNumOperation.Text = opc_s1.Operation.Position.ToString(System.Globalization.CultureInfo.InvariantCulture);
      UpdateSecondaryBlink(false);
    }
    #endregion

    #region -   EH_RhinoEmbossMainUserControl_ProjectChange:POSTUP_   -
    /// <summary>
    /// Mirrors the move-down handler, but swaps with the operation at Position - 1. Position 0 is
    /// rejected because there is nothing above it.
    /// </summary>
    private void OnMoveOperationUp(object sender, EventArgs e)
    {
      EmbossOperation op = sender as EmbossOperation;
      if (op == null) return;
      if (op.Position > operationPanel.Controls.Count || op.Position <= 0)
      {
        UpdateSecondaryBlink(false);
        return;
      }
      var op_cs = operationPanel.Controls.OfType<OperationControl>().Select(
             (c) => { return c; }).ToList().OrderBy((c4) => c4.Operation.Position).ToList();
      OperationControl opc_s = null;
      OperationControl opc_s1 = null;
      // As in the move-down handler, the affected and later operations are flagged and their
      // labels turn red.
      foreach (var operationControl in op_cs)
      {
        if (operationControl != null)
        {
          if (operationControl.Operation.Position == op.Position)
          {
            opc_s = operationControl;
            operationControl.Operation.NeedToBeCalculate = true;
            operationControl.labelNumOperation.ForeColor = System.Drawing.Color.Red;
          }
          else if (operationControl.Operation.Position == op.Position - 1)
          {
            opc_s1 = operationControl;
            operationControl.Operation.NeedToBeCalculate = true;
            operationControl.labelNumOperation.ForeColor = System.Drawing.Color.Red;
          }
          else if (operationControl.Operation.Position > op.Position)
          {
            operationControl.Operation.NeedToBeCalculate = true;
            operationControl.labelNumOperation.ForeColor = System.Drawing.Color.Red;
          }
          else
          {
            if (opc_s != null && opc_s1 != null)
            {
              break;
            }

          }
        }
      }
      // With no upper neighbour found, the method returns without swapping.
      if (opc_s1 == null || opc_s == null) return;
      var p = opc_s1.Location;
      var p1 = opc_s.Location;
      // For example, operations at 3 and 2 trade locations, so the sender becomes 2 and its
      // neighbour becomes 3.
      opc_s1.Location = p1;
      opc_s.Location = p;
      opc_s.Operation.Position -= 1;
      opc_s1.Operation.Position += 1;
      opc_s.labelNumOperation.Text =
        opc_s.Operation.Position.ToString(System.Globalization.CultureInfo.InvariantCulture);
      opc_s1.labelNumOperation.Text =
        opc_s1.Operation.Position.ToString(System.Globalization.CultureInfo.InvariantCulture);
      UpdateSecondaryBlink(false);
    }
    #endregion

    #region -   OnToggleOperationEnabled   -
    /// <summary>
    /// Flips the sender's Enable flag and refreshes the controls. Nothing happens without a
    /// project.
    /// </summary>
    private void OnToggleOperationEnabled(object sender, EventArgs e)
    {
      if (RhinoEmbossPlugIn.ThePlugIn.Project == null) return;
      EmbossOperation op = sender as EmbossOperation;
      if (op != null)
      {
        // A basic operation cannot be toggled until a placed image bitmap exists.
        if (op is EmbossOperationBasic)
        {
          if (RhinoEmbossPlugIn.ThePlugIn.Project.PlaceImageBitmap == null)
          {
            return;
          }
        }

        op.Enable = !op.Enable;
      }
      RefreshOperationControls();
    }
    #endregion
  }
}
