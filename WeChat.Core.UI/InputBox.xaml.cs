/*
 * A modal prompt window. Show builds one, sets its title and prompt, turns the text box into a
 * wrapping multi-line box only in signature mode, and returns the typed text only when OK has set
 * DialogResult to true.
 */
using System.Windows;

namespace quaravel.WeChat.Core.UI
{
    /// <summary>
    /// 输入框：提示、文本框、确定和取消
    /// </summary>
    public partial class InputBox : Window
    {
        /// <summary>
        /// Single 和 昵称 只输入一行，签名 可输入多行
        /// </summary>
        public enum InputBoxMode
        {
            Single,
            昵称,
            签名,
        }

        public InputBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 显示输入框，确定返回输入的文字，取消返回 null
        /// </summary>
        public static string Show(InputBoxMode mode, Window owner, string prompt)
        {
            InputBox box = new InputBox() { Owner = owner, Title = prompt };
            box.Prompt.Text = prompt;
            if (mode == InputBoxMode.签名)
            {
                box.Input.AcceptsReturn = true;
                box.Input.TextWrapping = TextWrapping.Wrap;
                box.Input.Height = 80;
            }
            // Closing the window any other way than OK makes ShowDialog return false or null, so
            // the caller gets null; OK with an empty box gives an empty string.
            return box.ShowDialog() == true ? box.Input.Text : null;
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the modal window and makes ShowDialog return true.
            DialogResult = true;
        }
    }
}
