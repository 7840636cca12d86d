/*
 * Holds the per-type reply actions that every sender shares and turns their output into channel
 * writes. Add wraps each typed action as an object action keyed by typeof(T). OnReplyAsync runs
 * each action with a fresh list, and Schedule then writes that list's items one by one.
 */
using DaldeDor.Common.Logging;
using DaldeDor.Transport.Channels;
using DaldeDor.Transport.Channels.Mixin;

namespace DaldeDor.Units;

public abstract class ReplySenderBase : IReplySender
{
    protected Dictionary<Type, HashSet<Action<object, IList<object>>>> _replyActionMap = new Dictionary<Type, HashSet<Action<object, IList<object>>>>();

    public abstract Task ReplyAsync<T>(IChannel channel, T data, CancellationToken token = default) where T : class;

    public IReplySender Add<T>(params Action<T, IList<object>>[] actions) where T : class
    {
        Type type = typeof(T);

        if (!_replyActionMap.TryGetValue(type, out var replyActions))
        {
            replyActions = new HashSet<Action<object, IList<object>>>();
            _replyActionMap[type] = replyActions;
        }

        foreach (var action in actions)
        {
            // Each call builds a new lambda, so the HashSet never merges duplicates, and adding
            // the same action twice makes it run twice.
            replyActions.Add((data, items) => action(data as T, items));
        }
        return this;
    }

    public IReplySender Remove<T>() where T : class
    {
        // Removes every action for T, so later replies for T send nothing.
        _replyActionMap.Remove(typeof(T));
        return this;
    }

    protected async Task Schedule(IChannel channel, IList<object> segment)
    {
        foreach (var item in segment)
        {
            await WriteAsync(channel, item);
        }
    }

    protected async Task OnReplyAsync<T>(IChannel channel, T data, HashSet<Action<object, IList<object>>> replyActions) where T : class
    {
        // Each action's items are fully written before the next action runs, in the set's
        // enumeration order.
        foreach (var action in replyActions)
        {
            var items = new List<object>();
            action(data, items);
            await Schedule(channel, items).ConfigureAwait(false);
        }
    }

    protected async Task WriteAsync(IChannel channel, object item)
    {
        // The channel must also implement IWritable, or this cast throws InvalidCastException.
        await ((IWritable)channel).WriteAndFlushAsync(item);
    }
}
