/*
 * User control that previews text laid along a picked curve and, on OK, adds it to the active
 * document in one undo record, either as outline curves or as Breps. Picking a curve makes a copy
 * of it and attaches a CurveHandleTool to the copy. The handle's drag and direction events, and
 * changes to the text, font, size, spacing and alignment, all call Compute. Compute rebuilds
 * _curves along the rail, which runs from the handle to the end of the curve. A PostDrawObjects
 * handler, hooked on Load and unhooked in KillControl, draws _curves in red.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Rhino;
using Rhino.Commands;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using RhinoEmboss.Kernel.Tools;
using RhinoEmboss.UI.Controls;

namespace RhinoEmboss.Commands.TextOnCurve
{
    /// <summary>
    /// User interface control for text along a curve
    /// </summary>
    public partial class UserControlTextOnCurve : RhinoEmbossUserControl
    {
        #region members

        /// <summary>
        /// Null until a curve is picked. GetRail dereferences both this field and _curveHandle, so
        /// callers check _curveHandle first.
        /// </summary>
        private Curve _curve;
        private global::Resources.CurveHandleTool _curveHandle;
        /// <summary>
        /// Filled by Compute through ref. It is drawn as the preview, and in outline mode
        /// KillControl adds exactly these curves.
        /// </summary>
        private List<Curve> _curves = new List<Curve>();

        #endregion

        public UserControlTextOnCurve()
        {
            InitializeComponent();
            // Must come after InitializeComponent, because it fills the controls the designer
            // creates.
            InitializeRhinoEmbossComponent();
        }

        private void InitializeRhinoEmbossComponent()
        {
            buttonSelectCurve.Text = global::Resources.StringResources.sSelect_a_Curve;
            labelXText.Text = global::Resources.StringResources.sText;
            labelXFont.Text = global::Resources.StringResources.sFont;
            labelXSize.Text = global::Resources.StringResources.sLetters_Height;
            labelXDistance.Text = global::Resources.StringResources.sLettersDistance;
            labelXHeight.Text = global::Resources.StringResources.sHeight;
            checkBoxXSolid.Text = global::Resources.StringResources.sExtrude;
            buttonFlip.Text = global::Resources.StringResources.sFlip;
            // The items follow the order of TextTools.VerticalAlign and TextTools.HorizontalAlign.
            comboBoxVAlign.Items.AddRange(new object[] { global::Resources.StringResources.sTop, global::Resources.StringResources.sCenter, global::Resources.StringResources.sBottom });
            comboBoxHAlign.Items.AddRange(new object[] { global::Resources.StringResources.sLeft, global::Resources.StringResources.sCenter, global::Resources.StringResources.sRight, global::Resources.StringResources.sJustify });
            // Setting these indexes fires ParametersChanged. No handle exists yet, so Compute only
            // clears the preview and redraws.
            comboBoxVAlign.SelectedIndex = (int)TextTools.VerticalAlign.Bottom;
            comboBoxHAlign.SelectedIndex = (int)TextTools.HorizontalAlign.Left;
            comboBoxFont.Items.AddRange(FontFamily.Families.Select(f => (object)f.Name).ToArray());
            comboBoxFont.SelectedItem = FontFamily.GenericSansSerif.Name;
        }

        // end control, optionally adding the text to the document
        public override void KillControl(bool add)
        {
            if (add && _curveHandle != null)
            {
                // Everything added below goes into one undo record, so a single Undo removes the
                // whole text.
                uint id = RhinoDoc.ActiveDoc.BeginUndoRecord(global::Resources.StringResources.sTextOnCurve);
                // Breps are computed fresh here with nudHeight. The preview never uses nudHeight,
                // and that control has no change handler.
                if (checkBoxXSolid.Checked)
                {
                    var breps = new List<Brep>();
                    TextTools.GetTextBrepByCurve(textBoxXText.Text, GetRail(), comboBoxFont.Text, (double)nudSize.Value,
                        (double)nudHeight.Value, (double)nudDistance.Value, FontStyle.Regular, VAlign, HAlign, false, false,
                        false, null, false, 0, ref breps);
                    foreach (Brep brep in breps)
                        RhinoDoc.ActiveDoc.Objects.Add(brep);
                }
                else
                {
                    // Adds the outlines from the last Compute without recomputing them.
                    foreach (Curve curve in _curves)
                        RhinoDoc.ActiveDoc.Objects.AddCurve(curve);
                }
                RhinoDoc.ActiveDoc.EndUndoRecord(id);
            }
            // The handle is released whether the text was added or discarded.
            if (_curveHandle != null)
                _curveHandle.Dispose();
            // Unhooking stops the preview from being drawn, and the redraw clears the last red
            // outlines from the viewports.
            DisplayPipeline.PostDrawObjects -= DisplayPipelinePostDrawObjects;
            RhinoDoc.ActiveDoc.Views.Redraw();
            base.KillControl(add);
        }

        private TextTools.VerticalAlign VAlign => (TextTools.VerticalAlign)comboBoxVAlign.SelectedIndex;

        private TextTools.HorizontalAlign HAlign => (TextTools.HorizontalAlign)comboBoxHAlign.SelectedIndex;

        // the text starts at the handle and runs to the end of the curve in its current direction
        private Curve GetRail() => _curve.Trim(new Interval(_curveHandle.CurveParameter, _curve.Domain.Max));

        // preview of the letters' outlines
        private void Compute()
        {
            // Clearing first empties the preview when no curve has been picked yet.
            _curves.Clear();
            if (_curveHandle != null)
                TextTools.GetTextCurveByCurve(textBoxXText.Text, GetRail(), comboBoxFont.Text, (double)nudSize.Value,
                    (double)nudDistance.Value, FontStyle.Regular, VAlign, HAlign, false, false, false, null, 0, ref _curves);
            RhinoDoc.ActiveDoc.Views.Redraw();
        }

        // events for control and preview

        private void TextOnCurveLoad(object sender, EventArgs e)
        {
            DisplayPipeline.PostDrawObjects += DisplayPipelinePostDrawObjects;
        }

        private void buttonSelectCurve_Click(object sender, EventArgs e)
        {
            ObjRef objRef;
            // A cancelled or failed pick keeps the previous curve and handle.
            if (RhinoGet.GetOneObject(global::Resources.StringResources.sSelect_a_Curve, false, ObjectType.Curve, out objRef) != Result.Success)
                return;
            // The handle reverses this copy in place, so the rail always follows the chosen direction.
            _curve = ((Curve)objRef.Geometry()).DuplicateCurve();
            // The old handle is disposed so that only the new one stays active.
            if (_curveHandle != null)
                _curveHandle.Dispose();
            _curveHandle = new global::Resources.CurveHandleTool(_curve) { ShowTangent = true, Active = true };
            // Both a handle drag and a direction change rebuild the preview.
            _curveHandle.DragCompleted += CurveHandleChanged;
            _curveHandle.DirectionReversed += CurveHandleChanged;
            Compute();
        }

        private void buttonFlip_Click(object sender, EventArgs e)
        {
            // Nothing is recomputed here. The preview is refreshed by the handler wired to
            // DirectionReversed.
            if (_curveHandle != null)
                _curveHandle.ReverseDirection = !_curveHandle.IsReversed;
        }

        private void CurveHandleChanged(object sender, EventArgs e)
        {
            Compute();
        }

        private void ParametersChanged(object sender, EventArgs e)
        {
            Compute();
        }

        // accept changes
        private void buttonOk_Click(object sender, EventArgs e)
        {
            KillControl(true);
        }

        // cancel
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            KillControl(false);
        }

        private void DisplayPipelinePostDrawObjects(object sender, DrawEventArgs e)
        {
            foreach (Curve curve in _curves)
            {
                // Each preview outline is drawn in red, 2 pixels thick.
                e.Display.DrawCurve(curve, Color.Red, 2);
            }
        }
    }
}
