// Stand-in for the maker's ManagedCommon assembly, which can't be had: only what WpfQBMailEdit calls.
using System.Windows.Controls;

namespace ManagedCommon.UserControls
{
    /// <summary>
    /// A TextBox with WPF spell checking switched on.
    /// </summary>
    public class QBSpellCheckTextBox : TextBox
    {
        public QBSpellCheckTextBox()
        {
            SpellCheck.IsEnabled = true;
        }
    }
}
