  /*
   * Builds the rows of operations in the main emboss panel and links the panel to the plugin's
   * current project. AddOperationControl creates an OperationControl for an operation, places it
   * below the existing rows, and records it in both operationControls and the panel. It then
   * attaches the control's sixteen events through SubscribeOperationEvents, which detaches the
   * same handlers when called with false. SubscribeProjectEvents does the same for seven project
   * events. SetControlsEnabled moves itself onto the UI thread before it toggles the toolbar, and
   * ApplyGumballVisibility sets gumball visibility across the rows and reports which rows had
   * gumballs shown.
   */
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Drawing;
  using System.Windows.Forms;
  using RhinoEmboss.Kernel;
  using RhinoEmboss.Kernel.Operations;
  using RhinoEmboss.UI.Controls;
  using Resources;
  using Point = System.Drawing.Point;

  namespace RhinoEmboss.Commands.EmbossControls
  {
    public partial class RhinoEmbossMainUserControl : RhinoEmbossUserControl
    {
      #region ::Private Members::

        private void AddOperationControl(EmbossOperation operation)
        {
          OperationControl ctrl;
          // The Y position comes from GetPanelContentHeight before the control is added to the
          // panel, so the new row goes directly under the rows already there.
          ctrl = new OperationControl(ref operation)
              {
                Size = controlSize,
                Location = new Point(0, GetPanelContentHeight())
              };
          ctrl.RefreshControl();
          operationControls.Add(ctrl);
          SubscribeOperationEvents(ctrl, true);
          // Width is set again after construction, replacing the width from controlSize with the
          // panel width minus 4. For example, a 300 px panel gives a 296 px row.
          ctrl.Width = operationPanel.Width - 4;
          operationPanel.Controls.Add(ctrl);
          operationPanel.Refresh();
          UpdateOperationBlink(ctrl);

          // The nested checks test for null before calling Any(). Only an operation that already
          // holds curves clears the secondary blink; a null or empty CurvesID leaves it unchanged.
          if (operation.CurvesID != null)
            if (operation.CurvesID.Any())
              UpdateSecondaryBlink(false);
        }

        /// <summary>
        /// The two branches must list the same handlers. A handler that is attached here but
        /// missing from the removal branch stays attached to the control after it is unsubscribed.
        /// Calling with true twice attaches every handler twice.
        /// </summary>
        private void SubscribeOperationEvents(OperationControl ctrl, bool add)
        {
          if (add)
          {
            ctrl.OnSculptSwitched += OnSwitchButtonSculptChanged;
            ctrl.OnDeleteClick += DeleteOperation;
            ctrl.OnVisibilityChanged += OnToggleOperationEnabled;
            ctrl.OnMoveUpClick += OnMoveOperationUp;
            ctrl.OnMoveDownClick += OnMoveOperationDown;
            ctrl.OnLabelNumClick += OnOperationRecalcRequested;
            ctrl.OnShowSettings += OnOperationSettingsShown;
            ctrl.OnOperationTypeChanged += UpdateCurvesForOperation;
            ctrl.OnStartSelectingCurve += OnCurveSelectionStarted;
            ctrl.OnEndSelectingCurve += OnCurveSelectionEnded;
            ctrl.OnDuplicateClick += DuplicateOperation;
            ctrl.OnSettingsChanged += SelectOperationControl;
            ctrl.OnShowGumballsShiftClick += SyncGumballsVisibility;
            ctrl.OnControlMouseEnter += DisableHighlightsExcept;
            ctrl.OnPlaceImageRequired += OnPlaceImageRequested;
            ctrl.OnUndoClick += OnUndoClicked;
          }
          else
          {
            ctrl.OnSculptSwitched -= OnSwitchButtonSculptChanged;
            ctrl.OnDeleteClick -= DeleteOperation;
            ctrl.OnVisibilityChanged -= OnToggleOperationEnabled;
            ctrl.OnMoveUpClick -= OnMoveOperationUp;
            ctrl.OnMoveDownClick -= OnMoveOperationDown;
            ctrl.OnLabelNumClick -= OnOperationRecalcRequested;
            ctrl.OnShowSettings -= OnOperationSettingsShown;
            ctrl.OnOperationTypeChanged -= UpdateCurvesForOperation;
            ctrl.OnStartSelectingCurve -= OnCurveSelectionStarted;
            ctrl.OnEndSelectingCurve -= OnCurveSelectionEnded;
            ctrl.OnDuplicateClick -= DuplicateOperation;
            ctrl.OnSettingsChanged -= SelectOperationControl;
            ctrl.OnShowGumballsShiftClick -= SyncGumballsVisibility;
            ctrl.OnControlMouseEnter -= DisableHighlightsExcept;
            ctrl.OnPlaceImageRequired -= OnPlaceImageRequested;
            ctrl.OnUndoClick -= OnUndoClicked;
          }
        }

        #region ::Tooltips::

          /// <summary>
          /// Reads each value from StringResources when called, so a later call picks up whatever
          /// the resources return at that time.
          /// </summary>
          private void UpdateLocalizedTexts()
          {
            AddButton.Tooltip = StringResources.sAdd_a_new_operation;
            RecomputeButton.Tooltip       = StringResources.sRefresh;
            VisibleToggleButton.Tooltip     = StringResources.sShow_or_Hide_Relief;
            SettingsButton.Tooltip = StringResources.sProject_Settings;
            placeImageButton.Tooltip   = StringResources.sPlace_Image;
            SaveHeightfieldItem.Text = StringResources.sSave_heightfield_image;
            SaveProjectItem.Text     = StringResources.sSave_Project;
          }

          #region ::ProjectEvents::

            /// <summary>
            /// Does nothing when there is no project. Project is read again on every call, so the
            /// false call has to run while the same project is still current; otherwise it detaches
            /// from a different instance than the one that was subscribed.
            /// </summary>
            private void SubscribeProjectEvents(bool add)
            {
              if (RhinoEmbossPlugIn.ThePlugIn.Project == null)
                return;

              if (add)
              {
                RhinoEmbossPlugIn.ThePlugIn.Project.OnChange += OnProjectChanged;
                RhinoEmbossPlugIn.ThePlugIn.Project.OnComputeFinish +=
                    RefreshOperationsView;
                RhinoEmbossPlugIn.ThePlugIn.Project.OnProgressChanged +=
                    OnProjectProgressChanged;
                RhinoEmbossPlugIn.ThePlugIn.Project.OnTextInfoChanged +=
                    OnProjectInfoText;
                RhinoEmbossPlugIn.ThePlugIn.Project.OnMeshGenerated +=
                    OnCloseDialogRequested;
                RhinoEmbossPlugIn.ThePlugIn.Project.OnMeshLowDensityGenerated +=
                    UpdateMeshIntersection;
                RhinoEmbossPlugIn.ThePlugIn.Project.OnZChanged +=
                    OnProjectZChanged;
              }
              else
              {
                RhinoEmbossPlugIn.ThePlugIn.Project.OnChange -= OnProjectChanged;
                RhinoEmbossPlugIn.ThePlugIn.Project.OnComputeFinish -=
                    RefreshOperationsView;
                RhinoEmbossPlugIn.ThePlugIn.Project.OnProgressChanged -=
                    OnProjectProgressChanged;
                RhinoEmbossPlugIn.ThePlugIn.Project.OnTextInfoChanged -=
                    OnProjectInfoText;
                RhinoEmbossPlugIn.ThePlugIn.Project.OnMeshGenerated -=
                    OnCloseDialogRequested;
                RhinoEmbossPlugIn.ThePlugIn.Project.OnMeshLowDensityGenerated -=
                    UpdateMeshIntersection;
                RhinoEmbossPlugIn.ThePlugIn.Project.OnZChanged -=
                    OnProjectZChanged;
              }

            }

            private void RefreshOperationControls()
            {
              // Walks the panel's child controls rather than the operationControls list, and skips
              // any child that is not an OperationControl.
              foreach (var operation in operationPanel.Controls)
              {
                var control = operation as OperationControl;
                if (control != null)
                {
                  control.RefreshControl();
                }
              }
            }

            private void CreateProjectGeometry()
            {
              // Without a project there is no geometry to create, so the call is skipped.
              if (RhinoEmbossPlugIn.ThePlugIn.Project == null)
                return;
              RhinoEmbossPlugIn.ThePlugIn.Project.CreateRhinoGeometry();
            }

          #endregion

        #endregion

        #region ::Status_Bar::

          // thread safe
          private void SetControlsEnabled(bool enabled, bool disableRefreshButton = true)
          {
            // When called from a worker thread, Invoke runs this same method on the UI thread with
            // the same two arguments and blocks until it finishes.
            if (InvokeRequired)
            {
              var a = new BoolPairSetter(SetControlsEnabled);
              var o = Invoke(a, enabled, disableRefreshButton);
            }
            else
            {
              placeImageButton.Enabled = enabled;
              AddButton.Enabled = enabled;
              SettingsButton.Enabled = enabled;
              RecomputeButton.Enabled = enabled;
              VisibleToggleButton.Enabled = enabled;
              SettingsButton.Enabled = enabled;
              OkButton.Enabled = enabled;
              CloseButton.Enabled = enabled;
              HelpButton.Enabled = enabled;
              // The cancel button is shown while the controls are disabled only when
              // disableRefreshButton is true. For example, SetControlsEnabled(false) disables the
              // buttons and shows cancel, while passing false as the second argument leaves
              // cancel's visibility as it was.
              if (disableRefreshButton)
                cancelButton.Visible = !enabled;
            }
          }

          /// <summary>
          /// The returned list holds panel indices, not operation indices. A row's index is
          /// recorded before its visibility changes, so the list describes the state before the
          /// call. For example, if the rows at 0, 1 and 2 have gumballs on at 0 and 2, then
          /// show=false returns [0, 2] and hides those two.
          /// </summary>
          private List<int> ApplyGumballVisibility(bool show)
          {
            var gumballsIndex = new List<int>();
            foreach (var o in operationPanel.Controls)
            {
              if (o is OperationControl)
              {
                var ctrl = o as OperationControl;
                if (ctrl.Operation.ShowGumballs)
                {
                  gumballsIndex.Add(operationPanel.Controls.IndexOf(ctrl));
                }
                // SetGumballsVisible is called only for rows whose current state differs from the
                // requested one; rows already matching are left alone.
                if (ctrl.Operation.ShowGumballs != show)
                {
                  ctrl.SetGumballsVisible(show);
                }
              }
            }
            return gumballsIndex;
          }

        #endregion //status bar
      #endregion
    };
  }
