/*
 * Contract for a unit that takes input of one type and holds output of another. The unit is bound
 * to an engine and aimed at a list of domains and channel types, and SimulationOn and Start or
 * Stop control it. HandleAsync receives a sample for a domain.
 */
using DaldeDor.Common.Models;
using DaldeDor.Transport.Channels;
using System;
using System.Collections.Immutable;
using System.Threading.Tasks;

namespace DaldeDor.Core.Interfaces;

public interface ISimulationUnit
{
    Type InputType { get; }
    Type OutputType { get; }
    string UnitName { get; }

    ISimulationEngine Engine { get; }

    IPostProcessor PostProcessor { get; set; }

    ImmutableList<ISimulationDomain> TargetDomains { get; }
    ImmutableList<ChannelType> ChannelTypes { get; }

    bool IsRunning { get; }

    object Output { get; set; }

    bool SimulationOn { get; set; }

    void Bind(ISimulationEngine engine);

    void Start();

    void Stop();

    bool IsConnectedDomain(int domain);

    Task HandleAsync(object sample = null, int domain = 0);

    /// <summary>
    /// With no arguments, this targets ChannelType.All and domain 0.
    /// </summary>
    Task WriteAsync(ChannelType channel = ChannelType.All, int domain = 0);
}
