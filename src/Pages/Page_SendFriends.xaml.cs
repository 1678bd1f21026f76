/*
 * Shows the accounts in the shared SendFriendsService account list and lets the user import,
 * remove or clear them, but only while the service is not running. The combo box picks one of
 * three send modes. That choice is written back to SendFriendsService.OtherConfig and decides
 * which of three reused sub-pages the frame shows. The three send services raise run-status
 * events, and one handler enables or disables the editing controls in response. The controls must
 * exist before InitControls, InitControlsEvents and RefAllList run, so the constructor calls
 * InitializeComponent first.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using quaravel.WeChat.Core.Service;
using quaravel.WeChat.Core.UI;
using System.Windows.Controls.Primitives;
using quaravel.WeChat.Core.Util;
using System.Windows.Interop;

namespace quaravel.WeChat.Pages
{
    /// <summary>
    /// 给指定好友群发消息、推送名片或推送收藏文章的功能界面
    /// </summary>
    /// <remarks>
    /// 文件名:Page_SendFriends.xaml.cs
    /// 功能描述:给指定好友群发消息、推送名片或推送收藏文章的功能界面
    /// 所属类:quaravel.WeChat.Pages.Page_SendFriends
    /// </remarks>
    public partial class Page_SendFriends : Page
    {
        /// <summary>
        /// 获取或设置当前窗体的所有者
        /// </summary>
        private Window OwnerWindow;

        #region 界面组件声明
        
        /// <summary>
        /// 初始化<see cref="Page_SendFriends"/>对象的新实例
        /// </summary>
        public Page_SendFriends()
        {
            InitializeComponent();

            // InitControls selects the saved mode, which fires the XAML-wired
            // SendFriendsMod_SelectionChanged and loads the first sub-page. The sub-page fields
            // are already built by their initializers at that point, and the lambda that writes
            // back to config is not attached yet.
            InitControls();
            InitControlsEvents();

            // Shows any accounts already held in the shared list when the page is created.
            RefAllList();

            //订阅服务状态改变事件
            SendFriendsMessageService.RunStatusChange += SendFriendsService_RunStatusChange;
            // One handler serves all three services, so a run-status change from any of them locks
            // or unlocks the same controls.
            SendFriendsBusinessCardService.RunStatusChange += SendFriendsService_RunStatusChange;
            SendFriendsCollectionService.RunStatusChange += SendFriendsService_RunStatusChange;
            // The static events would hold the page for good, so the page lets go of them while it
            // is not shown, and on each load takes them again and shows the current run status,
            // which may have changed meanwhile or before the page was made.
            this.Loaded += ((sender, e) =>
            {
                SendFriendsMessageService.RunStatusChange -= SendFriendsService_RunStatusChange;
                SendFriendsBusinessCardService.RunStatusChange -= SendFriendsService_RunStatusChange;
                SendFriendsCollectionService.RunStatusChange -= SendFriendsService_RunStatusChange;
                SendFriendsMessageService.RunStatusChange += SendFriendsService_RunStatusChange;
                SendFriendsBusinessCardService.RunStatusChange += SendFriendsService_RunStatusChange;
                SendFriendsCollectionService.RunStatusChange += SendFriendsService_RunStatusChange;
                SendFriendsService_RunStatusChange(SendFriendsService.isRun);
            });
            this.Unloaded += ((sender, e) =>
            {
                SendFriendsMessageService.RunStatusChange -= SendFriendsService_RunStatusChange;
                SendFriendsBusinessCardService.RunStatusChange -= SendFriendsService_RunStatusChange;
                SendFriendsCollectionService.RunStatusChange -= SendFriendsService_RunStatusChange;
            });
        }

        /// <summary>
        /// 析构
        /// </summary>
        ~Page_SendFriends()
        {
            // Removes the handler from each of the three service events the constructor subscribed
            // it to.
            SendFriendsMessageService.RunStatusChange -= SendFriendsService_RunStatusChange;
            SendFriendsBusinessCardService.RunStatusChange -= SendFriendsService_RunStatusChange;
            SendFriendsCollectionService.RunStatusChange -= SendFriendsService_RunStatusChange;
        }



        //以下 界面处理
        /// <summary>
        /// 初始化所有界面组件的静态变量值
        /// </summary>
        private void InitControls()
        {
            // Each entry pairs a display label with its EnumerationSendFriendsMod value, and the
            // combo box shows the label.
            SendFriendsMod.ItemsSource =
                    new List<SelectedItemBindEnum<EnumerationSendFriendsMod>>(new[]
                        {
                            new SelectedItemBindEnum<EnumerationSendFriendsMod>("发送文字消息",EnumerationSendFriendsMod.SendMessage),
                            new SelectedItemBindEnum<EnumerationSendFriendsMod>("推送好友名片",EnumerationSendFriendsMod.SendBusinessCard),
                            new SelectedItemBindEnum<EnumerationSendFriendsMod>("推送我的收藏",EnumerationSendFriendsMod.SendCollection)
                        });
            // Selects the entry whose enum equals the saved mode. If none matches, nothing is
            // selected and the frame stays empty.
            foreach (SelectedItemBindEnum<EnumerationSendFriendsMod> Item in SendFriendsMod.Items)
            {
                if (Item.SelectedEnum == SendFriendsService.OtherConfig.SendFriendsMod)
                {
                    SendFriendsMod.SelectedItem = Item;
                    break;
                }
            }
        }

        /// <summary>
        /// 初始化所有界面组件的事件
        /// </summary>
        private void InitControlsEvents()
        {
            //刚载入后获取附加窗体
            this.Loaded += ((sender, e) =>
            {
                // OwnerWindow is only set once the page is loaded, and it is used as the owner of
                // the dialogs and message boxes below.
                OwnerWindow = Window.GetWindow(this);
            });



            //导入账号按钮
            Import_Accounts.Click += ((sender, e) =>
            {
                // Editing the account list is ignored while a send is running.
                if (!SendFriendsService.isRun)
                {
                    SelectAccountsWindows s = new SelectAccountsWindows();
                    s.Owner = OwnerWindow;//设置父窗体
                    AccountItem[] selectAccounts;
                    // ShowDialog returns a nullable bool, and the selected accounts are only used
                    // when it is true.
                    if (s.ShowDialog(out selectAccounts).Value)
                    {
                        List<AccountItem> list = new List<AccountItem>(selectAccounts);
                        // Drops accounts whose ID is already in the shared list. For example,
                        // existing IDs {1,2} and selected {2,3} add only 3. The check runs only
                        // against the existing list.
                        list = list.FindAll(t_Item => !SendFriendsService.AccountList.Exists(ts_Item => t_Item.ID == ts_Item.ID));//去掉重复的
                        // Each new account is wrapped in an AccountItem_Status before it is
                        // appended.
                        SendFriendsService.AccountList.AddRange(list.ConvertAll(t_Item => new AccountItem_Status(t_Item)));
                        RefAllList();
                    }
                }
            });

            //移除账号按钮
            Remove_Accounts.Click += ((sender, e) =>
            {
                if (!SendFriendsService.isRun)
                {
                    if ((MsgBox.Show(MsgBoxType.YesNo, OwnerWindow, "是否删除选中账号")) == MessageBoxResult.Yes)
                    {
                        // The selection is copied into its own list before any account is removed
                        // from the shared list.
                        List<AccountItem_Status> list = new List<AccountItem_Status>(
                            from AccountItem_Status Item in Accounts.SelectedItems select Item);
                        foreach (AccountItem_Status a in list)
                        {
                            SendFriendsService.AccountList.Remove(a);
                        }
                        // The shared list raises no change notifications, so the view is rebound
                        // after every edit.
                        RefAllList();
                    }
                }
            });

            //清空账号按钮
            Clear_Accounts.Click += ((sender, e) =>
            {
                if (!SendFriendsService.isRun)
                {
                    if ((MsgBox.Show(MsgBoxType.YesNo, OwnerWindow, "是否删除所有账号")) == MessageBoxResult.Yes)
                    {
                        SendFriendsService.AccountList.Clear();
                        RefAllList();
                    }
                }
            });


            //复制导入账号菜单
            Import_Menu_Accounts.Click += ((sender, e) =>
            {
                // The menu items reuse the buttons' click handlers, so the running-state guard and
                // the confirmations apply to them too.
                ExButton.PerformClick(Import_Accounts);
            });

            //复制删除账号菜单
            Remove_Menu_Accounts.Click += ((sender, e) =>
            {
                ExButton.PerformClick(Remove_Accounts);
            });

            //复制清空账号菜单
            Clear_Menu_Accounts.Click += ((sender, e) =>
            {
                ExButton.PerformClick(Clear_Accounts);
            });



            //推送类型
            SendFriendsMod.SelectionChanged += ((sender, e) =>
            {
                // Persists the chosen mode into the service config. The XAML-wired handler
                // switches the sub-page separately.
                SendFriendsService.OtherConfig.SendFriendsMod =
                    ((SelectedItemBindEnum<EnumerationSendFriendsMod>)SendFriendsMod.SelectedItem).SelectedEnum;
            });

        }







        /// <summary>
        /// 用于群发消息、推送名片、推送收藏服务的状态改变通知的委托实体
        /// </summary>
        /// <remarks>方便停用所有界面的子父控件</remarks>
        /// <param name="NowRunStatus">当前群发消息、推送名片、推送收藏服务运行情况</param>
        private void SendFriendsService_RunStatusChange(bool NowRunStatus)
        {
            //按运行状态启用或停用所有界面的子父控件
            Accounts.IsEnabled = !NowRunStatus;
            // Together with the list view, every control that can change accounts or the mode is
            // locked while NowRunStatus is true.
            Import_Accounts.IsEnabled = !NowRunStatus;
            Remove_Accounts.IsEnabled = !NowRunStatus;
            Clear_Accounts.IsEnabled = !NowRunStatus;
            SendFriendsMod.IsEnabled = !NowRunStatus;
        }


        #endregion

        /// <summary>
        /// 刷新所有绑定数据
        /// </summary>
        void RefAllList()
        {
            // Clearing ItemsSource first makes the ListView read the list again, because assigning
            // the same instance alone would not refresh it.
            Accounts.ItemsSource = null;
            Accounts.ItemsSource = SendFriendsService.AccountList;
        }
        
        /// <summary>
        /// Each sub-page is created once per page and reused, so any input on it survives switching
        /// modes.
        /// </summary>
        private Page_SendFriends_Message page_Message = new Page_SendFriends_Message();
        private Page_SendFriends_BusinessCard page_BusinessCard = new Page_SendFriends_BusinessCard();
        private Page_SendFriends_Collection page_Collection = new Page_SendFriends_Collection();

        private void SendFriendsMod_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                SelectedItemBindEnum<EnumerationSendFriendsMod> Item = (SelectedItemBindEnum<EnumerationSendFriendsMod>)SendFriendsMod.SelectedItem;
                // SelectedItem is null when no mode is selected, and then the frame keeps its
                // current content.
                if (Item != null)
                {
                    switch (Item.SelectedEnum)
                    {
                        case EnumerationSendFriendsMod.SendMessage:
                            FrameSubPage.Navigate(page_Message);
                            break;
                        case EnumerationSendFriendsMod.SendBusinessCard:
                            FrameSubPage.Navigate(page_BusinessCard);
                            break;
                        case EnumerationSendFriendsMod.SendCollection:
                            FrameSubPage.Navigate(page_Collection);
                            break;
                    }
                }
            }
            catch { }
        }
    }
}
