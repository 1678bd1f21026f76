/*
 * Sub-page of Page_SendFriends for one send mode. It edits the text message that each account
 * mass-sends to its friends and the interval between accounts, all held in
 * SendFriendsMessageService.OtherConfig, and starts or stops that service's run over the accounts
 * of SendFriendsService. The constructor loads the settings into the controls first, then attaches
 * the handlers that write every edit straight back. RunStatusChange locks the editing controls
 * while the run goes on and sets the Start caption that the Start handler reads.
 */
using quaravel.WeChat.Core.Service;
using System.Windows.Controls;

namespace quaravel.WeChat.Pages
{
    public partial class Page_SendFriends_Message : Page
    {
        public Page_SendFriends_Message()
        {
            InitializeComponent();
            InitControls();
            InitControlsEvents();
            SendFriendsMessageService.RunStatusChange += SendFriendsMessageService_RunStatusChange;
            Loaded += delegate
            {
                SendFriendsMessageService.RunStatusChange -= SendFriendsMessageService_RunStatusChange;
                SendFriendsMessageService.RunStatusChange += SendFriendsMessageService_RunStatusChange;
                SendFriendsMessageService_RunStatusChange(SendFriendsMessageService.isRun);
            };
            Unloaded += delegate { SendFriendsMessageService.RunStatusChange -= SendFriendsMessageService_RunStatusChange; };
        }

        ~Page_SendFriends_Message()
        {
            SendFriendsMessageService.RunStatusChange -= SendFriendsMessageService_RunStatusChange;
        }

        private void InitControls()
        {
            Message.Text = SendFriendsMessageService.OtherConfig.Message;
            Interval_Min.Text = SendFriendsMessageService.OtherConfig.IntervalMin.ToString();
            Interval_Max.Text = SendFriendsMessageService.OtherConfig.IntervalMax.ToString();
        }

        private void InitControlsEvents()
        {
            Message.TextChanged += delegate { SendFriendsMessageService.OtherConfig.Message = Message.Text; };
            Interval_Min.TextChanged += delegate { if (int.TryParse(Interval_Min.Text, out int min)) SendFriendsMessageService.OtherConfig.IntervalMin = min; };
            Interval_Max.TextChanged += delegate { if (int.TryParse(Interval_Max.Text, out int max)) SendFriendsMessageService.OtherConfig.IntervalMax = max; };
            Start.Click += delegate
            {
                if (Start.Content != null && Start.Content.ToString() == "开始")
                    SendFriendsMessageService.Start();
                else
                    SendFriendsMessageService.Stop();
            };
        }

        private void SendFriendsMessageService_RunStatusChange(bool NowRunStatus)
        {
            Message.IsEnabled = !NowRunStatus;
            Interval_Min.IsEnabled = !NowRunStatus;
            Interval_Max.IsEnabled = !NowRunStatus;
            Start.Content = NowRunStatus ? "停止" : "开始";
        }
    }
}
