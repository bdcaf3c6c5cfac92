/*
 * Declares a parameterless void delegate type, visible only within LicenseSetupDlg.
 */
using QlmLicenseLib;
using System.Windows.Forms;
using System.ComponentModel;

namespace RhinoEmboss.License
{
	/// <summary>
	/// LicenseSetupDlg 的摘要描述。
	/// </summary>
	public partial class LicenseSetupDlg : System.Windows.Forms.Form
	{
		#region Other Members
        private delegate void VoidCallback();
		#endregion
	}
}
