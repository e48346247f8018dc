using System;

namespace WpfQBMailEdit
{
    public class WPFMailCmdArgs : EventArgs
    {
        public double FileSize { get; set; }
        //used to control the appearance of attachment related controls..
        public bool IsAttachment { get; set; }
        //used to control the appearance of the "Send Now" button...
        public Boolean Show_SF_SendNow { get; set; }
    }
}
