/*
 * Runs the Relief and Emboss command: it checks the licence, the open panel and the brush library,
 * then finds the project the user means to work on. A project is a mesh or brep whose geometry
 * user dictionary holds ProjectUserDictionary.PrimaryKey(). A single selected project opens the
 * panel straight away. Otherwise every project in the document is offered in a selector, and the
 * choice opens either the panel or the new-project dialog. A document with no projects gets the
 * panel opened and the new-project dialog shown. One NewProjectDialog instance is kept in a field
 * and reused between runs until it is disposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using QlmLicenseLib;
using Rhino.Commands;
using Rhino.DocObjects;
using RhinoEmboss.UI.Dialogs;
using RhinoEmboss.UI.Selectors;
using Rhino.Runtime;
using Rhino.Display;
using Rhino.Geometry;
using Rhino.UI;
using Rhino;
using RhinoEmboss.Kernel;
using Resources;
using RhinoEmboss.UI.Controls;
using RhinoEmboss.Commands.EmbossControls;

namespace RhinoEmboss.Commands
{
    /// <summary>
    /// Rhino uses this Guid as the command's identifier.
    /// </summary>
    [System.Runtime.InteropServices.Guid("6679dbd2-39ee-4596-80ff-ef90e55d7abf")]
    public class RhinoEmbossCmd : Command
    {
        /// <summary>
        /// Set by the constructor, so TheCommand returns the most recently constructed instance.
        /// </summary>
        static RhinoEmbossCmd _theCommand;
        /// <summary>
        /// Modeless dialog kept across runs, so a later run can reuse an open instance instead of
        /// creating a second one.
        /// </summary>
        private NewProjectDialog _newProjectDialog;

        [DllImport("opengl32.dll", EntryPoint = "glGetString")]
        public static extern System.IntPtr GetString(int name);

        public RhinoEmbossCmd()
        {
            _theCommand = this;
        }
        ///<summary>The only instance of the RhinoEmbossCmd command.</summary>
        public static RhinoEmbossCmd TheCommand
        {
            get { return _theCommand; }
        }
        ///<summary>The command name as it appears on the Rhino command line.</summary>
        public override string EnglishName
        {
            get { return StringResources.comRhinoEmboss; }
        }

        public override string LocalName
        {
            get { return StringResources.comRhinoEmboss; }
        }

        /// <summary>
        /// Each early exit returns before any selection work is done, so the licence, panel and
        /// brush checks always run first, in that order.
        /// </summary>
        protected override Rhino.Commands.Result RunCommand(Rhino.RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            //Part validation code
            if (!RhinoEmbossPlugIn.ThePlugIn.License.IsValid())
            {
                RhinoEmbossPlugIn.ThePlugIn.License.ShowActivationDialog();
                // Returns Success after only showing the activation dialog, so nothing past this
                // point runs while the licence is invalid.
                return Rhino.Commands.Result.Success;
            }

            
            // If main panel of Relief and emboss is open don't run the command
            RhinoEmbossControl rc = RhinoEmbossControl.GetCurrentControl();
            // This is null when the panel has never been created, and then the main-control check
            // is skipped.
            if (rc != null)
            {
                RhinoEmbossUserControl uc = null;
                if (rc.Controls.Count > 0)
                    uc = (RhinoEmbossUserControl)rc.Controls[0];
                if (uc != null)
                {
                    // The command refuses to run while the panel already shows the main editing
                    // control.
                    if (uc.GetType() == typeof(RhinoEmbossMainUserControl))
                        return Rhino.Commands.Result.Failure;
                }
            }
            // 
            if (!ValidateIfBrushesExist())
                return Rhino.Commands.Result.Failure;

            RhinoObject resultSelection = null;
            // Select a project.
            bool selected = false;
            // Takes the selection from the active document, without locked or hidden objects.
            List<RhinoObject> rhinoSelectedObjects = new List<RhinoObject>(Rhino.RhinoDoc.ActiveDoc.Objects.GetSelectedObjects(false/*no lockin*/, false/*no hiddin*/));
            // If there is only selected one reliefandemboss 
            if (rhinoSelectedObjects.Count == 1) 
            {
                // Example: exactly one selected brep whose user dictionary has the project key
                // opens the panel directly, and the selector is skipped. Two selected objects, or
                // one without the key, fall through to the search of the whole document.
                if ((rhinoSelectedObjects[0].ObjectType == Rhino.DocObjects.ObjectType.Mesh || rhinoSelectedObjects[0].ObjectType == Rhino.DocObjects.ObjectType.Brep))
                {
                    RhinoObject pRhinoObject = rhinoSelectedObjects[0];
                    if (pRhinoObject != null)
                    {
                        GeometryBase geometry = pRhinoObject.Geometry;
                        if (geometry != null)
                        { 
                            if (geometry.UserDictionary.ContainsKey(ProjectUserDictionary.PrimaryKey()))
                            {
                                resultSelection = pRhinoObject;
                                selected = true;
                            }
                        }
                    }
                }
            }
            if (!selected) // Selecting from Diolog
            {
                // Hidden objects are included, so hidden projects still appear in the selector.
                ObjectEnumeratorSettings ossettings = new ObjectEnumeratorSettings();
                ossettings.HiddenObjects = true;
                ossettings.ObjectTypeFilter = ObjectType.Brep | ObjectType.Mesh;
                List<RhinoObject> Meshes = new List<RhinoObject>(doc.Objects.GetObjectList(ossettings));
                List<RhinoObject> MeshesWithDictReliefAndEmboss = new List<RhinoObject>();

                foreach (RhinoObject pMeshitr in Meshes)
                {
                    if (pMeshitr.ObjectType != ObjectType.Mesh && pMeshitr.ObjectType != ObjectType.Brep)
                        continue;
                    // The null check guards geometry that has no user dictionary before the key
                    // lookup.
                    if (pMeshitr.Geometry.UserDictionary != null)
                        if (pMeshitr.Geometry.UserDictionary.ContainsKey(ProjectUserDictionary.PrimaryKey()))
                            MeshesWithDictReliefAndEmboss.Add(pMeshitr);
                }
                
                // When any project exists, the method always returns from inside this block, so
                // the code below runs only for a document without projects.
                if (MeshesWithDictReliefAndEmboss.Any())
                {
                    // Since we need to select project lets do it with valid selector
                    if (ProjectSelectorThrower.IsOpen) // if open do nothing
                        return Result.Failure;

                    // open selector
                    var pRhinoObject = ProjectSelectorThrower.OpenSelector(MeshesWithDictReliefAndEmboss);
                    if (pRhinoObject == null) // A new project has been chosen
                    {
                        EnsureNewProjectDialog();
                    }
                    else
                    {
                        
                        OpenRhinoEmbossPanel(pRhinoObject);
                        
                    }

                    // Returns Success whether the panel or the new-project dialog was opened.
                    return Result.Success;
                }

                // Reached only when the document holds no projects; the panel is opened first so
                // the new-project dialog can be shown.
                RhinoEmbossPlugIn.OpenPanel();
                RhinoEmbossControl docked_control = RhinoEmbossControl.GetCurrentControl();
                if (docked_control == null)
                    return Result.Failure;
                RhinoEmbossUserControl control = null;
                if (docked_control.Controls.Count > 0)
                    control = (RhinoEmbossUserControl)docked_control.Controls[0];
                // Case of no selection 
                if (control == null || control.GetType() != typeof(RhinoEmbossMainUserControl))
                {
                    // A disposed dialog cannot be shown again, so it is dropped and a fresh one is
                    // created.
                    if( _newProjectDialog != null )
                        if (_newProjectDialog.IsDisposed)
                            _newProjectDialog = null;
                    if (_newProjectDialog == null)
                        _newProjectDialog = new NewProjectDialog();
                    // Show is modeless and owned by Rhino's main window, so the command returns
                    // while the dialog stays open.
                    if (!_newProjectDialog.Visible)
                        _newProjectDialog.Show(RhinoApp.MainWindow());

                }
            }
            else 
            {
                OpenRhinoEmbossPanel(resultSelection);
                return Result.Success;
            }
    
            return Result.Success;
        }

        /// <summary>
        /// Brings _newProjectDialog into use. It creates a new instance when the field is null or
        /// the form is disposed, and shows it modelessly under Rhino's main window when it is not
        /// visible. After the first Show, the disposed and visibility checks run again, and the
        /// dialog is recreated or shown once more if needed.
        /// </summary>
        private void EnsureNewProjectDialog()
        {
            if (_newProjectDialog == null)
                _newProjectDialog = new NewProjectDialog();
            if (_newProjectDialog.IsDisposed)
                _newProjectDialog = new NewProjectDialog();

            if (!_newProjectDialog.Visible)
            {
                _newProjectDialog.Show(RhinoApp.MainWindow());
                if (_newProjectDialog != null && _newProjectDialog.IsDisposed)
                    _newProjectDialog = null;
                if (_newProjectDialog == null)
                    _newProjectDialog = new NewProjectDialog();
                if (!_newProjectDialog.Visible)
                    _newProjectDialog.Show(RhinoApp.MainWindow());
            }
        }

        /// <summary>
        /// Opens the plug-in panel and the panel with the fixed Guid, then makes sure the docked
        /// control hosts a RhinoEmbossMainUserControl for iMesh. It returns silently when no docked
        /// control exists. When the main control is already present, it is left as is and iMesh is
        /// not applied to it.
        /// </summary>
        private void OpenRhinoEmbossPanel(RhinoObject iMesh)
        {
            RhinoEmbossPlugIn.OpenPanel();
            Panels.OpenPanel(new Guid("BA5E321E-4616-4a0d-A968-CD49D06D3B99"));
            // Check to see if we are initialized
            RhinoEmbossControl docked_control = RhinoEmbossControl.GetCurrentControl();
            if (docked_control == null)
                return;

            // Make sure our primary control has been added to the panel
            RhinoEmbossUserControl control = null;
            if(docked_control.Controls.Count >0)
                control = (RhinoEmbossUserControl)docked_control.Controls[0];

            //case of existing control 
            if (control == null || control.GetType() != typeof(RhinoEmbossMainUserControl))
            {
                // KillControl(true) is called on any other control before it is replaced, so only
                // one user control is added to the docked control.
                if (control != null)
                    control.KillControl(true);
                var embossMainUserControl = new RhinoEmbossMainUserControl(iMesh);

                embossMainUserControl.Dock = DockStyle.Fill;
                embossMainUserControl.Height = docked_control.Height;
                embossMainUserControl.Width = docked_control.Width;
                docked_control.Controls.Add(embossMainUserControl);
            }
        }

        /// <summary>
        /// Returns true only when the brush library exists and holds at least one brush. Otherwise
        /// it shows one of three messages and returns false: brush files are not recognised, the
        /// brushes folder is empty, or the folder is missing.
        /// </summary>
        private bool ValidateIfBrushesExist()
        {
            if (RhinoEmbossPlugIn.ThePlugIn.BrushLibrary == null || RhinoEmbossPlugIn.ThePlugIn.BrushLibrary.Brushes == null || !RhinoEmbossPlugIn.ThePlugIn.BrushLibrary.Brushes.Any())
            {
                // The folder contents decide which message is shown, but false is returned in
                // every case.
                if (Directory.Exists(RhinoEmbossPlugIn.ThePlugIn.BrushesFolder))
                {
                    string[] files = Directory.GetFiles(RhinoEmbossPlugIn.ThePlugIn.BrushesFolder);
                    if (files.Any())
                    {
                        System.Windows.Forms.DialogResult dlg_return = System.Windows.Forms.MessageBox.Show(StringResources.sFiles_in_brushes_folder_are_not_recognized_as_valid_brush_files_RhinoEmboss_wont_run);
                    }
                    else
                        System.Windows.Forms.MessageBox.Show(StringResources.sThere_are_no_brush_files_in_brushes_folder_RhinoEmboss_wont_run);

                    return false;
                }
                else 
                {
                    System.Windows.Forms.MessageBox.Show(StringResources.sThere_are_no_brush_files_folder_RhinoEmboss_wont_run);
                    return false;
                }
            }
            return true;
        }

 
    }
}
