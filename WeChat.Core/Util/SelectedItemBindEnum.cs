/*
 * Pairs a display name with an enum value for a drop-down; ToString returns the name, so the
 * control shows the name while code reads SelectedEnum.
 */
namespace quaravel.WeChat.Core.Util
{
    /// <summary>
    /// 下拉框的选项：显示名称及对应的枚举值
    /// </summary>
    public class SelectedItemBindEnum<T>
    {
        public string Name { get; private set; }
        public T SelectedEnum { get; private set; }

        public SelectedItemBindEnum(string name, T value)
        {
            Name = name;
            SelectedEnum = value;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
