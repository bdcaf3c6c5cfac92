/*
 * Helper types nested in the main emboss control. ExportContext carries a save dialog and its
 * owning control into a project-finished handler, which hides the progress bar and then writes the
 * finished bitmap to the chosen file or reports that nothing was saved. GeometryRecalcState
 * carries one geometry object into a handler with the DoWork signature that rebuilds it. The rest
 * are delegate types for setters that take one or two values and for parameterless actions.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;

using Rhino;
using Rhino.Display;
using Rhino.Geometry;

using Resources;

using RhinoEmboss.Kernel;
using RhinoEmboss.Kernel.Interfaces;
using RhinoEmboss.UI.Controls;

namespace RhinoEmboss.Commands.EmbossControls
{
    /// <summary>
    /// Main user control for emboss plugin
    /// </summary>
    public partial class RhinoEmbossMainUserControl : RhinoEmbossUserControl
    {
        #region Nested Types (9)

        private sealed class ExportContext
        {
            public SaveFileDialog SaveDialog;
            public RhinoEmbossMainUserControl Owner;

            /// <summary>
            /// Both SaveDialog and Owner must be set before this runs. The progress bar is reset
            /// first, so it is hidden even when no bitmap arrives.
            /// </summary>
            public void OnProjectFinished(object sender, ProjectFinishEventArgs e)
            {
                Owner.progressBar.Value = 0;
                Owner.progressBar.Visible = false;

                Bitmap img = e.Object as Bitmap;
                // A null result or one that is not a Bitmap shows the not-saved message and writes
                // no file.
                if (img == null)
                {
                    DialogResult result = MessageBox.Show(StringResources.sBitmap_not_saved, StringResources.sRhinoEmboss);
                    return;
                }

                // Saves to the path the user picked in SaveDialog.
                img.Save(SaveDialog.FileName);

                DialogResult result2 = MessageBox.Show(StringResources.sBitmap_saved_Succesfully, StringResources.sRhinoEmboss);
            }
        }

        private sealed class GeometryRecalcState
        {
            public IGeometricBased Geometry;

            /// <summary>
            /// Matches the BackgroundWorker DoWork signature. Geometry must be assigned before the
            /// work starts.
            /// </summary>
            public void OnBackgroundWork(object sender, DoWorkEventArgs e)
            {
                Geometry.UpdateGeometry();
            }
        }

        private delegate void IntSetter(int value);

        private delegate void BoolSetter(bool value);

        private delegate void ButtonBoolSetter(ButtonX button, bool value);

        private delegate void BoolPairSetter(bool value, bool value2);

        private delegate void ButtonColorSetter(Button button, Color color);

        private delegate void ControlAction();

        private delegate void SetProgressTextDelegate(string value);

        #endregion Nested Types
    }
}
