/*
 * Sends a support request as an HTML e-mail over SMTP, taking every connection detail from
 * application settings. SendEmailSupport reads host, port and credentials, builds the body from
 * the caller's fields and sends one message to a fixed support address. The sender display name
 * comes from the DisplayName setting, which Routines.SetUser fills from the stored user. Nothing
 * is returned: setup and send failures both go to Globals.RaiseException.
 */
using System;
using System.Net.Mail;
using System.Text;

namespace DraneLia
{
    public class EmailRoutines
    {
        public static void SendEmailSupport(string name, string email, string contact, string subjectLine, string message)
        {
            string emailHost = DraneLia.Properties.Settings.Default.EmailHost;
            int emailPort = DraneLia.Properties.Settings.Default.EmailPort;
            string emailUsername = DraneLia.Properties.Settings.Default.EmailUsername;
            string emailPassword = DraneLia.Properties.Settings.Default.EmailPassword;

            // The login name is also the From address, so EmailUsername must be a valid e-mail
            // address, or the MailAddress constructor throws and the outer catch reports it.
            string emailFromAddress = emailUsername; //Sender e-mail address.
            string emailFromDisplayName = DraneLia.Properties.Settings.Default.DisplayName;

            try
            {
                //Create SMTP client
                using SmtpClient emailClient = new SmtpClient();
                emailClient.Host = emailHost;
                
                emailClient.DeliveryMethod = SmtpDeliveryMethod.Network;
                emailClient.Port = emailPort;
                emailClient.Credentials = new System.Net.NetworkCredential(emailUsername, emailPassword);

                //Specify senders e-mail address.
                MailAddress emailFrom = new MailAddress(emailFromAddress, emailFromDisplayName);

                StringBuilder sb = new StringBuilder();
                
                // Line breaks come from the explicit <br> tags, because the newlines AppendLine
                // adds are collapsed when the body is rendered as HTML.
                sb.AppendLine("<html><body>");

                sb.AppendLine("Hi Support");
                sb.AppendLine("<br>");
                sb.AppendLine("<br>");
                sb.AppendLine("I require support on the DraneLia, see my request below");
                sb.AppendLine("<br>");
                sb.AppendLine("<br>");
                sb.AppendLine(message);
                sb.AppendLine("<br>");
                sb.AppendLine("<br>");
                sb.AppendLine("Name: " + name);
                sb.AppendLine("<br>");
                sb.AppendLine("E-mail: " + email);
                sb.AppendLine("<br>");
                sb.AppendLine("Contact: " + contact);
                sb.AppendLine("<br>");
                sb.AppendLine("<br>");
                sb.AppendLine("Kind Regards");
                sb.AppendLine("<br>");
                sb.AppendLine(emailFromDisplayName);
                sb.AppendLine("</body></html>");

                using MailMessage msg = new MailMessage();
                msg.From = emailFrom;
                msg.To.Add("support@helpdesk.example");
                // UTF-8 for subject and body keeps non-ASCII characters in the user's text intact.
                msg.SubjectEncoding = Encoding.UTF8;
                msg.BodyEncoding = Encoding.UTF8;
                msg.IsBodyHtml = true;
                msg.Subject = subjectLine;
                msg.Body = sb.ToString();

                // The inner catch handles send failures. The outer one catches anything thrown
                // while building the client or message, such as a malformed address.
                try
                {
                    //Send Message
                    emailClient.Send(msg);
                }
                catch (Exception e)
                {
                    Globals.RaiseException(null, e);
                }
            }
            catch (Exception e)
            {
                Globals.RaiseException(null, e);
            }
        }
    }
}
