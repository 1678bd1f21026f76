/*
 * Scrolls announcements across a clipped canvas 20 pixels high. A 30 ms timer moves one text block
 * 2 pixels left per tick. Once that block has fully left the control, the next post's title starts
 * again at the right edge. Clicking the text opens the current post's link with Process.Start.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace quaravel.WeChat.Core.UI
{
    /// <summary>
    /// 滚动公告：Posts 中的公告依次从右向左移过控件，点击正在显示的公告打开其链接
    /// </summary>
    public class ScrollingPostControl : UserControl
    {
        public List<Post> Posts { get; } = new List<Post>();

        private readonly Canvas canvas = new Canvas() { ClipToBounds = true, Height = 20 };
        private readonly TextBlock text = new TextBlock() { Cursor = Cursors.Hand };
        /// <summary>
        /// -1 means no post has been shown yet; the first wrap moves it to 0.
        /// </summary>
        private int index = -1;

        public ScrollingPostControl()
        {
            canvas.Children.Add(text);
            Content = canvas;
            text.MouseLeftButtonDown += (sender, e) =>
            {
                if (index >= 0 && !string.IsNullOrWhiteSpace(Posts[index].Value))
                    Process.Start(Posts[index].Value);
                e.Handled = true;
            };
            DispatcherTimer timer = new DispatcherTimer() { Interval = TimeSpan.FromMilliseconds(30) };
            timer.Tick += delegate { Scroll(); };
            timer.Start();
        }

        /// <summary>
        /// 左移一步，当前公告移出后换下一条
        /// </summary>
        private void Scroll()
        {
            double left = Canvas.GetLeft(text) - 2;
            // Left is NaN before the first placement, because Canvas.Left is unset. Example: a
            // text 100 wide at -98 steps to -100, which is not below -100, and wraps on the next
            // tick at -102.
            if (double.IsNaN(left) || left < -text.ActualWidth)
            {
                // With no posts the text is never placed, so the check repeats every tick until
                // Posts gets items.
                if (Posts.Count == 0)
                    return;
                // Cycles through the posts: with 3 posts the index goes 0, 1, 2, 0.
                index = (index + 1) % Posts.Count;
                text.Text = Posts[index].Name;
                left = ActualWidth;
            }
            Canvas.SetLeft(text, left);
        }
    }
}
