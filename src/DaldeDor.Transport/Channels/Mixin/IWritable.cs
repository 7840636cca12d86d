/*
 * Declares the ability to write a message and flush it asynchronously.
 */
namespace DaldeDor.Transport.Channels.Mixin;

public interface IWritable
{
    Task WriteAndFlushAsync(object message);
}
