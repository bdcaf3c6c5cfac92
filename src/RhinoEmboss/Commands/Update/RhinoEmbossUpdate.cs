/*
 * Rhino command that tells the user whether a newer plug-in version is available, using state
 * already held on the plug-in singleton: IsServerThere, UpdaterNewVersion and UpdaterLinkDownload.
 * Whatever fills those values has to run before the command for its answer to be current. With no
 * server it offers to open a web page. With no version or no link it reports the install as
 * current. Otherwise it opens an update dialog with both values.
 */
using System;
using System.Windows.Forms;
using Rhino;
using Rhino.Commands;
using Rhino.UI;
using Resources;

namespace RhinoEmboss.Commands.Update
{
    [System.Runtime.InteropServices.Guid("afc15cb6-a592-4cc7-bf5c-904a238cf79a")]
    public class RhinoEmbossUpdate : Rhino.Commands.Command
    {
        /// <summary>
        /// Holds the most recently constructed command so Instance can return it; it stays null
        /// until the constructor has run once.
        /// </summary>
        private static RhinoEmbossUpdate _instance;

        public RhinoEmbossUpdate()
        {
            _instance = this;
        }

        public static RhinoEmbossUpdate Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return StringResources.comRhinoEmbossUpdate; }
        }

        public override string LocalName
        {
            // Returns the same resource string as EnglishName, so the localized and English
            // command names are always identical.
            get { return StringResources.comRhinoEmbossUpdate; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            if(!RhinoEmbossPlugIn.ThePlugIn.IsServerThere)
            {
                DialogResult dialogResult =
                    Dialogs.ShowMessageBox(
                        StringResources.sCan_not_connect_to_server_IXVANOR_Solutions_SL__If_your_computer_has_a_firewall_installed__please_disable_it_to_update__or_just_download_new_versions_from_www_ellevel_com__Do_you_want_to_visit_www_ellevel_com_,
                        StringResources.sRhinoEmboss, MessageBoxButtons.YesNo,
                        MessageBoxIcon.Asterisk);
                // Only Yes opens the page; No just closes the box, and either way the command ends
                // as Success without checking versions.
                if (dialogResult == DialogResult.Yes)
                {
                    // Runs the WebOpen command through the script engine; the second argument
                    // echoes the script to the command line.
                    bool visitWebSite = Rhino.RhinoApp.RunScript(@"_-WebOpen http://www.ellevel.com/", true);
                }
                return Result.Success;
            }
            // Both values are needed to build the dialog, so either one missing is treated as no
            // update available.
            if (string.IsNullOrEmpty(RhinoEmbossPlugIn.ThePlugIn.UpdaterNewVersion) ||
                string.IsNullOrEmpty(RhinoEmbossPlugIn.ThePlugIn.UpdaterLinkDownload))
            {
                RhinoApp.WriteLine(StringResources.sYou_have_installed_the_latest_version__Enjoy_);
                return Result.Success;
            }
            UpdateDlg updateDlg = new UpdateDlg(RhinoEmbossPlugIn.ThePlugIn.UpdaterNewVersion,
                                                RhinoEmbossPlugIn.ThePlugIn.UpdaterLinkDownload);
            // The dialog gets the main window as owner, and the command returns Success right
            // after Show.
            updateDlg.Show(RhinoApp.MainWindow());
            return Result.Success;
        }
    }
}
