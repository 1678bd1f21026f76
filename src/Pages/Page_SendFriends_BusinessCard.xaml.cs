/*
 * Sub-page of Page_SendFriends for one send mode. It edits the WeChat ID whose business card each
 * account pushes to its friends and the interval between accounts, all held in
 * SendFriendsBusinessCardService.OtherConfig, and starts or stops that service's run over the
 * accounts of SendFriendsService. The constructor loads the settings into the controls first, then
 * attaches the handlers that write every edit straight back. RunStatusChange locks the editing
 * controls while the run goes on and sets the Start caption that the Start handler reads.
 */
using quaravel.WeChat.Core.Service;
using System.Windows.Controls;

namespace quaravel.WeChat.Pages
{
    public partial class Page_SendFriends_BusinessCard : Page
    {
        public Page_SendFriends_BusinessCard()
        {
            InitializeComponent();
            InitControls();
            InitControlsEvents();
            SendFriendsBusinessCardService.RunStatusChange += SendFriendsBusinessCardService_RunStatusChange;
            Loaded += delegate
            {
                SendFriendsBusinessCardService.RunStatusChange -= SendFriendsBusinessCardService_RunStatusChange;
                SendFriendsBusinessCardService.RunStatusChange += SendFriendsBusinessCardService_RunStatusChange;
                SendFriendsBusinessCardService_RunStatusChange(SendFriendsBusinessCardService.isRun);
            };
            Unloaded += delegate { SendFriendsBusinessCardService.RunStatusChange -= SendFriendsBusinessCardService_RunStatusChange; };
        }

        ~Page_SendFriends_BusinessCard()
        {
            SendFriendsBusinessCardService.RunStatusChange -= SendFriendsBusinessCardService_RunStatusChange;
        }

        private void InitControls()
        {
            WeChatID.Text = SendFriendsBusinessCardService.OtherConfig.WeChatID;
            Interval_Min.Text = SendFriendsBusinessCardService.OtherConfig.IntervalMin.ToString();
            Interval_Max.Text = SendFriendsBusinessCardService.OtherConfig.IntervalMax.ToString();
        }

        private void InitControlsEvents()
        {
            WeChatID.TextChanged += delegate { SendFriendsBusinessCardService.OtherConfig.WeChatID = WeChatID.Text; };
            Interval_Min.TextChanged += delegate { if (int.TryParse(Interval_Min.Text, out int min)) SendFriendsBusinessCardService.OtherConfig.IntervalMin = min; };
            Interval_Max.TextChanged += delegate { if (int.TryParse(Interval_Max.Text, out int max)) SendFriendsBusinessCardService.OtherConfig.IntervalMax = max; };
            Start.Click += delegate
            {
                if (Start.Content != null && Start.Content.ToString() == "开始")
                    SendFriendsBusinessCardService.Start();
                else
                    SendFriendsBusinessCardService.Stop();
            };
        }

        private void SendFriendsBusinessCardService_RunStatusChange(bool NowRunStatus)
        {
            WeChatID.IsEnabled = !NowRunStatus;
            Interval_Min.IsEnabled = !NowRunStatus;
            Interval_Max.IsEnabled = !NowRunStatus;
            Start.Content = NowRunStatus ? "停止" : "开始";
        }
    }
}
