/*
 * Sub-page of Page_SendFriends for one send mode. It edits which collected item each account
 * pushes to its friends (1 is the newest) and the interval between accounts, all held in
 * SendFriendsCollectionService.OtherConfig, and starts or stops that service's run over the
 * accounts of SendFriendsService. The constructor loads the settings into the controls first, then
 * attaches the handlers that write every edit straight back. RunStatusChange locks the editing
 * controls while the run goes on and sets the Start caption that the Start handler reads.
 */
using quaravel.WeChat.Core.Service;
using System.Windows.Controls;

namespace quaravel.WeChat.Pages
{
    public partial class Page_SendFriends_Collection : Page
    {
        public Page_SendFriends_Collection()
        {
            InitializeComponent();
            InitControls();
            InitControlsEvents();
            SendFriendsCollectionService.RunStatusChange += SendFriendsCollectionService_RunStatusChange;
            Loaded += delegate
            {
                SendFriendsCollectionService.RunStatusChange -= SendFriendsCollectionService_RunStatusChange;
                SendFriendsCollectionService.RunStatusChange += SendFriendsCollectionService_RunStatusChange;
                SendFriendsCollectionService_RunStatusChange(SendFriendsCollectionService.isRun);
            };
            Unloaded += delegate { SendFriendsCollectionService.RunStatusChange -= SendFriendsCollectionService_RunStatusChange; };
        }

        ~Page_SendFriends_Collection()
        {
            SendFriendsCollectionService.RunStatusChange -= SendFriendsCollectionService_RunStatusChange;
        }

        private void InitControls()
        {
            CollectionNumber.Text = SendFriendsCollectionService.OtherConfig.CollectionNumber.ToString();
            Interval_Min.Text = SendFriendsCollectionService.OtherConfig.IntervalMin.ToString();
            Interval_Max.Text = SendFriendsCollectionService.OtherConfig.IntervalMax.ToString();
        }

        private void InitControlsEvents()
        {
            CollectionNumber.TextChanged += delegate { if (int.TryParse(CollectionNumber.Text, out int number)) SendFriendsCollectionService.OtherConfig.CollectionNumber = number; };
            Interval_Min.TextChanged += delegate { if (int.TryParse(Interval_Min.Text, out int min)) SendFriendsCollectionService.OtherConfig.IntervalMin = min; };
            Interval_Max.TextChanged += delegate { if (int.TryParse(Interval_Max.Text, out int max)) SendFriendsCollectionService.OtherConfig.IntervalMax = max; };
            Start.Click += delegate
            {
                if (Start.Content != null && Start.Content.ToString() == "开始")
                    SendFriendsCollectionService.Start();
                else
                    SendFriendsCollectionService.Stop();
            };
        }

        private void SendFriendsCollectionService_RunStatusChange(bool NowRunStatus)
        {
            CollectionNumber.IsEnabled = !NowRunStatus;
            Interval_Min.IsEnabled = !NowRunStatus;
            Interval_Max.IsEnabled = !NowRunStatus;
            Start.Content = NowRunStatus ? "停止" : "开始";
        }
    }
}
