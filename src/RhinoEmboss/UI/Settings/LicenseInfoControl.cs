/*
 * Shows the plug-in's license details and licensing actions in a settings panel. The constructor
 * first fills the labels with localized titles and "not available" placeholders. Loading the
 * control, closing the license manager dialog and releasing a license all call AddLicenseInfoToUI.
 * That method reads the plug-in's shared license object and sets the user fields, the license
 * type, a status message and whether the release button is visible.
 */
using System;
using System.Windows.Forms;
using Resources;

namespace RhinoEmboss.UI.Settings
{
    public partial class LicenseInfoControl : UserControl
    {
        public LicenseInfoControl()
        {
            InitializeComponent();
            // SetupUi has to run after InitializeComponent, because it sets Text on controls that
            // InitializeComponent creates.
            SetupUi();
        }

        private void SetupUi()
        {
            m_group.Text = StringResources.sUser_Information;
            m_username_title.Text = StringResources.sUser_Name;
            m_phone_title.Text = StringResources.sPhone;
            m_type_title.Text = StringResources.sLicenseType;
            m_status_title.Text = StringResources.sLicenseStatus;
            m_email_title.Text = StringResources.sEmail;
            m_country_title.Text = StringResources.sCountry;
            m_organization_title.Text = StringResources.sOrganization;
            // These placeholders remain until AddLicenseInfoToUI replaces them when the control
            // loads.
            m_username.Text = StringResources.sNot_Available;
            m_organization.Text = StringResources.sNot_Available;
            m_type.Text = StringResources.sNot_Available;
            m_status.Text = StringResources.sNot_Available;
            m_email.Text = StringResources.sNot_Available;
            m_country.Text = StringResources.sNot_Available;
            m_phone.Text = StringResources.sNot_Available;
            m_license_manager.Text = StringResources.sLicenseManager;
            m_button_release_license.Text = StringResources.sReleaseLicense;
        }


        /// <summary>
        /// Add license info to UI
        /// </summary>
        public void AddLicenseInfoToUI()
        {
            m_username.Text = RhinoEmbossPlugIn.ThePlugIn.License.UserName;
            m_organization.Text = RhinoEmbossPlugIn.ThePlugIn.License.Company;
            m_email.Text = RhinoEmbossPlugIn.ThePlugIn.License.Email;
            m_phone.Text = RhinoEmbossPlugIn.ThePlugIn.License.Phone;

            // The license stores the country as a value that GetCountryName turns into a display
            // name.
            m_country.Text = Kernel.License.License.GetCountryName(RhinoEmbossPlugIn.ThePlugIn.License.Country);
            string statusText = string.Empty;

            if (RhinoEmbossPlugIn.ThePlugIn.License.IsValid())
            {
                // This branch does not set m_type, so the label keeps its current text.
                if (RhinoEmbossPlugIn.ThePlugIn.License.IsUsingRhinoGoldLicense)
                {
                    statusText = StringResources.sRhinoEmboss_License;
                    m_button_release_license.Visible = false;
                }
                else if (RhinoEmbossPlugIn.ThePlugIn.License.IsEvaluation())
                {
                    statusText = string.Format(StringResources.sYour_evaluation_license_is_valid___0__days_remaining, RhinoEmbossPlugIn.ThePlugIn.License.RemainingDays());
                    if (RhinoEmbossPlugIn.ThePlugIn.License.IsEvaluation())
                    {
                        m_type.Text = StringResources.sEvaluation_version;
                    }
                    m_button_release_license.Visible = false;
                }
                else
                {
                    statusText = StringResources.sYour_license_is_running__Enjoy_RhinoEmboss_;
                    // Set type
                    if (RhinoEmbossPlugIn.ThePlugIn.License.IsCommercial())
                    {
                        m_type.Text = StringResources.sCommercial_License;
                    }
                    if (RhinoEmbossPlugIn.ThePlugIn.License.IsEducational())
                    {
                        m_type.Text = StringResources.sEducational_License;
                    }
                    if (RhinoEmbossPlugIn.ThePlugIn.License.IsLabSchool())
                    {
                        m_type.Text = StringResources.sLabSchool_License;
                    }
                    if (RhinoEmbossPlugIn.ThePlugIn.License.IsNotForResale())
                    {
                        m_type.Text = StringResources.sNFRVersion;
                    }
                    if (RhinoEmbossPlugIn.ThePlugIn.License.IsEvaluation())
                    {
                        m_type.Text = StringResources.sEvaluation_License;
                    }
                    m_button_release_license.Visible = true;
                }
                // This check runs after the three branches above, so it hides the release button
                // even when the commercial branch has just made it visible.
                if (RhinoEmbossPlugIn.ThePlugIn.License.IsZooLicense)
                {
                    m_button_release_license.Visible = false;
                }
            }
            else
            {
                m_button_release_license.Visible = false;
                m_type.Text = StringResources.sNot_Available;

                // Any other problem value reaches the default case and leaves statusText empty,
                // which clears the status label.
                switch (RhinoEmbossPlugIn.ThePlugIn.License.LicenseProblem)
                {
                    case Kernel.License.LicenseProblems.LicenseExpired:
                        statusText = StringResources.sYour_evaluation_license_is_expired__Please_contact_to_support_ellevel_com_to_extend_it_;
                        break;
                    case Kernel.License.LicenseProblems.LicenseInvalidProductKey:
                        statusText = StringResources.sLicenseInfoControl_AddLicenseInfoToUI_Your_Product_Key_is_invalid__Please_contact_to_support_ellevel_com_to_extend_it_;
                        break;
                    case Kernel.License.LicenseProblems.LicenseNeedsToBeActivated:
                        statusText = StringResources.sYour_license_is_not_activated__Please_click_on_License_Manager_to_activate_it_;
                        break;
                    default:
                        break;
                }
            }
            m_status.Text = statusText;
        }

        private void license_button_Click(object sender, EventArgs e)
        {
            // Each click builds a new dialog around the plug-in's shared license object.
            var dlg = new RhinoEmboss.License.LicenseSetupDlg(RhinoEmbossPlugIn.ThePlugIn.License);
            if (!dlg.Visible)
            {
                // The dialog is shown modally and owned by Rhino's main window. The result is
                // ignored, and the panel is refreshed after the dialog closes in every case.
                var dialog_result = dlg.ShowDialog(Rhino.RhinoApp.MainWindow());
            }
            AddLicenseInfoToUI();
        }

        private void release_license_button_Click(object sender, EventArgs e)
        {
            string error;
            // ReleaseLicense reports success as its return value and puts failure text in error.
            // The message box shows either the released notice or that error text.
            MessageBox.Show(RhinoEmbossPlugIn.ThePlugIn.License.ReleaseLicense(out error) ? StringResources.sYour_license_has_been_released : error, StringResources.sRhinoEmboss);
            // Refreshing the panel afterward shows the license state after the release attempt,
            // whether it succeeded or failed.
            AddLicenseInfoToUI();
        }

        private void LicenseInfoControl_Load(object sender, EventArgs e)
        {
            // Loading the control fills the fields with live license data in place of the
            // placeholders set in SetupUi.
            AddLicenseInfoToUI();
        }
    }
}
