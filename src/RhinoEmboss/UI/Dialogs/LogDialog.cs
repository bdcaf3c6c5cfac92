/*
 * Shows the plug-in's log file in a text box each time the form loads. Buttons copy the log to the
 * clipboard, open a send-email dialog, or close the form.
 */
using System;
using System.IO;
using System.Windows.Forms;

using Resources;

namespace RhinoEmboss.UI.Dialogs
{
    public partial class LogDialog : Form
    {
        #region Constructors (1)

        public LogDialog()
        {
            InitializeComponent();
        }

        #endregion Constructors

        #region Methods (4)

        // Private Methods (4) 

        private void OnSendClick(object sender, System.EventArgs e)
        {
            // Modal, so the log dialog waits until the email dialog closes.
            SendEmailDlg dlg = new SendEmailDlg();
            dlg.ShowDialog();
        }

        private void OnCloseClick(object sender, System.EventArgs e)
        {
            Close();
        }

        private void OnCopyClick(object sender, System.EventArgs e)
        {
            // Clearing first means an empty log leaves the clipboard empty instead of holding
            // older content. The message box appears in either case.
            Clipboard.Clear();
            if (LogTextBox.Text.Length > 0)
                Clipboard.SetText(LogTextBox.Text);
            MessageBox.Show(StringTable2.GetString(28394),
                            StringTable2.GetString(3365),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
        }

        private void OnDialogLoad(object sender, System.EventArgs e)
        {
            // A log file not written yet shows an empty log.
            string[] allLines = File.Exists(RhinoEmbossPlugIn.ThePlugIn.LogFilePath) ? File.ReadAllLines(RhinoEmbossPlugIn.ThePlugIn.LogFilePath) : new string[0];
            // Clearing first keeps a second load from appending a duplicate copy of the log.
            LogTextBox.Clear();
            foreach (string line in allLines)
            {
                // ReadAllLines removes the line breaks, so each line gets one back, including the
                // last line.
                LogTextBox.AppendText(line + Environment.NewLine);
            }
        }

        #endregion Methods
    }
}
