/*
 * Holds the three ways of sending to friends: a text message, the business card of a WeChat ID,
 * and a collected item by number. Each is its own run service over the one shared account list,
 * and per account it switches to the account and sends. SendFriendsService.isRun reports whether
 * any of the three is running, while each keeps its own stop event and Stop.
 */
using quaravel.WeChat.Core.Util;
using System.Collections.Generic;

namespace quaravel.WeChat.Core.Service
{
    /// <summary>
    /// 给好友发送：三种发送方式共用的账号列表和设置
    /// </summary>
    public static class SendFriendsService
    {
        public static List<AccountItem_Status> AccountList = new List<AccountItem_Status>();
        public static SendFriendsConfig OtherConfig = new SendFriendsConfig();

        /// <summary>
        /// 任一种发送方式正在运行
        /// </summary>
        public static bool isRun
        {
            // Run checks only its own service's flag, so this combined flag is what shows that a
            // send of any of the three kinds is going on.
            get { return SendFriendsMessageService.isRun || SendFriendsBusinessCardService.isRun || SendFriendsCollectionService.isRun; }
        }
    }

    public class SendFriendsConfig
    {
        /// <summary>
        /// Which of the three send modes is chosen; the text message is the default.
        /// </summary>
        public EnumerationSendFriendsMod SendFriendsMod { get; set; } = EnumerationSendFriendsMod.SendMessage;
    }

    /// <summary>
    /// 群发文字消息
    /// </summary>
    public class SendFriendsMessageService : AccountsRunService<SendFriendsMessageService>
    {
        public static SendFriendsMessageConfig OtherConfig = new SendFriendsMessageConfig();

        public static void Start()
        {
            // Read once before the run, so edits made after Start do not change what is sent; a
            // blank message still switches accounts but sends nothing.
            string message = OtherConfig.Message;
            Run(SendFriendsService.AccountList, OtherConfig, account =>
            {
                BlueStacksService.SwitchAccount(account.ID);
                if (!string.IsNullOrWhiteSpace(message))
                    BlueStacksService.SendMessage(message);
            });
        }
    }

    public class SendFriendsMessageConfig : IntervalConfig
    {
        public string Message { get; set; } = "";
    }

    /// <summary>
    /// 推送好友名片
    /// </summary>
    public class SendFriendsBusinessCardService : AccountsRunService<SendFriendsBusinessCardService>
    {
        public static SendFriendsBusinessCardConfig OtherConfig = new SendFriendsBusinessCardConfig();

        public static void Start()
        {
            // Copied before the run as well; a blank ID switches accounts without sending a card.
            string wechatId = OtherConfig.WeChatID;
            Run(SendFriendsService.AccountList, OtherConfig, account =>
            {
                BlueStacksService.SwitchAccount(account.ID);
                if (!string.IsNullOrWhiteSpace(wechatId))
                    BlueStacksService.SendBusinessCard(wechatId);
            });
        }
    }

    public class SendFriendsBusinessCardConfig : IntervalConfig
    {
        public string WeChatID { get; set; } = "";
    }

    /// <summary>
    /// 推送我的收藏
    /// </summary>
    public class SendFriendsCollectionService : AccountsRunService<SendFriendsCollectionService>
    {
        public static SendFriendsCollectionConfig OtherConfig = new SendFriendsCollectionConfig();

        public static void Start()
        {
            int number = OtherConfig.CollectionNumber;
            Run(SendFriendsService.AccountList, OtherConfig, account =>
            {
                BlueStacksService.SwitchAccount(account.ID);
                BlueStacksService.SendCollection(number);
            });
        }
    }

    public class SendFriendsCollectionConfig : IntervalConfig
    {
        /// <summary>
        /// 推送第几条收藏，1 为最新的一条
        /// </summary>
        public int CollectionNumber { get; set; } = 1;
    }
}
