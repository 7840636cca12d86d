/*
 * Tests ReplySender's schedules against a substitute channel that is also IWritable. An aperiodic
 * sender writes at once, a Defered one after its delay, and a Periodic one on each tick until the
 * token is cancelled. Nothing is written for a type that was removed or never added.
 */
using DaldeDor.Transport.Channels;
using DaldeDor.Transport.Channels.Mixin;
using DaldeDor.Units;
using NSubstitute;

namespace DaldeDor.Tests;

public class ReplySenderTests
{
    /// <summary>
    /// NSubstitute makes one object that implements both interfaces. The sender can then cast the
    /// channel to IWritable, and the Writable property casts it back so the test can check the
    /// calls.
    /// </summary>
    private readonly IChannel channel = Substitute.For<IChannel, IWritable>();
    private IWritable Writable => (IWritable)channel;

    [Fact]
    public async Task Aperiodic_writes_every_item_of_every_action_in_order()
    {
        // There are two actions for string, and their items must be written in the order they were
        // added: "abc1", "abc2", then the length 3.
        var sender = ReplySender.Create()
            .Add<string>((data, items) => { items.Add(data + "1"); items.Add(data + "2"); }, (data, items) => items.Add(data.Length));

        await sender.ReplyAsync(channel, "abc");

        Received.InOrder(() =>
        {
            Writable.WriteAndFlushAsync("abc1");
            Writable.WriteAndFlushAsync("abc2");
            Writable.WriteAndFlushAsync(3);
        });
    }

    [Fact]
    public async Task Removed_or_unknown_type_writes_nothing()
    {
        var sender = ReplySender.Create().Add<string>((data, items) => items.Add(data)).Remove<string>();

        await sender.ReplyAsync(channel, "abc");
        // A plain object matches no registered type.
        await sender.ReplyAsync(channel, new object());

        // default! is only a placeholder, because WithAnyArgs checks that no call was made with
        // any argument.
        await Writable.DidNotReceiveWithAnyArgs().WriteAndFlushAsync(default!);
    }

    [Fact]
    public async Task Defered_writes_only_after_its_delay()
    {
        var sender = ReplySender.Create(ScheduleType.Defered, TimeSpan.FromMilliseconds(200)).Add<string>((data, items) => items.Add(data));

        // The reply is not awaited yet, so the check below runs while the 200 ms delay is still
        // going.
        var reply = sender.ReplyAsync(channel, "abc");
        await Writable.DidNotReceiveWithAnyArgs().WriteAndFlushAsync(default!);
        await reply;

        await Writable.Received(1).WriteAndFlushAsync("abc");
    }

    [Fact]
    public async Task Periodic_writes_on_each_tick_until_cancelled()
    {
        using var cts = new CancellationTokenSource();
        var ticks = 0;
        var sender = ReplySender.Create(ScheduleType.Periodic, TimeSpan.FromMilliseconds(20))
            .Add<string>((data, items) => { items.Add(data); if (++ticks == 3) cts.Cancel(); });

        await sender.ReplyAsync(channel, "abc", cts.Token);

        await Writable.Received(3).WriteAndFlushAsync("abc");
    }

    [Fact]
    public async Task Periodic_without_a_delay_waits_instead_of_throwing()
    {
        using var cts = new CancellationTokenSource(TimeSpan.FromMilliseconds(100));
        // No delay is given and the token cancels after 100 ms. The reply must return quietly and
        // write nothing.
        var sender = ReplySender.Create(ScheduleType.Periodic).Add<string>((data, items) => items.Add(data));

        await sender.ReplyAsync(channel, "abc", cts.Token);

        await Writable.DidNotReceiveWithAnyArgs().WriteAndFlushAsync(default!);
    }
}
