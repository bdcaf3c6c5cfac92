/*
 * Rhino command that shows the plug-in's about dialog without blocking Rhino, and keeps one dialog
 * alive across runs. The constructor stores the instance in a static field for the TheCommand
 * property. Each run first drops a dialog that has been disposed, then creates one if none is
 * held, and shows it only when it is not already on screen.
 */
using System;

using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using System.Runtime.InteropServices;

using System.Windows.Forms;
using DevComponents.DotNetBar;

using Resources;

namespace RhinoEmboss.Commands
{
    [Guid("0cd2d26b-d610-490f-8f5a-129a6d137702")]
    public class About : Command
    {
        #region Fields (2)

        /// <summary>
        /// Holds whichever About instance was constructed last.
        /// </summary>
        private static About theCommand;
        private RhinoEmboss.UI.Dialogs.AboutDlg aboutDialog;

        #endregion Fields

        #region Constructors (1)

        public About()
        {
            theCommand = this;
        }

        #endregion Constructors

        #region Properties (3)

        /// <summary>
        /// The only instance of the About command.
        /// </summary>
        public static About TheCommand
        {
            get { return theCommand; }
        }

        public override string EnglishName
        {
            get { return StringResources.comRhinoEmbossAbout; }
        }

        public override string LocalName
        {
            get { return StringResources.comRhinoEmbossAbout; }
        }

        #endregion Properties

        #region Methods (1)

        // Protected Methods (1) 

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // A modeless form that the user closes is disposed, so its reference cannot be shown
            // again and is cleared here.
            if (aboutDialog != null)
            {
                if (aboutDialog.IsDisposed)
                {
                    aboutDialog = null;
                }
            }

            if (aboutDialog == null)
            {
                aboutDialog =
                    new RhinoEmboss.UI.Dialogs.AboutDlg();
            }

            // Running the command while the dialog is open leaves it as it is.
            if (!aboutDialog.Visible)
            {
                // Rhino's main window becomes the owner, so the dialog stays above it.
                aboutDialog.Show(RhinoApp.MainWindow());
            }

            return Result.Success;
        }

        #endregion Methods
    }
}
