/*
 * Wraps a text in its own object, so equal texts stay distinct by reference; it converts
 * implicitly to string, giving null for a null wrapper.
 */
namespace quaravel.WeChat.Core.Util
{
    /// <summary>
    /// 带自身标识的文字：两条相同的文字是两个不同的条目，按引用删除
    /// </summary>
    public class GUIDstring
    {
        private readonly string text;

        public GUIDstring(string text)
        {
            this.text = text;
        }

        public static implicit operator string(GUIDstring value)
        {
            return value?.text;
        }

        public override string ToString()
        {
            return text;
        }
    }
}
