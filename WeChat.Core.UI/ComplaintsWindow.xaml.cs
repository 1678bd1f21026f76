/*
 * Shows a window that, once it has loaded, points its browser at the complainturl address from the
 * OEM settings.
 */
using quaravel.WeChat.Core.Service;
using System.Windows;

namespace quaravel.WeChat.Core.UI
{
    /// <summary>
    /// 投诉建议：显示 OEM 设置 complainturl 的网页
    /// </summary>
    public partial class ComplaintsWindow : Window
    {
        public ComplaintsWindow()
        {
            InitializeComponent();
            Loaded += delegate { Browser.Navigate(PublicVariablesService.OEM.GetStr("complainturl")); };
        }
    }
}
