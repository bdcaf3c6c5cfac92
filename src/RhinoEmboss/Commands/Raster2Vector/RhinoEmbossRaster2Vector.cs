/*
 * A Rhino command that, once the license is valid, opens the plugin panel and shows a
 * raster-to-vector control in it. Any other control in the panel's first slot is killed and
 * replaced, and the command fails if that control is already present or the panel cannot be found.
 */
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Resources;
using RhinoEmboss.UI;
using RhinoEmboss.UI.Controls;
using System;
using System.Windows.Forms;

namespace RhinoEmboss.Commands.Raster2Vector
{
    [System.Runtime.InteropServices.Guid("520F8AE9-E74F-494D-8358-7D57E8A4402B")]
    public class RhinoEmbossRaster2Vector : Command
    {
        private static RhinoEmbossRaster2Vector _instance;

        /// <summary>
        /// Each construction overwrites the static field, so TheCommand returns the most recently
        /// created instance.
        /// </summary>
        public RhinoEmbossRaster2Vector()
        {
            _instance = this;
        }

        ///<summary>The only instance of the RhinoEmbossRaster2Vector command.</summary>
        public static RhinoEmbossRaster2Vector TheCommand
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return StringResources.comRhinoEmbossRaster2Vector;}
        }

        public override string LocalName
        {
            get { return StringResources.comRhinoEmbossRaster2Vector; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // Without a valid license, the activation dialog is shown and the command still
            // reports Success without touching the panel.
            if (!RhinoEmbossPlugIn.ThePlugIn.License.IsValid())
            {
                RhinoEmbossPlugIn.ThePlugIn.License.ShowActivationDialog();
                return Result.Success;
            }
            // Open the rhinoEmboss default panel
            RhinoEmbossPlugIn.OpenPanel();

            // Get rhinemboss panel control
            var rhinoEmbossControl = RhinoEmbossControl.GetCurrentControl();
            if (rhinoEmbossControl == null)
                return Result.Failure;

            //  get the actual user control it any
            RhinoEmbossUserControl control = null;
            // Only the first child is inspected, and the cast throws if that child is not a
            // RhinoEmbossUserControl.
            if (rhinoEmbossControl.Controls.Count > 0)
                control = (RhinoEmbossUserControl) rhinoEmbossControl.Controls[0];


            // The exact type comparison means a subclass of RasterToVectorUserControl would also
            // be replaced. When the control is already shown, nothing changes and Failure is
            // returned.
            if (control == null || control.GetType() != typeof(RasterToVectorUserControl))
            {
                // Remove the already plugged comtrol
                if (control != null)
                    control.KillControl(true);
                
                // Otherwise add the resoure manager
                rhinoEmbossControl.Controls.Add(new RasterToVectorUserControl());
                return Result.Success;
            }

            // Got the resoue user control, just return failure
            return Result.Failure;
        }
    }
}
