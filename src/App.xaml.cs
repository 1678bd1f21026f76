using System.Windows;

namespace quaravel.WeChat
{
    /// <summary>
    /// 程序入口：启动后显示 MainWindow
    /// </summary>
    public partial class App : Application
    {
    }
}
