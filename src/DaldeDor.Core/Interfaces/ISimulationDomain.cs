/*
 * Pairs a channel type with a domain number to name one target.
 */
using DaldeDor.Transport.Channels;

namespace DaldeDor.Core.Interfaces;

public interface ISimulationDomain
{
    ChannelType Channel { get; }
    int Domain { get; }
}
