/*
 * Asks the user for a single line of text. The caller sets Title, TopicText and, optionally, a
 * starting InputText before showing the form. Loading copies these into the controls, and each
 * edit copies the box back into InputText. OK or Return closes with DialogResult.OK only when the
 * text is not blank. Cancel closes with DialogResult.Cancel, after which the caller reads
 * InputText.
 */
using System;
using System.Windows.Forms;

using Resources;

namespace RhinoEmboss.UI.Dialogs
{
    public partial class InputBoxDlg : Form
    {
        #region Fields (3)

        /// <summary>
        /// Serves as both the starting value and the result the caller reads once the form closes.
        /// </summary>
        public string InputText = string.Empty;
        public string TopicText = string.Empty;
        public string Title = string.Empty;

        #endregion Fields

        #region Constructors (1)

        public InputBoxDlg()
        {
            InitializeComponent();
        }

        #endregion Constructors

        #region Methods (5)

        // Private Methods (5) 

        private void OnOkClick(object sender, System.EventArgs e)
        {
            // Whitespace-only input such as "   " is refused, and the dialog stays open.
            if (string.IsNullOrEmpty(InputText) || string.IsNullOrWhiteSpace(InputText))
            {
                MessageBox.Show(StringResources.sPlease_type_a_name);
                return;
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        private void OnDialogLoad(object sender, System.EventArgs e)
        {
            Text = Title;
            TopicLabel.Text = TopicText;

            // With an empty starting value, the box keeps its designer text.
            if (!string.IsNullOrEmpty(InputText))
            {
                // Setting Text raises TextChanged, which writes the same value back into
                // InputText.
                InputBox.Text = InputText;
            }

            InputBox.Focus();
        }

        private void OnInputTextChanged(object sender, System.EventArgs e)
        {
            InputText = InputBox.Text;
        }

        private void OnCancelClick(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Return applies the same blank-text check as the OK button.
        /// </summary>
        private void OnInputKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                if (string.IsNullOrEmpty(InputText) || string.IsNullOrWhiteSpace(InputText))
                {
                    MessageBox.Show(StringResources.sPlease_type_a_name);
                    return;
                }

                DialogResult = DialogResult.OK;
                Close();
            }
        }

        #endregion Methods
    }
}
