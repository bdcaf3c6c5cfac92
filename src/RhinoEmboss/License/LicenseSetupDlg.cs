/*
 * Holds the state and text setup for a three-step licensing dialog (license type, user
 * information, activation) built on DotNetBar controls. The constructor keeps the license object
 * and copies its country before calling InitializeComponent. ApplyLocalizedText then fills
 * captions and watermarks from StringResources; it writes straight into the control fields, so it
 * can only run once those controls exist.
 */
using System.ComponentModel;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using DevComponents.DotNetBar.Validator;
using DevComponents.Editors;

using RhinoEmboss.Kernel.License;
using Resources;

namespace RhinoEmboss.License
{
  /// <summary>
  /// License setup dialog,used for evaluation, registration and activation.
  /// </summary>
  public partial class LicenseSetupDlg : Form
  {
    /// <summary>
    /// Holds the country read from the license once, in the constructor.
    /// </summary>
    private readonly string countryName;
    private readonly RhinoEmboss.Kernel.License.License license;
    private BackgroundWorker backgroundWorker;
    /// <summary>
    /// Set to true on the constructor's first line, so it is already true while InitializeComponent
    /// builds the controls.
    /// </summary>
    private bool isInitialized;
    /// <summary>
    /// The component container used for the form's designer-created components.
    /// </summary>
    private IContainer components;
    private StyleManager styleManager;
    private RadioButton fullVersionRadio;
    private RadioButton evaluationRadio;
    private RadioButton productKeyRadio;
    private GroupPanel licenseTypeGroup;
    private GroupPanel userInfoGroup;
    private LabelX countryLabel;
    private LabelX emailLabel;
    private LabelX organizationLabel;
    private LabelX nameLabel;
    private ButtonX cancelButton;
    private ButtonX nextButton;
    private ButtonX previousButton;
    private TextBoxX nameTextBox;
    private SuperValidator validator;
    private ErrorProvider errorProvider;
    private Highlighter highlighter;
    private RegularExpressionValidator patternValidator;
    private TextBoxX emailTextBox;
    private TextBoxX organizationTextBox;
    private ComboBoxEx countryComboBox;
    private ComboItem countryComboItem;
    private TextBoxX phoneTextBox;
    private LabelX phoneLabel;
    private PictureBox iconPictureBox;
    private ButtonX activateButton;
    private PictureBox bannerPictureBox;
    private TextBoxX productKeyTextBox;
    private LabelX productKeyLabel;
    private GroupPanel activationGroup;
    private LabelX activationLabel;
    private PictureBox stepPictureBox;
    private ProgressBarX progressBar;
    private LabelX contactFormLabel;
    private ButtonX offlineActivationButton;

    /// <summary>
    /// Construction of License Setup dialog
    /// </summary>
    public LicenseSetupDlg(RhinoEmboss.Kernel.License.License lic)
    {
      // Set before InitializeComponent, so any handler that fires while the controls are being
      // built sees true.
      isInitialized = true;
      license = lic;
      // The license's Country is read only here; the field keeps this value for the dialog's
      // lifetime.
      countryName = lic.Country;

      // The control fields have no initializers, so they stay null until assigned; no control may
      // be touched before this call.
      InitializeComponent();
    }

    /// <summary>
    /// Launch localization.
    /// </summary>
    private void ApplyLocalizedText()
    {
      // Builds the window title from the product name and the license-setup caption, separated by
      // two spaces.
      Text = StringResources.sRhinoEmboss + "  " + StringResources.sLicense_Setup;
      // The three group captions label the step order: license type, then user information, then
      // activation.
      licenseTypeGroup.Text = StringResources.sStep_1___Select_license_type;
      userInfoGroup.Text = StringResources.sStep_2___User_Information;
      activationGroup.Text = StringResources.sStep_3___Activation;
      evaluationRadio.Text = StringResources.sEvaluation_version;
      productKeyRadio.Text = StringResources.sI_have_my_Product_Key;
      contactFormLabel.Text = StringResources.sPlease_fill_the_contact_form;
      nameLabel.Text = StringResources.sName;
      organizationLabel.Text = StringResources.sOrganization;
      emailLabel.Text = StringResources.sEmail;
      phoneLabel.Text = StringResources.sPhone;
      countryLabel.Text = StringResources.sCountry;
      // Watermarks are prompt texts that the boxes show while they are empty.
      nameTextBox.WatermarkText = StringResources.sPlease_type_your_name;
      organizationTextBox.WatermarkText = StringResources.sPlease_type_your_organization;
      emailTextBox.WatermarkText = StringResources.sPlease_type_your_email;
      phoneTextBox.WatermarkText = StringResources.sPlease_type_your_phone_number;
      countryComboBox.WatermarkText = StringResources.sPlease_select_your_country;
      activateButton.Text = StringResources.sActivate;
      offlineActivationButton.Text = StringResources.sOffline_Activation;
    }
  }
}
