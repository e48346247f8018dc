/*
 * Wraps the shell's SHGetFileInfo call to fetch the small icon for a file or folder path as a
 * managed System.Drawing.Icon. SHFILEINFO mirrors the native structure the call fills in. Both
 * getters return null when the shell gives no icon handle.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace WpfQBMailEdit
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct SHFILEINFO
    {
        public IntPtr hIcon;
        public int iIcon;
        public uint dwAttributes;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string szDisplayName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string szTypeName;
    }

    class IconExtractor
    {
        [DllImport("shell32.dll")]
        public static extern IntPtr SHGetFileInfo(
       string pszPath, uint dwFileAttributes,
       ref SHFILEINFO psfi, uint cbSizeFileInfo,
       uint uFlags);

        // attributes of GetFileIcon()..
        public const uint SHGFI_ICON = 0x100;
        public const uint SHGFI_LARGEICON = 0x0; // large icon
        public const uint SHGFI_SMALLICON = 0x1; // small icon
        public const uint SHGFI_OPENICON = 0x2; // open

        #region Get File Icon
        public static System.Drawing.Icon GetFileIcon(string cFile)
        {
            SHFILEINFO info = new SHFILEINFO();
            // The return value is ignored; success is judged only by whether hIcon was filled in.
            SHGetFileInfo(cFile, 0, ref info,
                (uint)System.Runtime.InteropServices.Marshal.SizeOf(info), SHGFI_ICON | SHGFI_SMALLICON);

            if (info.hIcon != IntPtr.Zero)
            {
                // Icon.FromHandle does not own the native handle, so it is cloned into an icon
                // with its own handle before DestroyIcon frees the shell's. The caller must
                // dispose the returned icon.
                Icon extractedIcon = (Icon)Icon.FromHandle(info.hIcon).Clone();
                DestroyIcon(info.hIcon);
                return extractedIcon;
            }
            return null;
        }

        public static System.Drawing.Icon GetFolderIcon(string cFolder, bool Open = false)
        {
            SHFILEINFO info = new SHFILEINFO();
            uint uFlags = SHGFI_ICON | SHGFI_SMALLICON;
            // Adds SHGFI_OPENICON to request the open-folder form of the small icon.
            if (Open)
                uFlags = uFlags | SHGFI_OPENICON; // open
            SHGetFileInfo(cFolder, 0, ref info,
                (uint)System.Runtime.InteropServices.Marshal.SizeOf(info), uFlags);

            if (info.hIcon != IntPtr.Zero)
            {
                Icon extractedFileIcon = (Icon)Icon.FromHandle(info.hIcon).Clone();
                DestroyIcon(info.hIcon);
                return extractedFileIcon;
            }
            return null;
        }
        [DllImport("user32.dll", SetLastError = true)]
        static extern bool DestroyIcon(IntPtr hIcon);

        #endregion
    }
}
