/*
 * Runs the account jobs. Each service derives from AccountsRunService<TService> with itself as
 * TService, so every service has its own static run flag, stop event and status event. Run starts
 * one background thread that takes the accounts through Steps, waiting a random time from the
 * shared Random between accounts. Stop sets the event, which ends the current wait and any further
 * steps. TextPick supplies the texts a job uses per account.
 */
using quaravel.WeChat.Core.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace quaravel.WeChat.Core
{
    /// <summary>
    /// 运行状态改变通知
    /// </summary>
    public delegate void RunStatusChangeHandler(bool NowRunStatus);

    /// <summary>
    /// 各任务共用的间隔设置（秒）
    /// </summary>
    public class IntervalConfig
    {
        public int IntervalMin { get; set; } = 3;
        public int IntervalMax { get; set; } = 6;
    }

    /// <summary>
    /// 任务服务共用的随机数
    /// </summary>
    public abstract class AccountsRunService
    {
        /// <summary>
        /// Shared by every service and thread; Random is not thread-safe, hence the lock in Next.
        /// </summary>
        private static readonly Random random = new Random();

        /// <summary>
        /// 取 [min, max) 之间的随机数
        /// </summary>
        public static int Next(int min, int max)
        {
            lock (random)
                return random.Next(min, max);
        }
    }

    /// <summary>
    /// 任务服务共用的运行，TService 是服务自身，每个服务各有一次运行：在后台线程上逐个处理账号，
    /// 两步之间随机等待，Stop 在下一步之前结束运行并打断等待。RunStatusChange 在调用 Start 的
    /// SynchronizationContext 上触发（程序中即界面线程，没有时直接触发）。
    /// </summary>
    public abstract class AccountsRunService<TService> : AccountsRunService
    {
        private static readonly ManualResetEvent stopEvent = new ManualResetEvent(false);
        private static SynchronizationContext context;

        public static bool isRun { get; private set; }

        public static event RunStatusChangeHandler RunStatusChange;

        /// <summary>
        /// 开始逐个账号执行 work，账号之间按 config 的间隔等待；正在运行时什么也不做
        /// </summary>
        protected static void Run(List<AccountItem_Status> accounts, IntervalConfig config, Action<AccountItem_Status> work)
        {
            if (isRun)
                return;
            isRun = true;
            // Clears a Stop left over from an earlier run, which would otherwise end this run
            // before its first account.
            stopEvent.Reset();
            // Captured on the calling thread so the end notice can be posted back to that thread.
            context = SynchronizationContext.Current;
            RunStatusChange?.Invoke(true);
            new Thread(() =>
            {
                try
                {
                    Steps(accounts.Select(account => (Action)(() => work(account))), config.IntervalMin, config.IntervalMax);
                }
                finally
                {
                    // Placed in finally so the flag clears and listeners hear false even when a
                    // step throws.
                    isRun = false;
                    if (context == null)
                        RunStatusChange?.Invoke(false);
                    else
                        context.Post(state => RunStatusChange?.Invoke(false), null);
                }
            }) { IsBackground = true }.Start();
        }

        public static void Stop()
        {
            stopEvent.Set();
        }

        /// <summary>
        /// 依次执行各步，两步之间随机等待 min 至 max 秒；停止后不再执行下一步
        /// </summary>
        protected static void Steps(IEnumerable<Action> steps, int min, int max)
        {
            bool first = true;
            foreach (Action step in steps)
            {
                // Between steps it waits a random time and quits if Stop fires during the wait;
                // WaitOne(0) also quits before any step, the first one included, once Stop has
                // been called. Example: min 3 and max 6 give Next(3000, 6001), a wait of 3000 to
                // 6000 ms; swapped values give the same range.
                if (!first && stopEvent.WaitOne(Next(Math.Min(min, max) * 1000, Math.Max(min, max) * 1000 + 1)) || stopEvent.WaitOne(0))
                    return;
                first = false;
                step();
            }
        }
    }

    /// <summary>
    /// 从文字列表中选取：顺序选取依次轮流，随机选取每次随机一条；列表为空时返回 null
    /// </summary>
    public class TextPick
    {
        private readonly List<GUIDstring> list;
        private readonly EnumerationSelectMod mod;
        private int next;

        public TextPick(List<GUIDstring> list, EnumerationSelectMod mod)
        {
            this.list = list;
            this.mod = mod;
        }

        public string Next()
        {
            if (list.Count == 0)
                return null;
            // Sequential mode cycles: with 3 texts it gives the items at 0, 1, 2, then 0 again.
            return list[mod == EnumerationSelectMod.Random ? AccountsRunService.Next(0, list.Count) : next++ % list.Count];
        }
    }
}
