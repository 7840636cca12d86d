namespace DaldeDor.Transport.Channels;

/// <summary>
/// The values are None 0, Tcp 1 and Udp 2, so All is 3 and includes both bits.
/// </summary>
[Flags]
public enum ChannelType
{
    None,
    Tcp,
    Udp,
    All = Tcp | Udp
}

/// <summary>
/// A connection of the transport, handed in by the library's caller.
/// </summary>
public interface IChannel
{
    ChannelType ChannelType { get; }
}

/// <summary>
/// A handler's place in the channel's pipeline, handed in by the transport.
/// </summary>
public interface IChannelHandlerContext
{
    IChannel Channel { get; }

    void FireChannelRead(object message);

    Task DeregisterAsync();
}

/// <summary>
/// Base handler that passes every event on down the pipeline.
/// </summary>
public abstract class ChannelHandlerAdapter
{
    public virtual bool IsSharable => false;

    /// <summary>
    /// Overrides must forward the message themselves, or it stops at this handler.
    /// </summary>
    public virtual void ChannelRead(IChannelHandlerContext context, object message)
    {
        context.FireChannelRead(message);
    }

    public virtual Task DeregisterAsync(IChannelHandlerContext context)
    {
        return context.DeregisterAsync();
    }
}
