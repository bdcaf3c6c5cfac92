/*
 * Defines the Rhino command that opens help: it runs the localized help script from
 * StringResources through LocalizedScriptRunner and always reports success, whatever the script
 * does.
 */
using Rhino;
using Rhino.Commands;
using Resources;

namespace RhinoEmboss.Commands
{
    /// <summary>
    /// Rhino identifies the command by this Guid, so changing it makes Rhino treat it as a
    /// different command.
    /// </summary>
    [System.Runtime.InteropServices.Guid("34d19702-9f07-4e0c-bc29-00423cde609e")]
    public class RhinoEmbossHelp : Command
    {
        private static RhinoEmbossHelp _instance;

        public RhinoEmbossHelp()
        {
            // TheCommand returns null until Rhino has constructed the command.
            _instance = this;
        }

        ///<summary>The only instance of the RhinoEmbossHelp command.</summary>
        public static RhinoEmbossHelp TheCommand
        {
            get { return _instance; }
        }

        /// <summary>
        /// Both names use the same resource string, so the English and local command names are
        /// identical.
        /// </summary>
        public override string EnglishName
        {
            get { return StringResources.comRhinoEmbossHelp; }
        }

        public override string LocalName
        {
            get { return StringResources.comRhinoEmbossHelp; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            LocalizedScriptRunner.RunLocalizedScript(StringResources.sCommand_Help);
            return Result.Success;
        }
    }
}
