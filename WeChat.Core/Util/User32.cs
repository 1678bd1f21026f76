/*
 * Declares three user32.dll calls for placing, showing and measuring windows by handle, plus the
 * SetWindowPos flags and the ShowWindow restore command.
 */
using System;
using System.Runtime.InteropServices;

namespace quaravel.WeChat.Core.Util
{
    /// <summary>
    /// user32.dll 中主窗体摆放模拟器窗口所用的函数
    /// </summary>
    public static class User32
    {
        /// <summary>
        /// The SWP flags are bits combined into uFlags; for example, SWP_NOSIZE | SWP_NOZORDER
        /// gives 0x0005, which moves a window without resizing or reordering it.
        /// </summary>
        public const uint SWP_NOSIZE = 0x0001;
        public const uint SWP_NOMOVE = 0x0002;
        public const uint SWP_NOZORDER = 0x0004;
        public const uint SWP_NOACTIVATE = 0x0010;
        public const uint SWP_SHOWWINDOW = 0x0040;
        public const int SW_RESTORE = 9;

        [DllImport("user32.dll")]
        public static extern bool SetWindowPos(IntPtr hWnd, int hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags);

        [DllImport("user32.dll")]
        public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll")]
        public static extern bool GetWindowRect(IntPtr hWnd, ref RECT lpRect);
    }

    /// <summary>
    /// Sequential layout matches the Win32 RECT of four edge coordinates, which GetWindowRect fills
    /// in screen pixels.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }
}
