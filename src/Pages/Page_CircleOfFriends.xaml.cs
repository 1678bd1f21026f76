/*
 * Shows and edits the shared settings of CircleOfFriendsService: its account list, comment list,
 * comment pick mode, wait and operation intervals, post count, and like and comment switches. The
 * constructor loads the stored config into the controls, then attaches handlers that write every
 * edit straight back to OtherConfig, so there is no separate save step. Edits to the lists are
 * allowed only while the service's isRun flag is false. The service's RunStatusChange event drives
 * the Start caption and which controls are enabled, and the Start button reads that caption to
 * decide whether to start or stop.
 */
using quaravel.WeChat.Core;
using quaravel.WeChat.Core.Service;
using quaravel.WeChat.Core.UI;
using quaravel.WeChat.Core.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace quaravel.WeChat.Pages
{
    /// <summary>
    /// Page_CircleOfFriends.xaml 的交互逻辑
    /// </summary>
    public partial class Page_CircleOfFriends : Page
    {
        /// <summary>
        /// Stays null until the Loaded handler runs, so it is null for any dialog opened before the
        /// page is shown in a window.
        /// </summary>
        Window OwnerWindow = null;

        public Page_CircleOfFriends()
        {
            InitializeComponent();

            // InitControls must run before InitControlsEvents: filling the boxes before the
            // TextChanged and SelectionChanged handlers exist keeps them from writing the loaded
            // values back into the config.
            InitControls();

            InitControlsEvents();

            RefAllList();

            CircleOfFriendsService.RunStatusChange += CircleOfFriendsService_RunStatusChange;
            // The static event would hold the page for good, so the page lets go of it while it is
            // not shown, and on each load takes it again and shows the current run status, which
            // may have changed meanwhile or before the page was made.
            Loaded += (sender, e) =>
            {
                CircleOfFriendsService.RunStatusChange -= CircleOfFriendsService_RunStatusChange;
                CircleOfFriendsService.RunStatusChange += CircleOfFriendsService_RunStatusChange;
                CircleOfFriendsService_RunStatusChange(CircleOfFriendsService.isRun);
            };
            Unloaded += (sender, e) => { CircleOfFriendsService.RunStatusChange -= CircleOfFriendsService_RunStatusChange; };
        }

        ~Page_CircleOfFriends()
        {
            CircleOfFriendsService.RunStatusChange -= CircleOfFriendsService_RunStatusChange;
        }


        /// <summary>
        /// 初始化控件
        /// </summary>
        private void InitControls()
        {
            // The combo's items are built here, and the saved mode is found by comparing enums; if
            // no item matches, the combo is left with no selection.
            SelectMod_Comments.ItemsSource = new List<SelectedItemBindEnum<EnumerationSelectMod>>(new SelectedItemBindEnum<EnumerationSelectMod>[]
            {
                new SelectedItemBindEnum<EnumerationSelectMod>("顺序选取",EnumerationSelectMod.Sequential),
                new SelectedItemBindEnum<EnumerationSelectMod>("随机选取",EnumerationSelectMod.Random)
            });
            foreach (SelectedItemBindEnum<EnumerationSelectMod> item in SelectMod_Comments.Items)
            {
                if (item.SelectedEnum == CircleOfFriendsService.OtherConfig.CommentSelectMod)
                {
                    SelectMod_Comments.SelectedItem = item;
                    break;
                }
            }

            Interval_Min.Text = CircleOfFriendsService.OtherConfig.IntervalMin.ToString();
            Interval_Max.Text = CircleOfFriendsService.OtherConfig.IntervalMax.ToString();
            // A checked box means All; any other SendRegion leaves it unchecked and enables the
            // post count box.
            SendRegion_All.IsChecked = CircleOfFriendsService.OtherConfig.SendRegion == EnumerationSendRegion.All;
            SendNumbers.Text = CircleOfFriendsService.OtherConfig.SendNumbers.ToString();
            SendNumbers.IsEnabled = CircleOfFriendsService.OtherConfig.SendRegion != EnumerationSendRegion.All;
            Praise.IsChecked = CircleOfFriendsService.OtherConfig.Praise;
            Review.IsChecked = CircleOfFriendsService.OtherConfig.Review;
            Operating_Interval_Min.Text = CircleOfFriendsService.OtherConfig.OperatingIntervalMin.ToString();
            Operating_Interval_Max.Text = CircleOfFriendsService.OtherConfig.OperatingIntervalMax.ToString();
        }

        /// <summary>
        /// 初始化控件事件
        /// </summary>
        private void InitControlsEvents()
        {
            this.Loaded += (sender, e) =>
            {
                OwnerWindow = Window.GetWindow(this);
            };

            Import_Accounts.Click += (sender, e) =>
            {
                if (CircleOfFriendsService.isRun == false)
                {
                    SelectAccountsWindows windows = new SelectAccountsWindows() { Owner = OwnerWindow };
                    AccountItem[] accounts = null;
                    // A false or null dialog result leaves the list unchanged.
                    if (windows.ShowDialog(out accounts) == true)
                    {
                        List<AccountItem> addList = new List<AccountItem>(accounts);
                        // Only accounts whose ID is not already in AccountList are kept; the check
                        // is against the existing list only, not among the dialog's own picks.
                        addList = addList.FindAll(t => !CircleOfFriendsService.AccountList.Exists(ts => t.ID == ts.ID));
                        // Each picked AccountItem is wrapped in a new AccountItem_Status before
                        // being stored, so the list holds only the wrapper type that the remove
                        // handler casts to.
                        CircleOfFriendsService.AccountList.AddRange(addList.ConvertAll(t => new AccountItem_Status(t)));
                        RefAllList();
                    }
                }
            };
            Remove_Accounts.Click += (sender, e) =>
            {
                if (CircleOfFriendsService.isRun == false)
                {
                    if (MsgBox.Show(MsgBoxType.YesNo, OwnerWindow, "是否删除选中账号") == MessageBoxResult.Yes)
                    {
                        // Copies the selection first, because removing items and then rebinding in
                        // RefAllList changes what SelectedItems would return.
                        List<AccountItem_Status> needRemove = new List<AccountItem_Status>(Accounts.SelectedItems.Cast<AccountItem_Status>());
                        foreach (var item in needRemove)
                        {
                            CircleOfFriendsService.AccountList.Remove(item);
                        }
                        RefAllList();
                    }
                }
            };
            Clear_Accounts.Click += (sender, e) =>
            {
                if (CircleOfFriendsService.isRun == false)
                {
                    if (MsgBox.Show(MsgBoxType.YesNo, OwnerWindow, "是否删除所有账号") == MessageBoxResult.Yes)
                    {
                        CircleOfFriendsService.AccountList.Clear();
                        RefAllList();
                    }
                }
            };
            // The menu items run the matching button's Click, so they get the same isRun check and
            // confirmation prompt.
            Import_Menu_Accounts.Click += (sender, e) => { ExButton.PerformClick(Import_Accounts); };
            Remove_Menu_Accounts.Click += (sender, e) => { ExButton.PerformClick(Remove_Accounts); };
            Clear_Menu_Accounts.Click += (sender, e) => { ExButton.PerformClick(Clear_Accounts); };

            Add_Comments.Click += (sender, e) =>
            {
                if (CircleOfFriendsService.isRun == false)
                {
                    var str = InputBox.Show(InputBox.InputBoxMode.Single, OwnerWindow, "请输入评论内容");
                    // Blank or whitespace-only input is ignored; repeated texts are still added,
                    // each as its own GUIDstring.
                    if (!string.IsNullOrWhiteSpace(str))
                    {
                        CircleOfFriendsService.CommentList.Add(new GUIDstring(str));
                        RefAllList();
                    }
                }
            };
            Remove_Comments.Click += (sender, e) =>
            {
                if (CircleOfFriendsService.isRun == false)
                {
                    if (MsgBox.Show(MsgBoxType.YesNo, OwnerWindow, "是否删除选中评论") == MessageBoxResult.Yes)
                    {
                        List<GUIDstring> needRemove = new List<GUIDstring>(Comments.SelectedItems.Cast<GUIDstring>());
                        foreach (var item in needRemove)
                        {
                            CircleOfFriendsService.CommentList.Remove(item);
                        }
                        RefAllList();
                    }
                }
            };
            Clear_Comments.Click += (sender, e) =>
            {
                if (CircleOfFriendsService.isRun == false)
                {
                    if (MsgBox.Show(MsgBoxType.YesNo, OwnerWindow, "是否清空所有评论") == MessageBoxResult.Yes)
                    {
                        CircleOfFriendsService.CommentList.Clear();
                        RefAllList();
                    }
                }
            };
            // Stores the enum wrapped by the chosen item, not its display text.
            SelectMod_Comments.SelectionChanged += (sender, e) => { CircleOfFriendsService.OtherConfig.CommentSelectMod = ((SelectedItemBindEnum<EnumerationSelectMod>)SelectMod_Comments.SelectedItem).SelectedEnum; };
            // The config is updated on every text change, so each keystroke in the box writes a
            // new value at once. Text that is not a whole number, such as an emptied box, leaves
            // the stored value unchanged; the three boxes below work the same way.
            Interval_Min.TextChanged += (sender, e) => { if (int.TryParse(Interval_Min.Text, out int min)) CircleOfFriendsService.OtherConfig.IntervalMin = min; };
            Interval_Max.TextChanged += (sender, e) => { if (int.TryParse(Interval_Max.Text, out int max)) CircleOfFriendsService.OtherConfig.IntervalMax = max; };

            SendRegion_All.Click += (sender, e) =>
            {
                // Unchecking maps to InTimeOut, the mode in which the SendNumbers count is used,
                // so the count box is enabled again on the next line.
                CircleOfFriendsService.OtherConfig.SendRegion = SendRegion_All.IsChecked.Value ? EnumerationSendRegion.All : EnumerationSendRegion.InTimeOut;
                SendNumbers.IsEnabled = CircleOfFriendsService.OtherConfig.SendRegion != EnumerationSendRegion.All;
            };
            SendNumbers.TextChanged += (sender, e) => { if (int.TryParse(SendNumbers.Text, out int numbers)) CircleOfFriendsService.OtherConfig.SendNumbers = numbers; };

            Praise.Click += (sender, e) => { CircleOfFriendsService.OtherConfig.Praise = Praise.IsChecked.Value; };
            Review.Click += (sender, e) => { CircleOfFriendsService.OtherConfig.Review = Review.IsChecked.Value; };
            Operating_Interval_Min.TextChanged += (sender, e) => { if (int.TryParse(Operating_Interval_Min.Text, out int min)) CircleOfFriendsService.OtherConfig.OperatingIntervalMin = min; };
            Operating_Interval_Max.TextChanged += (sender, e) => { if (int.TryParse(Operating_Interval_Max.Text, out int max)) CircleOfFriendsService.OtherConfig.OperatingIntervalMax = max; };

            Start.Click += (sender, e) =>
            {
                // The caption is the only run state this button reads: "开始" starts the service,
                // and any other caption, including "停止" set by RunStatusChange, stops it.
                if (Start.Content != null && Start.Content.ToString() == "开始")
                {
                    CircleOfFriendsService.Start();
                }
                else
                {
                    CircleOfFriendsService.Stop();
                }
            };
        }

        /// <summary>
        /// 运行状态改变时，修改控件状态
        /// </summary>
        /// <param name="NowRunStatus"></param>
        void CircleOfFriendsService_RunStatusChange(bool NowRunStatus)
        {
            // A true status disables the list and settings controls so nothing can change while
            // the run is going; false turns them back on.
            Accounts.IsEnabled = !NowRunStatus;
            Import_Accounts.IsEnabled = !NowRunStatus;
            Remove_Accounts.IsEnabled = !NowRunStatus;
            Clear_Accounts.IsEnabled = !NowRunStatus;

            Comments.IsEnabled = !NowRunStatus;
            Add_Comments.IsEnabled = !NowRunStatus;
            Remove_Comments.IsEnabled = !NowRunStatus;
            Clear_Comments.IsEnabled = !NowRunStatus;
            SelectMod_Comments.IsEnabled = !NowRunStatus;
            Interval_Min.IsEnabled = !NowRunStatus;
            Interval_Max.IsEnabled = !NowRunStatus;
            SendRegion_All.IsEnabled = !NowRunStatus;
            // While running, the count box is always off; when stopped, it is enabled again only
            // if All is unchecked, so it keeps the same rule InitControls applies.
            if (NowRunStatus == true)
            {
                SendNumbers.IsEnabled = false;
            }
            else
            {
                SendNumbers.IsEnabled = !SendRegion_All.IsChecked.Value;
            }
            Praise.IsEnabled = !NowRunStatus;
            Review.IsEnabled = !NowRunStatus;

            // This caption is what the Start handler checks on its next click.
            Start.Content = NowRunStatus ? "停止" : "开始";
        }


        /// <summary>
        /// 刷新列表
        /// </summary>
        private void RefAllList()
        {
            // Clearing ItemsSource before setting it again makes the view reload the same list
            // instance, so changes made with plain Add, Remove or Clear show up.
            Accounts.ItemsSource = null;
            Accounts.ItemsSource = CircleOfFriendsService.AccountList;

            Comments.ItemsSource = null;
            Comments.ItemsSource = CircleOfFriendsService.CommentList;
        }
    }
}
