/*
 * For each account it switches to that account, opens its circle of friends, builds a list of like
 * and comment actions for the posts, and runs them through Steps with the operating interval
 * between them. The outer Run waits IntervalMin to IntervalMax seconds between accounts. Stop ends
 * both loops, since they share the service's stop event.
 */
using quaravel.WeChat.Core.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace quaravel.WeChat.Core.Service
{
    /// <summary>
    /// 朋友圈：逐个账号给朋友圈的动态点赞、评论
    /// </summary>
    public class CircleOfFriendsService : AccountsRunService<CircleOfFriendsService>
    {
        public static List<AccountItem_Status> AccountList = new List<AccountItem_Status>();
        public static List<GUIDstring> CommentList = new List<GUIDstring>();
        public static CircleOfFriendsConfig OtherConfig = new CircleOfFriendsConfig();

        public static void Start()
        {
            // Created once per Start, so sequential comments carry on across accounts instead of
            // restarting.
            TextPick comment = new TextPick(CommentList, OtherConfig.CommentSelectMod);
            Run(AccountList, OtherConfig, account =>
            {
                BlueStacksService.SwitchAccount(account.ID);
                List<string> posts = BlueStacksService.OpenCircleOfFriends();
                if (OtherConfig.SendRegion != EnumerationSendRegion.All)
                    posts = posts.Take(OtherConfig.SendNumbers).ToList();
                List<Action> operations = new List<Action>();
                foreach (string post in posts)
                {
                    if (OtherConfig.Praise)
                        operations.Add(() => BlueStacksService.LikePost(post));
                    // A comment is added only when reviewing is on and the list is not empty;
                    // otherwise the post gets at most the like.
                    string text = OtherConfig.Review ? comment.Next() : null;
                    if (text != null)
                        operations.Add(() => BlueStacksService.CommentPost(post, text));
                }
                Steps(operations, OtherConfig.OperatingIntervalMin, OtherConfig.OperatingIntervalMax);
            });
        }
    }

    public class CircleOfFriendsConfig : IntervalConfig
    {
        public EnumerationSelectMod CommentSelectMod { get; set; } = EnumerationSelectMod.Sequential;
        public EnumerationSendRegion SendRegion { get; set; } = EnumerationSendRegion.All;
        public int SendNumbers { get; set; } = 5;
        public bool Praise { get; set; } = true;
        public bool Review { get; set; } = true;
        public int OperatingIntervalMin { get; set; } = 1;
        public int OperatingIntervalMax { get; set; } = 3;
    }
}
