/*
 * One sample seen by an engine, with its domain, time, channel, direction and the units tied to
 * it.
 */
using DaldeDor.Transport.Channels;
using System;

namespace DaldeDor.Core.Interfaces;
public interface ISimulatedMessage
{
    object Sample { get; }
    int Domain { get; }
    DateTimeOffset TimeStamp { get; }

    ISimulationUnit SimulationUnit { get; }
    IRecordingUnit RecordingUnit { get; }
    ChannelType Channel { get; }
    PubSubType PubSub { get; }
}
