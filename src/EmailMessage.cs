/*
 * Holds the state behind an email editing screen: the From, To, Cc, Bcc, subject and body fields,
 * the attachment list with a running byte total, the template list, and flags for which buttons
 * show. Each text field keeps a baseline copy. A setter takes that copy whenever the baseline is
 * empty, and IsDirty compares every field against it. AddAttachment appends an entry, adds its
 * size to _FileSize and calls SetFileSizeText. SetFileSizeText builds the size summary, gets a
 * send-time estimate from CalculateTimetoSendFiles and decides ShowSendNow against MaxFileSize.
 * Recipient edits and attachment double clicks leave the class through the static
 * QBEMailUpdateNameCmd event, and ResetEmailMessage returns the fields to the constructor's empty
 * state.
 */
using ManagedCommon.BusienssObjects;
using ManagedCommon.Utils.Tracing;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace WpfQBMailEdit
{
    public class EmailMessage : BusinessBase
    {
        #region Instance Variables

        /// <summary>
        /// Baseline values for the fields below. A setter fills one only while it is null or empty,
        /// so the first non-empty value assigned stays until ResetEmailMessage clears it.
        /// </summary>
        private string _FromOrg;
        private string _ToOrg;
        private string _CcOrg;
        private string _BccOrg;
        private string _SubOrg;
        private string _TextOrg;

        /// <summary>
        /// Current field values bound to the editor. IsDirty compares these with the baselines
        /// above, and UpdateNameInfo compares incoming values with them.
        /// </summary>
        private string _From;
        private string _To;
        private string _Cc;
        private string _Bcc;
        private string _Sub;
        private string _Text;
        private string _invAmount;
        private string _invDocNum;
        private string _companyName;

        /// <summary>
        /// Stored and returned as given through plain properties. Nothing in this class reads them
        /// or raises a change notification for them.
        /// </summary>
        private int _EInvoicePaymentOptions;
        private string _EinvoiceLink;
        private bool _IsPayLinkLatest;


        #region From Control

        private bool _ShowDefButtons;
        private bool _ShowSendLater;
        private bool _ShowSendNow;
        private bool _ShowTemplate;
        private bool _ShowbtnBrowse;
        #endregion

        #region To Control

        private List<string> _FromList;

        #endregion

        #region Attachment Control
        /// <summary>
        /// Attachment entries in the order added. GetAttachmentIndex returns positions in this
        /// order, and SetFileSizeText inspects the first element.
        /// </summary>
        private ObservableCollection<FSItemVM> _FileList;
        private ObservableCollection<TemplateComboBox> _EmailDataList;
        #endregion

        #region Main Footer Control
        /// <summary>
        /// Running total in bytes of every attachment counted by AddAttachment, with each TXN_ITEM
        /// entry counted as 60000 bytes.
        /// </summary>
        double _FileSize;
        string _fileSizeText;
        /// <summary>
        /// Limit in MB. SetFileSizeText treats it as MaxFileSize * 1024 * 1000 bytes, so 10 gives a
        /// 10,240,000-byte limit.
        /// </summary>
        double _maxFileSize;
        /// <summary>
        /// Latched by the IsDirty getter once any field differs from its baseline. Only the IsDirty
        /// setter, the constructor and ResetEmailMessage clear it.
        /// </summary>
        bool _bIsDirty;
        #endregion

        // for email templates
        string _templateState;
        private string _isTemplateChanged;
        #endregion

        /// <summary>
        /// Field ids passed to UpdateNameInfo. Any other non-negative id counts as unchanged, so
        /// the call returns -1.
        /// </summary>
        public const int EMAIL_TO_ID = 0;
        public const int EMAIL_CC_ID = 1;

        /// <summary>
        /// Result codes an event handler writes to QBEMailUpdateNameCmdArgs._result. Only
        /// MSG_RET_OK sets NameInfoUpdated.
        /// </summary>
        public const int MSG_RET_OK = 0;
        public const int MSG_RET_NO = 1;
        public const int MSG_RET_CANCEL = 2;

        /// <summary>
        /// Set to true by UpdateNameInfo when a handler answers MSG_RET_OK. Nothing in this class
        /// sets it back to false, ResetEmailMessage included.
        /// </summary>
        public bool NameInfoUpdated { get; set; }

        /// <summary>
        /// Static, so one subscription receives requests from every EmailMessage instance, and the
        /// sender argument tells them apart. Handlers answer through the args' _result field.
        /// </summary>
        public static event EventHandler<QBEMailUpdateNameCmdArgs> QBEMailUpdateNameCmd;

        /// <summary>
        /// Carries a request out through QBEMailUpdateNameCmd and the handler's answer back.
        /// _result starts at -1, so callers get -1 when there is no subscriber or when a handler
        /// never writes it.
        /// </summary>
        public class QBEMailUpdateNameCmdArgs : EventArgs
        {
            public string _newValue;
            public int _type;
            public int _result;

            public QBEMailUpdateNameCmdArgs(string newValue, int type)
            {
                _newValue = newValue;
                _type = type;
                _result = -1;
            }
        }

        /// <summary>
        /// Starts every text field and its baseline empty, so the first non-empty value assigned to
        /// each property becomes its baseline.
        /// </summary>
        public EmailMessage() : base()
        {
            _From = _FromOrg = string.Empty;
            _To = _ToOrg = string.Empty;
            _Cc = _CcOrg = string.Empty;
            _Bcc = _BccOrg = string.Empty;
            _Sub = _SubOrg = string.Empty;
            _Text = _TextOrg = string.Empty;

            _FromList = new List<string>();
            _FileList = new ObservableCollection<FSItemVM>();
            _EmailDataList = new ObservableCollection<TemplateComboBox>();

            _ShowDefButtons = false;
            _ShowTemplate = false;
            _ShowSendLater = false;
            _ShowSendNow = false;

            _FileSize = 0;
            _fileSizeText = string.Empty;
            _maxFileSize = 0;
            _bIsDirty = false;

            TemplateIndex = 0;
            _templateState = string.Empty;
            _isTemplateChanged = string.Empty;
            _ShowbtnBrowse = false;
            _EInvoicePaymentOptions = 0;
            _EinvoiceLink = string.Empty;
            _IsPayLinkLatest = false;
            _invAmount = string.Empty;
            _invDocNum = string.Empty;
            _companyName = string.Empty;
        }

        #region Helper methods

        /// <summary>
        /// Reset function to be called when controller closes and reopens the QB Mail Control.
        /// </summary>
        public void ResetEmailMessage()
        {
            // The inner assignment runs first and empties the baseline. The setter then records
            // the empty string again, so the next non-empty value set becomes the new baseline.
            From = _FromOrg = string.Empty;
            To = _ToOrg = string.Empty;
            Cc = _CcOrg = string.Empty;
            Bcc = _BccOrg = string.Empty;
            Sub = _SubOrg = string.Empty;
            Text = _TextOrg = string.Empty;

            /// From contorl
            FromList.Clear();

            /// Attachement Control
            _FileList.Clear();

            /// Email Templates
            _EmailDataList.Clear();

            // These go through the property setters so bound controls are notified, while the
            // fields set directly below raise no notification. MaxFileSize and TemplateIndex are
            // left as they were.
            ShowDefButtons = false;
            ShowTemplate = false;
            ShowBtnBrowse = false;
            ShowSendLater = false;
            ShowSendNow = false;
            FileSize = 0;
            FileSizeText = string.Empty;
            _bIsDirty = false;

            // for email templates
            _templateState = string.Empty;
            _isTemplateChanged = string.Empty;
            _EInvoicePaymentOptions = 0;
            _EinvoiceLink = string.Empty;
            _IsPayLinkLatest = false;
            _invAmount = string.Empty;
            _invDocNum = string.Empty;
            _companyName = string.Empty;
        }

        /// <summary>
        /// Called when user double clicks on a attachment. This delegates to QBDesktop to display the attachment.
        /// </summary>
        /// <param name="cmdValue"></param>
        /// <param name="cmdId"></param>
        public void OpenAttachmentOnDoubleClick(string cmdValue, int cmdId)
        {
            // Reuses the name-update event: cmdValue travels as _newValue and cmdId as _type.
            // Whatever a handler writes to _result is ignored.
            QBEMailUpdateNameCmdArgs args = new QBEMailUpdateNameCmdArgs(cmdValue, cmdId);
            QBEMailUpdateNameCmd?.Invoke(this, args);
        }

        /// <summary>
        /// Called when any one of the To or CC Recipeints is updated.
        /// </summary>
        /// <param name="fieldId"></param>
        /// <param name="newValue"></param>
        public int UpdateNameInfo(int fieldId, string newValue)
        {
            // -1 is returned for every rejected input, and also when no handler writes a result.
            int nRetVal = -1;
            bool bNewValue = false;

            // Rejects negative ids and null, empty or whitespace-only values before any
            // comparison.
            if (fieldId < 0 || String.IsNullOrWhiteSpace(newValue))
                return nRetVal;

            // Compares with the baseline, not the current value, so typing a name and then
            // restoring the original raises no event. An id other than EMAIL_TO_ID or EMAIL_CC_ID
            // matches no case and leaves bNewValue false.
            switch (fieldId)
            {
                case EMAIL_TO_ID:
                    bNewValue = (newValue == _ToOrg) ? false : true;
                    break;
                case EMAIL_CC_ID:
                    bNewValue = (newValue == _CcOrg) ? false : true;
                    break;
            }

            if (!bNewValue)
                return nRetVal;

            // Handlers run synchronously inside Invoke, so args._result holds their answer once it
            // returns. With several handlers, the last write wins.
            QBEMailUpdateNameCmdArgs args = new QBEMailUpdateNameCmdArgs(newValue, fieldId);
            QBEMailUpdateNameCmd?.Invoke(this, args);

            if (args._result == MSG_RET_OK)
                NameInfoUpdated = true;

            return args._result;
        }

        /// <summary>
        /// Returns a new list holding the same FSItemVM references, so adding to or removing from
        /// it leaves FileList untouched.
        /// </summary>
        public List<FSItemVM> GetAttachments()
        {
            return new List<FSItemVM>(this._FileList);
        }

        #endregion

        #region Properties

        #region From Control
        /// <summary>
        /// The notification lets bound controls see a replaced collection. AddAttachment and
        /// ResetEmailMessage use the field, so they then work on the new instance.
        /// </summary>
        public ObservableCollection<FSItemVM> FileList
        {
            get { return _FileList; }
            set
            {
                _FileList = value;
                NotifyPropertyChanged("FileList");
            }
        }

        public ObservableCollection<TemplateComboBox> EmailDataList
        {
            get { return _EmailDataList; }
            set
            {
                _EmailDataList = value;
                NotifyPropertyChanged("EmailDataList");

            }
        }

        /// <summary>
        /// Adds one attachment and its size to the running total, then refreshes the size text and
        /// ShowSendNow. Any type other than TXN_ITEM is read from disk, while TXN_ITEM is counted
        /// without touching the file system.
        /// </summary>
        public void AddAttachment(string sFullPath, int nType)
        {
            if (nType != FSItemVM.TXN_ITEM)
            {
                try
                {
                    System.IO.FileInfo fileInfo = new System.IO.FileInfo(sFullPath);
                    // A path that does not exist is skipped silently: nothing is added and the
                    // total stays unchanged, though SetFileSizeText still runs below.
                    if (fileInfo.Exists)
                    {
                        // Sizes use 1000 bytes per KB but 1024 KB per MB. For example, 2,500,000
                        // bytes gives 2500 KB, which is above 1024, so 2500 / 1024 = 2.44 is shown
                        // as 2 MB. 5300 bytes shows as 5 KB, and 999 bytes shows as 999 bytes.
                        if (fileInfo.Length >= 1000)
                        {
                            double lenInKb = fileInfo.Length / 1000.0;
                            decimal dd = new decimal();
                            if (lenInKb > 1024)
                            {
                                lenInKb = lenInKb / 1024;
                                dd = Convert.ToDecimal(lenInKb);
                                // decimal Math.Round with no mode rounds halves to even, so 2.5
                                // becomes 2 and 3.5 becomes 4.
                                dd = Math.Round(dd, 0);
                                _FileList.Add(new FSItemVM() { FullPath = sFullPath, DisplayName = fileInfo.Name + " (" + dd.ToString() + " MB)", AttachmentType = nType });
                            }
                            else
                            {
                                dd = Convert.ToDecimal(lenInKb);
                                dd = Math.Round(dd, 0);
                                _FileList.Add(new FSItemVM() { FullPath = sFullPath, DisplayName = fileInfo.Name + " (" + dd.ToString() + " KB)", AttachmentType = nType });
                            }
                        }
                        else
                        {
                            _FileList.Add(new FSItemVM() { FullPath = sFullPath, DisplayName = fileInfo.Name + " (" + fileInfo.Length.ToString() + " bytes)", AttachmentType = nType });
                        }
                        // Adds the exact byte length, not the rounded figure shown in the name.
                        _FileSize += fileInfo.Length;
                    }
                }
                catch (Exception ex)
                {
                    // Any exception is logged and swallowed, and SetFileSizeText still runs
                    // afterwards.
                    TraceMessage.Info(ex.ToString());
                }
            }
            else
            {
                //it is txn itself
                //For 1 txn we will assume it is 60 KB for calculation purpose.
                _FileList.Add(new FSItemVM() { FullPath = sFullPath, DisplayName = sFullPath, AttachmentType = nType });
                long fileSize = 60000;
                _FileSize += fileSize;
            }

            // Runs on every call, including skipped or failed files, so the text and ShowSendNow
            // follow the current total.
            SetFileSizeText(nType);

        }

        /// <summary>
        /// Builds a summary such as "Attached 2MB of 10MB limit." from _FileSize and sets
        /// ShowSendNow. TxnType is used only in the over-limit branch.
        /// </summary>
        public void SetFileSizeText(int TxnType)
        {
            string finalText = "Attached ";
            // Computed for a single email on every call, though it is appended only when the total
            // passes 100000 bytes.
            string time = CalculateTimetoSendFiles(1, _FileSize);

            // Same units as AddAttachment: 1000 bytes per KB and 1024 KB per MB, rounded half to
            // even.
            double totalSizeInKb = _FileSize / 1000;
            if (totalSizeInKb > 1024)
            {
                totalSizeInKb = totalSizeInKb / 1024;
                decimal dd = Convert.ToDecimal(totalSizeInKb);
                dd = Math.Round(dd, 0);
                finalText += dd.ToString();
                finalText += "MB";
            }
            else
            {
                decimal dd = Convert.ToDecimal(totalSizeInKb);
                dd = Math.Round(dd, 0);
                finalText += dd.ToString();
                finalText += "KB";
            }

            finalText += " of ";
            finalText += this.MaxFileSize;
            finalText += "MB limit.";
            if (_FileSize > 100000)
            {
                finalText += " Approx. ";
                finalText += time;
                finalText += " to send this email";
            }

            FileSizeText = finalText;

            //invoice TxnType=3
            if (_FileSize > MaxFileSize * 1024 * 1000)
            {
                // Over the limit, the text is cleared and ShowSendNow stays on when the caller
                // passes type 3 (the value of FSItemVM.TXN_OTHERS) or when the only attachment has
                // that type. Otherwise Send Now is hidden. For example, with MaxFileSize 10 a
                // 12,000,000-byte total exceeds 10,240,000.
                if (TxnType == 3
                    || (_FileList.Count == 1 && _FileList.ElementAt(0).AttachmentType == 3))
                {
                    FileSizeText = string.Empty;
                    ShowSendNow = true;
                }
                else
                {
                    ShowSendNow = false;
                }
            }
            else
            {
                // At or under the limit, Send Now is shown whatever the type.
                ShowSendNow = true;
            }
        }

        /// <summary>
        /// Estimates send time as text. Up to 1024 KB with at most five emails it returns "1 min".
        /// Otherwise it allows 0.06 s per KB plus 9 s per email and prints whole days, hours and
        /// minutes, dropping any leftover seconds.
        /// </summary>
        public string CalculateTimetoSendFiles(int emailCount, double fileSize)
        {
            string sTimetoSendEmail = String.Empty;
            fileSize = fileSize / 1000;
            if (fileSize <= 1024 && emailCount <= 5)
            {
                sTimetoSendEmail = "1 min";
            }
            else
            {
                // For example, 3,000,000 bytes and one email give 3000 KB * 0.06 = 180 s, plus 9 =
                // 189 s, shown as "3 min". 200,000 KB gives 12009 s, shown as "3 hour 20 min".
                decimal fileAttTime = Convert.ToDecimal(fileSize * 0.06);
                fileAttTime = Math.Round(fileAttTime, 0);

                decimal emailTime = emailCount * 9;
                decimal totalTimeSec = fileAttTime + emailTime;
                try
                {
                    TimeSpan time = TimeSpan.FromSeconds((double)Math.Floor(totalTimeSec));
                    // Days come from TotalDays, but hours and minutes are the TimeSpan components,
                    // so whole days are not repeated in the hours.
                    string sdays = Math.Floor((decimal)time.TotalDays).ToString();
                    string shours = Math.Floor((decimal)time.Hours).ToString();
                    string sminutes = Math.Floor((decimal)time.Minutes).ToString();

                    if (sdays.CompareTo("0") != 0)
                    {
                        sTimetoSendEmail = sdays + " day";
                    }

                    if (shours.CompareTo("0") != 0)
                    {
                        if (sTimetoSendEmail.Length > 0)
                            sTimetoSendEmail += " ";
                        sTimetoSendEmail += shours + " hour";
                    }

                    // Minutes are written when non-zero or when nothing else was written, so six
                    // emails with a zero total give 54 s and read "0 min".
                    if (sminutes.CompareTo("0") != 0 || sTimetoSendEmail.Length == 0)
                    {
                        if (sTimetoSendEmail.Length > 0)
                            sTimetoSendEmail += " ";
                        sTimetoSendEmail += sminutes + " min";
                    }
                }
                catch (Exception)
                {
                    throw;
                }
            }
            return sTimetoSendEmail;
        }

        /// <summary>
        /// The template name doubles as its display name, and a duplicate name is added as a
        /// separate entry.
        /// </summary>
        public void AddEmailDataList(string sTemplateName, string sSubject, string sBodyText)
        {
            _EmailDataList.Add(new TemplateComboBox { TemplateName = sTemplateName, TemplateDisplayName = sTemplateName, Subject = sSubject, BodyText = sBodyText });
        }

        /// <summary>
        /// Set to 0 by the constructor only; ResetEmailMessage leaves it as it is.
        /// </summary>
        public int TemplateIndex { get; set; }

        /// <summary>
        /// Copies the list so callers can change it without touching EmailDataList; the items
        /// themselves are shared.
        /// </summary>
        public List<TemplateComboBox> GetEmailDataList()
        {
            return new List<TemplateComboBox>(this.EmailDataList);
        }

        /// <summary>
        /// Exact, case-sensitive match on the display name, which for files includes the size
        /// suffix added by AddAttachment. Returns the first match, or -1 when nothing matches or
        /// the list is null or empty.
        /// </summary>
        public int GetAttachmentIndex(string dispName)
        {
            if (FileList != null && FileList.Count > 0)
            {
                for (int i = 0; i < FileList.Count; ++i)
                {
                    if (dispName == FileList[i].DisplayName)
                    {
                        return i;
                    }

                }
            }
            return (-1);
        }

        #endregion

        #region From Control

        public List<string> FromList
        {
            get { return _FromList; }
            set
            {
                _FromList = value;
                NotifyPropertyChanged("FromList");
            }
        }

        public string FileSizeText
        {
            get { return _fileSizeText; }
            set
            {
                _fileSizeText = value;
                NotifyPropertyChanged("FileSizeText");
            }
        }

        /// <summary>
        /// AddAttachment adds to the field directly, so its updates raise no FileSize notification.
        /// Assignments through this setter do not refresh FileSizeText.
        /// </summary>
        public double FileSize
        {
            get { return _FileSize; }
            set
            {
                _FileSize = value;
                NotifyPropertyChanged("FileSize");
            }
        }

        public double MaxFileSize
        {
            get { return _maxFileSize; }
            set
            {
                _maxFileSize = value;
                NotifyPropertyChanged("MaxFileSize");
            }
        }

        public bool ShowDefButtons
        {
            get { return _ShowDefButtons; }
            set
            {
                _ShowDefButtons = value;
                NotifyPropertyChanged("ShowDefButtons");
            }
        }

        /// <summary>
        /// Compares each current field with its baseline and latches _bIsDirty once any differ, so
        /// undoing an edit still reads as dirty. string.Compare here uses the current culture.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                if (!_bIsDirty)
                {
                    if ((string.Compare(_From, _FromOrg) != 0)
                        || (string.Compare(_To, _ToOrg) != 0)
                        || (string.Compare(_Cc, _CcOrg) != 0)
                        || (string.Compare(_Bcc, _BccOrg) != 0)
                        || (string.Compare(_Sub, _SubOrg) != 0)
                        || (string.Compare(_Text, _TextOrg) != 0)
                        )
                        _bIsDirty = true;
                }
                return _bIsDirty;
            }
            // Assigning false clears the latch, but the next read sets it again if a field still
            // differs from its baseline.
            set { _bIsDirty = value; }
        }

        public string IsTemplateChanged
        {
            get { return _isTemplateChanged; }
            set
            {
                _isTemplateChanged = value;
                NotifyPropertyChanged("IsTemplateChanged");
            }
        }
        public string TemplateState
        {
            get { return _templateState; }
            set
            {
                _templateState = value;
                NotifyPropertyChanged("TemplateState");
            }
        }

        public bool ShowSendLater
        {
            get { return _ShowSendLater; }
            set
            {
                _ShowSendLater = value;
                NotifyPropertyChanged("ShowSendLater");
            }
        }

        public bool ShowSendNow
        {
            get { return _ShowSendNow; }
            set
            {
                _ShowSendNow = value;
                NotifyPropertyChanged("ShowSendNow");
            }
        }

        public bool ShowTemplate
        {
            get { return _ShowTemplate; }
            set
            {
                _ShowTemplate = value;
                NotifyPropertyChanged("ShowTemplate");
            }
        }

        public bool ShowBtnBrowse
        {
            get { return _ShowbtnBrowse; }
            set
            {
                _ShowbtnBrowse = value;
                NotifyPropertyChanged("ShowBtnBrowse");
            }
        }

        #endregion

        #region To Control

        /// <summary>
        /// Records the value as the baseline when the baseline is empty; later assignments change
        /// only _From. To, Cc, Bcc, Sub and Text follow the same rule.
        /// </summary>
        public string From
        {
            get { return _From; }
            set
            {
                _From = value;
                if (string.IsNullOrEmpty(_FromOrg))
                    _FromOrg = _From;
                NotifyPropertyChanged("From");
            }
        }




        /// <summary>
        /// These three and the invoice properties below are plain stores without change
        /// notification.
        /// </summary>
        public int EInvoicePaymentOptions { get => _EInvoicePaymentOptions; set => _EInvoicePaymentOptions = value; }
        public string EinvoiceLink { get => _EinvoiceLink; set => _EinvoiceLink = value; }
        public bool IsPayLinkLatest { get => _IsPayLinkLatest; set => _IsPayLinkLatest = value; }

        public string To
        {
            get { return _To; }
            set
            {
                _To = value;
                if (string.IsNullOrEmpty(_ToOrg))
                    _ToOrg = _To;
                NotifyPropertyChanged("To");
            }
        }

        #endregion

        #region Subject

        public string Cc
        {
            get { return _Cc; }
            set
            {
                _Cc = value;
                if (string.IsNullOrEmpty(_CcOrg))
                    _CcOrg = _Cc;
                NotifyPropertyChanged("Cc");
            }
        }

        public string Bcc
        {
            get { return _Bcc; }
            set
            {
                _Bcc = value;
                if (string.IsNullOrEmpty(_BccOrg))
                    _BccOrg = _Bcc;
                NotifyPropertyChanged("Bcc");
            }
        }

        public string Sub
        {
            get { return _Sub; }
            set
            {
                _Sub = value;
                if (string.IsNullOrEmpty(_SubOrg))
                    _SubOrg = _Sub;
                NotifyPropertyChanged("Sub");
            }
        }

        /// <summary>
        /// Read-only view of the subject baseline, the value the Sub setter last recorded while the
        /// baseline was empty.
        /// </summary>
        public string SubOrg
        {
            get { return _SubOrg; }
        }
        #endregion

        #region BODY TEXT

        public string TextOrg
        {
            get { return _TextOrg; }
        }

        public string InvAmount { get => _invAmount; set => _invAmount = value; }
        public string InvDocNum { get => _invDocNum; set => _invDocNum = value; }
        public string CompanyName { get => _companyName; set => _companyName = value; }

        /// <summary>
        /// Returns the same _Text as Text, read-only.
        /// </summary>
        public string PlainText
        {

            get
            {
                return _Text;
            }

        }
        public string Text
        {
            get { return _Text; }
            set
            {
                _Text = value;
                if (string.IsNullOrEmpty(_TextOrg))
                    _TextOrg = _Text;
                NotifyPropertyChanged("Text");
            }
        }

        #endregion

        #endregion
    }
}
