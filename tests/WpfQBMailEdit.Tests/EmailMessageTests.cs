/*
 * xUnit tests of EmailMessage without a running WPF. They cover name-change confirmation through
 * the static QBEMailUpdateNameCmd event, dirty tracking and reset, the file-size text with its
 * send-now limit, and that every message string in the internal StringResources class resolves.
 * HostFilled fills a message the way a host does.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xunit;

namespace WpfQBMailEdit.Tests
{
    /// <summary>
    /// EmailMessage as QBMailEdit and its host use it. WPF doesn't run here, so no FSItemVM is created.
    /// </summary>
    public class EmailMessageTests
    {
        private static EmailMessage HostFilled()
        {
            EmailMessage msg = new EmailMessage();
            msg.From = "me@example.com";
            msg.To = "customer@example.com";
            msg.Cc = "boss@example.com";
            msg.Sub = "Invoice 1001";
            msg.Text = "Please find the invoice attached.";
            return msg;
        }

        [Fact]
        public void ChangedRecipientAsksTheHostAndOnlyOkUpdatesTheName()
        {
            EmailMessage msg = HostFilled();
            // Records every request, so the test can check which calls reached the host and with
            // what values.
            List<EmailMessage.QBEMailUpdateNameCmdArgs> asked = new List<EmailMessage.QBEMailUpdateNameCmdArgs>();
            int answer = EmailMessage.MSG_RET_NO;
            EventHandler<EmailMessage.QBEMailUpdateNameCmdArgs> host = (sender, e) =>
            {
                asked.Add(e);
                e._result = answer;
            };
            EmailMessage.QBEMailUpdateNameCmd += host;
            try
            {
                // An unchanged address and a whitespace-only value both return -1 without raising
                // the event.
                Assert.Equal(-1, msg.UpdateNameInfo(EmailMessage.EMAIL_TO_ID, "customer@example.com"));
                Assert.Equal(-1, msg.UpdateNameInfo(EmailMessage.EMAIL_CC_ID, "  "));
                Assert.Empty(asked);

                // The host's NO is returned unchanged and leaves NameInfoUpdated false.
                Assert.Equal(EmailMessage.MSG_RET_NO, msg.UpdateNameInfo(EmailMessage.EMAIL_TO_ID, "other@example.com"));
                Assert.False(msg.NameInfoUpdated);

                answer = EmailMessage.MSG_RET_OK;
                Assert.Equal(EmailMessage.MSG_RET_OK, msg.UpdateNameInfo(EmailMessage.EMAIL_CC_ID, "new@example.com"));
                Assert.True(msg.NameInfoUpdated);

                // Only the two changed values reached the host; the second carries the CC type and
                // new address.
                Assert.Equal(2, asked.Count);
                Assert.Equal("new@example.com", asked[1]._newValue);
                Assert.Equal(EmailMessage.EMAIL_CC_ID, asked[1]._type);
            }
            finally
            {
                // The event is static, so a handler left attached would also answer requests in
                // later tests.
                EmailMessage.QBEMailUpdateNameCmd -= host;
            }
        }

        [Fact]
        public void IsDirtyTurnsTrueOnAChangeAndResetClearsIt()
        {
            EmailMessage msg = HostFilled();
            // Filling through the setters in HostFilled still leaves the message clean.
            Assert.False(msg.IsDirty);

            msg.Sub = "Invoice 1002";
            Assert.True(msg.IsDirty);

            List<string> announced = new List<string>();
            msg.PropertyChanged += (sender, e) => announced.Add(e.PropertyName);
            // Reset empties To, clears IsDirty and raises PropertyChanged for ShowTemplate among
            // others.
            msg.ResetEmailMessage();
            Assert.False(msg.IsDirty);
            Assert.Equal(string.Empty, msg.To);
            Assert.Contains("ShowTemplate", announced);
        }

        [Fact]
        public void FileSizeTextAndSendNowFollowTheLimit()
        {
            EmailMessage msg = new EmailMessage();
            msg.MaxFileSize = 10;
            msg.FileSize = 5000;
            msg.SetFileSizeText(FSItemVM.FS_ITEM);
            // 5000 bytes against a 10MB limit reads as 5KB and keeps Send now available.
            Assert.Equal("Attached 5KB of 10MB limit.", msg.FileSizeText);
            Assert.True(msg.ShowSendNow);

            msg.MaxFileSize = 1;
            // 2,048,000 bytes exceeds the 1MB limit, so the text adds a send-time estimate and
            // Send now is hidden.
            msg.FileSize = 2 * 1024 * 1000;
            msg.SetFileSizeText(FSItemVM.FS_ITEM);
            Assert.Equal("Attached 2MB of 1MB limit. Approx. 2 min to send this email", msg.FileSizeText);
            Assert.False(msg.ShowSendNow);

            // TXN_OTHERS clears the text and shows Send now again, even though the size is still
            // over the limit.
            msg.SetFileSizeText(FSItemVM.TXN_OTHERS);
            Assert.Equal(string.Empty, msg.FileSizeText);
            Assert.True(msg.ShowSendNow);
        }

        [Fact]
        public void EveryMessageResolvesFromTheEmbeddedStrings()
        {
            // Reflection is needed because StringResources is not public; passing true throws if
            // the type is missing.
            Type strings = typeof(EmailMessage).Assembly.GetType("WpfQBMailEdit.StringResources", true);
            PropertyInfo[] messages = strings.GetProperties(BindingFlags.Static | BindingFlags.NonPublic)
                .Where(p => p.PropertyType == typeof(string)).ToArray();
            // Adding or removing a message string changes this count.
            Assert.Equal(19, messages.Length);
            foreach (PropertyInfo message in messages)
            {
                Assert.False(string.IsNullOrWhiteSpace((string)message.GetValue(null)), message.Name);
            }

            PropertyInfo strFileInUse = messages.Single(p => p.Name == "StrFileInUse");
            // StrFileInUse takes two format arguments, and both must appear in the result.
            string fileInUse = string.Format((string)strFileInUse.GetValue(null), "report.pdf", "\n\n");
            Assert.Contains("report.pdf", fileInUse);
            Assert.Contains("\n\n", fileInUse);
        }
    }
}
