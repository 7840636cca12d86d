/*
 * Read-only snapshot of a recording unit's progress: time, type, current count and state.
 */
using System;

namespace DaldeDor.Core.Interfaces;

public interface IRecordingStatus
{
    DateTimeOffset TimeStamp { get; }
    Type Type { get; }
    IRecordingUnit Unit { get; }
    int CurrentCount { get; }
    RecordingState State { get; }
}
