/*
 * Lets the user edit the account, nickname and signature lists and the run settings, all held in
 * static members of ModifyingDataService, and starts or stops that service's run. The constructor
 * fills the combo boxes and interval boxes from the saved settings first, then attaches the event
 * handlers, then binds the three lists. It subscribes to RunStatusChange so the controls can be
 * locked or unlocked. Every handler that changes a list checks isRun first and calls RefAllList
 * afterwards so the views show the changed list.
 */
using quaravel.WeChat.Core.Service;
using quaravel.WeChat.Core.UI;
using quaravel.WeChat.Core.Util;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace quaravel.WeChat.Pages
{
    public partial class Page_ModifyingData : Page
    {
        /// <summary>
        /// Stays null until the Loaded event fires, so any dialog opened before then gets no owner.
        /// </summary>
        private Window OwnerWindow;

        public Page_ModifyingData()
        {
            InitializeComponent();
            // Must run before InitControlsEvents: setting SelectedItem and Text here then fires no
            // handlers, so loading the saved settings does not write them straight back to
            // OtherConfig.
            InitControls();
            InitControlsEvents();
            RefAllList();
            // The service event is static, so the handler runs whenever the service reports a
            // change in run status. The event would hold the page for good, so the page lets go of
            // it while it is not shown, and on each load takes it again and shows the current run
            // status, which may have changed meanwhile or before the page was made.
            ModifyingDataService.RunStatusChange += ModifyingDataService_RunStatusChange;
            Loaded += delegate
            {
                ModifyingDataService.RunStatusChange -= ModifyingDataService_RunStatusChange;
                ModifyingDataService.RunStatusChange += ModifyingDataService_RunStatusChange;
                ModifyingDataService_RunStatusChange(ModifyingDataService.isRun);
            };
            Unloaded += delegate { ModifyingDataService.RunStatusChange -= ModifyingDataService_RunStatusChange; };
        }

        ~Page_ModifyingData()
        {
            ModifyingDataService.RunStatusChange -= ModifyingDataService_RunStatusChange;
        }


        private void InitControls()
        {
            // The two pick-mode boxes get separate lists so that selecting in one box never
            // changes the other.
            SelectMod_Nick.ItemsSource = new List<SelectedItemBindEnum<EnumerationSelectMod>>(new[]
            {
                new SelectedItemBindEnum<EnumerationSelectMod>("顺序选取", EnumerationSelectMod.Sequential),
                new SelectedItemBindEnum<EnumerationSelectMod>("随机选取", EnumerationSelectMod.Random),
            });
            SelectMod_Signatures.ItemsSource = new List<SelectedItemBindEnum<EnumerationSelectMod>>(new[]
            {
                new SelectedItemBindEnum<EnumerationSelectMod>("顺序选取", EnumerationSelectMod.Sequential),
                new SelectedItemBindEnum<EnumerationSelectMod>("随机选取", EnumerationSelectMod.Random),
            });
            Sex.ItemsSource = new List<SelectedItemBindEnum<EnumerationSex>>(new[]
            {
                new SelectedItemBindEnum<EnumerationSex>("随机", EnumerationSex.随机),
                new SelectedItemBindEnum<EnumerationSex>("男", EnumerationSex.男),
                new SelectedItemBindEnum<EnumerationSex>("女", EnumerationSex.女),
            });

            // Selects the entry whose enum equals the saved setting. If no entry matches, the box
            // stays unselected. The two loops below work the same way.
            foreach (SelectedItemBindEnum<EnumerationSelectMod> item in SelectMod_Nick.Items)
            {
                if (item.SelectedEnum == ModifyingDataService.OtherConfig.NickSelectMod)
                {
                    SelectMod_Nick.SelectedItem = item;
                    break;
                }
            }
            foreach (SelectedItemBindEnum<EnumerationSelectMod> item in SelectMod_Signatures.Items)
            {
                if (item.SelectedEnum == ModifyingDataService.OtherConfig.SignaturesSelectMod)
                {
                    SelectMod_Signatures.SelectedItem = item;
                    break;
                }
            }
            foreach (SelectedItemBindEnum<EnumerationSex> item in Sex.Items)
            {
                if (item.SelectedEnum == ModifyingDataService.OtherConfig.Sex)
                {
                    Sex.SelectedItem = item;
                    break;
                }
            }
            // The saved intervals are written as text. The TextChanged handlers that parse them
            // back are attached later.
            Interval_Min.Text = ModifyingDataService.OtherConfig.IntervalMin.ToString();
            Interval_Max.Text = ModifyingDataService.OtherConfig.IntervalMax.ToString();
        }

        private void InitControlsEvents()
        {
            // GetWindow finds the window that hosts the page, which is used as the owner for the
            // dialogs below.
            Loaded += delegate { OwnerWindow = Window.GetWindow(this); };
            #region 帐号
            Import_Accounts.Click += delegate
            {
                // This check also applies when the click is passed on from the context menu.
                if (!ModifyingDataService.isRun)
                {
                    SelectAccountsWindows windows = new SelectAccountsWindows() { Owner = OwnerWindow };
                    if (windows.ShowDialog(out AccountItem[] accounts).Value)
                    {
                        List<AccountItem> importAccounts = new List<AccountItem>(accounts);
                        // Drops any imported account whose ID already appears in AccountList. The
                        // check is only against the accounts that were present before this import.
                        importAccounts = importAccounts.FindAll(t => !ModifyingDataService.AccountList.Exists(ts => t.ID == ts.ID));
                        // Each account is wrapped in AccountItem_Status before it is stored, so
                        // the list view shows AccountItem_Status objects.
                        ModifyingDataService.AccountList.AddRange(importAccounts.ConvertAll(t => new AccountItem_Status(t)));
                        RefAllList();
                    }
                }
            };
            Remove_Accounts.Click += delegate
            {
                if (!ModifyingDataService.isRun)
                    if (MsgBox.Show(MsgBoxType.YesNo, OwnerWindow, "是否删除选中账号") == MessageBoxResult.Yes)
                    {
                        // Copies the selection first, so that the removals do not run while the
                        // selected items are being enumerated.
                        List<AccountItem_Status> removeAccounts = new List<AccountItem_Status>(Accounts.SelectedItems.Cast<AccountItem_Status>());
                        foreach (var item in removeAccounts)
                            ModifyingDataService.AccountList.Remove(item);
                        RefAllList();
                    }
            };
            Clear_Accounts.Click += delegate
            {
                if (!ModifyingDataService.isRun)
                    if (MsgBox.Show(MsgBoxType.YesNo, OwnerWindow, "是否删除所有账号") == MessageBoxResult.Yes)
                    {
                        ModifyingDataService.AccountList.Clear();
                        RefAllList();
                    }
            };
            // The context-menu items have no logic of their own. Each one passes its click on to
            // the matching button, so the button's checks and confirmation apply.
            Import_Menu_Accounts.Click += delegate { ExButton.PerformClick(Import_Accounts); };
            Remove_Menu_Accounts.Click += delegate { ExButton.PerformClick(Remove_Accounts); };
            Clear_Menu_Accounts.Click += delegate { ExButton.PerformClick(Clear_Accounts); };
            #endregion
            #region 昵称
            Add_Nick.Click += delegate
            {
                if (!ModifyingDataService.isRun)
                {
                    string str = InputBox.Show(InputBox.InputBoxMode.昵称, OwnerWindow, "请输入昵称");
                    // Empty or whitespace-only input is ignored, and this includes a cancelled
                    // input box that returns null or empty.
                    if (!string.IsNullOrWhiteSpace(str))
                    {
                        ModifyingDataService.NickList.Add(new GUIDstring(str));
                        RefAllList();
                    }
                }
            };
            Remove_Nick.Click += delegate
            {
                if (!ModifyingDataService.isRun)
                    if (MsgBox.Show(MsgBoxType.YesNo, OwnerWindow, "是否删除选中昵称") == MessageBoxResult.Yes)
                    {
                        // Removal goes by object reference, so two nicknames with the same text
                        // are handled as separate entries.
                        List<GUIDstring> removeNick = new List<GUIDstring>(Nicks.SelectedItems.Cast<GUIDstring>());
                        foreach (GUIDstring item in removeNick)
                            ModifyingDataService.NickList.Remove(item);
                        RefAllList();
                    }
            };
            Clear_Nick.Click += delegate
            {
                if (!ModifyingDataService.isRun)
                    if (MsgBox.Show(MsgBoxType.YesNo, OwnerWindow, "是否清空所有昵称") == MessageBoxResult.Yes)
                    {
                        ModifyingDataService.NickList.Clear();
                        RefAllList();
                    }
            };
            SelectMod_Nick.SelectionChanged += delegate
            {
                // Saves the chosen pick mode as soon as the selection changes, with no separate
                // save step.
                ModifyingDataService.OtherConfig.NickSelectMod = ((SelectedItemBindEnum<EnumerationSelectMod>)SelectMod_Nick.SelectedItem).SelectedEnum;
            };
            #endregion
            #region 签名
            Add_Signatures.Click += delegate
            {
                if (!ModifyingDataService.isRun)
                {
                    string str = InputBox.Show(InputBox.InputBoxMode.签名, OwnerWindow, "请输入个性签名");
                    // Only non-blank input is added, as with nicknames.
                    if (!string.IsNullOrWhiteSpace(str))
                    {
                        ModifyingDataService.SignatureList.Add(new GUIDstring(str));
                        RefAllList();
                    }
                }
            };
            Remove_Signatures.Click += delegate
            {
                if (!ModifyingDataService.isRun)
                    if (MsgBox.Show(MsgBoxType.YesNo, OwnerWindow, "是否删除选中个性签名") == MessageBoxResult.Yes)
                    {
                        // Copied for the same reason as with nicknames: the selection is captured
                        // before the source list changes.
                        List<GUIDstring> removeSignatures = new List<GUIDstring>(Signatures.SelectedItems.Cast<GUIDstring>());
                        foreach (GUIDstring item in removeSignatures)
                            ModifyingDataService.SignatureList.Remove(item);
                        RefAllList();
                    }
            };
            Clear_Signatures.Click += delegate
            {
                if (!ModifyingDataService.isRun)
                    if (MsgBox.Show(MsgBoxType.YesNo, OwnerWindow, "是否删除所有个性签名") == MessageBoxResult.Yes)
                    {
                        ModifyingDataService.SignatureList.Clear();
                        RefAllList();
                    }
            };
            SelectMod_Signatures.SelectionChanged += delegate
            {
                ModifyingDataService.OtherConfig.SignaturesSelectMod = ((SelectedItemBindEnum<EnumerationSelectMod>)SelectMod_Signatures.SelectedItem).SelectedEnum;
            };
            #endregion
            #region 性别
            Sex.SelectionChanged += delegate
            {
                // Writes the chosen gender setting (random, male or female) into the shared
                // config.
                ModifyingDataService.OtherConfig.Sex = ((SelectedItemBindEnum<EnumerationSex>)Sex.SelectedItem).SelectedEnum;
            };
            #endregion
            #region 间隔时间
            Interval_Min.TextChanged += delegate
            {
                // Only text that parses as an int is stored. Text that does not parse leaves the
                // last stored minimum unchanged.
                if (int.TryParse(Interval_Min.Text, out int min))
                    ModifyingDataService.OtherConfig.IntervalMin = min;
            };
            Interval_Max.TextChanged += delegate
            {
                // Handled the same way as the minimum. Each bound is saved on its own, whatever
                // value the other one has.
                if (int.TryParse(Interval_Max.Text, out int max))
                    ModifyingDataService.OtherConfig.IntervalMax = max;
            };
            #endregion
            #region 开始 | Stop
            Start.Click += delegate
            {
                // The button's label decides the action. The label reads "开始" only when the run
                // status last received, or found when the page loaded, was false, so a click starts
                // the run; any other label stops it.
                if (Start.Content != null && Start.Content.ToString() == "开始")
                    ModifyingDataService.Start();
                else
                    ModifyingDataService.Stop();
            };
            #endregion
        }

        /// <summary>
        /// When NowRunStatus is true, every editing control is disabled and the label changes to
        /// stop. When it is false, they are enabled again. Start is never disabled, so a running
        /// job can still be stopped.
        /// </summary>
        private void ModifyingDataService_RunStatusChange(bool NowRunStatus)
        {
            Accounts.IsEnabled = !NowRunStatus;
            Import_Accounts.IsEnabled = !NowRunStatus;
            Remove_Accounts.IsEnabled = !NowRunStatus;
            Clear_Accounts.IsEnabled = !NowRunStatus;
            Nicks.IsEnabled = !NowRunStatus;
            Add_Nick.IsEnabled = !NowRunStatus;
            Remove_Nick.IsEnabled = !NowRunStatus;
            Clear_Nick.IsEnabled = !NowRunStatus;
            SelectMod_Nick.IsEnabled = !NowRunStatus;
            Signatures.IsEnabled = !NowRunStatus;
            Add_Signatures.IsEnabled = !NowRunStatus;
            Remove_Signatures.IsEnabled = !NowRunStatus;
            Clear_Signatures.IsEnabled = !NowRunStatus;
            SelectMod_Signatures.IsEnabled = !NowRunStatus;
            Sex.IsEnabled = !NowRunStatus;
            Interval_Min.IsEnabled = !NowRunStatus;
            Interval_Max.IsEnabled = !NowRunStatus;
            // This label is what the Start handler checks, so the status event sets whether the
            // next click starts or stops.
            Start.Content = (NowRunStatus ? "停止" : "开始");
        }

        /// <summary>
        /// 刷新 账号 昵称 签名 三个 list
        /// </summary>
        private void RefAllList()
        {
            // Setting ItemsSource to null and then back again makes the view rebuild from the
            // list. Assigning the same list object again would not refresh items that were added
            // or removed.
            Accounts.ItemsSource = null;
            Accounts.ItemsSource = ModifyingDataService.AccountList;

            Nicks.ItemsSource = null;
            Nicks.ItemsSource = ModifyingDataService.NickList;

            Signatures.ItemsSource = null;
            Signatures.ItemsSource = ModifyingDataService.SignatureList;
        }
    }
}
