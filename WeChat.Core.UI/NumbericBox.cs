/*
 * A text box that rejects typed non-digit characters and puts 0 in place of any text that is not a
 * valid int, such as empty text or a number too large for int.
 */
using System.Linq;
using System.Windows.Controls;

namespace quaravel.WeChat.Core.UI
{
    /// <summary>
    /// 只能输入整数的文本框：不接受非数字的按键，清空或无法转成整数的内容变为 0
    /// </summary>
    public class NumbericBox : TextBox
    {
        public NumbericBox()
        {
            PreviewTextInput += (sender, e) => { e.Handled = !e.Text.All(char.IsDigit); };
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            if (!int.TryParse(Text, out _))
            {
                // Setting Text raises this method again with "0", which parses, so that nested
                // call is the one passed to the base class.
                Text = "0";
                return;
            }
            base.OnTextChanged(e);
        }
    }
}
