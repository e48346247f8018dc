/*
 * A WPF email editor that keeps its message in one static EmailMessage, `msg`, so every instance
 * shares it. XAML binds to it through DataContext = this and EmailMSG. Attachment edits, template
 * choice and button clicks update `msg` and then raise the instance event WPFEmailCmd or the
 * static QBEmailCmd with a MAIL_* code. Sending runs ValidateFields, then
 * ProcessAttachmentsBeforeSend, then raises QBEmailCmd. The attachment size-limit check is
 * repeated on browse, delete and load; when the limit is exceeded it disables Send Now.
 * bFromSendForms and bFromBatchEmail must be set before Loaded, because they decide the keyboard
 * shortcuts and how a double-clicked attachment is opened.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Runtime.InteropServices;
using ManagedCommon.Utils.Tracing;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Diagnostics.Contracts;

using Microsoft.Win32;
using System.ComponentModel;

using System.Linq;
using ManagedCommon.Model;

namespace WpfQBMailEdit
{
  
    /// <summary>
    /// Interaction logic for QBMailEdit.xaml
    /// </summary>
    public partial class QBMailEdit : UserControl
    {
        #region Constant declarations.
        /// <summary>
        /// Static, so every instance reads and writes the same message, and each constructor call
        /// clears its file, from and data lists. The EmailMSG setter replaces it for all instances.
        /// </summary>
        public static EmailMessage msg = new EmailMessage();
        /// <summary>
        /// Exposed both as public fields and through the properties below. Loaded reads them to
        /// decide the shortcuts, and the double-click handler reads them to decide routing.
        /// </summary>
        public bool _bFromSendForms = false;
        public bool _bFromBatchEmail = false;
        public bool bFromSendForms
        {
            get { return _bFromSendForms; }
            set { _bFromSendForms = value; }
        }

        public bool bFromBatchEmail
        {
            get { return _bFromBatchEmail; }
            set { _bFromBatchEmail = value; }
        }

        /// <summary>
        /// Win32 message identifiers.
        /// </summary>
        public const int WM_CHAR = 0x0102;
        public const int WM_KEYDOWN = 0x0100;
        public const int WM_KEYUP = 0x0101;

        public const int VK_RETURN = 0x0D;

        public const int WM_SETFOCUS = 0x0007;
        public const int WM_CLOSE = 0x0010;
        public const int WM_LBUTTONUP = 0x0202;
        public const int WM_LBUTTONDOWN = 0x0201;
        public const int WM_APP = 0x8000;
        /// <summary>
        /// These two ids lie in the application-defined range that starts at WM_APP (0x8000), at
        /// offsets 0x570 and 0x571.
        /// </summary>
        public const int WM_WPF_EMBD_GOTFOCUS = (WM_APP + 0x570);
        public const int WM_WPF_EMBD_LOSTFOCUS = (WM_APP + 0x571);

        /// <summary>
        /// The commands are static, so gestures added or cleared in EnableShortcuts affect every
        /// instance.
        /// </summary>
        public static RoutedCommand SendCommand = new RoutedCommand();
        public static RoutedCommand HelpCommand = new RoutedCommand();
        public static RoutedCommand CancelCommand = new RoutedCommand();
        public static RoutedCommand SendLaterCommand = new RoutedCommand();

        /// <summary>
        /// Each code is a distinct bit value, passed in QBEMailCmdArgs so the host can tell which
        /// action was requested.
        /// </summary>
        public const int MAIL_SEND_NOW = 0x02;
        public const int MAIL_SEND_LATER = 0x04;
        public const int MAIL_CANCEL = 0x08;
        public const int MAIL_HELP = 0x10;
        public const int MAIL_OPEN_ATTACHMENT = 0x20;
        private bool _InvalidEmail = false;
        /// <summary>
        /// Longest template-name prefix that DisplayTemplateChangedString keeps before adding "...
        /// " and the marker.
        /// </summary>
        private const int MAX_MODIFIEDTEMPLATE_LENGTH = 20;
        /// <summary>
        /// -1 means no template selection has been recorded yet. The first SelectionChanged stores
        /// its index as the baseline that later selections are compared against.
        /// </summary>
        private int m_nOrgTemplateIndex = -1;
        /// <summary>
        /// Markers searched for inside TemplateName. Modified is tested before Deleted.
        /// </summary>
        private const string STR_DELETED = "[Deleted]";
        private const string STR_MODIFIED = "[Modified]";

        // EInvoice Payment Options
        public const int EINVOICEPAYMENTOPTIONBOTH = 3;
        /// <summary>
        /// Loaded shows the payment panel for any of these four values and then adjusts it by
        /// equality. Any other value leaves the panel at its XAML visibility.
        /// </summary>
        public const int EINVOICEPAYMENTOPTIONNONE = 0;
        public const int EINVOICEPAYMENTOPTIONBANK = 1;
        public const int EINVOICEPAYMENTOPTIONCC = 2;

        #endregion

        #region Method signatures: DLL functions.
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int SendMessage(
          IntPtr hwnd,                  // handle to destination window
          int wMsg,                       // message
          IntPtr wParam,                // first message parameter
          IntPtr lParam                 // second message parameter
        );

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr GetParent(
          IntPtr hwnd                  // handle to destination window
        );

        /// <summary>
        /// Sets the text of the specified window's title bar
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool SetWindowText(IntPtr hwnd, String lpString);

        [DllImport("user32.dll")]
        private static extern IntPtr SetFocus(IntPtr hWnd);

        /// <summary>
        /// Native entry point used only for batch email. It receives the attachment's index in the
        /// message and its display name.
        /// </summary>
        [DllImport("FeaturesBridge.dll")]
        public static extern void OnDoubleClickBatchEmailAttachment(int attachmentNum, string attachmentName);
        #endregion

        /// <summary>
        /// Raised through OnBrowseAttachmentClicked after an attachment is added or removed.
        /// Whether it has a subscriber also decides if the size text loses its decimals.
        /// </summary>
        public event EventHandler<WPFMailCmdArgs> WPFEmailCmd;

        /// <summary>
        /// Static, so a host's handler receives commands from every instance, with the control as
        /// sender.
        /// </summary>
        public static event EventHandler<QBEMailCmdArgs> QBEmailCmd;

        public QBMailEdit()
        {
            // DataContext for binding the Email
            this.DataContext = this;

            // DataContext is set before InitializeComponent, so bindings created while loading the
            // XAML resolve against this control.
            InitializeComponent();

            // KeyUp bubbles, so Escape released anywhere inside the control reaches HandleEsc and
            // acts as Cancel.
            KeyUp += HandleEsc;
            msg.FileList.Clear();
            msg.FromList.Clear();
            msg.EmailDataList.Clear();
        }

        private void EnableShortcuts(bool bEnable)
        {
            if (bEnable)
            {
                // Clearing first keeps the static commands from gathering duplicate gestures when
                // Loaded runs again. Enabling then yields exactly Alt+S, Alt+H, Alt+L and Alt+C.
                EnableShortcuts(false);
                SendCommand.InputGestures.Add(new KeyGesture(Key.S, ModifierKeys.Alt));
                HelpCommand.InputGestures.Add(new KeyGesture(Key.H, ModifierKeys.Alt));
                SendLaterCommand.InputGestures.Add(new KeyGesture(Key.L, ModifierKeys.Alt));
                CancelCommand.InputGestures.Add(new KeyGesture(Key.C, ModifierKeys.Alt));
            }
            else
            {
                SendCommand.InputGestures.Clear();
                HelpCommand.InputGestures.Clear();
                SendLaterCommand.InputGestures.Clear();
                CancelCommand.InputGestures.Clear();
            }
        }

        protected virtual void OnBrowseAttachmentClicked(WPFMailCmdArgs e)
        {
            // Does nothing when no handler is attached.
            if (WPFEmailCmd != null)
            {
                WPFEmailCmd(this, e);
            }
        }

        public EmailMessage EmailMSG
        {
            get { return msg; }
            set { msg = value; }
        }

        /// <summary>
        /// Get a regex match for the email attachment size
        /// </summary>
        private double GetFirstAttachmentSizeInMB()
        {
            // Reads a whole number of MB from a trailing "(N MB)" on the first attachment's
            // display name. For "report.pdf (12 MB)" the match is "(12 MB)", splitting on a space
            // gives "(12", and dropping the bracket parses 12. Returns 0 when there is no match;
            // an empty list or a parse error is caught and logged, also giving 0.
            double fileSize = 0;
            try
            {
                Match m = Regex.Match(msg.FileList[0].DisplayName, @"\(\d+\sMB\)$");
                if (!string.IsNullOrEmpty(m.Value))
                {
                    // result will be in this format (1 MB). 
                    // hence we have removed the brackets and split the result into 2 strings
                    fileSize = double.Parse(m.Value.Split(' ')[0].Substring(1));
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Info(ex.ToString());
            }

            return fileSize;
        }


        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            // Stays true unless the size limit is exceeded. It is passed to the host as
            // Show_SF_SendNow.
            bool enableSendNowBackOnRemove = true;
            // Sums the raw byte lengths of only the files picked in this dialog, not of the whole
            // message.
            double totalfileBeforeSend = 0;
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();

            // Several files can be picked at once; each one goes through AddAttachment separately.
            dlg.Multiselect = true;
            Nullable<bool> result = dlg.ShowDialog();

            if (result == true)
            {
                foreach (string filename in dlg.FileNames)
                {
                    FileInfo fi = new System.IO.FileInfo(filename);
                    totalfileBeforeSend += fi.Length;

                    // Local task is IsAttachment
                    msg.AddAttachment(filename, FSItemVM.FS_ITEM);
                    
                    // Everything from the first '.' onward is dropped, so a size text of 2.5
                    // becomes 2.
                    if (WPFEmailCmd != null) // only do this for ActionSendEmail
                    {
                        // truncate the file size, no need for the decimals
                        int deciPt = msg.FileSizeText.IndexOf(".");
                        if (deciPt != -1)
                        {
                            msg.FileSizeText = msg.FileSizeText.Substring(0, deciPt);
                        }
                     
                    }
                }

                // Check if attached files have exceed limitation size
                if ((msg.MaxFileSize > 0) && (msg.FileSize > msg.MaxFileSize * 1024 * 1024))
                {
                    // Reached when a positive MaxFileSize, in MB, is smaller than FileSize, in
                    // bytes. With MaxFileSize 10 the threshold is 10 × 1024 × 1024 = 10,485,760
                    // bytes; a MaxFileSize of 0 skips the check.
                    string alert, fileSizeMsg;
                    ConstructAttachmentSizeExceededMessages(out alert, out fileSizeMsg);

                    msg.FileSizeText = fileSizeMsg;

                    btnSendNow.IsEnabled = false;
                    enableSendNowBackOnRemove = false;
                    CustomMessageBox.Show(alert, StringResources.StrMessageCaptionWarning, MessageBoxButton.OK, MessageBoxImage.Warning);
                }
                else
                {
                    // Within the limit, Send Now follows the message's own ShowSendNow flag rather
                    // than being forced on.
                    btnSendNow.IsEnabled = msg.ShowSendNow;
                }
            
                WPFMailCmdArgs cmdArgs = new WPFMailCmdArgs();
                if (cmdArgs != null)
                {
                    // IsAttachment true marks an add, and FileSize carries only the bytes just
                    // chosen.
                    cmdArgs.FileSize = totalfileBeforeSend;
                    cmdArgs.IsAttachment = true;
                    cmdArgs.Show_SF_SendNow = enableSendNowBackOnRemove;

                    OnBrowseAttachmentClicked(cmdArgs);
                }

                // Marks the message changed even when the host event has no subscriber.
                EmailMSG.IsDirty = true;
            }
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox tb = (TextBox)sender;
            // Removes the highlight that TextBox_GotFocus applies.
            tb.Background = null;
            tb.BorderBrush = null;
            tb.BorderThickness = new Thickness(0);
        }

        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox tb = (TextBox)sender;
            // Shows which field has focus with a light blue fill and a thin blue border.
            tb.Background = Brushes.AliceBlue;
            tb.BorderBrush = Brushes.Blue;
            tb.BorderThickness = new Thickness(0.5);
        }

        private bool IsFileInUse(string filename)
        {
            // Opens the file for reading with read sharing only and closes it at once. Any
            // exception reports the file as in use: for example another process holding it for
            // writing, denied access or a missing file.
            bool isInUse = false;
            try
            {
                FileStream openStream = File.Open(filename, FileMode.Open, FileAccess.Read, FileShare.Read);
                openStream.Close();
            }
            catch (Exception e)
            {
                isInUse = true;
                TraceMessage.Error(e.ToString());
            }

            return isInUse;
        }

        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Delete or Backspace on an attachment box removes the whole attachment. The box's
            // DataContext must be an FSItemVM, or the cast throws.
            if (e.Key == Key.Delete || e.Key == Key.Back)
            {
                FSItemVM item = (FSItemVM)((TextBox)sender).DataContext;

                // Transaction and report attachments are not removable from the keyboard.
                if (item.AttachmentType != AttachmentType.TRAN && item.AttachmentType != AttachmentType.REPORT)
                {
                    bool enableSendNowBackOnRemove = true;
                    double removeFileSize = 0;
                    msg.FileList.Remove(item);

                    FileInfo fi = new FileInfo(item.FullPath);
                    // A missing file counts as 0 bytes. The subtraction below is skipped rather
                    // than letting FileSize go negative; for example 12,000,000 − 3,000,000 leaves
                    // 9,000,000.
                    removeFileSize = fi.Exists ? fi.Length : 0;
                    if (msg.FileSize >= removeFileSize)
                    {
                        msg.FileSize = msg.FileSize - removeFileSize;
                    }

                    if ((msg.MaxFileSize > 0) && (msg.FileSize > msg.MaxFileSize * 1024 * 1024))
                    {
                        // If there's more than 1 item in the list and the size is still above the limit after removing, 
                        // show another popup that reminds the user to remove the 2nd file.
                        if (msg.FileList.Count > 1)
                        {
                            string alert, fileSizeMsg;
                            ConstructAttachmentSizeExceededMessages(out alert, out fileSizeMsg);

                            msg.FileSizeText = fileSizeMsg;

                            btnSendNow.IsEnabled = false;
                            enableSendNowBackOnRemove = false;
                            CustomMessageBox.Show(alert, StringResources.StrMessageCaptionWarning, MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                        else
                        {
                            // With one attachment or none left, the size text is cleared and Send
                            // Now is enabled even though the total is still above the limit.
                            msg.FileSizeText = string.Empty;

                            btnSendNow.IsEnabled = true;
                        }
                    }
                    else
                    {
                        // Back under the limit, the size text is rebuilt from the remaining
                        // attachments before its decimals are trimmed.
                        msg.SetFileSizeText(item.AttachmentType);
                        
                        // truncate the file size, no need for the decimals
                        if (WPFEmailCmd != null)
                        {
                            int deciPt = msg.FileSizeText.IndexOf(".");
                            if (deciPt != -1)
                            {
                                msg.FileSizeText = msg.FileSizeText.Substring(0, deciPt);
                            }
                        }
                        btnSendNow.IsEnabled = msg.ShowSendNow;
                    }

                    WPFMailCmdArgs cmdArgs = new WPFMailCmdArgs();
                    if (cmdArgs != null)
                    {
                        // IsAttachment false marks a removal, with FileSize holding the bytes
                        // removed.
                        cmdArgs.FileSize = removeFileSize;
                        cmdArgs.IsAttachment = false;
                        cmdArgs.Show_SF_SendNow = enableSendNowBackOnRemove;
                        OnBrowseAttachmentClicked(cmdArgs);
                    }

                    EmailMSG.IsDirty = true;
                }
            }
        }

        private void TextBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Routes in order: an existing local file is started with its path, a report or
            // transaction goes to the handler chosen by the source flags, and anything else is
            // only logged. Any exception is logged rather than propagated.
            try
            {
                TextBox attachmentItem = sender as TextBox;
                if (attachmentItem != null)
                {
                    FSItemVM AttachmentVM = attachmentItem.DataContext as FSItemVM;
                    if (AttachmentVM != null)
                    {
                        // this is for uploaded references (i.e. QBD)
                        if (!string.IsNullOrEmpty(AttachmentVM.FullPath) && File.Exists(AttachmentVM.FullPath) == true)
                        {
                            Process attach_process = new Process();
                            attach_process.StartInfo.FileName = AttachmentVM.FullPath;
                            attach_process.Start();
                        }
                        // this is for transactions and reports (i.e. QBO)
                        else if (AttachmentVM.AttachmentType == AttachmentType.REPORT ||
                            AttachmentVM.AttachmentType == AttachmentType.TRAN)
                        {
                            // Send Forms takes priority over batch email when both flags are set.
                            if (_bFromSendForms)
                            {
                                msg.OpenAttachmentOnDoubleClick(AttachmentVM.DisplayName, MAIL_OPEN_ATTACHMENT);
                            }
                            else if (_bFromBatchEmail)
                            {
                                // The native call needs the attachment's position in the message;
                                // a negative index is logged instead.
                                int num = msg.GetAttachmentIndex(AttachmentVM.DisplayName);
                                if (num >= 0)
                                {
                                    OnDoubleClickBatchEmailAttachment(num, AttachmentVM.DisplayName);
                                }
                                else
                                {
                                    TraceMessage.Info("There is no attachment. Something wrong here");
                                }
                            }
                            else
                            {
                                // The standalone case raises the static event with
                                // MAIL_OPEN_ATTACHMENT and the display name.
                                QBEmailCmd(this, new QBEMailCmdArgs(AttachmentVM.DisplayName, MAIL_OPEN_ATTACHMENT));
                            }
                        }
                        else
                        {
                            TraceMessage.Info("Double click on attachment didn't open the file.  Attachement type: " + AttachmentVM.AttachmentType);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Exception in TextBox_MouseDoubleClick method" + ex);
            }
        }

        public void SetTemplateSelection(int i)
        {
            // Setting a different index raises SelectionChanged, which loads that template's
            // subject and body into the message.
            ViewTemplateList.SelectedIndex = i;
        }

        public int GetTemplateSelection()
        {
            return ViewTemplateList.SelectedIndex;    
        }

        public void HideorShowEinvoiceLink(string einvoicelink)
        {
            // Hidden keeps the link's layout space; a null or empty link leaves it hidden.
            EinvoiceLinkInfo.Visibility = System.Windows.Visibility.Hidden;
            if (!string.IsNullOrEmpty(einvoicelink))
            {
                EinvoiceLinkInfo.Visibility = System.Windows.Visibility.Visible;
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            cboFrom.Focus();
            // Turns the combo's current text into its selected item so the From value shows as
            // chosen.
            cboFrom.SelectedItem = cboFrom.Text.ToString();

            // Shortcuts are only active when the control is neither in Send Forms nor in batch
            // email.
            bool shortcutsEnabled = (!bFromSendForms && !bFromBatchEmail);
            EnableShortcuts(shortcutsEnabled);
            // Set the initial email template selection
            ViewTemplateList.SelectedIndex = msg.TemplateIndex;

            // Hide the template selection row if the Preference.DisplayEmailTemplate is set to false.
            if (!msg.ShowTemplate)
            {
                GridLengthConverter gridLengthConverter = new GridLengthConverter();
                // Zero height collapses grid row 6, so the grid must define at least seven rows.
                EmailEditorGrid.RowDefinitions.ElementAt(6).Height = (GridLength)gridLengthConverter.ConvertFrom("0");
            }

            // Show the payment options that apply to the e-invoice; hide them all when there is none
            if ((msg.EInvoicePaymentOptions == EINVOICEPAYMENTOPTIONBOTH) || (msg.EInvoicePaymentOptions == EINVOICEPAYMENTOPTIONNONE)
                || (msg.EInvoicePaymentOptions == EINVOICEPAYMENTOPTIONCC) || (msg.EInvoicePaymentOptions == EINVOICEPAYMENTOPTIONBANK))
            {
                InvoicePaymentInfo.Visibility = System.Windows.Visibility.Visible;
                PreviewInvoiceButton.Visibility = System.Windows.Visibility.Visible;
                    // Bank shows bank details, CC shows card details, Both shows both, and None
                    // collapses the panel and preview button that were just made visible.
                    if (msg.EInvoicePaymentOptions == EINVOICEPAYMENTOPTIONBANK)
                    {
                        bankInfo.Visibility = System.Windows.Visibility.Visible;
                    
                    }
                    else if (msg.EInvoicePaymentOptions == EINVOICEPAYMENTOPTIONCC)
                    {
                        creditCardInfo.Visibility = System.Windows.Visibility.Visible;
                    }
                    else if (msg.EInvoicePaymentOptions == EINVOICEPAYMENTOPTIONBOTH)
                    {
                        creditCardInfo.Visibility = System.Windows.Visibility.Visible;
                        bankInfo.Visibility = System.Windows.Visibility.Visible;
                    }
                    else if (msg.EInvoicePaymentOptions == EINVOICEPAYMENTOPTIONNONE)
                    {
                        creditCardInfo.Visibility = System.Windows.Visibility.Collapsed;
                        bankInfo.Visibility = System.Windows.Visibility.Collapsed;
                        InvoicePaymentInfo.Visibility = System.Windows.Visibility.Collapsed;
                        PreviewInvoiceButton.Visibility = System.Windows.Visibility.Collapsed;
                    }
            }


            // Hide browse button depending on the backend Pref flag
            if (!msg.ShowBtnBrowse)
            {
                // Hidden keeps the button's space in the layout.
                btnBrowse.Visibility = System.Windows.Visibility.Hidden;
            }

            if (!msg.ShowSendLater)
            {
                btnSendLater.Visibility = System.Windows.Visibility.Hidden;
            }

            // With no template selected, the size check is skipped and Send Now keeps its XAML
            // state.
            if (ViewTemplateList.SelectedItem == null) { return; }

            // Same limit test as the browse and delete handlers, run once on load for attachments
            // the host already added.
            if ((msg.MaxFileSize > 0) && (msg.FileSize > msg.MaxFileSize * 1024 * 1024))
            {
                // if we have more than 1 item
                if (msg.FileList.Count > 1)
                {
                    string alert, fileSizeMsg;
                    ConstructAttachmentSizeExceededMessages(out alert, out fileSizeMsg);

                    msg.FileSizeText = fileSizeMsg;
                    btnSendNow.IsEnabled = false;

                    // Show the message box later to give the UI time to refresh
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, (Action)(() => CustomMessageBox.Show(alert, StringResources.StrMessageCaptionWarning, MessageBoxButton.OK, MessageBoxImage.Warning)));
                }
                else
                {
                    // A single oversized attachment still leaves Send Now enabled.
                    btnSendNow.IsEnabled = true;
                }
            }
            else
            {
                 btnSendNow.IsEnabled = msg.ShowSendNow;
            }
        }

        /// <summary>
        /// Create the attachment size and alert messages based on the threshold
        /// </summary>
        /// <param name="alertPopup">StrFirstItemAttachAlert / default alert message</param>
        /// <param name="fileSizeMsg">StrFirstItemAttachMsg / default file size message</param>
        private void ConstructAttachmentSizeExceededMessages(out string alertPopup, out string fileSizeMsg)
        {
            // Chooses the wording by whether the first attachment alone is over the limit. With
            // MaxFileSize 10, a first item of 12 MB gives the first-item alert. A first item of 4
            // MB, or one whose size can't be parsed (0), gives the general text, e.g.
            // StrAttachLimitExceededMsg followed by "10MB". Both alerts end with StrRemoveAlert.
            var firstAttachmentSize = GetFirstAttachmentSizeInMB();
            var sb = new StringBuilder();

            if (firstAttachmentSize > msg.MaxFileSize)
            {
                sb.AppendLine(StringResources.StrFirstItemAttachAlert);
                sb.AppendLine(StringResources.StrRemoveAlert);
                fileSizeMsg = StringResources.StrFirstItemAttachMsg;
            }
            else
            {
                fileSizeMsg = string.Format("{0} {1}MB", StringResources.StrAttachLimitExceededMsg, msg.MaxFileSize);
                sb.AppendFormat("{0}{1}MB.\n{2}", StringResources.StrAttachAlert, msg.MaxFileSize, StringResources.StrRemoveAlert);
            }

            alertPopup = sb.ToString();
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // Leaves handled unchanged and returns zero.
            return IntPtr.Zero;
        }


        bool IsValidEmailAddress(string email)
        {
            // Runs in two passes. First the domain after the first '@' is converted to its ASCII
            // (Punycode, "xn--") form. Then the result is matched, ignoring case, against a
            // pattern for a quoted or plain local part followed by a bracketed IPv4 literal or a
            // dotted domain whose last label has 2–17 characters.
            email = email.Trim();
            // The evaluator below sets this instance field to signal failure back to this method,
            // so the flag is reset before each check.
            _InvalidEmail = false;
  
            // IDN code snippet
            // Grab and validate the domain part
            email = Regex.Replace(email, @"(@)(.+)$", new MatchEvaluator(this.IDNMatchEvaluator));

            // On valid email, continue parsing, otherwise just leave it however it was
            if (_InvalidEmail)
            {
                // A domain that IdnMapping rejects, such as one with an empty label, fails here
                // without reaching the pattern.
                return false;
            }

            string regString = @"^(?("")(""[^""]+?""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z_-])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9]{2,17}))$";
            
            return Regex.IsMatch(email, regString, RegexOptions.IgnoreCase);
        }

        private string IDNMatchEvaluator(Match match)
        {
            IdnMapping idn = new IdnMapping();

            // Group 1 is the '@' and group 2 everything after it. The '@' is returned unchanged in
            // front of the converted domain.
            string domainName = match.Groups[2].Value;
            try
            {
                domainName = idn.GetAscii(domainName);
            }
            catch (ArgumentException)
            {
                _InvalidEmail = true;
            }

            return match.Groups[1].Value + domainName;
        }

        public bool ValidateFields()
        {
            // Checks run in a fixed order: To blank, From blank, each To address, From address,
            // each Cc, then each Bcc. The first failure shows a warning, focuses the field and
            // returns false.
            if (string.IsNullOrWhiteSpace(txtTo.Text))
            {
                CustomMessageBox.Show(StringResources.StrToBlank, StringResources.StrMessageCaptionWarning, MessageBoxButton.OK, MessageBoxImage.Warning);
                txtTo.Focus();
                return false;
            }

            if (string.IsNullOrWhiteSpace(cboFrom.Text))
            {
                CustomMessageBox.Show(StringResources.StrFromBlank, StringResources.StrMessageCaptionWarning, MessageBoxButton.OK, MessageBoxImage.Warning);
                cboFrom.Focus();
                return false;
            }

            string[] toListArray = txtTo.Text.Split(";,".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

            foreach (string toEmail in toListArray)
            {
                if (!IsValidEmailAddress(toEmail))
                {
                    CustomMessageBox.Show(StringResources.StrToInvalid, StringResources.StrMessageCaptionWarning, MessageBoxButton.OK, MessageBoxImage.Warning);
                    txtTo.Focus();
                    // IndexOf finds the first occurrence of the failing token, so it selects that
                    // text, including any leading space kept in the token.
                    int start = txtTo.Text.IndexOf(toEmail);
                    txtTo.Select(start, toEmail.Length);
                    return false;
                }
            }

            if (!IsValidEmailAddress(cboFrom.Text))
            {
                CustomMessageBox.Show(StringResources.StrFromInvalid, StringResources.StrMessageCaptionWarning, MessageBoxButton.OK, MessageBoxImage.Warning);
                cboFrom.Focus();
                return false;
            }

            // Cc and Bcc are optional, so they are only checked when not blank.
            if (!string.IsNullOrWhiteSpace(txtCc.Text))
            {
                string[] ccListArray = txtCc.Text.Split(";,".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                foreach (string ccEmail in ccListArray)
                {
                    if (!IsValidEmailAddress(ccEmail))
                    {
                        CustomMessageBox.Show(StringResources.StrCcInvalid, StringResources.StrMessageCaptionWarning, MessageBoxButton.OK, MessageBoxImage.Warning);
                        txtCc.Focus();
                        int start = txtCc.Text.IndexOf(ccEmail);
                        txtCc.Select(start, ccEmail.Length);
                        return false;
                    }
                }
            }

            if (!string.IsNullOrWhiteSpace(txtBCc.Text))
            {
                string[] bccListArray = txtBCc.Text.Split(";,".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                foreach (string bccEmail in bccListArray)
                {
                    if (!IsValidEmailAddress(bccEmail))
                    {
                        CustomMessageBox.Show(StringResources.StrBccInvalid, StringResources.StrMessageCaptionWarning, MessageBoxButton.OK, MessageBoxImage.Warning);
                        txtBCc.Focus();
                        int start = txtBCc.Text.IndexOf(bccEmail);
                        txtBCc.Select(start, bccEmail.Length);
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// On sending, go through each attachment and check the file
        /// stream is not being used elsewhere ("In use").
        /// If it is, then alert the user and cancel the send attempt.
        /// </summary>
        /// <returns></returns>
        private bool ProcessAttachmentsBeforeSend()
        {
            // Only local files are checked; transactions and reports are skipped. One locked file
            // aborts the send, and nothing is removed even if missing files were found earlier.
            List<int> filesToBeRemoved = new List<int>();
            for (int i = 0; i < msg.FileList.Count(); i++)
            {
                FSItemVM item = msg.FileList[i];
                if (item.AttachmentType != AttachmentType.TRAN && item.AttachmentType != AttachmentType.REPORT)
                {
                    if (File.Exists(item.FullPath))
                    {
                        if (IsFileInUse(item.FullPath))
                        {
                            // The format receives the display name as {0} and a blank-line break
                            // as {1}.
                            CustomMessageBox.Show(string.Format(StringResources.StrFileInUse, item.DisplayName, "\n\n"),
                                                       StringResources.StrFileInUseCaption, MessageBoxButton.OK, MessageBoxImage.Warning);
                            return false;
                        }
                    }
                    else
                    {
                        // A missing file is not an error. Its index is stored and it is dropped
                        // from the message after the scan.
                        filesToBeRemoved.Add(i);
                    }
                }
            }

            // Removing from the highest index down keeps the stored lower indices valid. For
            // stored indices 1 and 3, index 3 goes first and then 1.
            for (int i = filesToBeRemoved.Count() - 1; i >= 0; i--)
            {
                msg.FileList.RemoveAt(filesToBeRemoved[i]);
            }

            return true;
        }

        public void PreviewInvoice_btnClick(object sender, RoutedEventArgs e)
        {
            string body = EmailMSG.Text;
            string invAmount = EmailMSG.InvAmount;
            string invDocNum = EmailMSG.InvDocNum;
            string companyName = EmailMSG.CompanyName;

            // Shows a modal preview built from the current body, document number, amount and
            // company name, with an empty string for the fourth argument.
            InvPreview invPrev = new InvPreview(body, invDocNum, invAmount, "", companyName);
            invPrev.ShowDialog();

        }

        private void btnSendNow_Click(object sender, RoutedEventArgs e)
        {
            // && runs the checks left to right. Without a handler, nothing is validated; a failed
            // validation shows its warning and skips the attachment check.
            if (QBEmailCmd != null && ValidateFields() != false && ProcessAttachmentsBeforeSend())
            {
                QBEmailCmd(this, new QBEMailCmdArgs("QB Send", MAIL_SEND_NOW));
            }
        }

        public void changeAttachFileTextBlockColor(bool toChange)
        {
            
            if (toChange)
            {
                // Red while toChange is true, grey otherwise.
                AttachTextBlock.Foreground = Brushes.Red;

            }
            else
            {
                AttachTextBlock.Foreground = Brushes.Gray;
            }
        }
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            if (QBEmailCmd != null)
            {
                QBEmailCmd(this, new QBEMailCmdArgs("QB Cancel", MAIL_CANCEL));
            }
        }
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // Escape goes through the same path as the Cancel button, including the check for
                // a handler.
                btnCancel_Click(sender, e);
            }
        }
        private void btnSendLater_Click(object sender, RoutedEventArgs e)
        {
            // Send Later validates the addresses but skips the in-use and missing-file check that
            // Send Now runs.
            if (QBEmailCmd != null && ValidateFields() != false)
            {
                QBEmailCmd(this, new QBEMailCmdArgs("QB Send Later", MAIL_SEND_LATER));
            }
        }

        private void btnCancel_Help(object sender, RoutedEventArgs e)
        {
            if (QBEmailCmd != null)
            {
                QBEmailCmd(this, new QBEMailCmdArgs("QB Help", MAIL_HELP));
            }
        }

        private void ViewTemplateList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // The selection becomes null while the list changes or is cleared; there is
                // nothing to load then.
                if (ViewTemplateList.SelectedItem == null)
                {
                    return;
                }

                TemplateComboBox templateItem = (TemplateComboBox)ViewTemplateList.SelectedItem;

                // Copies the template's subject and body over whatever the message currently
                // holds.
                msg.Sub = templateItem.Subject;
                msg.Text = templateItem.BodyText;
                // Reset to "Hidden" on every selection; DisplayTemplateChangedString sets it back
                // to "Visible" when a marker is found.
                msg.IsTemplateChanged = "Hidden";

                if (templateItem.TemplateName.Contains(STR_MODIFIED))
                {
                    templateItem.TemplateDisplayName = DisplayTemplateChangedString(templateItem.TemplateName, STR_MODIFIED);
                    msg.TemplateState = StringResources.StrTemplateModified;
                }
                else if (templateItem.TemplateName.Contains(STR_DELETED))
                {
                    templateItem.TemplateDisplayName = DisplayTemplateChangedString(templateItem.TemplateName, STR_DELETED);
                    msg.TemplateState = StringResources.StrTemplateDeleted;
                }

                // Only the first selection becomes the baseline. Choosing any other index marks
                // the message dirty, and returning to the baseline doesn't clear that.
                if (m_nOrgTemplateIndex < 0)
                {
                    m_nOrgTemplateIndex = ViewTemplateList.SelectedIndex;
                }

                if (m_nOrgTemplateIndex != ViewTemplateList.SelectedIndex)
                {
                    EmailMSG.IsDirty = true;
                }

                EmailMSG.TemplateIndex = ViewTemplateList.SelectedIndex;
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Exception in ViewTemplateList_SelectionChanged function: " + ex.StackTrace);
            }
        }

        private string DisplayTemplateChangedString(string templateName, string strChanged)
        {
            // Keeps only the text before the marker. For "Invoice reminder for overdue
            // accounts[Modified]" the 37-character prefix is cut to 20, giving "Invoice reminder
            // for... [Modified]".
            string templateDisplayName = templateName.Remove(templateName.IndexOf(strChanged));

            // A marker at the very start leaves an empty prefix, so an empty name is returned
            // without the marker. The changed flag is still set to "Visible".
            if (!string.IsNullOrEmpty(templateDisplayName))
            {
                //If the template name exceeds MAX_MODIFIEDTEMPLATE_LENGTH, truncate to MAX_MODIFIEDTEMPLATE_LENGTH
                templateDisplayName = templateDisplayName.Length <= MAX_MODIFIEDTEMPLATE_LENGTH ? templateDisplayName
                                                                               : templateDisplayName.Substring(0, MAX_MODIFIEDTEMPLATE_LENGTH) + "... ";
                templateDisplayName += strChanged;
            }

            msg.IsTemplateChanged = "Visible";
            return templateDisplayName;
        }

        private void btnCC_Click(object sender, RoutedEventArgs e)
        {
            // Reveals the Cc box and label and hides its button; nothing here hides them again.
            txtCc.Visibility = Visibility.Visible;
            txtCc.Focus();
            lblCC.Visibility = Visibility.Visible;
            btnCC.Visibility = Visibility.Collapsed;
        }

        private void btnBCC_Click(object sender, RoutedEventArgs e)
        {
            // Same reveal for Bcc, focusing the new box.
            txtBCc.Visibility = Visibility.Visible;
            txtBCc.Focus();
            lblBCC.Visibility = Visibility.Visible;
            btnBCC.Visibility = Visibility.Collapsed;
        }

        private void UpdateNameInfoOnFieldExit(object sender, RoutedEventArgs e)
        {
            // Check for the Send Form usecase, else return.
            if (!bFromSendForms)
            {
                return;
            }

            TextBox txtBox = sender as TextBox;
            if (txtBox != null)
            {
                int fieldNum = -1;

                // Maps by control name; any other name leaves -1 and is skipped.
                switch (txtBox.Name)
                {
                    case "txtTo":
                        fieldNum = EmailMessage.EMAIL_TO_ID;
                        break;
                    case "txtCc":
                        fieldNum = EmailMessage.EMAIL_CC_ID;
                        break;
                }

                // Updates only when the text is not blank, forms one valid address and maps to a
                // known field. Text holding several separated addresses fails the single-address
                // check, so nothing is recorded.
                if (!(string.IsNullOrWhiteSpace(txtBox.Text) || !IsValidEmailAddress(txtBox.Text) || fieldNum == -1))
                {
                    msg.UpdateNameInfo(fieldNum, txtBox.Text);
                }
            }
        }
    }
}
