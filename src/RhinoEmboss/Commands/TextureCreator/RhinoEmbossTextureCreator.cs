/*
 * Runs the texture creator command: without a valid license it shows the activation dialog and
 * stops. Otherwise it opens the plug-in panel and, unless a TextureCreatorUserControl is already
 * the panel's first control, kills the control found there and adds a new
 * TextureCreatorUserControl. It fails when no panel control is found or when the texture creator
 * is already shown.
 */
using Rhino;
using Rhino.Commands;
using Resources;
using RhinoEmboss.UI.Controls;

namespace RhinoEmboss.Commands.TextureCreator
{
    [System.Runtime.InteropServices.Guid("5c767ab3-2645-4f6b-9d78-6163d5a75b65")]
    public class RhinoEmbossTextureCreator : Command
    {
        /// <summary>
        /// Set by every construction, so TheCommand returns the most recently created instance, or
        /// null before any exists.
        /// </summary>
        private static RhinoEmbossTextureCreator _instance;

        public RhinoEmbossTextureCreator()
        {
            _instance = this;
        }

        ///<summary>The only instance of the RhinoEmbossTextureCreator command.</summary>
        public static RhinoEmbossTextureCreator TheCommand
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return StringResources.comRhinoEmbossTextureCreator; }
        }

        public override string LocalName
        {
            get { return StringResources.comRhinoEmbossTextureCreator; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            if (!RhinoEmbossPlugIn.ThePlugIn.License.IsValid())
            {
                RhinoEmbossPlugIn.ThePlugIn.License.ShowActivationDialog();
                // Reported as a success although no control is added.
                return Result.Success;
            }
            RhinoEmbossPlugIn.OpenPanel();

            var rhinoEmbossControl = RhinoEmbossControl.GetCurrentControl();
            if (rhinoEmbossControl == null)
                return Result.Failure;

            RhinoEmbossUserControl control = null;
            if (rhinoEmbossControl.Controls.Count > 0)
                control = (RhinoEmbossUserControl) rhinoEmbossControl.Controls[0];

            // The first child of the panel control is taken as the one shown, and only its exact
            // type counts, not a subclass.
            if (control == null || control.GetType() != typeof(TextureCreatorUserControl))
            {
                if (control != null)
                    control.KillControl(true);

                rhinoEmbossControl.Controls.Add(new TextureCreatorUserControl());
                return Result.Success;
            }

            return Result.Failure;
        }
    }
}
