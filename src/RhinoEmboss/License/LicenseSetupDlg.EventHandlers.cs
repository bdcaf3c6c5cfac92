namespace RhinoEmboss.License
{
    using System;
    using System.Windows.Forms;
    using System.ComponentModel;

    using DevComponents.DotNetBar;
    using DevComponents.DotNetBar.Controls;

    using Resources;

   public partial  class LicenseSetupDlg : System.Windows.Forms.Form
    {
        #region Windows Forms Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void NameTextBoxKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Tab moves focus to the email box. Handled stops the default tab handling.
            if (e != null)
            {
                if (e.KeyCode.Equals(Keys.Tab))
                {
                    emailTextBox.Focus();
                    e.Handled = true;
                }
            }
        }

        private void ProductKeyTextBoxKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e != null)
            {
                // Recherche si la touche sélectionnée est la touche tabulation
                if (e.KeyCode.Equals(Keys.Tab))
                {
                    // Tab from the product key jumps to the phone box.
                    phoneTextBox.Focus();

                    e.Handled = true;
                }
            }
        }

        private void CountryComboKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e != null)
            {
                // Recherche si la touche sélectionnée est la touche tabulation
                if (e.KeyCode.Equals(Keys.Tab))
                {
                    // Tab on the country box keeps focus on that box.
                    countryComboBox.Focus();

                    e.Handled = true;
                }
            }
        }

        private void CountryComboSelectedIndexChanged(object sender, System.EventArgs e)
        {
            int i = countryComboBox.SelectedIndex;
            // SelectedIndex is -1 when nothing is selected.
            if (i < 0)
                return;
            string country = countryComboBox.Items[i].ToString();

            // On va chercher le code du pays corespondant à la sélection de
            // l'utilisateur
            string country_code = RhinoEmboss.Kernel.License.License.GetCountryCode(country);
            // If the country has no code, license.Country and the shown step are left unchanged.
            if (!string.IsNullOrEmpty(country_code))
            {
                license.Country = country_code;

                // Step 2 is shown only when every field is complete; otherwise step 1.
                ShowStep(AreFieldsComplete() ? 2 : 1);
            }
        }

        private void CheckLicenseClick(object sender, System.EventArgs e)
        {
            if (license != null)
            {
                string result = license.CheckLicense();

                DialogResult x = System.Windows.Forms.MessageBox.Show(license.LicenseProblem.ToString());
                
                DialogResult x2 = System.Windows.Forms.MessageBox.Show(license.ProductKey);
            }
        }

        private void ConnectClick(object sender, System.EventArgs e)
        {
            // While backgroundWorker is set, a click only asks for cancellation. A new worker
            // starts only when the field is null again.
            if (backgroundWorker != null)
            {
                backgroundWorker.CancelAsync();
                return;
            }

            backgroundWorker = new BackgroundWorker();

            // Handlers are attached before RunWorkerAsync so the completion event cannot be
            // missed.
            backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnActivationCompleted);
            backgroundWorker.DoWork += new DoWorkEventHandler(OnActivateDoWork);
            // This must be true, or CancelAsync on a later click throws InvalidOperationException.
            backgroundWorker.WorkerSupportsCancellation = true;

            activationLabel.Visible = false;
            progressBar.Visible = true;
            progressBar.Text = StringResources.sConnecting_to_IXVANOR_Solutions_Server___;

            backgroundWorker.RunWorkerAsync();
        }

        private void CancelClick(object sender, System.EventArgs e)
        {
            this.Close();
        }

        private void OkClick(object sender, System.EventArgs e)
        {
            this.Close();
        }

        private void OfflineActivationClick(object sender, System.EventArgs e)
        {
            OffLineDlg OffLine_Dlg = new OffLineDlg(this.license);
            DialogResult dlgResult = OffLine_Dlg.ShowDialog();
            // This runs after the modal dialog closes, whatever it returned.
            RefreshLicenseState();
        }

        private void CheckAccessClick(object sender, System.EventArgs e)
        {
            bool opened = LocalizedScriptRunner.RunLocalizedScript(StringResources.s9_IXVANOR_Solutions___Home_Page);
        }

        #endregion
    }
}
