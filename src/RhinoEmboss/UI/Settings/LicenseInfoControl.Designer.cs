namespace RhinoEmboss.UI.Settings
{
    partial class LicenseInfoControl
    {
        private System.ComponentModel.IContainer components = null;
        private DevComponents.DotNetBar.ButtonX m_license_manager;
        private DevComponents.DotNetBar.ButtonX m_button_release_license;
        private DevComponents.DotNetBar.Controls.GroupPanel m_group;
        private DevComponents.DotNetBar.LabelX m_type;
        private DevComponents.DotNetBar.LabelX m_type_title;
        private DevComponents.DotNetBar.LabelX m_status;
        private DevComponents.DotNetBar.LabelX m_status_title;
        private DevComponents.DotNetBar.LabelX m_country;
        private DevComponents.DotNetBar.LabelX m_country_title;
        private DevComponents.DotNetBar.LabelX m_phone;
        private DevComponents.DotNetBar.LabelX m_phone_title;
        private DevComponents.DotNetBar.LabelX m_email;
        private DevComponents.DotNetBar.LabelX m_organization;
        private DevComponents.DotNetBar.LabelX m_username;
        private DevComponents.DotNetBar.LabelX m_email_title;
        private DevComponents.DotNetBar.LabelX m_organization_title;
        private DevComponents.DotNetBar.LabelX m_username_title;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.m_license_manager = new DevComponents.DotNetBar.ButtonX();
            this.m_button_release_license = new DevComponents.DotNetBar.ButtonX();
            this.m_group = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.m_type = new DevComponents.DotNetBar.LabelX();
            this.m_type_title = new DevComponents.DotNetBar.LabelX();
            this.m_status = new DevComponents.DotNetBar.LabelX();
            this.m_status_title = new DevComponents.DotNetBar.LabelX();
            this.m_country = new DevComponents.DotNetBar.LabelX();
            this.m_country_title = new DevComponents.DotNetBar.LabelX();
            this.m_phone = new DevComponents.DotNetBar.LabelX();
            this.m_phone_title = new DevComponents.DotNetBar.LabelX();
            this.m_email = new DevComponents.DotNetBar.LabelX();
            this.m_organization = new DevComponents.DotNetBar.LabelX();
            this.m_username = new DevComponents.DotNetBar.LabelX();
            this.m_email_title = new DevComponents.DotNetBar.LabelX();
            this.m_organization_title = new DevComponents.DotNetBar.LabelX();
            this.m_username_title = new DevComponents.DotNetBar.LabelX();
            this.m_group.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_license_manager
            // 
            this.m_license_manager.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.m_license_manager.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_license_manager.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.m_license_manager.Location = new System.Drawing.Point(521, 260);
            this.m_license_manager.Name = "m_license_manager";
            this.m_license_manager.Size = new System.Drawing.Size(151, 30);
            this.m_license_manager.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
            this.m_license_manager.TabIndex = 42;
            this.m_license_manager.Click += new System.EventHandler(this.license_button_Click);
            // 
            // m_button_release_license
            // 
            this.m_button_release_license.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.m_button_release_license.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_button_release_license.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.m_button_release_license.Location = new System.Drawing.Point(364, 260);
            this.m_button_release_license.Name = "m_button_release_license";
            this.m_button_release_license.Size = new System.Drawing.Size(151, 30);
            this.m_button_release_license.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
            this.m_button_release_license.TabIndex = 41;
            this.m_button_release_license.Click += new System.EventHandler(this.release_license_button_Click);
            // 
            // m_group
            // 
            this.m_group.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.m_group.CanvasColor = System.Drawing.SystemColors.Control;
            this.m_group.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
            this.m_group.Controls.Add(this.m_type);
            this.m_group.Controls.Add(this.m_type_title);
            this.m_group.Controls.Add(this.m_status);
            this.m_group.Controls.Add(this.m_status_title);
            this.m_group.Controls.Add(this.m_country);
            this.m_group.Controls.Add(this.m_country_title);
            this.m_group.Controls.Add(this.m_phone);
            this.m_group.Controls.Add(this.m_phone_title);
            this.m_group.Controls.Add(this.m_email);
            this.m_group.Controls.Add(this.m_organization);
            this.m_group.Controls.Add(this.m_username);
            this.m_group.Controls.Add(this.m_email_title);
            this.m_group.Controls.Add(this.m_organization_title);
            this.m_group.Controls.Add(this.m_username_title);
            this.m_group.Location = new System.Drawing.Point(3, 3);
            this.m_group.Name = "m_group";
            this.m_group.Size = new System.Drawing.Size(670, 251);
            this.m_group.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.m_group.Style.BackColorGradientAngle = 90;
            this.m_group.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.m_group.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.m_group.Style.BorderBottomWidth = 1;
            this.m_group.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.m_group.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.m_group.Style.BorderLeftWidth = 1;
            this.m_group.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.m_group.Style.BorderRightWidth = 1;
            this.m_group.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.m_group.Style.BorderTopWidth = 1;
            this.m_group.Style.CornerDiameter = 4;
            this.m_group.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.m_group.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.m_group.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.m_group.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.m_group.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_group.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_group.TabIndex = 40;
            // 
            // m_type
            // 
            this.m_type.BackColor = System.Drawing.Color.Transparent;
            this.m_type.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_type.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_type.Location = new System.Drawing.Point(135, 113);
            this.m_type.Name = "m_type";
            this.m_type.Size = new System.Drawing.Size(487, 16);
            this.m_type.TabIndex = 40;
            this.m_type.WordWrap = true;
            // 
            // m_type_title
            // 
            this.m_type_title.BackColor = System.Drawing.Color.Transparent;
            this.m_type_title.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_type_title.Location = new System.Drawing.Point(12, 113);
            this.m_type_title.Name = "m_type_title";
            this.m_type_title.Size = new System.Drawing.Size(92, 16);
            this.m_type_title.TabIndex = 39;
            this.m_type_title.WordWrap = true;
            // 
            // m_status
            // 
            this.m_status.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.m_status.BackColor = System.Drawing.Color.Transparent;
            this.m_status.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_status.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_status.Location = new System.Drawing.Point(135, 138);
            this.m_status.Name = "m_status";
            this.m_status.Size = new System.Drawing.Size(520, 75);
            this.m_status.TabIndex = 38;
            this.m_status.TextLineAlignment = System.Drawing.StringAlignment.Near;
            this.m_status.WordWrap = true;
            // 
            // m_status_title
            // 
            this.m_status_title.BackColor = System.Drawing.Color.Transparent;
            this.m_status_title.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_status_title.Location = new System.Drawing.Point(12, 138);
            this.m_status_title.Name = "m_status_title";
            this.m_status_title.Size = new System.Drawing.Size(92, 16);
            this.m_status_title.TabIndex = 37;
            this.m_status_title.WordWrap = true;
            // 
            // m_country
            // 
            this.m_country.BackColor = System.Drawing.Color.Transparent;
            this.m_country.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_country.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_country.Location = new System.Drawing.Point(135, 91);
            this.m_country.Name = "m_country";
            this.m_country.Size = new System.Drawing.Size(487, 16);
            this.m_country.TabIndex = 36;
            this.m_country.WordWrap = true;
            // 
            // m_country_title
            // 
            this.m_country_title.BackColor = System.Drawing.Color.Transparent;
            this.m_country_title.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_country_title.Location = new System.Drawing.Point(12, 91);
            this.m_country_title.Name = "m_country_title";
            this.m_country_title.Size = new System.Drawing.Size(92, 16);
            this.m_country_title.TabIndex = 35;
            this.m_country_title.WordWrap = true;
            // 
            // m_phone
            // 
            this.m_phone.BackColor = System.Drawing.Color.Transparent;
            this.m_phone.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_phone.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_phone.Location = new System.Drawing.Point(135, 69);
            this.m_phone.Name = "m_phone";
            this.m_phone.Size = new System.Drawing.Size(487, 16);
            this.m_phone.TabIndex = 34;
            this.m_phone.WordWrap = true;
            // 
            // m_phone_title
            // 
            this.m_phone_title.BackColor = System.Drawing.Color.Transparent;
            this.m_phone_title.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_phone_title.Location = new System.Drawing.Point(12, 69);
            this.m_phone_title.Name = "m_phone_title";
            this.m_phone_title.Size = new System.Drawing.Size(92, 16);
            this.m_phone_title.TabIndex = 33;
            this.m_phone_title.WordWrap = true;
            // 
            // m_email
            // 
            this.m_email.BackColor = System.Drawing.Color.Transparent;
            this.m_email.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_email.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_email.Location = new System.Drawing.Point(135, 47);
            this.m_email.Name = "m_email";
            this.m_email.Size = new System.Drawing.Size(487, 16);
            this.m_email.TabIndex = 32;
            this.m_email.WordWrap = true;
            // 
            // m_organization
            // 
            this.m_organization.BackColor = System.Drawing.Color.Transparent;
            this.m_organization.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_organization.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_organization.Location = new System.Drawing.Point(135, 25);
            this.m_organization.Name = "m_organization";
            this.m_organization.Size = new System.Drawing.Size(487, 16);
            this.m_organization.TabIndex = 31;
            this.m_organization.WordWrap = true;
            // 
            // m_username
            // 
            this.m_username.BackColor = System.Drawing.Color.Transparent;
            this.m_username.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_username.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_username.Location = new System.Drawing.Point(135, 3);
            this.m_username.Name = "m_username";
            this.m_username.Size = new System.Drawing.Size(487, 16);
            this.m_username.TabIndex = 30;
            this.m_username.WordWrap = true;
            // 
            // m_email_title
            // 
            this.m_email_title.BackColor = System.Drawing.Color.Transparent;
            this.m_email_title.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_email_title.Location = new System.Drawing.Point(12, 47);
            this.m_email_title.Name = "m_email_title";
            this.m_email_title.Size = new System.Drawing.Size(92, 16);
            this.m_email_title.TabIndex = 28;
            this.m_email_title.WordWrap = true;
            // 
            // m_organization_title
            // 
            this.m_organization_title.BackColor = System.Drawing.Color.Transparent;
            this.m_organization_title.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_organization_title.Location = new System.Drawing.Point(12, 25);
            this.m_organization_title.Name = "m_organization_title";
            this.m_organization_title.Size = new System.Drawing.Size(114, 16);
            this.m_organization_title.TabIndex = 27;
            this.m_organization_title.WordWrap = true;
            // 
            // m_username_title
            // 
            this.m_username_title.BackColor = System.Drawing.Color.Transparent;
            this.m_username_title.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_username_title.Location = new System.Drawing.Point(12, 3);
            this.m_username_title.Name = "m_username_title";
            this.m_username_title.Size = new System.Drawing.Size(92, 16);
            this.m_username_title.TabIndex = 26;
            this.m_username_title.WordWrap = true;
            // 
            // LicenseInfoControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_license_manager);
            this.Controls.Add(this.m_button_release_license);
            this.Controls.Add(this.m_group);
            this.Name = "LicenseInfoControl";
            this.Size = new System.Drawing.Size(685, 451);
            this.Load += new System.EventHandler(this.LicenseInfoControl_Load);
            this.m_group.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
