/*
 * Converts a System.Drawing.Icon to a WPF ImageSource through a GDI bitmap handle, returning null
 * for a null icon.
 */
using System.Runtime.InteropServices;
using SysIcon = System.Drawing.Icon;
using System.Drawing;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System;
using ManagedCommon.Utils.Tracing;
using System.ComponentModel;
using System.Security.Permissions;

namespace WpfQBMailEdit
{
    static class IconUtilities
    {
        [DllImport("gdi32.dll", SetLastError = true)]
        private static extern bool DeleteObject(IntPtr hObject);

        public static ImageSource ToImageSource(this SysIcon icon)
        {
            if (icon == null)
                return default(ImageSource);

            var bitmap = icon.ToBitmap();
            IntPtr hBitmap = bitmap.GetHbitmap();
            bitmap.Dispose();

            var result = Imaging.CreateBitmapSourceFromHBitmap(
                hBitmap, IntPtr.Zero, Int32Rect.Empty,
                BitmapSizeOptions.FromEmptyOptions());

            // CreateBitmapSourceFromHBitmap copies the pixels, so the GDI handle from GetHbitmap
            // can be freed at once. A failed delete throws with the last Win32 error.
            if (!DeleteObject(hBitmap))
            {
                throw new Win32Exception();
            }

            return result;
        }
    }
}
