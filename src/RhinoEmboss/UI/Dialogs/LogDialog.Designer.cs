using System.Drawing;
using System.Windows.Forms;

using Resources;

namespace RhinoEmboss.UI.Dialogs
{
    partial class LogDialog
    {
        private System.ComponentModel.IContainer components;
        private TextBox LogTextBox;
        private Button SendButton;
        private Button CloseButton;
        private Button CopyButton;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LogDialog));
            LogTextBox = new TextBox();
            SendButton = new Button();
            CloseButton = new Button();
            CopyButton = new Button();
            SuspendLayout();
            // 
            // LogTextBox
            // 
            LogTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            LogTextBox.Location = new Point(12, 12);
            LogTextBox.Multiline = true;
            LogTextBox.Name = StringTable2.GetString(25494);
            LogTextBox.Size = new Size(445, 272);
            LogTextBox.TabIndex = 0;
            // 
            // SendButton
            // 
            SendButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            SendButton.Location = new Point(301, 290);
            SendButton.Name = StringTable2.GetString(25649);
            SendButton.Size = new Size(75, 23);
            SendButton.TabIndex = 1;
            SendButton.Text = StringTable2.GetString(25670);
            SendButton.UseVisualStyleBackColor = true;
            SendButton.Click += new System.EventHandler(OnSendClick);
            // 
            // CloseButton
            // 
            CloseButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            CloseButton.Location = new Point(382, 290);
            CloseButton.Name = StringTable2.GetString(28299);
            CloseButton.Size = new Size(75, 23);
            CloseButton.TabIndex = 2;
            CloseButton.Text = StringTable2.GetString(28322);
            CloseButton.UseVisualStyleBackColor = true;
            CloseButton.Click += new System.EventHandler(OnCloseClick);
            // 
            // CopyButton
            // 
            CopyButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            CopyButton.Location = new Point(220, 290);
            CopyButton.Name = StringTable2.GetString(28333);
            CopyButton.Size = new Size(75, 23);
            CopyButton.TabIndex = 3;
            CopyButton.Text = StringTable2.GetString(28354);
            CopyButton.UseVisualStyleBackColor = true;
            CopyButton.Click += new System.EventHandler(OnCopyClick);
            // 
            // LogDialog
            // 
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(469, 322);
            Controls.Add(CopyButton);
            Controls.Add(CloseButton);
            Controls.Add(SendButton);
            Controls.Add(LogTextBox);
            Icon = (Icon)resources.GetObject(StringTable2.GetString(112));
            Name = StringTable2.GetString(28363);
            StartPosition = FormStartPosition.CenterScreen;
            Text = StringTable2.GetString(28382);
            Load += new System.EventHandler(OnDialogLoad);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
