/*
 * Reports the bounding rectangle, in pixels, that covers every monitor, taken from the Windows
 * Forms virtual screen.
 */
using System.Drawing;
using System.Windows.Forms;

namespace quaravel.WeChat.Core.UI
{
    public static class ExScreen
    {
        /// <summary>
        /// 所有屏幕合起来的范围（像素）
        /// </summary>
        public static Rectangle GetAllScreenRect()
        {
            return SystemInformation.VirtualScreen;
        }
    }
}
