using DaldeDor.Common.Models;
using DaldeDor.Core.Interfaces;
using DaldeDor.Transport.Channels;
using DaldeDor.Transport.Channels.Mixin;
using System.Collections.Immutable;

namespace DaldeDor.Example;

/// <summary>
/// The example's stand-in for the transport's channel: prints each item written to it.
/// </summary>
public class PrintingChannel : IChannel, IWritable
{
    /// <summary>
    /// This value is what the engine's Read reports as the channel type.
    /// </summary>
    public ChannelType ChannelType => ChannelType.Tcp;

    public Task WriteAndFlushAsync(object message)
    {
        Console.WriteLine($"  written: {message}");
        return Task.CompletedTask;
    }
}

/// <summary>
/// The example's stand-in for the pipeline's context: prints what the handler passes on.
/// </summary>
public class PrintingContext : IChannelHandlerContext
{
    public PrintingContext(IChannel channel)
    {
        Channel = channel;
    }

    public IChannel Channel { get; }

    /// <summary>
    /// The handler calls this after giving the message to its engines. Without it, later handlers
    /// would not see the message.
    /// </summary>
    public void FireChannelRead(object message) => Console.WriteLine($"  passed on: {message}");

    public Task DeregisterAsync()
    {
        Console.WriteLine("  deregistration passed on");
        return Task.CompletedTask;
    }
}

/// <summary>
/// The example's stand-in for the caller's type util: the domain is the number before ':' in "2:status".
/// </summary>
public class PrefixTypeUtil : ITypeUtil
{
    /// <summary>
    /// Text without a numeric prefix, such as "hello", throws FormatException. A message whose
    /// ToString is null throws NullReferenceException.
    /// </summary>
    public int GetSendSW(object message) => int.Parse(message.ToString()!.Split(':')[0]);
}

/// <summary>
/// The example's stand-in for the caller's engine: keeps the domain each channel connects and prints each read.
/// The members the library never calls throw.
/// </summary>
public class PrintingEngine : ISimulationEngine
{
    /// <summary>
    /// There is one domain per channel. With the example's single channel, reading "1:hello" and
    /// then "2:status" leaves only domain 2 connected.
    /// </summary>
    private readonly Dictionary<IChannel, int> domains = new();

    /// <summary>
    /// Overwrites the channel's earlier domain instead of adding a second one.
    /// </summary>
    public void UpdateConnectedDomain(int domain, IChannel channel) => domains[channel] = domain;
    public void RemoveConnectedDomain(IChannel channel) => domains.Remove(channel);
    /// <summary>
    /// A linear scan over the values. It is true if any channel holds this domain.
    /// </summary>
    public bool IsConnectedDomain(int domain) => domains.ContainsValue(domain);
    public void Read(ChannelType channel, object sample = null, int domain = 0) => Console.WriteLine($"  engine read {sample} from domain {domain} on {channel}");

    public void Start() => throw new NotSupportedException();
    public void Stop() => throw new NotSupportedException();
    public bool IsRunning => throw new NotSupportedException();
    public ImmutableList<ISimulationUnit> SimulationUnits => throw new NotSupportedException();
    public ImmutableList<IRecordingUnit> RecordingUnits => throw new NotSupportedException();
    public ImmutableList<Type> PubTypes => throw new NotSupportedException();
    public ImmutableList<Type> SubTypes => throw new NotSupportedException();
    public IObservable<ISimulatedMessage> Pubs => throw new NotSupportedException();
    public IObservable<ISimulatedMessage> Subs => throw new NotSupportedException();
    public ISimulationEngine AddChannel(IChannel channel, int domain) => throw new NotSupportedException();
    public ISimulationEngine RemoveChannel(IChannel channel, int domain) => throw new NotSupportedException();
    public ISimulationEngine RegisterUnit(ISimulationUnit unit) => throw new NotSupportedException();
    public ISimulationEngine RegisterRecorder(IRecordingUnit unit) => throw new NotSupportedException();
    public Task HandleAsync(ChannelType channel, object sample = null, int domain = 0, ISimulationUnit unit = null) => throw new NotSupportedException();
    public Task WriteAsync(ChannelType channel, object sample, int domain, ISimulationUnit simulationUnit = null) => throw new NotSupportedException();
    public Task UpdateAsync(ChannelType channel, object sample, int domain, ISimulationUnit simulationUnit = null) => throw new NotSupportedException();
}
