/*
 * A dialog that emails the plug-in log file. On load, the address box is filled from the license
 * email. Clicking send builds a message whose server, sender, recipient, subject and body text
 * come from string-table entries, adds the user's address as reply-to and in the body, and
 * attaches the log file. It then sends over SMTP, shows either a success box or the exception
 * text, and closes the dialog in both cases.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
namespace RhinoEmboss.UI.Dialogs
{
    public class SendEmailDlg : Form
    {
        private IContainer components;
        private TextBox textBoxEmail;
        private Label labelEmail;
        private Button buttonSend;

        public SendEmailDlg()
        {
            InitializeComponent();
        }

        private void buttonSend_Click(object sender, EventArgs e)
        {
            // The typed address is not checked here; an address the mail classes reject throws
            // inside the try and ends in the error box.
            string userEmail = this.textBoxEmail.Text;

            try
            {
                using System.Net.Mail.MailMessage mail = new System.Net.Mail.MailMessage();
                using System.Net.Mail.SmtpClient SmtpServer =
                    new System.Net.Mail.SmtpClient(Resources.StringTable2.Get(25104));
                mail.From =
                    new System.Net.Mail.MailAddress(Resources.StringTable2.Get(25147));
                mail.To.Add(Resources.StringTable2.Get(25188));
                // The subject's format string receives the plug-in version, formatted with the
                // invariant culture.
                mail.Subject = string.Format(Resources.StringTable2.Get(25237),
                    RhinoEmbossPlugIn.ThePlugIn.Version.ToString(CultureInfo.InvariantCulture));
                mail.ReplyToList.Add(userEmail);
                mail.Body = string.Format(Resources.StringTable2.Get(25290),
                    userEmail);
                // Building the attachment opens the log file path, so a missing or locked file
                // also ends in the catch.
                System.Net.Mail.Attachment attachment = new System.Net.Mail.Attachment(RhinoEmbossPlugIn.ThePlugIn.LogFilePath);
                mail.Attachments.Add(attachment);
                SmtpServer.Port = 587;
                SmtpServer.Credentials = new System.Net.NetworkCredential(Resources.StringTable2.Get(25147),
                    Resources.StringTable2.Get(25309));

                // Send blocks the dialog's thread until the server accepts the message or the call
                // fails.
                SmtpServer.Send(mail);

                MessageBox.Show(Resources.StringTable2.Get(25326),
                    Resources.StringTable2.Get(3365),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                // ex.ToString() includes the exception type, message and stack trace in the shown
                // text.
                string message = string.Format(Resources.StringTable2.Get(25423), ex.ToString());
                MessageBox.Show(message,
                    Resources.StringTable2.Get(3365),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
            // Close runs after both the success and the error path, so the dialog is shown once
            // per send attempt.
            Close();
        }

        private void SendEmailDlg_Load(object sender, EventArgs e)
        {
            // The license email is only a default; the user can edit it before clicking send.
            this.textBoxEmail.Text = RhinoEmbossPlugIn.ThePlugIn.License.Email;
        }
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

        /// <summary>
        /// Lays out the text box, label and button, takes their names and texts from the string
        /// table, and loads the icon from the form's resources. It also wires the Click and Load
        /// handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(SendEmailDlg));
            this.textBoxEmail = new TextBox();
            this.labelEmail = new Label();
            this.buttonSend = new Button();
            this.SuspendLayout();
            //
            // textBoxEmail
            //
            this.textBoxEmail.Location = new System.Drawing.Point(12, 32);
            this.textBoxEmail.Name = Resources.StringTable2.Get(25494);
            this.textBoxEmail.Size = new System.Drawing.Size(317, 20);
            this.textBoxEmail.TabIndex = 0;
            //
            // labelEmail
            //
            this.labelEmail.AutoSize = true;
            this.labelEmail.Location = new System.Drawing.Point(13, 13);
            this.labelEmail.Name = Resources.StringTable2.Get(9904);
            this.labelEmail.Size = new System.Drawing.Size(316, 13);
            this.labelEmail.TabIndex = 1;
            this.labelEmail.Text = Resources.StringTable2.Get(25511);
            //
            // buttonSend
            //
            this.buttonSend.Location = new System.Drawing.Point(352, 13);
            this.buttonSend.Name = Resources.StringTable2.Get(25649);
            this.buttonSend.Size = new System.Drawing.Size(75, 39);
            this.buttonSend.TabIndex = 2;
            this.buttonSend.Text = Resources.StringTable2.Get(25670);
            this.buttonSend.UseVisualStyleBackColor = true;
            this.buttonSend.Click += this.buttonSend_Click;
            //
            // SendEmailDlg
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(436, 64);
            this.Controls.Add(this.buttonSend);
            this.Controls.Add(this.labelEmail);
            this.Controls.Add(this.textBoxEmail);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = Resources.StringTable2.Get(25679);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = Resources.StringTable2.Get(25704);
            this.Load += this.SendEmailDlg_Load;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
