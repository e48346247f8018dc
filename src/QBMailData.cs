/*
 * Carries a name with a numeric ID, or a new value with a type code and a writable result, from
 * the code that raises an event to its handlers, using two EventArgs subclasses.
 */
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System;
using System.Windows.Interop;
using System.Security.Cryptography.X509Certificates;
using mshtml;
using System.Windows.Threading;

namespace WpfQBMailEdit
{
    public class QBEMailCmdArgs : EventArgs
    {
        public string _name;
        public int _ID;

        public QBEMailCmdArgs(string name, int nID)
        {
            _name = name;
            _ID = nID;
        }
    }

    public class QBEMailUpdateNameCmdArgs : EventArgs
    {
        public string _newValue;
        public int _type;
        public int _result;

        public QBEMailUpdateNameCmdArgs(string newValue, int type)
        {
            _newValue = newValue;
            _type = type;
            // Starts at -1, so any other value shows it was set after construction.
            _result = -1;
        }
    }
}
