/*
 * Enumerations shared by the services and pages. BlueStacksService keeps the emulator status in
 * BlueStacksStatus and records a sex by its member name, and SoftLoginService reports its user
 * type as a EnumerationSoftUserType value.
 */
namespace quaravel.WeChat.Core.Util
{
    /// <summary>
    /// 列表文字的选取方式
    /// </summary>
    public enum EnumerationSelectMod
    {
        Sequential,
        Random,
    }

    /// <summary>
    /// 性别
    /// </summary>
    public enum EnumerationSex
    {
        /// <summary>
        /// BlueStacksService.SetSex records the value's ToString(), so these member names are the
        /// exact text that lands in Actions, and renaming one changes that text.
        /// </summary>
        随机,
        男,
        女,
    }

    /// <summary>
    /// 朋友圈处理范围：全部，或只处理指定条数
    /// </summary>
    public enum EnumerationSendRegion
    {
        All,
        InTimeOut,
    }

    /// <summary>
    /// 给好友发送的方式
    /// </summary>
    public enum EnumerationSendFriendsMod
    {
        SendMessage,
        SendBusinessCard,
        SendCollection,
    }

    /// <summary>
    /// 软件用户类型：试用、收费、普通
    /// </summary>
    public enum EnumerationSoftUserType
    {
        User_Try,
        User_Rmb,
        User_General,
    }

    /// <summary>
    /// 模拟器状态
    /// </summary>
    public enum BlueStacksStatus
    {
        BlueStacksStatus_Close,
        BlueStacksStatus_Startting,
        BlueStacksStatus_Uninstall,
    }
}
