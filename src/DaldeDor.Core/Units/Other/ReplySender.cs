/*
 * Defines three reply senders that differ only in timing: they send at once, repeatedly on a
 * timer, or once after a delay. Each looks up the actions registered for the compile-time type T
 * and returns quietly if there are none. Otherwise the base class runs those actions and writes
 * the packets they produce. ReplySender.Create chooses the sender from a ScheduleType.
 */
using DaldeDor.Transport.Channels;


namespace DaldeDor.Units;


/// <summary>
/// 非周期性发送数据包
/// </summary>
public class AperiodicSender : ReplySenderBase
{
    public override async Task ReplyAsync<T>(IChannel channel, T data, CancellationToken token = default)
    {
        if (!_replyActionMap.TryGetValue(typeof(T), out var replyActions)) return;
        await OnReplyAsync(channel, data, replyActions).ConfigureAwait(false);
    }
}

/// <summary>
/// 计时器定时发送数据包
/// </summary>
internal class PeriodicSender : ReplySenderBase
{
    public TimeSpan Delay { get; init; }
    public override async Task ReplyAsync<T>(IChannel channel, T data, CancellationToken token = default)
    {
        if (!_replyActionMap.TryGetValue(typeof(T), out var replyActions)) return;

        using var timer = new PeriodicTimer(Delay);

        try
        {
            // With the default token this loop never ends, and cancelling it is swallowed below,
            // so the returned task completes normally.
            while (await timer.WaitForNextTickAsync(token).ConfigureAwait(false))
            {
                await OnReplyAsync(channel, data, replyActions).ConfigureAwait(false);
            }
        }
        catch (OperationCanceledException)
        {
            // 计时器被取消
        }
    }
}

/// <summary>
/// 延迟指定时间发送数据包
/// </summary>
internal class DeferedSender : ReplySenderBase
{
    public TimeSpan Delay { get; init; }
    public override async Task ReplyAsync<T>(IChannel channel, T data, CancellationToken token = default)
    {
        if (!_replyActionMap.TryGetValue(typeof(T), out var replyActions)) return;
        // Unlike the periodic sender, cancelling during this wait throws
        // OperationCanceledException to the caller, and nothing is sent.
        await Task.Delay(Delay, token).ConfigureAwait(false);
        await OnReplyAsync(channel, data, replyActions).ConfigureAwait(false);
    }
}

public static class ReplySender
{
    public static IReplySender Create(ScheduleType scheduleType = ScheduleType.Aperiodic, TimeSpan? delay = null)
    {
        // A Periodic sender with no delay fires every minute, and a Defered sender with no delay
        // sends at once. Any other value gives an AperiodicSender and ignores the delay.
        return scheduleType switch
        {
            ScheduleType.Periodic => new PeriodicSender() { Delay = delay ?? TimeSpan.FromMinutes(1) },
            ScheduleType.Defered => new DeferedSender() { Delay = delay ?? TimeSpan.Zero },
            _ => new AperiodicSender(),
        };
    }
}
