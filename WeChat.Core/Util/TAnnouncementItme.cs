/*
 * A settable pair holding an announcement's title in Name and its link in Value.
 */
namespace quaravel.WeChat.Core.Util
{
    /// <summary>
    /// 公告：标题及链接
    /// </summary>
    public class TAnnouncementItme
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
