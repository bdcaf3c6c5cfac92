/*
 * Binds one EmbossOperation to a row of buttons and shows its state there and in the viewport. The
 * row draws the operation's curves through a handler on the static PostDrawObjects event, hooked
 * in the constructor and unhooked only by DisablePipeline. For a height field it also owns two
 * gumball tools; when one is released it writes BoundingBox or Angle back to the operation and
 * marks the operation to be computed again. Most buttons only raise events for the panel. Changing
 * the kind swaps in a new operation instance, so the panel has to read Operation afterwards.
 * SwitchButton exposes a checkbox's state as Value.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Rhino;
using Rhino.Commands;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using RhinoEmboss.Kernel.Gumballs;
using RhinoEmboss.Kernel.Operations;
using RhinoEmboss.UI.Dialogs;
using Resources;
using Point = System.Drawing.Point;

namespace RhinoEmboss.UI.Controls
{
  /// <summary>
  /// One row of the main panel for one operation of the project. Its buttons raise the events the
  /// panel handles; the sender is the operation or this row, as each handler expects.
  /// </summary>
  public partial class OperationControl : UserControl
  {
    #region Fields

    /// <summary>
    /// The row's operation; ChangeOperationType replaces it, and it is passed by ref to the
    /// settings dialog.
    /// </summary>
    private EmbossOperation _operation;
    /// <summary>
    /// Only the most recently opened dialog is tracked; HideSettings sets this back to null.
    /// </summary>
    private OperationSettingsDlg _settingsDlg;
    // The operation's curves as drawn in the viewport, in the operation's colour.
    private readonly List<Curve> _curves = new List<Curve>();
    /// <summary>
    /// Set by mouse enter and by EnableOperationInControl; while true, the curves are drawn 3
    /// pixels wide even when gumballs are hidden.
    /// </summary>
    private bool _highLight;
    // Height-field gumballs: the mapped rectangle and its rotation.
    private Gumball2Points _gumballBox;
    private CircleAngleTool _gumballAngle;
    /// <summary>
    /// Set while the angle circle is dragged and cleared on release, so a release without a drag
    /// changes nothing.
    /// </summary>
    private bool _angleDragged;

    #endregion

    #region Events

    /// <summary>
    /// Delete, visibility, move up and down, label click and settings-changed send the operation as
    /// sender; the other events send this row.
    /// </summary>
    public event EventHandler OnSculptSwitched;
    public event EventHandler OnDeleteClick;
    public event EventHandler OnVisibilityChanged;
    public event EventHandler OnMoveUpClick;
    public event EventHandler OnMoveDownClick;
    public event EventHandler OnLabelNumClick;
    public event EventHandler OnShowSettings;
    public event EventHandler OnOperationTypeChanged;
    public event EventHandler OnStartSelectingCurve;
    public event EventHandler OnEndSelectingCurve;
    public event EventHandler OnDuplicateClick;
    public event EventHandler OnSettingsChanged;
    public event EventHandler OnShowGumballsShiftClick;
    public event EventHandler OnControlMouseEnter;
    public event EventHandler OnPlaceImageRequired;
    public event EventHandler OnUndoClick;

    #endregion

    /// <summary>
    /// Only the argument's current value is used; later replacements are not written back through
    /// the ref. Curves are loaded before the gumballs, and then the row joins the static draw event
    /// until DisablePipeline.
    /// </summary>
    public OperationControl(ref EmbossOperation operation)
    {
      InitializeComponent();
      _operation = operation;

      ToolTip toolTip = ToolTipMaker.GetToolTip();
      toolTip.SetToolTip(buttonCurve, StringResources.sOpearation_Curve);
      toolTip.SetToolTip(buttonReliefType, StringResources.sOperation_type);
      toolTip.SetToolTip(buttonSettings, StringResources.sOperation_settings);
      toolTip.SetToolTip(buttonVisible, StringResources.sEnableDisble_operation);
      toolTip.SetToolTip(buttonShowGumballs, StringResources.sShowHide_Gumball);
      toolTip.SetToolTip(buttonUp, StringResources.sMove_operation_Up);
      toolTip.SetToolTip(buttonDown, StringResources.sMove_Opeartion_Down);
      toolTip.SetToolTip(buttonDuplicate, StringResources.sDuplicate_operation);
      toolTip.SetToolTip(buttonDelete, StringResources.sDelete_Current_operation);

      RefreshProfileCurve();
      ResetGumballs();
      DisplayPipeline.PostDrawObjects += OnDrawOperation;
    }

    public EmbossOperation Operation
    {
      get { return _operation; }
    }

    #region Public methods

    /// <summary>
    /// Shows the operation's number, state, type, curves and settings picture.
    /// </summary>
    public void RefreshControl()
    {
      // Marshals the call onto the control's thread; the return stops the body from also running
      // on the calling thread.
      if (InvokeRequired)
      {
        Invoke(new Action(RefreshControl));
        return;
      }
      labelNumOperation.Text = _operation.Position.ToString(CultureInfo.InvariantCulture);
      // A red number means the operation still has to be computed.
      labelNumOperation.ForeColor = _operation.NeedToBeCalculate ? Color.Red : Color.Black;
      labelNumOperation.BackColor = _operation.Color;

      // Mouse-drawn operations swap the curve button for the sculpt switch and the undo button.
      bool mouse = _operation is EmbossOperationMouse;
      buttonCurve.Visible = !mouse;
      switchButtonSculpt.Visible = mouse;
      buttonXUndo.Visible = mouse;
      // When the operation gives no curve picture, the default icon is used.
      buttonCurve.Image = _operation.BitmapSelectionCurves(buttonCurve.Size) ?? ImageResources.ReliefSelectCurves;

      // Matches the exact type only, so a type that is not in Kinds keeps the previous image.
      foreach (var kind in Kinds())
        if (kind.Item1 == _operation.GetType())
          buttonReliefType.Image = kind.Item3;
      buttonVisible.Image = _operation.Enable ? ImageResources.ReliefVisibleOn16p : ImageResources.ReliefVisibleOff16p;
      buttonShowGumballs.Image = _operation.ShowGumballs ? ImageResources.Ico_GumOn18 : ImageResources.Ico_GumOff18;

      // A basic operation shows the placed image, which the panel sets.
      if (_operation is EmbossOperationBasic) return;
      Bitmap picture = null;
      // Both pictures are scaled to the settings button's size.
      if (_operation is EmbossOperationByProfile && (_operation as EmbossOperationByProfile).Brush != null)
        picture = (_operation as EmbossOperationByProfile).Brush.GetBitmap(buttonSettings.Size);
      else if (_operation is EmbossOperationHeightField && (_operation as EmbossOperationHeightField).BitmapInput != null)
        picture = new Bitmap((_operation as EmbossOperationHeightField).BitmapInput, buttonSettings.Size);
      buttonSettings.Image = picture ?? ImageResources.ReliefSettings;
    }

    /// <summary>
    /// Reads the operation's curves again from the document for the viewport drawing.
    /// </summary>
    public void RefreshProfileCurve()
    {
      // Cleared first, so a null CurvesID leaves nothing drawn. Ids that are missing from the
      // active document, or that are not curves, are skipped. Copies are drawn.
      _curves.Clear();
      if (_operation.CurvesID == null) return;
      foreach (Guid id in _operation.CurvesID)
      {
        RhinoObject obj = RhinoDoc.ActiveDoc.Objects.Find(id);
        if (obj != null && obj.Geometry is Curve)
          _curves.Add((obj.Geometry as Curve).DuplicateCurve());
      }
    }

    /// <summary>
    /// Builds the gumballs again from the operation: a height field gets its mapped rectangle and
    /// its rotation circle.
    /// </summary>
    public void ResetGumballs()
    {
      // The old tools are switched off while they are still referenced, before they are dropped.
      ShowGumballs(false);
      _gumballBox = null;
      _gumballAngle = null;
      var heightField = _operation as EmbossOperationHeightField;
      if (heightField != null)
      {
        _gumballBox = new Gumball2Points(heightField.Plane, heightField.BoundingBox);
        _gumballBox.OnChange += OnGumballBoxChange;
        _gumballAngle = new CircleAngleTool(heightField.Plane);
        // The circle sits at the box centre; OnGumballBoxChange moves it when the box moves.
        _gumballAngle.SetOrigin(_gumballBox.GetBoundingBox().Center);
        _gumballAngle.AngleChanged += (sender, e) => _angleDragged = true;
        _gumballAngle.Released += OnGumballAngleReleased;
      }
      // Rows for other kinds have no tools, so for them this call does nothing.
      ShowGumballs(_operation.ShowGumballs);
    }

    public void SetGumballsVisible(bool visible)
    {
      // Stored on the operation, so ResetGumballs and RefreshControl keep this setting.
      _operation.ShowGumballs = visible;
      ShowGumballs(visible);
      buttonShowGumballs.Image = visible ? ImageResources.Ico_GumOn18 : ImageResources.Ico_GumOff18;
      RhinoDoc.ActiveDoc.Views.Redraw();
    }

    /// <summary>
    /// Enables the operation's own buttons and sets whether its curves are highlighted.
    /// </summary>
    public void EnableOperationInControl(bool enable, bool highLight)
    {
      buttonCurve.Enabled = enable;
      buttonSettings.Enabled = enable;
      buttonVisible.Enabled = enable;
      // Takes effect at the next viewport redraw, since OnDrawOperation reads it.
      _highLight = highLight;
      RefreshControl();
    }

    public void DisableHighLight()
    {
      _highLight = false;
    }

    public void DisablePipeline()
    {
      // Until this runs, the static event keeps the row reachable and drawing, even after it
      // leaves the panel.
      DisplayPipeline.PostDrawObjects -= OnDrawOperation;
    }

    public void HideSettings()
    {
      // Closes only a dialog that is still open; the field is null afterwards either way.
      if (_settingsDlg != null && !_settingsDlg.IsDisposed)
        _settingsDlg.Close();
      _settingsDlg = null;
    }

    #endregion

    #region Private methods

    /// <summary>
    /// The operation kinds a row can take: type, name and picture.
    /// </summary>
    private static Tuple<Type, string, Image>[] Kinds()
    {
      // The order here is the order of the type menu. Each type is created through Activator, so
      // it needs a public parameterless constructor.
      return new[]
      {
        Tuple.Create(typeof(EmbossOperationByProfile), StringResources.sBy_Profile, (Image)ImageResources.ReliefMuffin),
        Tuple.Create(typeof(EmbossOperationExtrude), StringResources.sExtrude, (Image)ImageResources.ReliefTypeExtrude),
        Tuple.Create(typeof(EmbossOperationHeightField), StringResources.sHeightfield, (Image)ImageResources.ReliefTypeTexture),
        Tuple.Create(typeof(OutlineOperation), StringResources.sRevolution, (Image)ImageResources.ReliefTyperEVOL),
        Tuple.Create(typeof(EmbossOperationBasedOnGeometry), StringResources.sBased_on_Geometry, (Image)ImageResources.ReliefTypeOnGeometry),
        Tuple.Create(typeof(EmbossOperationBasic), StringResources.sPlace_Image, (Image)ImageResources.image),
        Tuple.Create(typeof(EmbossOperationSculpt), StringResources.sBrush, (Image)ImageResources.ICO_SCULPT_01DRAW),
        Tuple.Create(typeof(EmbossOperationSmooth), StringResources.sSmooth, (Image)ImageResources.ICO_Smooth)
      };
    }

    private void ShowGumballs(bool visible)
    {
      // The tools hook static events on every switch, so they are switched only on a change.
      if (_gumballBox != null && _gumballBox.EnableGumball != visible)
        _gumballBox.EnableGumball = visible;
      if (_gumballAngle != null && _gumballAngle.Active != visible)
        _gumballAngle.Active = visible;
    }

    /// <summary>
    /// Replaces the operation by one of another kind that keeps its place, curves and colour.
    /// </summary>
    private void ChangeOperationType(Type type)
    {
      // Picking the current kind keeps the operation and all of its settings.
      if (type == _operation.GetType()) return;
      // The new operation starts with its own defaults. Only position, enable, gumball state,
      // colour and curves are carried over; Height, pictures and the like are lost.
      var operation = (EmbossOperation)Activator.CreateInstance(type);
      operation.Position = _operation.Position;
      operation.Enable = _operation.Enable;
      operation.ShowGumballs = _operation.ShowGumballs;
      operation.Color = _operation.Color;
      // A null curve list becomes an empty copy.
      operation.CurvesID = new List<Guid>(_operation.CurvesID ?? new List<Guid>());
      // The dialog and the tools of the old operation are closed before the swap. Curves, tools
      // and the row are then rebuilt from the new one.
      HideSettings();
      ShowGumballs(false);
      _operation = operation;
      RefreshProfileCurve();
      ResetGumballs();
      RefreshControl();
      // A place-image operation needs the project's bitmap; if there is none, the panel is asked
      // for one before it hears about the change of kind.
      if (operation is EmbossOperationBasic && RhinoEmbossPlugIn.ThePlugIn.Project.PlaceImageBitmap == null)
        OnPlaceImageRequired?.Invoke(this, EventArgs.Empty);
      OnOperationTypeChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// A change made in the settings dialog or with a gumball: the operation is computed again at
    /// the next preview.
    /// </summary>
    private void OperationChanged()
    {
      _operation.NeedToBeCalculate = true;
      (_operation as EmbossOperationHeightField)?.UpdateHeightFieldAndAllOperations(true, true);
      RefreshControl();
      OnSettingsChanged?.Invoke(_operation, EventArgs.Empty);
    }

    #endregion

    #region Event handlers

    private void OperationControl_MouseEnter(object sender, EventArgs e)
    {
      _highLight = true;
      OnControlMouseEnter?.Invoke(this, e);
    }

    private void labelNumOperation_Click(object sender, EventArgs e)
    {
      OnLabelNumClick?.Invoke(_operation, e);
    }

    /// <summary>
    /// Picks the operation's curves (its geometry for a geometry-based operation) in the viewport.
    /// </summary>
    private void buttonCurve_Click(object sender, EventArgs e)
    {
      // The panel is told first and the row's buttons are disabled during the pick.
      // OnEndSelectingCurve is raised whether or not the pick succeeds.
      OnStartSelectingCurve?.Invoke(this, e);
      EnableOperationInControl(false, false);
      var geometryOperation = _operation as EmbossOperationBasedOnGeometry;
      ObjRef[] objRefs;
      // A geometry-based operation picks breps or meshes; every other kind picks curves.
      Result result = RhinoGet.GetMultipleObjects(geometryOperation != null ? StringResources.sSelect_objects : StringResources.sSelect_Curves,
        false, geometryOperation != null ? ObjectType.Brep | ObjectType.Mesh : ObjectType.Curve, out objRefs);
      if (result == Result.Success && objRefs != null)
      {
        // The picked ids replace the old list rather than add to it; for a geometry operation
        // CurvesID is left as it was.
        List<Guid> ids = objRefs.Select(objRef => objRef.Object().Id).ToList();
        if (geometryOperation != null)
          geometryOperation.GeometryIds = ids;
        else
          _operation.CurvesID = ids;
        _operation.NeedToBeCalculate = true;
        RefreshProfileCurve();
        // Rebuilds the tools from the operation.
        ResetGumballs();
      }
      OnEndSelectingCurve?.Invoke(this, e);
    }

    private void switchButtonSculpt_Click(object sender, EventArgs e)
    {
      OnSculptSwitched?.Invoke(this, e);
    }

    private void buttonXUndo_Click(object sender, EventArgs e)
    {
      OnUndoClick?.Invoke(this, e);
    }

    private void buttonReliefType_Click(object sender, EventArgs e)
    {
      // A new menu is built on every click.
      var menu = new ContextMenuStrip();
      foreach (var kind in Kinds())
      {
        Type type = kind.Item1;
        // Each item captures its own type, so it switches to its own kind.
        menu.Items.Add(kind.Item2, kind.Item3, (s, a) => ChangeOperationType(type));
      }
      menu.Show(buttonReliefType, new Point(0, buttonReliefType.Height));
    }

    private void buttonVisible_Click(object sender, EventArgs e)
    {
      OnVisibilityChanged?.Invoke(_operation, e);
    }

    /// <summary>
    /// Opens the operation's settings next to the button, once the panel has closed the others.
    /// </summary>
    private void buttonSettings_Click(object sender, EventArgs e)
    {
      // The event is raised before the new dialog opens. Each change made in the dialog then goes
      // through OperationChanged.
      OnShowSettings?.Invoke(this, e);
      _settingsDlg = new OperationSettingsDlg(ref _operation);
      _settingsDlg.OnSettingsDialogChange += (s, a) => OperationChanged();
      // Placed just under the button, in screen coordinates.
      _settingsDlg.Location = buttonSettings.PointToScreen(new Point(0, buttonSettings.Height));
      _settingsDlg.Show(ParentForm);
    }

    private void buttonShowGumballs_Click(object sender, EventArgs e)
    {
      SetGumballsVisible(!_operation.ShowGumballs);
      // Shift-click gives every row this row's setting.
      if ((ModifierKeys & Keys.Shift) == Keys.Shift)
        OnShowGumballsShiftClick?.Invoke(this, e);
    }

    private void buttonDuplicate_Click(object sender, EventArgs e)
    {
      OnDuplicateClick?.Invoke(this, e);
    }

    private void buttonUp_Click(object sender, EventArgs e)
    {
      OnMoveUpClick?.Invoke(_operation, e);
    }

    private void buttonDown_Click(object sender, EventArgs e)
    {
      OnMoveDownClick?.Invoke(_operation, e);
    }

    private void buttonDelete_Click(object sender, EventArgs e)
    {
      // The row is torn down only if the panel has actually taken it out.
      OnDeleteClick?.Invoke(_operation, e);
      // Once the panel has taken the row out, its viewport drawing and tools go too.
      if (Parent == null)
      {
        DisablePipeline();
        ShowGumballs(false);
        HideSettings();
      }
    }

    private void OnGumballBoxChange(object sender, EventArgs e)
    {
      // This handler is hooked only for height fields, so the cast holds.
      var heightField = (EmbossOperationHeightField)_operation;
      BoundingBox box = _gumballBox.GetBoundingBox();
      // The gumball reports every mouse release; only a moved corner changes the operation.
      if (box.Min == heightField.BoundingBox.Min && box.Max == heightField.BoundingBox.Max) return;
      heightField.BoundingBox = box;
      // Keeps the rotation circle centred on the moved box.
      _gumballAngle.SetOrigin(box.Center);
      OperationChanged();
    }

    private void OnGumballAngleReleased(object sender, EventArgs e)
    {
      if (!_angleDragged) return;
      _angleDragged = false;
      var heightField = (EmbossOperationHeightField)_operation;
      // Adds the drag to the stored angle: 350 plus a drag of 30 gives 380 % 360 = 20. The
      // remainder keeps the sign of the sum, so 10 plus a drag of -30 stays at -20.
      heightField.Angle = (heightField.Angle + _gumballAngle.AngleDegrees) % 360;
      OperationChanged();
    }

    private void OnDrawOperation(object sender, DrawEventArgs e)
    {
      // Curves are drawn only while gumballs are shown or the row is highlighted, 3 pixels wide
      // when highlighted and 1 otherwise.
      if (!_operation.ShowGumballs && !_highLight) return;
      foreach (Curve curve in _curves)
        e.Display.DrawCurve(curve, _operation.Color, _highLight ? 3 : 1);
    }

    #endregion
  }

  /// <summary>
  /// On/off switch button; Value is its checked state.
  /// </summary>
  public class SwitchButton : CheckBox
  {
    public bool Value
    {
      get { return Checked; }
      set { Checked = value; }
    }
  }
}
