/*
 * Fills the title and labels from the plug-in when the form loads; the log button opens a log
 * dialog without closing this one.
 */
using System;
using System.Windows.Forms;

namespace RhinoEmboss.UI.Dialogs
{
    /// <summary>
    /// Shows the plug-in's name and version; the log button opens the log file.
    /// </summary>
    public partial class AboutDlg : Form
    {
        public AboutDlg()
        {
            InitializeComponent();
        }

        private void OnDialogLoad(object sender, EventArgs e)
        {
            Text = RhinoEmbossPlugIn.ThePlugIn.ApplicationName;
            NameLabel.Text = RhinoEmbossPlugIn.ThePlugIn.ApplicationName;
            VersionLabel.Text = RhinoEmbossPlugIn.ThePlugIn.ApplicationVersion;
        }

        private void OnLogClick(object sender, EventArgs e)
        {
            // Shown modeless with this form as owner, so both dialogs stay usable.
            new LogDialog().Show(this);
        }

        private void OnOkClick(object sender, EventArgs e)
        {
            Close();
        }
    }
}
