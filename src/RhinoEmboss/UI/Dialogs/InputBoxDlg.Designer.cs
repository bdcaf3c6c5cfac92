using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using DevComponents.DotNetBar.Metro.ColorTables;

using Resources;

namespace RhinoEmboss.UI.Dialogs
{
    partial class InputBoxDlg
    {
        private System.ComponentModel.IContainer components;
        private PanelEx MainPanel;
        private LabelX TopicLabel;
        private TextBoxX InputBox;
        private ButtonX OkButtonX;
        private ButtonX CancelButtonX;
        private StyleManager ColorStyleManager;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InputBoxDlg));
            MainPanel = new PanelEx();
            TopicLabel = new LabelX();
            InputBox = new TextBoxX();
            OkButtonX = new ButtonX();
            CancelButtonX = new ButtonX();
            ColorStyleManager = new StyleManager(components);
            MainPanel.SuspendLayout();
            SuspendLayout();
            // 
            // MainPanel
            // 
            MainPanel.CanvasColor = SystemColors.Control;
            MainPanel.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
            MainPanel.Controls.Add(TopicLabel);
            MainPanel.Controls.Add(InputBox);
            MainPanel.Controls.Add(OkButtonX);
            MainPanel.Controls.Add(CancelButtonX);
            MainPanel.Dock = DockStyle.Fill;
            MainPanel.Location = new Point(0, 0);
            MainPanel.Name = StringTable2.GetString(5361);
            MainPanel.Size = new Size(288, 72);
            MainPanel.Style.Alignment = StringAlignment.Center;
            MainPanel.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
            MainPanel.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
            MainPanel.Style.Border = eBorderType.SingleLine;
            MainPanel.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
            MainPanel.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            MainPanel.Style.GradientAngle = 90;
            MainPanel.TabIndex = 0;
            // 
            // TopicLabel
            // 
            TopicLabel.BackgroundStyle.CornerType = eCornerType.Square;
            TopicLabel.Location = new Point(13, 7);
            TopicLabel.Name = StringTable2.GetString(28242);
            TopicLabel.Size = new Size(272, 23);
            TopicLabel.TabIndex = 61;
            TopicLabel.Text = StringTable2.GetString(28242);
            // 
            // InputBox
            // 
            InputBox.Border.Class = StringTable2.GetString(5609);
            InputBox.Border.CornerType = eCornerType.Square;
            InputBox.Location = new Point(13, 35);
            InputBox.Name = StringTable2.GetString(28257);
            InputBox.Size = new Size(210, 20);
            InputBox.TabIndex = 60;
            InputBox.TextChanged += new System.EventHandler(OnInputTextChanged);
            InputBox.KeyDown += new KeyEventHandler(OnInputKeyDown);
            // 
            // OkButtonX
            // 
            OkButtonX.AccessibleRole = AccessibleRole.PushButton;
            OkButtonX.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            OkButtonX.ColorTable = eButtonColor.Flat;
            OkButtonX.Image = ImageResources.ICO_BUTTON_OK;
            OkButtonX.Location = new Point(229, 32);
            OkButtonX.Margin = new Padding(3, 2, 3, 2);
            OkButtonX.Name = StringTable2.GetString(9088);
            OkButtonX.Size = new Size(22, 26);
            OkButtonX.Style = eDotNetBarStyle.StyleManagerControlled;
            OkButtonX.TabIndex = 58;
            OkButtonX.Click += new System.EventHandler(OnOkClick);
            // 
            // CancelButtonX
            // 
            CancelButtonX.AccessibleRole = AccessibleRole.PushButton;
            CancelButtonX.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            CancelButtonX.ColorTable = eButtonColor.Flat;
            CancelButtonX.Image = ImageResources.ICO_BUTTON_CANCEL;
            CancelButtonX.Location = new Point(257, 32);
            CancelButtonX.Margin = new Padding(3, 2, 3, 2);
            CancelButtonX.Name = StringTable2.GetString(8969);
            CancelButtonX.Size = new Size(22, 26);
            CancelButtonX.Style = eDotNetBarStyle.StyleManagerControlled;
            CancelButtonX.TabIndex = 59;
            CancelButtonX.Click += new System.EventHandler(OnCancelClick);
            // 
            // ColorStyleManager
            // 
            ColorStyleManager.ManagerStyle = eStyle.Office2010Silver;
            ColorStyleManager.MetroColorParameters = new MetroColorGeneratorParameters(Color.White, Color.FromArgb(237, 142, 0));
            // 
            // InputBoxDlg
            // 
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(288, 72);
            Controls.Add(MainPanel);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = (Icon)resources.GetObject(StringTable2.GetString(112));
            MaximizeBox = false;
            MinimizeBox = false;
            Name = StringTable2.GetString(28276);
            StartPosition = FormStartPosition.CenterScreen;
            Load += new System.EventHandler(OnDialogLoad);
            MainPanel.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
