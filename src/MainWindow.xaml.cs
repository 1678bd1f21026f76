/*
 * Builds the main window and keeps it in step with the emulator. The constructor runs three steps
 * in order: InitializeComponent creates the named controls, InitControls fills the title, version,
 * announcement ticker and licence labels from OEM strings and SoftLoginService, and
 * InitControlsEvents wires the title bar, tab and footer handlers. Two one-second DispatcherTimers
 * on the UI thread then share BlueStacksService's bound handle. The status tick sets the status
 * icon and button states and decides which emulator handle is bound, and the mount tick keeps that
 * bound window topmost, restored and inside the screen area.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Windows.Interop;
using System.Diagnostics;

using quaravel.WeChat.Core.Service;
using quaravel.WeChat.Core.Util;
using quaravel.WeChat.Core.UI;


namespace quaravel.WeChat
{
    public partial class MainWindow :Window
    {
        #region 成员
        /// <summary>
        /// Read in the Loaded handler, because WindowInteropHelper only has a real window handle
        /// once the window has been created, so this stays zero until then.
        /// </summary>
        IntPtr HWND;//主窗体句柄
        DispatcherTimer Time_BlueStacksStatus;
        DispatcherTimer Time_BlueStacksMount;
        WebBrowserOverlay wbo = null;

        /// <summary>
        /// Both links are filled from OEM strings in InitControls, before any handler that opens
        /// them can fire.
        /// </summary>
        string str_Website = "";//官方网站链接
        string str_UseHelp = "";//使用帮助链接
        #endregion

        #region 构造
        public MainWindow()
        {
            InitializeComponent();
            InitControls();
            InitControlsEvents();
        }
        ~MainWindow()
        {
        }
        #endregion 结束构造

        #region 页面初始化
        void InitControls()
        {
            //框架类标题
            Title = PublicVariablesService.OEM.GetStr("maintitle");

            // The F1 format gives one decimal place, so 1.7 is shown as "V 1.7".
            lbl_Version.Text = string.Format("V {0:F1}", 1.7);

            //帮助链接
            str_UseHelp = PublicVariablesService.OEM.GetStr("helpurl");
            //官方网站链接
            str_Website = PublicVariablesService.OEM.GetStr("website");

            //公告链接
            List<TAnnouncementItme> list = SoftLoginService.LoadAnnouncement(PublicVariablesService.OEM.GetStr("announceurl"));
            // Each announcement becomes one Post in the scrolling control, in the order the
            // service returned them.
            foreach (TAnnouncementItme item in list)
            {
                lbl_Post.Posts.Add(new Post(item.Name, item.Value)); 
            }

            //用户名
            lbl_LoginUser.Text = "登陆用户：" + (SoftLoginService.UserType == EnumerationSoftUserType.User_Try ? "免费试用" : SoftLoginService.UserName);

            //用户可用类型
            lbl_UserType.Text = "用户类型：" + (SoftLoginService.UserType == EnumerationSoftUserType.User_Try ? "试用用户" : (SoftLoginService.UserType == EnumerationSoftUserType.User_Rmb?"收费用户":"普通用户"));

            //到期时间
            lbl_ExpTime.Text = "到期时间：" + SoftLoginService.ExpTime.ToString("yyyy年MM月dd日");

            //官方网站链接
            lbl_Website.Text = this.str_Website;
            // Tag holds the URL that LinkTextBlockStyle_MouseLeftButtonDown opens; the XAML style
            // attaches that handler.
            lbl_Website.Tag = this.str_Website;
        }

        void InitControlsEvents()
        {
            Loaded += new RoutedEventHandler((object sender, RoutedEventArgs e) =>
            {
                this.HWND = new WindowInteropHelper(this).Handle;

                SoftLoginService.OwnerWindow = this;
            });

            this.Closed += new EventHandler((object sender, EventArgs e) =>
            {
                
            });

            //最小化
            this.btn_Min.Click += new RoutedEventHandler((object sender, RoutedEventArgs e) =>
            {
                this.WindowState = System.Windows.WindowState.Minimized;
                // Marking the click handled stops it bubbling further up the visual tree.
                e.Handled = true;
            });

            //关闭主界面
            this.btn_Close.Click += new RoutedEventHandler((object sender, RoutedEventArgs e) =>
            {
                this.Close();
                e.Handled = true;
            });

            //拖动窗口
            this.titleContent.MouseLeftButtonDown += new MouseButtonEventHandler((object sender, MouseButtonEventArgs e) =>
            {
                // DragMove needs the left button to be held down, which is why it runs inside
                // MouseLeftButtonDown.
                DragMove();
                e.Handled = true;
            });

            this.UseHelp.PreviewMouseDown += new MouseButtonEventHandler((object sender, MouseButtonEventArgs e) =>
            {
                Process.Start(str_UseHelp);

                e.Handled = true; 
            });

            this.WebSite.PreviewMouseDown += new MouseButtonEventHandler((object sender, MouseButtonEventArgs e) =>
            {
                Process.Start(str_Website);

                e.Handled = true; 
            });

            this.Complaint.PreviewMouseDown += new MouseButtonEventHandler((object sender, MouseButtonEventArgs e) =>
            {
                // Owner ties the dialog to this window, and ShowDialog blocks until the dialog is
                // closed.
                Window window = new ComplaintsWindow() { Owner = this };
                window.ShowDialog();
            });

            //BlueStacks初始化
            btn_InitBS.Click += new RoutedEventHandler((object sender, RoutedEventArgs e) =>
            {
                // Init runs on the UI thread, so the window stops responding until it returns;
                // this notice is shown first for that reason.
                MsgBox.Show(MsgBoxType.OK,this, "初始化虚拟机期间软件界面可能会出现假死的情况。这属于正常情况，耐心等待恢复即可。");
                // The completion notice appears only when Init returns true; on false nothing
                // further is shown.
                if (BlueStacksService.Init())
                {
                    MsgBox.Show(MsgBoxType.OK,this, "初始化虚拟机完成。");
                }
            });

            //BlueStacks运行
            btn_RunBS.Click += new RoutedEventHandler((object sender, RoutedEventArgs e) =>
            {
                BlueStacksService.Start();
            });

            //BlueStacks重启
            btn_RestartBS.Click += new RoutedEventHandler((object sender, RoutedEventArgs e) =>
            {
                BlueStacksService.Restart();
            });

            //BlueStacks关闭
            btn_CloseBS.Click += new RoutedEventHandler((object sender, RoutedEventArgs e) =>
            {
                BlueStacksService.Close();
            });

            //免责声明
            this.lbl_Disclaimer.MouseDown += new System.Windows.Input.MouseButtonEventHandler((object sender, MouseButtonEventArgs e) =>
            {
                MessageBox.Show(this, "　　免责声明：\n\n　　　　该软件属于正规网络营销、推广软件，请\n　　合理、合法的使用该软件，切勿用于违反道德\n　　及影响他人利益的非法用途，若由此造成的不\n　　良后果自行负责，软件开发商不承担任何责任\n　　及损失！", "免责声明",MessageBoxButton.OK);
            });

            //实时获取模拟器状态
            Time_BlueStacksStatus = new DispatcherTimer() { Interval = new TimeSpan(0,0,1),IsEnabled = true };
            Time_BlueStacksStatus.Tick += new EventHandler(Time_BlueStacksStatus_Tick);
            // Setting IsEnabled to true already starts the timer, so this Start call changes
            // nothing.
            Time_BlueStacksStatus.Start();

            //显示模拟器窗体优化
            Time_BlueStacksMount = new DispatcherTimer() { Interval = new TimeSpan(0,0,1),IsEnabled = true };
            Time_BlueStacksMount.Tick += new EventHandler(Time_BlueStacksMount_Tick);
            Time_BlueStacksMount.Start();

            // Calling both ticks directly applies the emulator state at once, instead of waiting
            // for the first one-second tick.
            Time_BlueStacksStatus_Tick(null, null);
            Time_BlueStacksMount_Tick(null, null);
        }

        void Time_BlueStacksStatus_Tick(object sender, EventArgs e)
        {
            // The status is read once, so every branch acts on the same value during this tick.
            BlueStacksStatus bsStatus = BlueStacksService.BlueStacksStatus;
            switch (bsStatus)
            {
                case BlueStacksStatus.BlueStacksStatus_Close:
                    BSStatus.Source = FindResource("BlueStacks_Status_Orange_Green") as ImageSource;
                    this.btn_InitBS.IsEnabled = true;
                    this.btn_RunBS.IsEnabled = false;
                    this.btn_RestartBS.IsEnabled = true;
                    this.btn_CloseBS.IsEnabled = true;
                    // The handle is rebound only when it differs from the bound one, so repeated
                    // ticks in the same state do not call Bind again.
                    IntPtr hwnd = BlueStacksService.BlueStacksHWND;
                    if (hwnd != BlueStacksService.BindHWND)
                    {
                        BlueStacksService.Bind(hwnd);
                    }
                    break;
                case BlueStacksStatus.BlueStacksStatus_Startting:
                    BSStatus.Source = FindResource("BlueStacks_Status_Orange") as ImageSource;
                    this.btn_InitBS.IsEnabled = false;
                    this.btn_RunBS.IsEnabled = true;
                    this.btn_RestartBS.IsEnabled = false;
                    this.btn_CloseBS.IsEnabled = true;

                    // Binding IntPtr.Zero makes the mount tick skip its work, because that tick
                    // only acts while BindHWND is non-zero.
                    BlueStacksService.Bind(IntPtr.Zero);
                    break;
                case BlueStacksStatus.BlueStacksStatus_Uninstall:
                    BSStatus.Source = FindResource("BlueStacks_Status_Grey") as ImageSource;
                    this.btn_InitBS.IsEnabled = false;
                    this.btn_RunBS.IsEnabled = true;
                    this.btn_RestartBS.IsEnabled = false;
                    this.btn_CloseBS.IsEnabled = false;

                    BlueStacksService.Bind(IntPtr.Zero);
                    break;
                // Any other status leaves the icon, the buttons and the binding as they were.
                default:
                    break;
            }
        }

        void Time_BlueStacksMount_Tick(object sender, EventArgs e)
        {
            if (BlueStacksService.BindHWND != IntPtr.Zero)
            {
                // In SetWindowPos, -1 is HWND_TOPMOST, and the NOSIZE and NOMOVE flags change only
                // the z-order. SHOWWINDOW also makes the window visible.
                User32.SetWindowPos(BlueStacksService.BindHWND, -1, 0, 0, 0, 0, User32.SWP_NOSIZE | User32.SWP_NOMOVE | User32.SWP_NOACTIVATE | User32.SWP_SHOWWINDOW);
                // SW_RESTORE brings the emulator back if it has been minimised or maximised.
                User32.ShowWindow(BlueStacksService.BindHWND, User32.SW_RESTORE);
                RECT rect = new RECT();
                User32.GetWindowRect(BlueStacksService.BindHWND, ref rect);
                // RECT holds edges, but Rectangle needs width and height. For example, Left 100
                // and Right 900 give a width of 800.
                System.Drawing.Rectangle rectangle = new System.Drawing.Rectangle(rect.Left, rect.Top, rect.Right - rect.Left, rect.Bottom - rect.Top);

                // Rectangle.Contains is true only when the window lies entirely inside the screen
                // area. A window that is partly off screen is moved.
                if (!ExScreen.GetAllScreenRect().Contains(rectangle))
                {
                    // The position is not kept (SWP_NOMOVE is absent), so the window moves to 0,0
                    // at its current size. SWP_NOZORDER means the 0 insert-after value is ignored.
                    User32.SetWindowPos(BlueStacksService.BindHWND, 0, 0, 0, 0, 0, User32.SWP_NOSIZE | User32.SWP_NOZORDER | User32.SWP_NOACTIVATE);
                }
            }
        }

        //文字链接
        private void LinkTextBlockStyle_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // If the sender is not a TextBlock, this throws, and the empty catch below absorbs
                // it. That catch also absorbs failures from Process.Start.
                object obj = (sender as TextBlock).Tag;
                if (obj != null)
                {
                    string url = obj.ToString();
                    // A blank or whitespace Tag opens nothing and leaves the event unhandled.
                    if (!string.IsNullOrWhiteSpace(url))
                    {
                        Process.Start(url);
                        e.Handled = true;
                    }
                }
            }
            catch
            {
            }
        }
        #endregion
    }
}
