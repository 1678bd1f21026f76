/*
 * Raises a button's routed Click event from code, so its Click handlers run as if a user had
 * clicked it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace quaravel.WeChat.Core.UI
{
    public static class ExButton
    {
        /// <summary>
        /// 触发按钮的 Click 事件，如同点击了按钮
        /// </summary>
        public static void PerformClick(Button button)
        {
            button.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent, button));
        }
    }
}
