/*
 * Drives the license setup dialog through three layouts: product-key entry, registration fields,
 * and activation. RefreshLicenseState reads the shared license object and chooses a step, and
 * ShowStep resizes the form and toggles its groups. Radio, text and key handlers write user input
 * back to the license and refresh the state. The isInitialized flag is raised around programmatic
 * control changes so that their change events return early. Online activation runs on
 * backgroundWorker, and OnActivationCompleted can fall back to web activation with a computer key
 * typed in by hand.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using Rhino;

using RhinoEmboss.Kernel.Tools;

using Resources;


namespace RhinoEmboss.License
{
  public partial class LicenseSetupDlg : Form
  {
    // Automatic Layout Form Size
    private void RefreshLicenseState()
    {
      // When the license is not usable, only step 0 (product key) is shown. Otherwise the
      // registration fields are loaded, and the form moves to step 2 only when they are complete.
      if (IsLicenseUsable())
      {
        if (license.IsValid())
        {
          if (!license.IsEvaluation())
          {
            // isInitialized is raised so that checking productKeyRadio here does not run
            // OnSaveOnCuChecked, which would save a setting and call this method again.
            isInitialized = true;
            productKeyRadio.Checked = true;
            productKeyTextBox.Text = license.ProductKey;
            productKeyTextBox.Visible = true;
            productKeyLabel.Visible = true;
            // A valid non-evaluation license locks out the evaluation choice.
            evaluationRadio.Enabled = false;
            isInitialized = false;
          }
        }

        // Step 1 is shown first so the registration group is visible. The check below may then
        // widen it to step 2.
        ShowStep(1);

        // Registration Complete ?
        LoadLicenseFields();

        if (AreFieldsComplete())
        {
          ShowActivationStatus();

          ShowStep(2);
        }
        else
        {
          ShowStep(1);
        }
      }
      else
      {
        ShowStep(0);
      }
    }

    // Layout Form Size
    private void ShowStep(int iGroup)
    {
      // Steps are 0, 1 and 2, and each step shows everything the lower steps show. Any other value
      // leaves the layout unchanged. The form height grows per step: 225, 400, then 515.
      if (iGroup == 0)
      {
        Height = 225;
        userInfoGroup.Visible = false;
        activationGroup.Visible = false;
        activateButton.Visible = false;
      }

      if (iGroup == 1)
      {
        Height = 400;
        userInfoGroup.Visible = true;
        activationGroup.Visible = false;
        activateButton.Visible = false;
      }

      if (iGroup == 2)
      {
        Height = 515;
        // At step 2 the activation group reflects the license. A valid license hides both
        // activation buttons and widens the label to 340. Otherwise both buttons show and the
        // label narrows to 260 to make room for them.
        if (license.IsValid())
        {
          activationLabel.Text = StringResources.sYour_license_has_been_activated__Enjoy_RhinoEmboss_;
          stepPictureBox.Image = ImageResources.ICO_OK;
          activateButton.Visible = false;
          offlineActivationButton.Visible = false;
          activationLabel.Width = 340;
        }
        else
        {
          activationLabel.Text = StringResources.sPlease_click_on_Activate_button +
            StringTable2.GetString(19244);
          stepPictureBox.Image = ImageResources.ICO_KO;
          activateButton.Visible = true;
          offlineActivationButton.Visible = true;
          activationLabel.Width = 260;
        }

        userInfoGroup.Visible = true;
        activationGroup.Visible = true;
      }
    }

    // Display License Status Icon on Tab
    private bool IsLicenseUsable()
    {
      // The license check runs before the status queries. A license counts as usable when it is
      // either valid or still waiting for activation.
      string strId = license.CheckLicense();
      if (license.IsNeededToBeActivate() || license.IsValid())
      {
        iconPictureBox.Image = ImageResources.ICO_OK;
        return true;
      }
      else
      {
        // The watermark prompt for a product key is set only on the unusable path.
        productKeyTextBox.WatermarkText = StringResources.sPlease_type_your_Product_Key_here___;
        iconPictureBox.Image = ImageResources.ICO_KO;
        return false;
      }
    }

    // Group: Display License Status Info
    private void ShowActivationStatus()
    {
      // The buttons show only when the license is neither valid nor pending activation. The block
      // below hides them again in either of those states, so the two blocks never disagree.
      if (!license.IsValid())
      {
        if (!license.IsNeededToBeActivate())
        {
          activateButton.Visible = true;
          offlineActivationButton.Visible = true;
        }
      }

      if (license.IsValid() ||
          license.IsNeededToBeActivate())
      {
        stepPictureBox.Image = ImageResources.ICO_OK;
        activationLabel.Width = 340;
        activationLabel.Text = StringResources.sLicense_Activated__Enjoy_RhinoEmboss_;
        activationLabel.Font = new Font("Gadugi", 9, FontStyle.Bold);
        activateButton.Visible = false;
        offlineActivationButton.Visible = false;
      }
    }

    // Hide License Activation buttons
    private void HideActivationPanels()
    {
      // Only a valid license hides the buttons. Otherwise their visibility is left as it was.
      if (license.IsValid())
      {
        activateButton.Visible = false;
        offlineActivationButton.Visible = false;
      }
    }

    // Check if filled all Register fields
    private bool AreFieldsComplete()
    {
      // The banner is set to the failure icon first, so every early return leaves it showing
      // failure. Only a full pass switches it to OK.
      bannerPictureBox.Image = ImageResources.ICO_KO;

      if (string.IsNullOrEmpty(nameTextBox.Text))
      {
        return false;
      }
      if (string.IsNullOrEmpty(organizationTextBox.Text))
      {
        return false;
      }
      if (string.IsNullOrEmpty(emailTextBox.Text))
      {
        return false;
      }
      // The email test only requires an '@' and a '.' somewhere in the text, in any order. For
      // example, "a.b@c" passes.
      if (!emailTextBox.Text.Contains("@"))
      {
        return false;
      }
      if (!emailTextBox.Text.Contains("."))
      {
        return false;
      }
      
      if (string.IsNullOrEmpty(phoneTextBox.Text))
      {
        return false;
      }
      // SelectedIndex -1 means no country has been chosen.
      if (countryComboBox.SelectedIndex == -1)
      {
        return false;
      }

      bannerPictureBox.Image = ImageResources.ICO_OK;
      return true;
    }

    // Show the status label and hide the progress bar
    private void ShowActivatingLabel()
    {
      activationLabel.Visible = true;
      progressBar.Visible = false;
    }

    // Set registration data from the license
    private void LoadLicenseFields()
    {
      // The registration text boxes are assigned from the license. Their change handlers may run
      // and write the same values back.
      nameTextBox.Text = license.UserName;
      organizationTextBox.Text = license.Company;
      emailTextBox.Text = license.Email;
      phoneTextBox.Text = license.Phone;

      // Country Combo Box
      if (!string.IsNullOrEmpty(license.Country))
      {
        // If no combo entry's code matches countryName, the first entry (index 0) is selected.
        int iSelected = 0;

        for (int i = 0; i < countryComboBox.Items.Count; i++)
        {
          string strEntryCountry = countryComboBox.Items[i].ToString();
          // Each combo entry's display text is turned into a country code before it is compared.
          string strEntryCountryCode = RhinoEmboss.Kernel.License.License.GetCountryCode(strEntryCountry);

          if (strEntryCountryCode == countryName)
          {
            iSelected = i;
            break;
          }
        }

        countryComboBox.SelectedIndex = iSelected;
      }
    }

    // Build the web activation address, empty if any field is missing
    private string BuildLicenseInfo()
    {
      // The address is built one field at a time. For each field, the text so far is joined with
      // the next table template and formatted with further table strings and the field value.
      string strUrl = StringTable2.GetString(19257);

      // Any field equal to the empty string stops the build and returns an empty result. The
      // caller treats that as "cannot activate by web".
      if (license.ProductKey == string.Empty)
      {
        return string.Empty;
      }
      strUrl = string.Format(strUrl + StringTable2.GetString(19338), StringTable2.GetString(19355), license.ProductKey);

      if (license.UserName == string.Empty)
      {
        return string.Empty;
      }
      strUrl = string.Format(strUrl + StringTable2.GetString(19362), StringTable2.GetString(19383), StringTable2.GetString(19386), license.UserName);

      if (license.Company == string.Empty)
      {
        return string.Empty;
      }
      strUrl = string.Format(strUrl + StringTable2.GetString(19362), StringTable2.GetString(19383), StringTable2.GetString(19395), license.Company);

      if (license.Email == string.Empty)
      {
        return string.Empty;
      }
      strUrl = string.Format(strUrl + StringTable2.GetString(19362), StringTable2.GetString(19383), StringTable2.GetString(19410), license.Email);

      if (license.Phone == string.Empty)
      {
        return string.Empty;
      }
      strUrl = string.Format(strUrl + StringTable2.GetString(19362), StringTable2.GetString(19383), StringTable2.GetString(19419), license.Phone);

      if (license.Country == string.Empty)
      {
        return string.Empty;
      }
      strUrl = string.Format(strUrl + StringTable2.GetString(19362), StringTable2.GetString(19383), StringTable2.GetString(19430), license.Country);

      if (license.MachineID == string.Empty)
      {
        return string.Empty;
      }
      // MachineID is appended last, and only after every registration field has passed the check.
      strUrl = string.Format(strUrl + StringTable2.GetString(19362), StringTable2.GetString(19383), StringTable2.GetString(19445), license.MachineID);

      return strUrl;
    }

    // License activation finished
    private void OnActivationCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      // This handler can run off the UI thread. In that case ShowActivatingLabel is marshalled
      // with Invoke, and the else branch does the same two steps directly.
      if (InvokeRequired)
      {
        VoidCallback callback = new VoidCallback(ShowActivatingLabel);
        Invoke(callback);
      }
      else
      {
        activationLabel.Visible = true;
        progressBar.Visible = false;
      }

      HideActivationPanels();

      // A web fallback is offered only when activation left the license invalid but still pending
      // activation.
      if (!license.IsValid())
      {
        if (license.IsNeededToBeActivate())
        {
          if (MessageBox.Show(StringResources.sIs_not_possible_to_connect_to_IXVANOR_Solutions_Server__Do_you_want_to_activate_by_web_,
                              StringResources.sActivation_fail,
                              MessageBoxButtons.YesNo,
                              MessageBoxIcon.Question) == DialogResult.Yes)
          {
            string strUrl = BuildLicenseInfo();
            if (string.IsNullOrEmpty(strUrl))
            {
              MessageBox.Show(StringResources.sIs_not_possible_to_activate_the_license_by_web__Please_contact_to_support_ellevel_com,
                              StringResources.sRhinoEmboss);
            }
            else
            {
              // The activation address is opened with the system default handler. The user then
              // pastes the returned computer key into the prompt.
              Process.Start(strUrl);

              string strComputerKey = string.Empty;
              if (ShowComputerKeyDialog(StringResources.sRhinoEmboss, StringResources.sIntroduce_ComputerKey, ref strComputerKey) == DialogResult.OK)
              {
                // A key accepted with OK is stored on the license, and the whole dialog state is
                // recomputed from it.
                license.ComputerKey = strComputerKey;
                RefreshLicenseState();
              }
            }
          }
        }
      }
      else
      {
        stepPictureBox.Image = ImageResources.ICO_OK;
        activationLabel.Width = 340;
        activationLabel.Text = StringResources.sLicense_Activated__Enjoy_RhinoEmboss_;
        activationLabel.Font = new Font("Gadugi", 9, FontStyle.Bold);
      }

      // Both handlers are detached and the worker field is cleared, so the field is null after
      // every completed run.
      backgroundWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(OnActivationCompleted);
      backgroundWorker.DoWork -= new DoWorkEventHandler(OnActivateDoWork);
      backgroundWorker = null;
    }

    // Ask the user for the computer key
    private DialogResult ShowComputerKeyDialog(string strTitle, string strPrompt, ref string strValue)
    {
      // A modal input box is built in code. The OK and Cancel buttons close it through their
      // DialogResult values, and AcceptButton and CancelButton map Enter and Escape to them.
      Form form = new Form();
      Label label = new Label();
      TextBox textBox = new TextBox();
      Button buttonOk = new Button();
      Button buttonCancel = new Button();

      form.Text = strTitle;
      label.Text = strPrompt;
      textBox.Text = strValue;

      buttonOk.Text = StringResources.sOK;
      buttonCancel.Text = StringResources.sCancel;
      buttonOk.DialogResult = DialogResult.OK;
      buttonCancel.DialogResult = DialogResult.Cancel;

      label.SetBounds(9, 20, 372, 13);
      textBox.SetBounds(12, 36, 372, 20);
      buttonOk.SetBounds(228, 72, 75, 23);
      buttonCancel.SetBounds(309, 72, 75, 23);

      label.AutoSize = true;
      textBox.Anchor = textBox.Anchor | AnchorStyles.Right;
      buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

      form.ClientSize = new Size(396, 107);
      form.Controls.AddRange(new Control[] { label, textBox, buttonOk, buttonCancel });
      // The client width is at least 300, or the label's right edge plus 10 if that is wider.
      form.ClientSize = new Size(Math.Max(300, label.Right + 10), form.ClientSize.Height);
      form.FormBorderStyle = FormBorderStyle.FixedDialog;
      form.StartPosition = FormStartPosition.CenterScreen;
      form.MinimizeBox = false;
      form.MaximizeBox = false;
      form.AcceptButton = buttonOk;
      form.CancelButton = buttonCancel;

      // The Rhino main window owns the dialog. The text box contents are copied back to strValue
      // whatever the result, so callers must check for OK.
      DialogResult result = form.ShowDialog(RhinoApp.MainWindow());
      strValue = textBox.Text;
      return result;
    }

    // Background license activation
    private void OnActivateDoWork(object sender, DoWorkEventArgs e)
    {
      // This runs on the worker thread and calls only into the license, not into any control.
      license.ActivateLicense();
    }

    // Form load
    private void OnFormLoad(object sender, EventArgs e)
    {
      // The combo items must be filled before RefreshLicenseState, because LoadLicenseFields
      // searches them for the stored country.
      ApplyLocalizedText();
      PopulateComboItems();
      RefreshLicenseState();

      if (RhinoEmbossPlugIn.ThePlugIn.License.IsZooLicense)
      {
        // The Zoo radio is checked under the guard so that OnZooServerChecked does not save a
        // setting and close the form while it is loading.
        isInitialized = true;
        fullVersionRadio.Checked = true;
        productKeyTextBox.Visible = false;
        productKeyLabel.Visible = false;
        isInitialized = false;
      }

      // The flag is cleared at the end in every case, so user changes are handled from now on.
      isInitialized = false;
    }

    // Product key license selected
    private void OnSaveOnCuChecked(object sender, EventArgs e)
    {
      // CheckedChanged fires both for programmatic changes and for the radio losing its check.
      // Both are ignored here, so only a user choice of this radio acts.
      if (isInitialized)
      {
        return;
      }
      if (!productKeyRadio.Checked)
      {
        return;
      }

      productKeyTextBox.Visible = productKeyRadio.Checked;
      productKeyLabel.Visible = productKeyRadio.Checked;

      // The product-key choice is saved with Register.SaveOnCu before the state is refreshed.
      Register.SaveOnCu(StringTable2.GetString(19464), StringTable2.GetString(4939));
      RefreshLicenseState();
    }

    // Beta license selected
    private void OnBetaKeyChecked(object sender, EventArgs e)
    {
      if (isInitialized)
      {
        return;
      }
      if (!evaluationRadio.Checked)
      {
        return;
      }

      // The license gets the beta product key, and the key input is hidden because the user does
      // not type one.
      license.SetBetaProductKey();
      productKeyLabel.Visible = false;
      productKeyTextBox.Visible = false;
      RefreshLicenseState();
    }

    // Zoo server license selected
    private void OnZooServerChecked(object sender, EventArgs e)
    {
      if (isInitialized)
      {
        return;
      }
      if (!fullVersionRadio.Checked)
      {
        return;
      }

      // The Zoo choice is saved, and the user is told to restart Rhino. The dialog then closes
      // without refreshing the license.
      Register.SaveOnCu(StringTable2.GetString(19464), StringTable2.GetString(12244));
      MessageBox.Show(StringResources.sPlease_setup_the_Zoo_server_and_restart_Rhino,
                      StringResources.sRhinoEmboss,
                      MessageBoxButtons.OK);
      Close();
    }

    // Registration fields changed
    private void OnCompanyChanged(object sender, EventArgs e)
    {
      // Each keystroke writes the value into the license and re-evaluates completeness. The layout
      // switches between steps 1 and 2 as fields fill or empty.
      license.Company = organizationTextBox.Text;
      ShowStep(AreFieldsComplete() ? 2 : 1);
    }

    private void OnUserNameChanged(object sender, EventArgs e)
    {
      license.UserName = nameTextBox.Text;
      ShowStep(AreFieldsComplete() ? 2 : 1);
    }

    private void OnEmailChanged(object sender, EventArgs e)
    {
      license.Email = emailTextBox.Text;
      ShowStep(AreFieldsComplete() ? 2 : 1);
    }

    private void OnPhoneChanged(object sender, EventArgs e)
    {
      license.Phone = phoneTextBox.Text;
      ShowStep(AreFieldsComplete() ? 2 : 1);
    }

    // Product key typed
    private void OnProductKeyChanged(object sender, EventArgs e)
    {
      // Programmatic writes to the key box, such as the one in RefreshLicenseState, are ignored.
      if (isInitialized)
      {
        return;
      }

      string strKey = productKeyTextBox.Text;

      // Typing a key selects the product-key radio. The guard keeps OnSaveOnCuChecked from running
      // for this change.
      isInitialized = true;
      productKeyRadio.Checked = true;
      isInitialized = false;

      // The key is normalised before it is stored: it is upper-cased, one table string is replaced
      // by another, and three others are removed.
      strKey = strKey.ToUpper();
      strKey = strKey.Replace(StringTable2.GetString(19471), StringTable2.GetString(4939));
      strKey = strKey.Replace(StringTable2.GetString(19474), string.Empty);
      strKey = strKey.Replace(StringTable2.GetString(19477), string.Empty);
      strKey = strKey.Replace(StringTable2.GetString(19480), string.Empty);

      license.ProductKey = strKey;
      // The stored computer key is cleared whenever the product key changes.
      license.ComputerKey = string.Empty;
      RefreshLicenseState();
    }

    // Tab key on the company field
    private void OnCompanyKeyDown(object sender, KeyEventArgs e)
    {
      // Tab moves focus to organizationTextBox and is marked handled, which keeps the default
      // focus movement from running.
      if (e.KeyCode == Keys.Tab)
      {
        organizationTextBox.Focus();
        e.Handled = true;
      }
    }
  }
}
