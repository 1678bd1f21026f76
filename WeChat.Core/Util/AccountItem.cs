/*
 * Holds an account ID fixed at construction. ToString returns the ID so list controls show it, and
 * AccountItem_Status copies the ID of an imported account.
 */
namespace quaravel.WeChat.Core.Util
{
    /// <summary>
    /// 微信账号，列表中显示其 ID
    /// </summary>
    public class AccountItem
    {
        public string ID { get; private set; }

        public AccountItem(string id)
        {
            ID = id;
        }

        public override string ToString()
        {
            return ID;
        }
    }

    /// <summary>
    /// 任务账号列表中的账号，由导入的账号生成
    /// </summary>
    public class AccountItem_Status : AccountItem
    {
        public AccountItem_Status(AccountItem item) : base(item.ID)
        {
        }
    }
}
