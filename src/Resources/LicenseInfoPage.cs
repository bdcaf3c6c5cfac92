/*
 * Hosts a license-information control as a Rhino options-dialog page, filling it once when the
 * page is built and resizing it with its parent.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Rhino.UI;

namespace Resources {
    internal class LicenseInfoPage : OptionsDialogPage
    {
        private readonly RhinoEmboss.UI.Settings.LicenseInfoControl licenseInfoControl = new RhinoEmboss.UI.Settings.LicenseInfoControl();
        public LicenseInfoPage()
            : base(StringTable2.GetString(3365))
        {
            // Filled only here; no other member of this page refreshes it.
            licenseInfoControl.AddLicenseInfoToUI();
        }

        public override Control PageControl { get { return licenseInfoControl; } }

        public override void OnCreateParent(IntPtr hwndParent)
        {
        }

        public override void OnSizeParent(int cx, int cy)
        {
            // Takes the parent's full size, so the control fills the page.
            licenseInfoControl.Height = cy;
            licenseInfoControl.Width = cx;
        }
    }
}
