/*
 * Stand-in for the BlueStacks Android emulator and the WeChat app inside it: a host program and a
 * device that these machines lack. It keeps the emulator status that MainWindow's status tick
 * reads (Uninstall until the first Init or Start; Start and Restart leave it running, which the
 * tick reads as BlueStacksStatus_Close; Close leaves it stopped, BlueStacksStatus_Startting), has
 * no emulator window (BlueStacksHWND is IntPtr.Zero), and records every WeChat action that a run
 * asks for, with the account it was done on, in Actions. Each account's circle of friends is a
 * feed of four posts. None of the jobs' rules live here.
 */
using quaravel.WeChat.Core.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace quaravel.WeChat.Core.Service
{
    public static class BlueStacksService
    {
        public static BlueStacksStatus BlueStacksStatus { get; private set; } = BlueStacksStatus.BlueStacksStatus_Uninstall;

        public static IntPtr BlueStacksHWND
        {
            get { return IntPtr.Zero; }
        }

        public static IntPtr BindHWND { get; private set; }

        /// <summary>
        /// The WeChat actions done so far: the account, the action and its value.
        /// </summary>
        public static readonly List<(string Account, string Action, string Value)> Actions = new List<(string, string, string)>();

        private static string account;

        public static void Bind(IntPtr hwnd)
        {
            BindHWND = hwnd;
        }

        public static bool Init()
        {
            if (BlueStacksStatus == BlueStacksStatus.BlueStacksStatus_Uninstall)
                BlueStacksStatus = BlueStacksStatus.BlueStacksStatus_Startting;
            return true;
        }

        public static void Start()
        {
            BlueStacksStatus = BlueStacksStatus.BlueStacksStatus_Close;
        }

        public static void Restart()
        {
            BlueStacksStatus = BlueStacksStatus.BlueStacksStatus_Close;
        }

        public static void Close()
        {
            BlueStacksStatus = BlueStacksStatus.BlueStacksStatus_Startting;
        }

        public static void SwitchAccount(string id)
        {
            account = id;
            Record("SwitchAccount", id);
        }

        public static void SetNickname(string nickname)
        {
            Record("SetNickname", nickname);
        }

        public static void SetSignature(string signature)
        {
            Record("SetSignature", signature);
        }

        public static void SetSex(EnumerationSex sex)
        {
            Record("SetSex", sex.ToString());
        }

        /// <summary>
        /// Opens the current account's circle of friends and gives its posts, newest first.
        /// </summary>
        public static List<string> OpenCircleOfFriends()
        {
            Record("OpenCircleOfFriends", account);
            return Enumerable.Range(1, 4).Select(i => account + "/post" + i).ToList();
        }

        public static void LikePost(string post)
        {
            Record("LikePost", post);
        }

        public static void CommentPost(string post, string text)
        {
            Record("CommentPost", post + " " + text);
        }

        public static void SendMessage(string message)
        {
            Record("SendMessage", message);
        }

        public static void SendBusinessCard(string wechatId)
        {
            Record("SendBusinessCard", wechatId);
        }

        public static void SendCollection(int number)
        {
            Record("SendCollection", number.ToString());
        }

        private static void Record(string action, string value)
        {
            lock (Actions)
                Actions.Add((account, action, value));
        }
    }
}
