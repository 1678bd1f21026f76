/*
 * For each account it switches to that account, sets a nickname and a signature picked from their
 * lists, then sets the sex; an empty list skips that field. Both pickers are made once per Start,
 * so sequential picks carry on across accounts: with nicknames A and B, accounts 1, 2 and 3 get A,
 * B, A.
 */
using quaravel.WeChat.Core.Util;
using System.Collections.Generic;

namespace quaravel.WeChat.Core.Service
{
    /// <summary>
    /// 修改数据：逐个账号设置昵称、个性签名和性别
    /// </summary>
    public class ModifyingDataService : AccountsRunService<ModifyingDataService>
    {
        public static List<AccountItem_Status> AccountList = new List<AccountItem_Status>();
        public static List<GUIDstring> NickList = new List<GUIDstring>();
        public static List<GUIDstring> SignatureList = new List<GUIDstring>();
        public static ModifyingDataConfig OtherConfig = new ModifyingDataConfig();

        public static void Start()
        {
            TextPick nick = new TextPick(NickList, OtherConfig.NickSelectMod);
            TextPick signature = new TextPick(SignatureList, OtherConfig.SignaturesSelectMod);
            Run(AccountList, OtherConfig, account =>
            {
                BlueStacksService.SwitchAccount(account.ID);
                string text = nick.Next();
                if (text != null)
                    BlueStacksService.SetNickname(text);
                text = signature.Next();
                if (text != null)
                    BlueStacksService.SetSignature(text);
                EnumerationSex sex = OtherConfig.Sex;
                // Random sex draws Next(0, 2), which is 0 or 1, for each account, giving 男 or 女
                // with equal odds; any other setting is passed on unchanged.
                if (sex == EnumerationSex.随机)
                    sex = Next(0, 2) == 0 ? EnumerationSex.男 : EnumerationSex.女;
                BlueStacksService.SetSex(sex);
            });
        }
    }

    public class ModifyingDataConfig : IntervalConfig
    {
        public EnumerationSelectMod NickSelectMod { get; set; } = EnumerationSelectMod.Sequential;
        public EnumerationSelectMod SignaturesSelectMod { get; set; } = EnumerationSelectMod.Sequential;
        public EnumerationSex Sex { get; set; } = EnumerationSex.随机;
    }
}
