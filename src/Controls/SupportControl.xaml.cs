/*
 * Collects a support request and hands it to EmailRoutines.SendEmailSupport. Each edit of the
 * subject or message hides the sent notice and enables Send only while both are non-blank; edits
 * to the name, e-mail and contact boxes are not watched.
 */
using System.Windows;
using System.Windows.Controls;

namespace DraneLia.Controls
{
    /// <summary>
    /// The support request form, sent by e-mail.
    /// </summary>
    public partial class SupportControl : UserControl
    {
        public SupportControl()
        {
            InitializeComponent();

            this.txtSubject.TextChanged += TextBox_TextChanged;
            this.txtMessage.TextChanged += TextBox_TextChanged;
            this.btnSend.Click += BtnSend_Click;
        }

        private void BtnSend_Click(object sender, RoutedEventArgs e)
        {
            // The notice becomes visible only once this call returns without throwing.
            EmailRoutines.SendEmailSupport(this.txtName.Text, this.txtEmail.Text, this.txtContact.Text, this.txtSubject.Text, this.txtMessage.Text);

            this.textBlockState.Visibility = Visibility.Visible;
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Hiding the notice on any edit keeps it from standing for text changed after the
            // send.
            this.textBlockState.Visibility = Visibility.Collapsed;
            this.ValidateInput();
        }

        private bool ValidateInput()
        {
            // Whitespace-only fields count as empty, so Send stays disabled, as the XAML starts it.
            bool canSend = (string.IsNullOrWhiteSpace(this.txtSubject.Text) == false
                   && string.IsNullOrWhiteSpace(this.txtMessage.Text) == false);

            this.btnSend.IsEnabled = canSend;

            return canSend;
        }
    }
}
