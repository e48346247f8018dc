// Stand-in for the maker's ManagedCommon assembly, which can't be had: only what WpfQBMailEdit calls.
using System.Windows;

namespace ManagedCommon.Model
{
    /// <summary>
    /// Shows the library's messages in a WPF MessageBox.
    /// </summary>
    public static class CustomMessageBox
    {
        public static MessageBoxResult Show(string messageBoxText)
        {
            return MessageBox.Show(messageBoxText);
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return MessageBox.Show(messageBoxText, caption, button, icon);
        }
    }

    /// <summary>
    /// Kinds of attachment that are no file the user picked.
    /// </summary>
    public static class AttachmentType
    {
        /// <summary>
        /// The transaction itself (FSItemVM.TXN_ITEM).
        /// </summary>
        public const int TRAN = 0;

        /// <summary>
        /// A report.
        /// </summary>
        public const int REPORT = 1;
    }
}
