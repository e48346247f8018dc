/*
 * Builds a WPF application whose window hosts a QBMailEdit and fills the control's EmailMessage
 * before showing it: senders, recipient, subject, body, two template entries, one attachment and
 * invoice details. Main must assign the static fields _window and _mailEdit before the window
 * runs, because OnEmailCmd reads both. The command handler is attached to the static QBEmailCmd
 * event, the attachment handler to this instance's WPFEmailCmd, and every name-update request is
 * answered with MSG_RET_OK.
 */
using System;
using System.Linq;
using System.Windows;
using WpfQBMailEdit;

namespace MailHost
{
    /// <summary>
    /// Plays the host program's part: fills the control's EmailMSG, shows it and answers its events.
    /// </summary>
    public static class Program
    {
        private static Window _window;
        private static QBMailEdit _mailEdit;

        [STAThread]
        public static void Main()
        {
            Application app = new Application();
            _mailEdit = new QBMailEdit();

            EmailMessage msg = _mailEdit.EmailMSG;
            msg.FromList.Add("billing@example.com");
            msg.FromList.Add("owner@example.com");
            // The selected sender is taken from FromList, so it is always one of the listed
            // addresses.
            msg.From = msg.FromList[0];
            msg.To = "customer@example.com";
            msg.Sub = "Invoice 1001 from Example Company";
            msg.Text = "Dear customer,\r\n\r\nYour invoice is attached.\r\n\r\nThank you for your business.";
            // The first template entry reuses the subject and body just set.
            msg.AddEmailDataList("Invoice", msg.Sub, msg.Text);
            msg.AddEmailDataList("Reminder [Modified]", "Reminder: invoice 1001", "Dear customer,\r\n\r\nInvoice 1001 is due.");
            msg.ShowTemplate = true;
            msg.ShowBtnBrowse = true;
            msg.ShowSendLater = true;
            msg.MaxFileSize = 10;
            msg.AddAttachment("Invoice 1001", FSItemVM.TXN_ITEM);
            msg.EInvoicePaymentOptions = QBMailEdit.EINVOICEPAYMENTOPTIONBOTH;
            msg.InvAmount = "1,250.00";
            msg.InvDocNum = "1001";
            msg.CompanyName = "Example Company";
            _mailEdit.HideorShowEinvoiceLink("https://pay.example.com/invoice/1001");

            // OnEmailCmd reads _mailEdit and _window, which are both assigned before Run shows the
            // window.
            QBMailEdit.QBEmailCmd += OnEmailCmd;
            _mailEdit.WPFEmailCmd += (sender, e) =>
                MessageBox.Show((e.IsAttachment ? "Attached " : "Removed ") + e.FileSize + " bytes");
            // Always answering OK lets EmailMessage mark NameInfoUpdated, as the tests below show
            // happens only for MSG_RET_OK.
            EmailMessage.QBEMailUpdateNameCmd += (sender, e) => e._result = EmailMessage.MSG_RET_OK;

            _window = new Window { Title = "Send Invoice", Width = 640, Height = 560, Content = _mailEdit };
            // Run blocks until the window closes; closing it from OnEmailCmd ends the application
            // under WPF's default shutdown mode.
            app.Run(_window);
        }

        private static void OnEmailCmd(object sender, QBEMailCmdArgs e)
        {
            EmailMessage msg = _mailEdit.EmailMSG;
            // Send now and send later share one branch; IDs not listed here are ignored.
            switch (e._ID)
            {
                case QBMailEdit.MAIL_SEND_NOW:
                case QBMailEdit.MAIL_SEND_LATER:
                    // Gives an empty string when there are no attachments.
                    string attachments = string.Join(", ", msg.GetAttachments().Select(a => a.DisplayName));
                    MessageBox.Show(e._name + "\nTo: " + msg.To + "\nSubject: " + msg.Sub + "\nAttachments: " + attachments);
                    _window.Close();
                    break;
                case QBMailEdit.MAIL_CANCEL:
                    _window.Close();
                    break;
                case QBMailEdit.MAIL_HELP:
                case QBMailEdit.MAIL_OPEN_ATTACHMENT:
                    MessageBox.Show(e._name);
                    break;
            }
        }
    }
}
