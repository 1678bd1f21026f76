using quaravel.WeChat.Core.Service;
using System.Windows;

namespace quaravel.WeChat.Core.UI
{
    /// <summary>
    /// 提示框类型：Type0 为通知（确定）；Prompt、确定和取消、YesNo 是同一种是否询问
    /// </summary>
    public enum MsgBoxType
    {
        Type0,
        Prompt,
        确定和取消 = Prompt,
        YesNo = Prompt,
    }

    public static class MsgBox
    {
        /// <summary>
        /// 显示提示框，询问时回答是返回 MessageBoxResult.Yes
        /// </summary>
        public static MessageBoxResult Show(MsgBoxType type, Window owner, string text)
        {
            MessageBoxButton button = type == MsgBoxType.Type0 ? MessageBoxButton.OK : MessageBoxButton.YesNo;
            string caption = PublicVariablesService.OEM.GetStr("maintitle");
            return owner == null ? MessageBox.Show(text, caption, button) : MessageBox.Show(owner, text, caption, button);
        }
    }
}
