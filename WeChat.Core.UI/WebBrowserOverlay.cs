namespace quaravel.WeChat.Core.UI
{
    /// <summary>
    /// 浮在 WebBrowser 之上的层；主窗体只声明了它的字段
    /// </summary>
    public class WebBrowserOverlay
    {
    }
}
