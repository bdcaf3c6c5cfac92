namespace RhinoEmboss.License
{
    partial class LicenseSetupDlg
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicenseSetupDlg));
            this.styleManager = new DevComponents.DotNetBar.StyleManager(this.components);
            this.fullVersionRadio = new System.Windows.Forms.RadioButton();
            this.evaluationRadio = new System.Windows.Forms.RadioButton();
            this.productKeyRadio = new System.Windows.Forms.RadioButton();
            this.licenseTypeGroup = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.productKeyLabel = new DevComponents.DotNetBar.LabelX();
            this.productKeyTextBox = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.iconPictureBox = new System.Windows.Forms.PictureBox();
            this.userInfoGroup = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.bannerPictureBox = new System.Windows.Forms.PictureBox();
            this.phoneTextBox = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.phoneLabel = new DevComponents.DotNetBar.LabelX();
            this.countryComboBox = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.countryComboItem = new DevComponents.Editors.ComboItem();
            this.emailTextBox = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.organizationTextBox = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.nameTextBox = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.countryLabel = new DevComponents.DotNetBar.LabelX();
            this.emailLabel = new DevComponents.DotNetBar.LabelX();
            this.organizationLabel = new DevComponents.DotNetBar.LabelX();
            this.contactFormLabel = new DevComponents.DotNetBar.LabelX();
            this.nameLabel = new DevComponents.DotNetBar.LabelX();
            this.validator = new DevComponents.DotNetBar.Validator.SuperValidator();
            this.patternValidator = new DevComponents.DotNetBar.Validator.RegularExpressionValidator();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.highlighter = new DevComponents.DotNetBar.Validator.Highlighter();
            this.activateButton = new DevComponents.DotNetBar.ButtonX();
            this.cancelButton = new DevComponents.DotNetBar.ButtonX();
            this.nextButton = new DevComponents.DotNetBar.ButtonX();
            this.previousButton = new DevComponents.DotNetBar.ButtonX();
            this.activationGroup = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.offlineActivationButton = new DevComponents.DotNetBar.ButtonX();
            this.progressBar = new DevComponents.DotNetBar.Controls.ProgressBarX();
            this.activationLabel = new DevComponents.DotNetBar.LabelX();
            this.stepPictureBox = new System.Windows.Forms.PictureBox();
            this.licenseTypeGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.iconPictureBox)).BeginInit();
            this.userInfoGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bannerPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.activationGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.stepPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // styleManager
            // 
            this.styleManager.ManagerStyle = DevComponents.DotNetBar.eStyle.Metro;
            this.styleManager.MetroColorParameters = new DevComponents.DotNetBar.Metro.ColorTables.MetroColorGeneratorParameters(System.Drawing.Color.White, System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(142)))), ((int)(((byte)(0))))));
            // 
            // fullVersionRadio
            // 
            this.fullVersionRadio.AutoSize = true;
            this.fullVersionRadio.BackColor = System.Drawing.Color.Transparent;
            this.fullVersionRadio.Location = new System.Drawing.Point(16, 74);
            this.fullVersionRadio.Name = "evaluationVersionOptionButton";
            this.fullVersionRadio.Size = new System.Drawing.Size(44, 17);
            this.fullVersionRadio.TabIndex = 7;
            this.fullVersionRadio.Text = "I buy";
            this.fullVersionRadio.UseVisualStyleBackColor = false;
            this.fullVersionRadio.CheckedChanged += new System.EventHandler(this.OnZooServerChecked);
            // 
            // evaluationRadio
            // 
            this.evaluationRadio.AutoSize = true;
            this.evaluationRadio.BackColor = System.Drawing.Color.Transparent;
            this.evaluationRadio.Checked = true;
            this.evaluationRadio.Location = new System.Drawing.Point(16, 3);
            this.evaluationRadio.Name = "buyProductOptionButton";
            this.evaluationRadio.Size = new System.Drawing.Size(112, 17);
            this.evaluationRadio.TabIndex = 5;
            this.evaluationRadio.TabStop = true;
            this.evaluationRadio.Text = global::Resources.StringResources.sEvaluation_version;
            this.evaluationRadio.UseVisualStyleBackColor = false;
            this.evaluationRadio.CheckedChanged += new System.EventHandler(this.OnBetaKeyChecked);
            // 
            // productKeyRadio
            // 
            this.productKeyRadio.AutoSize = true;
            this.productKeyRadio.BackColor = System.Drawing.Color.Transparent;
            this.productKeyRadio.Location = new System.Drawing.Point(16, 26);
            this.productKeyRadio.Name = "productKeyOptionButton";
            this.productKeyRadio.Size = new System.Drawing.Size(132, 17);
            this.productKeyRadio.TabIndex = 6;
            this.productKeyRadio.Text = global::Resources.StringResources.sI_have_my_Product_Key;
            this.productKeyRadio.UseVisualStyleBackColor = false;
            this.productKeyRadio.CheckedChanged += new System.EventHandler(this.OnSaveOnCuChecked);
            // 
            // licenseTypeGroup
            // 
            this.licenseTypeGroup.CanvasColor = System.Drawing.SystemColors.Control;
            this.licenseTypeGroup.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.licenseTypeGroup.Controls.Add(this.productKeyLabel);
            this.licenseTypeGroup.Controls.Add(this.productKeyTextBox);
            this.licenseTypeGroup.Controls.Add(this.iconPictureBox);
            this.licenseTypeGroup.Controls.Add(this.evaluationRadio);
            this.licenseTypeGroup.Controls.Add(this.fullVersionRadio);
            this.licenseTypeGroup.Controls.Add(this.productKeyRadio);
            this.licenseTypeGroup.Location = new System.Drawing.Point(12, 12);
            this.licenseTypeGroup.Name = "productKeyGroupPanel";
            this.licenseTypeGroup.Size = new System.Drawing.Size(386, 120);
            this.licenseTypeGroup.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.licenseTypeGroup.Style.BackColorGradientAngle = 90;
            this.licenseTypeGroup.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.licenseTypeGroup.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.licenseTypeGroup.Style.BorderBottomWidth = 1;
            this.licenseTypeGroup.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.licenseTypeGroup.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.licenseTypeGroup.Style.BorderLeftWidth = 1;
            this.licenseTypeGroup.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.licenseTypeGroup.Style.BorderRightWidth = 1;
            this.licenseTypeGroup.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.licenseTypeGroup.Style.BorderTopWidth = 1;
            this.licenseTypeGroup.Style.CornerDiameter = 4;
            this.licenseTypeGroup.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.licenseTypeGroup.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.licenseTypeGroup.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.licenseTypeGroup.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.licenseTypeGroup.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.licenseTypeGroup.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.licenseTypeGroup.TabIndex = 9;
            this.licenseTypeGroup.Text = "groupPanel1";
            // 
            // productKeyLabel
            // 
            this.productKeyLabel.BackColor = System.Drawing.Color.Transparent;
            this.productKeyLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.productKeyLabel.Location = new System.Drawing.Point(14, 47);
            this.productKeyLabel.Name = "productKeyValidationTypeLabelX";
            this.productKeyLabel.Size = new System.Drawing.Size(38, 20);
            this.productKeyLabel.TabIndex = 11;
            this.productKeyLabel.Text = "*";
            this.productKeyLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.productKeyLabel.Visible = false;
            // 
            // productKeyTextBox
            // 
            this.productKeyTextBox.Border.Class = "TextBoxBorder";
            this.productKeyTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.productKeyTextBox.Location = new System.Drawing.Point(54, 48);
            this.productKeyTextBox.Name = "productKeyTextBoxX";
            this.productKeyTextBox.Size = new System.Drawing.Size(323, 20);
            this.productKeyTextBox.TabIndex = 10;
            this.productKeyTextBox.Visible = false;
            this.productKeyTextBox.TextChanged += new System.EventHandler(this.OnProductKeyChanged);
            // 
            // iconPictureBox
            // 
            this.iconPictureBox.BackColor = System.Drawing.Color.Transparent;
            this.iconPictureBox.Location = new System.Drawing.Point(355, 0);
            this.iconPictureBox.Name = "productKeyGroupPanelExitPictureBox";
            this.iconPictureBox.Size = new System.Drawing.Size(22, 22);
            this.iconPictureBox.TabIndex = 9;
            this.iconPictureBox.TabStop = false;
            this.iconPictureBox.Click += new System.EventHandler(this.CheckLicenseClick);
            // 
            // userInfoGroup
            // 
            this.userInfoGroup.CanvasColor = System.Drawing.SystemColors.Control;
            this.userInfoGroup.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.userInfoGroup.Controls.Add(this.bannerPictureBox);
            this.userInfoGroup.Controls.Add(this.phoneTextBox);
            this.userInfoGroup.Controls.Add(this.phoneLabel);
            this.userInfoGroup.Controls.Add(this.countryComboBox);
            this.userInfoGroup.Controls.Add(this.emailTextBox);
            this.userInfoGroup.Controls.Add(this.organizationTextBox);
            this.userInfoGroup.Controls.Add(this.nameTextBox);
            this.userInfoGroup.Controls.Add(this.countryLabel);
            this.userInfoGroup.Controls.Add(this.emailLabel);
            this.userInfoGroup.Controls.Add(this.organizationLabel);
            this.userInfoGroup.Controls.Add(this.contactFormLabel);
            this.userInfoGroup.Controls.Add(this.nameLabel);
            this.userInfoGroup.Location = new System.Drawing.Point(12, 144);
            this.userInfoGroup.Name = "licenseRegistrationGroupPanel";
            this.userInfoGroup.Size = new System.Drawing.Size(386, 184);
            this.userInfoGroup.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.userInfoGroup.Style.BackColorGradientAngle = 90;
            this.userInfoGroup.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.userInfoGroup.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.userInfoGroup.Style.BorderBottomWidth = 1;
            this.userInfoGroup.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.userInfoGroup.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.userInfoGroup.Style.BorderLeftWidth = 1;
            this.userInfoGroup.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.userInfoGroup.Style.BorderRightWidth = 1;
            this.userInfoGroup.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.userInfoGroup.Style.BorderTopWidth = 1;
            this.userInfoGroup.Style.CornerDiameter = 4;
            this.userInfoGroup.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.userInfoGroup.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.userInfoGroup.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.userInfoGroup.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.userInfoGroup.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.userInfoGroup.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.userInfoGroup.TabIndex = 10;
            this.userInfoGroup.Text = "groupPanel2";
            // 
            // bannerPictureBox
            // 
            this.bannerPictureBox.BackColor = System.Drawing.Color.Transparent;
            this.bannerPictureBox.Location = new System.Drawing.Point(355, 0);
            this.bannerPictureBox.Name = "registrationInformationExitPictureBox";
            this.bannerPictureBox.Size = new System.Drawing.Size(22, 22);
            this.bannerPictureBox.TabIndex = 82;
            this.bannerPictureBox.TabStop = false;
            // 
            // phoneTextBox
            // 
            this.phoneTextBox.Border.Class = "TextBoxBorder";
            this.phoneTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.phoneTextBox.Location = new System.Drawing.Point(87, 108);
            this.phoneTextBox.Name = "licenseRegistrationSerialTextBoxX";
            this.phoneTextBox.Size = new System.Drawing.Size(264, 20);
            this.phoneTextBox.TabIndex = 3;
            this.validator.SetValidator1(this.phoneTextBox, this.patternValidator);
            this.phoneTextBox.WatermarkText = global::Resources.StringResources.sPlease_type_your_phone_number;
            this.phoneTextBox.TextChanged += new System.EventHandler(this.OnPhoneChanged);
            this.phoneTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CountryComboKeyDown);
            // 
            // phoneLabel
            // 
            this.phoneLabel.BackColor = System.Drawing.Color.Transparent;
            this.phoneLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.phoneLabel.Location = new System.Drawing.Point(7, 106);
            this.phoneLabel.Name = "serialLabelX";
            this.phoneLabel.Size = new System.Drawing.Size(75, 20);
            this.phoneLabel.TabIndex = 80;
            this.phoneLabel.Text = "Serial:";
            // 
            // countryComboBox
            // 
            this.countryComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.countryComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.countryComboBox.FormattingEnabled = true;
            this.countryComboBox.ItemHeight = 14;
            this.countryComboBox.Items.AddRange(new object[] {
            this.countryComboItem});
            this.countryComboBox.Location = new System.Drawing.Point(87, 134);
            this.countryComboBox.Name = "countryCodeComboBoxEx";
            this.countryComboBox.Size = new System.Drawing.Size(264, 20);
            this.countryComboBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.countryComboBox.TabIndex = 4;
            this.countryComboBox.WatermarkText = global::Resources.StringResources.sPlease_select_your_country;
            this.countryComboBox.SelectedIndexChanged += new System.EventHandler(this.CountryComboSelectedIndexChanged);
            // 
            // emailTextBox
            // 
            this.emailTextBox.Border.Class = "TextBoxBorder";
            this.emailTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.emailTextBox.Location = new System.Drawing.Point(87, 81);
            this.emailTextBox.Name = "licenseRegistrationCountryTextBoxX";
            this.emailTextBox.Size = new System.Drawing.Size(264, 20);
            this.emailTextBox.TabIndex = 2;
            this.validator.SetValidator1(this.emailTextBox, this.patternValidator);
            this.emailTextBox.WatermarkText = global::Resources.StringResources.sPlease_type_your_email;
            this.emailTextBox.TextChanged += new System.EventHandler(this.OnEmailChanged);
            this.emailTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ProductKeyTextBoxKeyDown);
            // 
            // organizationTextBox
            // 
            this.organizationTextBox.Border.Class = "TextBoxBorder";
            this.organizationTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.organizationTextBox.Location = new System.Drawing.Point(87, 55);
            this.organizationTextBox.Name = "licenseRegistrationEmailTextBoxX";
            this.organizationTextBox.Size = new System.Drawing.Size(264, 20);
            this.organizationTextBox.TabIndex = 1;
            this.validator.SetValidator1(this.organizationTextBox, this.patternValidator);
            this.organizationTextBox.WatermarkText = global::Resources.StringResources.sPlease_type_your_organization;
            this.organizationTextBox.TextChanged += new System.EventHandler(this.OnCompanyChanged);
            this.organizationTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.NameTextBoxKeyDown);
            // 
            // nameTextBox
            // 
            this.nameTextBox.Border.Class = "TextBoxBorder";
            this.nameTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.nameTextBox.Location = new System.Drawing.Point(87, 29);
            this.nameTextBox.Name = "licenseRegistrationOrganizationTextBoxX";
            this.nameTextBox.Size = new System.Drawing.Size(264, 20);
            this.nameTextBox.TabIndex = 0;
            this.validator.SetValidator1(this.nameTextBox, this.patternValidator);
            this.nameTextBox.WatermarkText = global::Resources.StringResources.sPlease_type_your_name;
            this.nameTextBox.TextChanged += new System.EventHandler(this.OnUserNameChanged);
            this.nameTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnCompanyKeyDown);
            // 
            // countryLabel
            // 
            this.countryLabel.BackColor = System.Drawing.Color.Transparent;
            this.countryLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.countryLabel.Location = new System.Drawing.Point(8, 132);
            this.countryLabel.Name = "countryCodeLabelX";
            this.countryLabel.Size = new System.Drawing.Size(74, 20);
            this.countryLabel.TabIndex = 14;
            this.countryLabel.Text = "Country Code:";
            // 
            // emailLabel
            // 
            this.emailLabel.BackColor = System.Drawing.Color.Transparent;
            this.emailLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.emailLabel.Location = new System.Drawing.Point(7, 80);
            this.emailLabel.Name = "emailLabelX";
            this.emailLabel.Size = new System.Drawing.Size(75, 20);
            this.emailLabel.TabIndex = 12;
            this.emailLabel.Text = "Email:";
            // 
            // organizationLabel
            // 
            this.organizationLabel.BackColor = System.Drawing.Color.Transparent;
            this.organizationLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.organizationLabel.Location = new System.Drawing.Point(7, 54);
            this.organizationLabel.Name = "orgLabelX";
            this.organizationLabel.Size = new System.Drawing.Size(75, 20);
            this.organizationLabel.TabIndex = 10;
            this.organizationLabel.Text = "Organization:";
            // 
            // contactFormLabel
            // 
            this.contactFormLabel.BackColor = System.Drawing.Color.Transparent;
            this.contactFormLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.contactFormLabel.Location = new System.Drawing.Point(7, 2);
            this.contactFormLabel.Name = "fullNameLabelX";
            this.contactFormLabel.Size = new System.Drawing.Size(344, 20);
            this.contactFormLabel.TabIndex = 0;
            this.contactFormLabel.Text = "Fullname:";
            // 
            // nameLabel
            // 
            this.nameLabel.BackColor = System.Drawing.Color.Transparent;
            this.nameLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.nameLabel.Location = new System.Drawing.Point(7, 28);
            this.nameLabel.Name = "serialLabelX";
            this.nameLabel.Size = new System.Drawing.Size(75, 20);
            this.nameLabel.TabIndex = 0;
            this.nameLabel.Text = "LabelX1";
            // 
            // validator
            // 
            this.validator.ContainerControl = this;
            this.validator.ErrorProvider = this.errorProvider;
            this.validator.Highlighter = this.highlighter;
            this.validator.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
            // 
            // patternValidator
            // 
            this.patternValidator.ErrorMessage = "The field {0} is not a valid {1} control.";
            this.patternValidator.HighlightColor = DevComponents.DotNetBar.Validator.eHighlightColor.Red;
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            this.errorProvider.Icon = ((System.Drawing.Icon)(resources.GetObject("errorProvider1.Icon")));
            // 
            // highlighter
            // 
            this.highlighter.ContainerControl = this;
            this.highlighter.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
            // 
            // activateButton
            // 
            this.activateButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.activateButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.activateButton.Location = new System.Drawing.Point(273, 3);
            this.activateButton.Name = "licenseRegistrationOkButtonX";
            this.activateButton.Size = new System.Drawing.Size(77, 35);
            this.activateButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.activateButton.TabIndex = 0;
            this.activateButton.Text = "OK";
            this.activateButton.Visible = false;
            this.activateButton.Click += new System.EventHandler(this.ConnectClick);
            // 
            // cancelButton
            // 
            this.cancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            this.cancelButton.Image = global::Resources.ImageResources.ICO_BUTTON_HELP;
            this.cancelButton.Location = new System.Drawing.Point(86, 447);
            this.cancelButton.Name = "licenseRegistrationCancelButtonX";
            this.cancelButton.Size = new System.Drawing.Size(33, 35);
            this.cancelButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.cancelButton.TabIndex = 71;
            this.cancelButton.Click += new System.EventHandler(this.CheckAccessClick);
            // 
            // nextButton
            // 
            this.nextButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.nextButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.nextButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            this.nextButton.Image = global::Resources.ImageResources.ICO_BUTTON_CANCEL;
            this.nextButton.Location = new System.Drawing.Point(49, 447);
            this.nextButton.Name = "licenseRegistrationHelpButtonX";
            this.nextButton.Size = new System.Drawing.Size(33, 35);
            this.nextButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.nextButton.TabIndex = 70;
            this.nextButton.Click += new System.EventHandler(this.OkClick);
            // 
            // previousButton
            // 
            this.previousButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.previousButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.previousButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            this.previousButton.Image = global::Resources.ImageResources.ICO_BUTTON_OK;
            this.previousButton.Location = new System.Drawing.Point(12, 447);
            this.previousButton.Name = "licenseRegistrationDebugButtonX";
            this.previousButton.Size = new System.Drawing.Size(33, 35);
            this.previousButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.previousButton.TabIndex = 69;
            this.previousButton.Click += new System.EventHandler(this.CancelClick);
            // 
            // activationGroup
            // 
            this.activationGroup.CanvasColor = System.Drawing.SystemColors.Control;
            this.activationGroup.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.activationGroup.Controls.Add(this.offlineActivationButton);
            this.activationGroup.Controls.Add(this.progressBar);
            this.activationGroup.Controls.Add(this.activationLabel);
            this.activationGroup.Controls.Add(this.stepPictureBox);
            this.activationGroup.Controls.Add(this.activateButton);
            this.activationGroup.Location = new System.Drawing.Point(13, 334);
            this.activationGroup.Name = "licenseRegistrationDebugGroupPanel";
            this.activationGroup.Size = new System.Drawing.Size(385, 107);
            this.activationGroup.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.activationGroup.Style.BackColorGradientAngle = 90;
            this.activationGroup.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.activationGroup.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.activationGroup.Style.BorderBottomWidth = 1;
            this.activationGroup.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.activationGroup.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.activationGroup.Style.BorderLeftWidth = 1;
            this.activationGroup.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.activationGroup.Style.BorderRightWidth = 1;
            this.activationGroup.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.activationGroup.Style.BorderTopWidth = 1;
            this.activationGroup.Style.CornerDiameter = 4;
            this.activationGroup.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.activationGroup.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.activationGroup.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.activationGroup.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.activationGroup.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.activationGroup.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.activationGroup.TabIndex = 72;
            this.activationGroup.Text = "groupPanel1";
            this.activationGroup.Visible = false;
            // 
            // offlineActivationButton
            // 
            this.offlineActivationButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.offlineActivationButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.offlineActivationButton.Location = new System.Drawing.Point(273, 44);
            this.offlineActivationButton.Name = "registerOnlineButtonX";
            this.offlineActivationButton.Size = new System.Drawing.Size(77, 35);
            this.offlineActivationButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.offlineActivationButton.TabIndex = 86;
            this.offlineActivationButton.Text = "Register";
            this.offlineActivationButton.Click += new System.EventHandler(this.OfflineActivationClick);
            // 
            // progressBar
            // 
            this.progressBar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.progressBar.Location = new System.Drawing.Point(13, 9);
            this.progressBar.Name = "registerOnlineProgressBarX1";
            this.progressBar.ProgressType = DevComponents.DotNetBar.eProgressItemType.Marquee;
            this.progressBar.Size = new System.Drawing.Size(254, 23);
            this.progressBar.TabIndex = 85;
            this.progressBar.TextVisible = true;
            this.progressBar.Visible = false;
            // 
            // activationLabel
            // 
            this.activationLabel.BackColor = System.Drawing.Color.Transparent;
            this.activationLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.activationLabel.Location = new System.Drawing.Point(7, 3);
            this.activationLabel.Name = "registerOnlineLabelX";
            this.activationLabel.Size = new System.Drawing.Size(260, 35);
            this.activationLabel.TabIndex = 84;
            this.activationLabel.Text = "Fast Register Online";
            this.activationLabel.TextAlignment = System.Drawing.StringAlignment.Center;
            this.activationLabel.WordWrap = true;
            // 
            // stepPictureBox
            // 
            this.stepPictureBox.BackColor = System.Drawing.Color.Transparent;
            this.stepPictureBox.Location = new System.Drawing.Point(354, 0);
            this.stepPictureBox.Name = "registerOnlinePictureBox";
            this.stepPictureBox.Size = new System.Drawing.Size(22, 22);
            this.stepPictureBox.TabIndex = 83;
            this.stepPictureBox.TabStop = false;
            // 
            // LicenseSetupDlg
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(410, 484);
            this.Controls.Add(this.activationGroup);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.nextButton);
            this.Controls.Add(this.previousButton);
            this.Controls.Add(this.userInfoGroup);
            this.Controls.Add(this.licenseTypeGroup);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LicenseSetupDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Emboss Text License Setup";
            this.Load += new System.EventHandler(this.OnFormLoad);
            this.licenseTypeGroup.ResumeLayout(false);
            this.licenseTypeGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.iconPictureBox)).EndInit();
            this.userInfoGroup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bannerPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.activationGroup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.stepPictureBox)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
