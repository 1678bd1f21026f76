/*
 * Holds one scrolling announcement: the title shown in Name and the link opened on click in Value,
 * both fixed at construction.
 */
namespace quaravel.WeChat.Core.UI
{
    /// <summary>
    /// 滚动公告中的一条：标题及链接
    /// </summary>
    public class Post
    {
        public string Name { get; private set; }
        public string Value { get; private set; }

        public Post(string name, string value)
        {
            Name = name;
            Value = value;
        }
    }
}
