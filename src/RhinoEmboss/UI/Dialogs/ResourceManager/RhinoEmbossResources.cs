/*
 * Rhino command that shows the resources manager dialog modelessly, owned by Rhino's main window.
 * The dialog lives in an instance field and is reused while it is open. The static TheCommand
 * returns the last constructed command.
 */
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using System.Drawing.Drawing2D;

namespace RhinoEmboss.UI.Dialogs.ResourceManager
{
    [System.Runtime.InteropServices.Guid("2561fd99-fd9f-47ca-8dde-140ca7a041e7")]
    public class RhinoEmbossResources : Rhino.Commands.Command
    {
        static RhinoEmbossResources _theCommand;
        ResourcesManagerDlg dlg;

        public RhinoEmbossResources()
        {
            // Set in the constructor, so TheCommand stays null until a command object exists.
            _theCommand = this;
        }

        ///<summary>The only instance of the RhinoEmbossResources command.</summary>
        public static RhinoEmbossResources TheCommand
        {
            get { return _theCommand; }
        }

        public override string EnglishName
        {
            get { return global::Resources.StringResources.comRhinoEmbossResources; }
        }

        public override string LocalName
        {
            get { return global::Resources.StringResources.comRhinoEmbossResources; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // Modeless forms are disposed when closed, so a disposed dialog is replaced by a new
            // one. Calling Show only when the dialog is hidden keeps repeated runs from reopening
            // it.
            if (dlg != null)
            {
                if (dlg.IsDisposed)
                {
                    dlg = null;
                }
            }
            if (dlg == null)
            {
                dlg = new ResourcesManagerDlg();
            }
            if (!dlg.Visible)
            {
                dlg.Show(RhinoApp.MainWindow());
            }

            return Result.Success;
        }
    }
}
