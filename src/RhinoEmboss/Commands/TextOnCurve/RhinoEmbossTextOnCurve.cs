/*
 * Rhino command that first checks the licence, then opens the plugin panel and swaps whatever user
 * control it hosts for the text-on-curve control.
 */
using System.Linq;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input;
using RhinoEmboss.Kernel.Operations;
using RhinoEmboss.Kernel.Tools;
using RhinoEmboss.UI.Controls;
using Resources;

namespace RhinoEmboss.Commands.TextOnCurve
{
    /// <summary>
    /// Command for obtaining relief text from selected curve or curves.
    /// </summary>
    [System.Runtime.InteropServices.Guid("0e836fca-10cc-42cb-a4d8-c43fbefddd9f")]
    public class RhinoEmbossTextOnCurve : Command
    {
        /// <summary>
        /// Set by the constructor, so TheCommand returns the most recently created instance, or
        /// null before any exists.
        /// </summary>
        private static RhinoEmbossTextOnCurve theCommand;
        public RhinoEmbossTextOnCurve()
        {
            theCommand = this;
        }
        public static RhinoEmbossTextOnCurve TheCommand => theCommand;/// <returns>The command name as it appears on the Rhino command line.</returns>
        public override string EnglishName => StringResources.comRhinoEmbossTextOnCurve;
        public override string LocalName => StringResources.comRhinoEmbossTextOnCurve;

        /// <summary>
        /// RunCommand is the only method that must be overridden by a Command.
        /// </summary>
        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            RhinoEmbossPlugIn _plug = RhinoEmbossPlugIn.ThePlugIn;

            // An invalid licence shows the activation dialog and ends the command with Success
            // rather than Failure.
            if (!_plug.License.IsValid())
            {
                _plug.License.ShowActivationDialog();
                return Result.Success;
            }

            RhinoEmbossPlugIn.OpenPanel();

            RhinoEmbossControl _currentControl = RhinoEmbossControl.GetCurrentControl();
            if (_currentControl == null) return Result.Failure;

            RhinoEmbossUserControl _userControl = null;
            // Only the first child is treated as the active control, and the direct cast throws if
            // it is not a RhinoEmbossUserControl.
            if (_currentControl.Controls.Count > 0)
                _userControl = (RhinoEmbossUserControl)_currentControl.Controls[0];

            // The old control is killed before the new one is added, so the panel ends up hosting
            // one control. If the text-on-curve control is already showing, nothing changes and
            // Failure is returned.
            if (_userControl == null || _userControl.GetType() != typeof(UserControlTextOnCurve))
            {
                if (_userControl != null)
                    _userControl.KillControl(true);

                _currentControl.Controls.Add(new UserControlTextOnCurve());

                return Result.Success;
            }

            return Result.Failure;
        }
    }
}
