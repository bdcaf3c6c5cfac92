/*
 * Rhino command that opens the license setup dialog for the plug-in's License object without
 * blocking Rhino. One dialog is kept in a field and reused across runs.
 */
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace RhinoEmboss.License
{
    [System.Runtime.InteropServices.Guid("3f698dfa-0ef2-4715-922a-ae5e82b9fa5b")]
    public class AlsatiaLicenseSetup : Rhino.Commands.Command
    {
        #region Fields
        private LicenseSetupDlg dlg;
        #endregion

        public AlsatiaLicenseSetup() { }

        public override string EnglishName
        {
            get { return global::Resources.StringResources.comRhinoEmbossLicense; }
        }

        public override string LocalName
        {
            get { return global::Resources.StringResources.comRhinoEmbossLicense; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // A closed form is disposed, so it is dropped and rebuilt. A live but hidden form is
            // shown again, and a visible one is left as it is.
            if (dlg != null)
            {
                if (dlg.IsDisposed)
                {
                    dlg = null;
                }
            }
            if (dlg == null)
            {
                dlg = new LicenseSetupDlg(RhinoEmbossPlugIn.ThePlugIn.License);
            }
            if (!dlg.Visible)
            {
                dlg.Show(RhinoApp.MainWindow());
            }
            return Result.Success;
        }
    }
}
