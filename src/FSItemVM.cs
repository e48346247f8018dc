/*
 * Describes one attachment row: its display name, full path, attachment type, and an icon with a
 * text colour. DisplayIcon builds the icon on first read and caches it. TXN_ITEM entries use an
 * embedded pdf.ico, and other entries use the shell's small icon for the file path. Building the
 * icon also turns the foreground gray for TXN_ITEM and TXN_OTHERS entries.
 */
using ManagedCommon.Model;
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;

namespace WpfQBMailEdit
{
    public class FSItemVM
    {
        /// <summary>
        /// Values stored in AttachmentType. AddAttachment reads the file from disk for any value
        /// except TXN_ITEM.
        /// </summary>
        public const int TXN_ITEM = 0;
        public const int TXN_CTX_ITEM = 1;
        public const int FS_ITEM = 2;
        public const int TXN_OTHERS = 3;

        /// <summary>
        /// (Property): (DisplayName), This property can get or set displayed name for browsing file or directory.
        /// </summary>
        public string DisplayName { get; set; }
        /// <summary>
        /// (Property): (FullPath), This property can get or set full path of file or directory.this library
        /// can't function without this , because this property mainly deal with file path.
        /// </summary>
        public string FullPath { get; set; }

        public int AttachmentType { get; set; }

        /// <summary>
        /// Starts black and is switched to gray only inside the DisplayIcon getter, so reading
        /// ForegroundColor before DisplayIcon returns black.
        /// </summary>
        Brush _foregroundColor = Brushes.Black;
        public Brush ForegroundColor
        {
            get
            {
                return _foregroundColor;
            }
            set
            {
                _foregroundColor = value;
            }
        }

        ImageSource _DisplayIcon;
        public ImageSource DisplayIcon
        {
            get
            {
                // Only a null cache triggers a build, so a failed build or a path with no shell
                // icon is retried on every read.
                if (_DisplayIcon == null)
                {
                    try
                    {
                        if (AttachmentType == TXN_ITEM)
                        {
                            System.Windows.Forms.NotifyIcon t = new System.Windows.Forms.NotifyIcon();
                            Uri uriSource = new Uri("pack://application:,,,/WpfQBMailEdit;component/Images/pdf.ico");
                            System.Windows.Resources.StreamResourceInfo sri = Application.GetResourceStream(uriSource);

                            // Reads the 16x16 image from the resource stream. The temporary icon,
                            // NotifyIcon and stream are disposed after ToImageSource has copied
                            // the pixels.
                            t.Icon = new System.Drawing.Icon(sri.Stream, 16, 16);
                            _DisplayIcon = t.Icon.ToImageSource();
                            t.Icon.Dispose();
                            t.Dispose();
                            sri.Stream.Dispose();
                            _foregroundColor = Brushes.Gray;
                        }
                        else
                        {
                            System.Drawing.Icon fileIcon = IconExtractor.GetFileIcon(FullPath);
                            _DisplayIcon = fileIcon.ToImageSource();
                            fileIcon?.Dispose();
                            if (AttachmentType == TXN_OTHERS) //gray to show this txn file that will be deleted later...
                                _foregroundColor = Brushes.Gray;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors are shown to the user rather than thrown, and the getter then
                        // returns null.
                        CustomMessageBox.Show(ex.Message);
                    }

                }

                return _DisplayIcon;
            }
            set
            {
                _DisplayIcon = value;
            }
        }


        public bool ShowToolTip { get; set; }

        public int Indentation { get; set; }
        public override string ToString()
        {
            return FullPath;
        }
    }
}
