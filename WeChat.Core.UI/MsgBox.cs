/*
 * Shows a standard message box captioned with the OEM maintitle setting, with OK or Yes/No buttons
 * chosen by MsgBoxType.
 */
using quaravel.WeChat.Core.Service;
using System.Windows;

namespace quaravel.WeChat.Core.UI
{
    /// <summary>
    /// 提示框类型：OK 为通知（确定），YesNo 为是否询问
    /// </summary>
    public enum MsgBoxType
    {
        OK,
        YesNo,
    }

    public static class MsgBox
    {
        /// <summary>
        /// 显示提示框，询问时回答是返回 MessageBoxResult.Yes
        /// </summary>
        public static MessageBoxResult Show(MsgBoxType type, Window owner, string text)
        {
            // Any type other than OK gets Yes/No buttons.
            MessageBoxButton button = type == MsgBoxType.OK ? MessageBoxButton.OK : MessageBoxButton.YesNo;
            string caption = PublicVariablesService.OEM.GetStr("maintitle");
            // With no owner the box is shown on its own; with one, it is tied to that window.
            return owner == null ? MessageBox.Show(text, caption, button) : MessageBox.Show(owner, text, caption, button);
        }
    }
}
