/*
 * Tests the automation services from start to finish. Each service test fills a service's static
 * account lists, text lists and config, starts it, and waits for its isRun flag to drop. It then
 * compares the WeChat actions that BlueStacksService recorded, as (account, action, value), with
 * what the job should have done. Intervals of 0 let a run finish within the five-second wait, and
 * intervals of 60 keep a run going so Stop can be tested. The last test checks OEMConfig key
 * lookup on a temporary settings file.
 */
using quaravel.WeChat.Core;
using quaravel.WeChat.Core.Service;
using quaravel.WeChat.Core.Util;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

// The services and the emulator stand-in keep static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace quaravel.WeChat.Tests
{
    public class ServiceTests
    {
        /// <summary>
        /// Wraps each id in an AccountItem and then an AccountItem_Status, keeping the given order,
        /// which the expected action lists follow account by account.
        /// </summary>
        static List<AccountItem_Status> Accounts(params string[] ids)
        {
            return ids.Select(id => new AccountItem_Status(new AccountItem(id))).ToList();
        }

        /// <summary>
        /// Wraps each text in a GUIDstring. Texts() with no arguments gives an empty list, which
        /// the tests use to check that an empty list is skipped.
        /// </summary>
        static List<GUIDstring> Texts(params string[] texts)
        {
            return texts.Select(text => new GUIDstring(text)).ToList();
        }

        /// <summary>
        /// Starts a run, waits for its end, and gives the WeChat actions it did besides switching account.
        /// </summary>
        static List<(string Account, string Action, string Value)> Run(Action start, Func<bool> isRun)
        {
            // Cleared first so that actions left over from an earlier test are not counted in this
            // run.
            BlueStacksService.Actions.Clear();
            start();
            // SpinUntil returns false if isRun is still true after 5000 ms, so a run that never
            // ends fails the test instead of hanging it.
            Assert.True(SpinWait.SpinUntil(() => !isRun(), 5000));
            // SwitchAccount entries are dropped because every recorded action already carries its
            // account, so expected lists need only the job's own actions.
            return BlueStacksService.Actions.Where(action => action.Action != "SwitchAccount").ToList();
        }

        [Fact]
        public void ModifyingData_SetsEachAccountsNicknameSignatureAndSex()
        {
            // Two accounts and two nicknames give one nickname each (a gets n1, b gets n2). The
            // single signature s goes to both, and the sex 女 is applied to every account.
            ModifyingDataService.AccountList = Accounts("a", "b");
            ModifyingDataService.NickList = Texts("n1", "n2");
            ModifyingDataService.SignatureList = Texts("s");
            ModifyingDataService.OtherConfig = new ModifyingDataConfig() { IntervalMin = 0, IntervalMax = 0, Sex = EnumerationSex.女 };

            // The expected order has all three settings for a before any for b, so one account is
            // finished before the next begins.
            Assert.Equal(new[]
            {
                ("a", "SetNickname", "n1"), ("a", "SetSignature", "s"), ("a", "SetSex", "女"),
                ("b", "SetNickname", "n2"), ("b", "SetSignature", "s"), ("b", "SetSex", "女"),
            }, Run(ModifyingDataService.Start, () => ModifyingDataService.isRun));
        }

        [Fact]
        public void ModifyingData_SequentialWrapsRoundAndAnEmptyListIsSkipped()
        {
            ModifyingDataService.AccountList = Accounts("a", "b", "c");
            ModifyingDataService.NickList = Texts("n1", "n2");
            ModifyingDataService.SignatureList = Texts();
            // Three accounts with two nicknames in Sequential mode: a gets n1, b gets n2, and c
            // wraps round to n1.
            ModifyingDataService.OtherConfig = new ModifyingDataConfig() { IntervalMin = 0, IntervalMax = 0, NickSelectMod = EnumerationSelectMod.Sequential };

            var actions = Run(ModifyingDataService.Start, () => ModifyingDataService.isRun);

            // The empty SignatureList must produce no SetSignature at all, rather than a failure
            // or an empty value.
            Assert.Equal(new[] { "n1", "n2", "n1" }, actions.Where(a => a.Action == "SetNickname").Select(a => a.Value));
            Assert.DoesNotContain(actions, a => a.Action == "SetSignature");
            // 随机 still gives each account a sex of its own.
            Assert.All(actions.Where(a => a.Action == "SetSex"), a => Assert.Contains(a.Value, new[] { "男", "女" }));
        }

        [Fact]
        public void CircleOfFriends_InTimeOutLikesAndCommentsTheFirstPosts()
        {
            CircleOfFriendsService.AccountList = Accounts("a", "b");
            CircleOfFriendsService.CommentList = Texts("c1", "c2");
            // Each account's feed has four posts. InTimeOut with SendNumbers 2 limits the run to
            // the first two posts. Comments c1 and c2 are taken in post order and start again at
            // c1 for account b.
            CircleOfFriendsService.OtherConfig = new CircleOfFriendsConfig()
            {
                IntervalMin = 0, IntervalMax = 0, OperatingIntervalMin = 0, OperatingIntervalMax = 0,
                SendRegion = EnumerationSendRegion.InTimeOut, SendNumbers = 2,
            };

            var actions = Run(CircleOfFriendsService.Start, () => CircleOfFriendsService.isRun);

            Assert.Equal(new[] { "a/post1", "a/post2", "b/post1", "b/post2" }, actions.Where(a => a.Action == "LikePost").Select(a => a.Value));
            Assert.Equal(new[] { "a/post1 c1", "a/post2 c2", "b/post1 c1", "b/post2 c2" }, actions.Where(a => a.Action == "CommentPost").Select(a => a.Value));
        }

        /// <summary>
        /// With SendRegion left at its default, every one of the four posts is expected to get
        /// whichever action is on, and none the action that is off.
        /// </summary>
        [Theory]
        [InlineData(false, true)]
        [InlineData(true, false)]
        public void CircleOfFriends_PraiseOrReviewOffLeavesThatActionOut(bool praise, bool review)
        {
            CircleOfFriendsService.AccountList = Accounts("a");
            CircleOfFriendsService.CommentList = Texts("c");
            CircleOfFriendsService.OtherConfig = new CircleOfFriendsConfig()
            {
                IntervalMin = 0, IntervalMax = 0, OperatingIntervalMin = 0, OperatingIntervalMax = 0,
                Praise = praise, Review = review,
            };

            var actions = Run(CircleOfFriendsService.Start, () => CircleOfFriendsService.isRun);

            Assert.Equal(praise ? 4 : 0, actions.Count(a => a.Action == "LikePost"));
            Assert.Equal(review ? 4 : 0, actions.Count(a => a.Action == "CommentPost"));
        }

        [Fact]
        public void Stop_EndsTheRunBeforeTheNextAccountAndRaisesRunStatusChange()
        {
            ModifyingDataService.AccountList = Accounts("a", "b");
            ModifyingDataService.NickList = Texts("n");
            // A 60-second interval keeps the run waiting after account a, so Stop arrives before b
            // is started.
            ModifyingDataService.OtherConfig = new ModifyingDataConfig() { IntervalMin = 60, IntervalMax = 60 };
            ManualResetEventSlim ended = new ManualResetEventSlim();
            // RunStatusChange passes false when the run ends. Only that case sets the event.
            RunStatusChangeHandler handler = NowRunStatus => { if (!NowRunStatus) ended.Set(); };
            ModifyingDataService.RunStatusChange += handler;
            BlueStacksService.Actions.Clear();
            try
            {
                ModifyingDataService.Start();
                // SetSex is the last setting made for an account, so once it appears, a is
                // complete and the run is in its interval.
                Assert.True(SpinWait.SpinUntil(() => BlueStacksService.Actions.Any(a => a.Action == "SetSex"), 5000));
                ModifyingDataService.Stop();

                Assert.True(ended.Wait(5000));
                Assert.False(ModifyingDataService.isRun);
                // No action on b shows that Stop took effect before the next account.
                Assert.DoesNotContain(BlueStacksService.Actions, a => a.Account == "b");
            }
            finally
            {
                // The event is static, so the handler is removed to keep it from firing in later
                // tests.
                ModifyingDataService.RunStatusChange -= handler;
            }
        }

        [Fact]
        public void SendMessage_EachAccountMassSendsTheMessage()
        {
            // The three send modes share SendFriendsService.AccountList, but each mode has its own
            // OtherConfig.
            SendFriendsService.AccountList = Accounts("a", "b");
            SendFriendsMessageService.OtherConfig = new SendFriendsMessageConfig() { IntervalMin = 0, IntervalMax = 0, Message = "hello" };

            Assert.Equal(new[] { ("a", "SendMessage", "hello"), ("b", "SendMessage", "hello") },
                Run(SendFriendsMessageService.Start, () => SendFriendsMessageService.isRun));
        }

        [Fact]
        public void SendBusinessCard_EachAccountPushesTheCard()
        {
            SendFriendsService.AccountList = Accounts("a", "b");
            SendFriendsBusinessCardService.OtherConfig = new SendFriendsBusinessCardConfig() { IntervalMin = 0, IntervalMax = 0, WeChatID = "card" };

            Assert.Equal(new[] { ("a", "SendBusinessCard", "card"), ("b", "SendBusinessCard", "card") },
                Run(SendFriendsBusinessCardService.Start, () => SendFriendsBusinessCardService.isRun));
        }

        [Fact]
        public void SendCollection_EachAccountPushesTheCollectedItem()
        {
            SendFriendsService.AccountList = Accounts("a", "b");
            SendFriendsCollectionService.OtherConfig = new SendFriendsCollectionConfig() { IntervalMin = 0, IntervalMax = 0, CollectionNumber = 2 };

            // The collection number is recorded as its string form, so 2 becomes "2".
            Assert.Equal(new[] { ("a", "SendCollection", "2"), ("b", "SendCollection", "2") },
                Run(SendFriendsCollectionService.Start, () => SendFriendsCollectionService.isRun));
        }

        [Fact]
        public void SendFriends_IsRunWhileAModeRuns()
        {
            SendFriendsService.AccountList = Accounts("a", "b");
            SendFriendsMessageService.OtherConfig = new SendFriendsMessageConfig() { IntervalMin = 60, IntervalMax = 60, Message = "hello" };

            // Asserted right after Start returns, so isRun must already be true at that point; the
            // 60-second interval keeps it true.
            SendFriendsMessageService.Start();
            Assert.True(SendFriendsService.isRun);
            SendFriendsMessageService.Stop();

            // SendFriendsService.isRun is expected to fall once the message mode stops.
            Assert.True(SpinWait.SpinUntil(() => !SendFriendsService.isRun, 5000));
        }

        [Fact]
        public void OEM_GetStrReadsTheSettingAndGivesEmptyForAMissingKey()
        {
            string path = Path.GetTempFileName();
            // Covers a comment line, spaces around '=', and a value that itself holds '=' and '?'.
            // The value is expected to be trimmed and split only at the first '='.
            File.WriteAllLines(path, new[] { "# comment", "maintitle = Title", "helpurl=http://localhost/help?a=b" });

            OEMConfig oem = new OEMConfig(path);

            Assert.Equal("Title", oem.GetStr("maintitle"));
            Assert.Equal("http://localhost/help?a=b", oem.GetStr("helpurl"));
            // A key absent from the file gives an empty string, not null or an exception.
            Assert.Equal("", oem.GetStr("website"));
            File.Delete(path);
        }
    }
}
