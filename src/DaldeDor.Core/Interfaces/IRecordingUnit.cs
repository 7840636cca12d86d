/*
 * Contract for a unit that records values of one type, from publishing, subscribing or both. It
 * writes them through its serializer to a path, can be bound to an engine, and reports progress
 * through Status.
 */
using DaldeDor.Serializer;
using System;
using System.Threading.Tasks;

namespace DaldeDor.Core.Interfaces;

public interface IRecordingUnit
{
    Type Type { get; }
    PubSubType PubSubType { get; }
    string Name { get; }
    bool IsRecordingCount { get; set; }
    int RecordingCount { get; set; }
    bool IsRecording { get; set; }
    ISimulationEngine Engine { get; }
    string RecordingPath { get; set; }
    ISerializer Serializer { get; }

    IObservable<IRecordingStatus> Status { get; }

    void Update();

    void Bind(ISimulationEngine engine);

    Task WriteAsync(object sample);
}
