// Stand-in for the maker's ManagedCommon assembly, which can't be had: only what WpfQBMailEdit calls.
using System.ComponentModel;

namespace ManagedCommon.BusienssObjects
{
    /// <summary>
    /// Base of the business objects that WPF binds to: raises PropertyChanged.
    /// </summary>
    public class BusinessBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
