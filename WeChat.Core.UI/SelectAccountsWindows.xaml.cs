/*
 * A dialog listing the account IDs read from Accounts.txt in the program folder, skipping blank
 * lines and trimming each one; without the file the list stays empty. ShowDialog(out) shows it
 * modally, then returns the dialog result along with the selected accounts.
 */
using quaravel.WeChat.Core.Util;
using System;
using System.IO;
using System.Linq;
using System.Windows;

namespace quaravel.WeChat.Core.UI
{
    /// <summary>
    /// 从程序目录下的账号文件 Accounts.txt（每行一个账号 ID）中选择账号
    /// </summary>
    public partial class SelectAccountsWindows : Window
    {
        public SelectAccountsWindows()
        {
            InitializeComponent();
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Accounts.txt");
            if (File.Exists(path))
                Accounts.ItemsSource = File.ReadAllLines(path).Where(line => !string.IsNullOrWhiteSpace(line)).Select(line => new AccountItem(line.Trim())).ToList();
        }

        /// <summary>
        /// 显示窗口，确定返回 true 及选中的账号，取消返回 false
        /// </summary>
        public bool? ShowDialog(out AccountItem[] accounts)
        {
            bool? result = ShowDialog();
            // The selection is read whatever the result, so after a cancel accounts may still hold
            // items; only the return value tells OK apart.
            accounts = Accounts.SelectedItems.Cast<AccountItem>().ToArray();
            return result;
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
