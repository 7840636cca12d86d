/*
 * Contract for an engine that holds simulation and recording units, tracks which channels serve
 * which domains, and streams published and subscribed messages through Pubs and Subs. AddChannel,
 * RemoveChannel, RegisterUnit and RegisterRecorder return the engine so calls can be chained.
 * SimulationEngineHandler calls UpdateConnectedDomain and then Read for each inbound message, and
 * it calls RemoveConnectedDomain when it leaves a channel.
 */
using DaldeDor.Transport.Channels;
using System;
using System.Collections.Immutable;
using System.Threading.Tasks;

namespace DaldeDor.Core.Interfaces;

public interface ISimulationEngine
{
    void Start();
    void Stop();

    bool IsRunning { get; }

    ImmutableList<ISimulationUnit> SimulationUnits { get; }
    ImmutableList<IRecordingUnit> RecordingUnits { get; }
    ImmutableList<Type> PubTypes { get; }
    ImmutableList<Type> SubTypes { get; }

    IObservable<ISimulatedMessage> Pubs { get; }
    IObservable<ISimulatedMessage> Subs { get; }

    ISimulationEngine AddChannel(IChannel channel, int domain);
    ISimulationEngine RemoveChannel(IChannel channel, int domain);
    ISimulationEngine RegisterUnit(ISimulationUnit unit);
    ISimulationEngine RegisterRecorder(IRecordingUnit unit);

    void UpdateConnectedDomain(int domain, IChannel channel);
    void RemoveConnectedDomain(IChannel channel);

    bool IsConnectedDomain(int domain);
    /// <summary>
    /// The null sample and domain 0 are defaults that callers may omit; SimulationEngineHandler
    /// always passes both.
    /// </summary>
    void Read(ChannelType channel, object sample = null, int domain = 0);
    Task HandleAsync(ChannelType channel, object sample = null, int domain = 0, ISimulationUnit unit = null);
    Task WriteAsync(ChannelType channel, object sample, int domain, ISimulationUnit simulationUnit = null);
    Task UpdateAsync(ChannelType channel, object sample, int domain, ISimulationUnit simulationUnit = null);
}
