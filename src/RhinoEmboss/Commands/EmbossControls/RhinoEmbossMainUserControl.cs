/*
 * Hosts the main emboss panel, which builds or loads the project held in
 * RhinoEmbossPlugIn.ThePlugIn.Project and then drives it. The user can add operations from the
 * current selection, run previews, cancel them, export a heightfield and store the project in the
 * Rhino document. One constructor rebuilds the project from an existing document object and hides
 * that object; the other creates a fresh project from sizes and options. HandleLoad runs after
 * construction: it hooks project, document and display pipeline events and creates the shader, so
 * Shader is null until the control has loaded. Progress and finished heightfield results come back
 * through project events, and the cancel handlers call CancelThread and then restore the panel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using RhinoEmboss.Kernel;
using RhinoEmboss.Kernel.Operations;
using RhinoEmboss.UI.Controls;
using RhinoEmboss.UI.Dialogs;
using Resources;

namespace RhinoEmboss.Commands.EmbossControls
{
  public partial class RhinoEmbossMainUserControl : UI.Controls.RhinoEmbossUserControl
  {
    #region Fields

    private readonly List<EmbossBuffers> sculptUndoBuffers;
    /// <summary>
    /// Holds what ApplyGumballVisibility(false) returns when a preview starts, before the gumballs
    /// are hidden.
    /// </summary>
    private List<int> gumballIndices;
    private readonly List<OperationControl> operationControls;
    private readonly List<Guid> replacedObjectIds;
    private readonly List<Guid> deletedObjectIds;

    /// <summary>
    /// Created in HandleLoad, not in a constructor. It is translated to the project's X and Y
    /// translation with Z fixed at 0, and SettingsButton_Click sets that translation again after
    /// the dialog returns OK.
    /// </summary>
    protected RhinoEmbossShader Shader;

    #region Operation variabels

    private EmbossPolylineTool displayState;
    private int invokeRetryCount;
    /// <summary>
    /// Set to 100 in HandleLoad; nothing in these handlers reads it or the retry count.
    /// </summary>
    private int invokeRetryLimit;
    /// <summary>
    /// Set by RequestClose just before CreateProjectGeometry is called.
    /// </summary>
    private bool closeDialogPending;
    private Size controlSize;
    /// <summary>
    /// Backing store for EditingCoreCavityMesh. If the document still contains this object when a
    /// project loads, it is hidden, and it is passed to SaveInfoToRhinoObj when saving.
    /// </summary>
    private Guid StoredGuid;
    /// <summary>
    /// Document object that stores the project. It comes from the loaded object, or from the
    /// placeholder mesh added on the first save when no such object exists yet.
    /// </summary>
    private Guid projectObjectId;
    private bool heightMapUploaded;
    private bool skipNextDelete;
    /// <summary>
    /// Set true by both constructors and again each time ToggleRelief turns the relief back on;
    /// ToggleRelief never sets it false.
    /// </summary>
    private bool displayHooked;
    /// <summary>
    /// Starts true in both constructors and is flipped by ToggleRelief, which also swaps the button
    /// image.
    /// </summary>
    private bool meshVisualizationEnabled;
    private BackgroundWorker primaryBlinkWorker;
    private BackgroundWorker secondaryBlinkWorker;
    private Dictionary<OperationControl, BackgroundWorker> backgroundWorkers;
    #endregion

    #region Designer fields

    private IContainer components;
    private DevComponents.DotNetBar.ButtonX VisibleToggleButton;
    private DevComponents.DotNetBar.ButtonX cancelButton;
    private DevComponents.DotNetBar.ButtonX AddButton;
    private System.Windows.Forms.Panel operationPanel;
    private DevComponents.DotNetBar.ButtonX RecomputeButton;
    private DevComponents.DotNetBar.ButtonX HelpButton;
    private DevComponents.DotNetBar.ButtonX CloseButton;
    private DevComponents.DotNetBar.ButtonX OkButton;
    private DevComponents.DotNetBar.Controls.ProgressBarX progressBar;
    private System.Windows.Forms.PictureBox ToolsMoreIcon;
    private System.Windows.Forms.ContextMenuStrip ContextMenu;
    private System.Windows.Forms.ToolStripMenuItem FirstContextItem;
    private System.Windows.Forms.ToolStripMenuItem SecondContextItem;
    private System.Windows.Forms.ToolStripSeparator ContextSeparator;
    private System.Windows.Forms.ToolStripMenuItem ThirdContextItem;
    private DevComponents.DotNetBar.StyleManager ColorStyleManager;
    private System.Windows.Forms.ColorDialog ColorPicker;
    private DevComponents.DotNetBar.ButtonX placeImageButton;
    private DevComponents.DotNetBar.ButtonX SettingsButton;
    private DevComponents.DotNetBar.ButtonItem SaveHeightfieldItem;
    private DevComponents.DotNetBar.ButtonItem SaveProjectItem;

    #endregion

    #endregion

    #region Constructors

    public RhinoEmbossMainUserControl(RhinoObject rhinoObject = null)
    {
      InitializeComponent();

      operationControls = new List<OperationControl>();
      replacedObjectIds = new List<Guid>();
      deletedObjectIds = new List<Guid>();
      heightMapUploaded = false;
      meshVisualizationEnabled = true;
      // Both constructors use the same 220 by 50 size.
      controlSize = new Size(220, 50);

      if (rhinoObject != null)
      {
        // On failure the user is warned, but construction still finishes. Neither object is hidden
        // and projectObjectId stays empty, so a later save adds a new placeholder object rather
        // than reusing the loaded one.
        if (!LoadProjectFromObject(rhinoObject))
        {
          var res = MessageBox.Show(StringResources.sA_problem_occurred_while_loading_the_project_some_operations_could_be_partially_loaded, StringResources.sRhinoEmboss);
        }
        else
        {
          // Desactivo el Objeto Rhino
          projectObjectId = rhinoObject.Id;
          bool hide = RhinoDoc.ActiveDoc.Objects.Hide(projectObjectId, true);
          // StoredGuid may be empty or point to an object that was removed, so it is hidden only
          // if Find locates it.
          if (RhinoDoc.ActiveDoc.Objects.Find(StoredGuid) != null)
          {
            RhinoDoc.ActiveDoc.Objects.Hide(StoredGuid, true);
          }
        }
      }

      // Created after any project load, in both constructors.
      sculptUndoBuffers = new List<EmbossBuffers>();
      displayHooked = true;
      PerformAutoScale();
    }

    public RhinoEmbossMainUserControl(double x, double y, int bitmapX, int bitmapY, int factorResolution, ProjectPosition position, ProjectCapType capType, bool deleteBase, bool showBoundingBox, bool nurbs)
    {
      InitializeComponent();

      operationControls = new List<OperationControl>();
      replacedObjectIds = new List<Guid>();
      deletedObjectIds = new List<Guid>();
      meshVisualizationEnabled = true;
      controlSize = new Size(220, 50);

      // The new project replaces whatever the plug-in held before, and every handler reads it from
      // there. The options that are not constructor arguments are set right after.
      EmbossProject project = new EmbossProject(x, y, bitmapX, bitmapY, factorResolution, position, capType);
      project.DeleteBase = deleteBase;
      project.ShowBoundingBox = showBoundingBox;
      project.GenerateNurbs = nurbs;
      RhinoEmbossPlugIn.ThePlugIn.Project = project;
      // Redraws so the display pipeline hooks added on load draw the new project.
      RhinoDoc.ActiveDoc.Views.Redraw();

      sculptUndoBuffers = new List<EmbossBuffers>();
      displayHooked = true;
    }

    #endregion

    #region Properties

    public Guid EditingCoreCavityMesh
    {
      get { return StoredGuid; }
      set { StoredGuid = value; }
    }

    #endregion

    #region Events

    private void HandleLoad(object sender, EventArgs e)
    {
      UpdateLocalizedTexts();

      // Allows vertical scrolling only, so operation controls wider than the panel are not
      // scrolled sideways.
      operationPanel.AutoScroll = true;
      operationPanel.HorizontalScroll.Enabled = false;
      operationPanel.HorizontalScroll.Visible = false;
      SubscribeProjectEvents(true);

      // Attach the events
      Rhino.Display.DisplayPipeline.CalculateBoundingBox += OnCalculateProjectBoundsOnly;
      Rhino.Display.DisplayPipeline.CalculateBoundingBoxZoomExtents += OnCalculateProjectBoundingBox;
      Rhino.Display.DisplayPipeline.PostDrawObjects += OnDrawProjectOverlay;

      Shader = new RhinoEmbossShader();
      Shader.SetTranslation((float)RhinoEmbossPlugIn.ThePlugIn.Project.Translation.X, (float)RhinoEmbossPlugIn.ThePlugIn.Project.Translation.Y, 0f);
      invokeRetryLimit = 100;

      SetDocumentEventHandlers(true);

      OnResize();

      RhinoDoc.ActiveDoc.Views.Redraw();

      UpdatePrimaryBlink();
    }

    private void AddProfileOperation(object sender, EventArgs e)
    {
      HideAllSettings();

      // The operation starts as a profile operation. Curves are added to its CurvesID. The first
      // Brep, Mesh, Extrusion or Surface turns it into a geometry-based operation that copies the
      // curve ids collected so far. Each later solid replaces GeometryIds, so only the last one is
      // kept. Example: a selection of curve A, brep B and curve C gives a geometry operation with
      // CurvesID [A, C] and GeometryIds [B].
      RhinoEmboss.Kernel.Operations.EmbossOperation operation = new EmbossOperationByProfile();

      var selectedObjects = RhinoDoc.ActiveDoc.Objects.GetSelectedObjects(false, false);
      bool atLeastCurve = false;
      foreach (RhinoObject rhinoObject in selectedObjects)
      {
        Rhino.Geometry.GeometryBase gb = rhinoObject.Geometry;
        if (gb is Rhino.Geometry.Curve)
        {
          operation.CurvesID.Add(rhinoObject.Id);
          atLeastCurve = true;
        }
        else if (gb is Brep || gb is Mesh || gb is Extrusion || gb is Surface)
        {
          if (!(operation is EmbossOperationBasedOnGeometry))
          {
            EmbossOperationBasedOnGeometry tmpOp = new EmbossOperationBasedOnGeometry();
            tmpOp.CurvesID = new List<Guid>(operation.CurvesID);
            operation = tmpOp;
          }
          if (operation is EmbossOperationBasedOnGeometry op)
          { op.GeometryIds = new List<Guid> { rhinoObject.Id }; }
        }
      }

      // The operation is added to the project and gets a control even when nothing was selected.
      bool result = RhinoEmbossPlugIn.ThePlugIn.Project.AddOperation(operation);
      AddOperationControl(operation);

      // Gumballs are shown only when at least one curve was taken. The curves are sorted first,
      // and the matching control is found by comparing operation references.
      if (atLeastCurve)
      {
        operation.SortCurves();
        foreach (var c in operationPanel.Controls)
        {
          if (c is OperationControl)
          {
            OperationControl oc = c as OperationControl;
            if (oc.Operation == operation)
            { oc.SetGumballsVisible(true); }
          }
        }
      }

      OnResize();
      UpdatePrimaryBlink();
    }

    private void StartPreview(object sender, EventArgs e)
    {
      HideAllSettings();
      // Gumballs are hidden and the controls disabled while the preview runs; the cancel button is
      // the way to restore them. If Preview returns false, the operations view is refreshed
      // straight away.
      gumballIndices = ApplyGumballVisibility(false);
      SetControlsEnabled(false, true);
      cancelButton.Visible = true;
      if (!RhinoEmbossPlugIn.ThePlugIn.Project.Preview())
      {
        RefreshOperationsView(null, null);
      }
    }

    private void ToggleRelief(object sender, EventArgs e)
    {
      meshVisualizationEnabled = !meshVisualizationEnabled;
      if (meshVisualizationEnabled) { displayHooked = true; }
      // The shown relief is switched on or off and the button image follows the new state.
      VisibleToggleButton.Image = meshVisualizationEnabled ? ImageResources.ReliefVisibleOn : ImageResources.ReliefVisibleOff;
      RhinoDoc.ActiveDoc.Views.Redraw();
    }

    private void TogglePlaceImage(object sender, EventArgs e)
    {
      LoadPlaceImage();
    }

    private void SettingsButton_Click(object sender, EventArgs e)
    {
      HideAllSettings();
      // A new dialog is built on every click. On OK the shader translation and the placed image
      // are synced to the changed project settings.
      EmbossProjectSettingsDlg dlg = new EmbossProjectSettingsDlg();
      if (!dlg.Visible)
      {
        if (dlg.ShowDialog(RhinoApp.MainWindow()) == DialogResult.OK)
        {
          Shader.SetTranslation((float)RhinoEmbossPlugIn.ThePlugIn.Project.Translation.X, (float)RhinoEmbossPlugIn.ThePlugIn.Project.Translation.Y, 0f);
          UpdatePlaceImage();
        }
      }

      // Blinking is updated or stopped according to VisualAssistant whether or not the dialog
      // returned OK, for the panel and for each operation control.
      if (RhinoEmboss.Kernel.Settings.VisualAssistant)
      {
        UpdatePrimaryBlink();
        UpdateSecondaryBlink(false);
        foreach (var c in operationPanel.Controls)
        {
          if (c is OperationControl)
            UpdateOperationBlink(c as OperationControl);
        }
      }
      else
      {
        StopBlinking(ref primaryBlinkWorker);
        StopBlinking(ref secondaryBlinkWorker);
        foreach (var c in operationPanel.Controls)
        {
          if (c is OperationControl)
            StopOperationBlinking(c as OperationControl);
        }
      }

      RefreshOperationControls();

      RhinoDoc.ActiveDoc.Views.Redraw();
    }

    private void MarkAllOperationsDirty(object sender, EventArgs e)
    {
      HideAllSettings();
      // Flags every operation for recalculation and previews again. Unlike StartPreview, this
      // neither hides gumballs nor disables controls.
      foreach (RhinoEmboss.Kernel.Operations.EmbossOperation operation in RhinoEmbossPlugIn.ThePlugIn.Project.Operations)
      {
        operation.NeedToBeCalculate = true;
      }
      bool result = RhinoEmbossPlugIn.ThePlugIn.Project.Preview();
    }

    private void ExportHeightfield(object sender, EventArgs e)
    {
      ExportContext context = new ExportContext();
      context.Owner = this;
      // Export needs a project with shader height data; otherwise the user is told and nothing is
      // saved.
      if (RhinoEmbossPlugIn.ThePlugIn.Project == null || RhinoEmbossPlugIn.ThePlugIn.Project.HeightsDataForShader == null)
      {
        var res = MessageBox.Show(StringResources.sThere_is_no_Bitmap_to_Export, StringResources.sRhinoEmboss);
        return;
      }

      SaveFileDialog dialog = new SaveFileDialog();
      dialog.Title = StringResources.sSave_heightfield_image;
      dialog.DefaultExt = StringTable2.GetString(25725);
      dialog.Filter = StringTable2.GetString(25732);
      // FilterIndex is 1-based, so this preselects the second filter entry.
      dialog.FilterIndex = 2;
      dialog.RestoreDirectory = true;
      context.SaveDialog = dialog;

      if (context.SaveDialog.ShowDialog() == DialogResult.OK)
      {
        // The grayscale bitmap is computed after the dialog closes. Progress goes to the panel,
        // and the export context receives the finished result.
        RhinoEmbossPlugIn.ThePlugIn.Project.OnGrayScaleComputingProgressChanged += OnProjectProgress;
        RhinoEmbossPlugIn.ThePlugIn.Project.OnGrayScaleComputingFinish += context.OnProjectFinished;
        RhinoEmbossPlugIn.ThePlugIn.Project.GetBitmapGrayScale();
      }
    }

    private void SaveProjectToRhino(object sender, EventArgs e)
    {
      if (RhinoEmbossPlugIn.ThePlugIn.Project == null)
      {
        var res = MessageBox.Show(StringResources.sProject_is_NOT_Saved);
        return;
      }

      try
      {
        // A unit square quad from (0,0,0) to (1,1,0) serves as a placeholder. It is used only if
        // the project has no geometry and no existing project mesh is found.
        Mesh mesh = new Mesh();
        mesh.Vertices.Add(new Point3d(0d, 0d, 0d));
        mesh.Vertices.Add(new Point3d(1d, 0d, 0d));
        mesh.Vertices.Add(new Point3d(1d, 1d, 0d));
        mesh.Vertices.Add(new Point3d(0d, 1d, 0d));
        mesh.Faces.AddFace(0, 1, 2, 3);

        // An existing project object's mesh, if any, replaces the placeholder. Otherwise a copy of
        // the placeholder is added to the document and its id becomes projectObjectId.
        if (projectObjectId != Guid.Empty && RhinoDoc.ActiveDoc.Objects.Find(projectObjectId) != null)
        {
          RhinoObject projectObject = RhinoDoc.ActiveDoc.Objects.Find(projectObjectId);
          if (projectObject != null && projectObject.Geometry != null)
          {
            Mesh existingMesh = projectObject.Geometry as Mesh;
            if (existingMesh != null)
              mesh = existingMesh.DuplicateMesh();
          }
        }
        else
        {
          Mesh newMesh = mesh.DuplicateMesh();
          if (newMesh != null)
            projectObjectId = RhinoDoc.ActiveDoc.Objects.AddMesh(newMesh);
        }

        if (RhinoEmbossPlugIn.ThePlugIn.Project.Geometry == null)
        {
          RhinoEmbossPlugIn.ThePlugIn.Project.Geometry = mesh.DuplicateMesh();
        }

        // The document object's geometry is replaced only after SaveInfoToRhinoObj succeeds. Mesh
        // and Brep project geometry are handled; any other type keeps the old geometry.
        if (SaveInfoToRhinoObj(RhinoEmbossPlugIn.ThePlugIn.Project.Geometry, EditingCoreCavityMesh))
        {
          RhinoDoc.ActiveDoc.Objects.Show(projectObjectId, true);
          if (RhinoEmbossPlugIn.ThePlugIn.Project.Geometry.ObjectType == ObjectType.Mesh)
          {
            Mesh projectMesh = RhinoEmbossPlugIn.ThePlugIn.Project.Geometry as Mesh;
            if (projectMesh != null)
              RhinoDoc.ActiveDoc.Objects.Replace(projectObjectId, projectMesh);
          }
          else if (RhinoEmbossPlugIn.ThePlugIn.Project.Geometry.ObjectType == ObjectType.Brep)
          {
            Brep projectBrep = RhinoEmbossPlugIn.ThePlugIn.Project.Geometry as Brep;
            if (projectBrep != null)
              RhinoDoc.ActiveDoc.Objects.Replace(projectObjectId, projectBrep);
          }
          // Hidden again so that, as on load, the stored project object stays out of view while
          // the panel is open.
          RhinoDoc.ActiveDoc.Objects.Hide(projectObjectId, true);
          RhinoEmbossPlugIn.ThePlugIn.Project.NeedToSave = false;
          MessageBox.Show(StringResources.sSaved_Succesfully);
        }
        else
        {
          MessageBox.Show(string.Format(StringTable2.GetString(25829), StringResources.sProject_is_NOT_Saved));
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show(string.Format(StringTable2.GetString(25842), StringResources.sProject_is_NOT_Saved, ex.Message));
      }
    }

    private void ShowMenuAtPicture(object sender, EventArgs e)
    {
      // Puts the menu at the icon's bottom-right corner, converted from this control's client
      // coordinates to screen coordinates.
      System.Drawing.Point location = new System.Drawing.Point(ToolsMoreIcon.Location.X + ToolsMoreIcon.Size.Width, ToolsMoreIcon.Location.Y + ToolsMoreIcon.Size.Height);
      location = PointToScreen(location);
      ContextMenu.Show(location);
    }

    private void CancelCalculation(object sender, EventArgs e)
    {
      // Stops the project computation, then undoes what StartPreview changed: gumballs shown
      // again, controls enabled, and progress cleared to 0 with empty text.
      RhinoEmbossPlugIn.ThePlugIn.Project.CancelThread();
      ApplyGumballVisibility(true);
      SetControlsEnabled(true, true);
      SetProgressCurrentValue(0);
      SetProgressTextValue(string.Empty);
      RhinoDoc.ActiveDoc.Views.Redraw();
    }

    private void CancelPreview(object sender, EventArgs e)
    {
      // Same sequence as CancelCalculation.
      RhinoEmbossPlugIn.ThePlugIn.Project.CancelThread();
      ApplyGumballVisibility(true);
      SetControlsEnabled(true, true);
      SetProgressCurrentValue(0);
      SetProgressTextValue(string.Empty);
      RhinoDoc.ActiveDoc.Views.Redraw();
    }

    private void CloseControl(object sender, EventArgs e)
    {
      // Closes the panel by calling KillControl with false.
      KillControl(false);
    }

    private void RequestClose(object sender, EventArgs e)
    {
      // The flag is set before CreateProjectGeometry is called, so it is already true while the
      // geometry is built.
      closeDialogPending = true;
      CreateProjectGeometry();
    }

    private void ShowHelp(object sender, EventArgs e)
    {
      // Help is opened by running a localized script taken from the string table.
      LocalizedScriptRunner.RunLocalizedScript(StringTable2.GetString(25861));
    }

    #endregion
  }
}
