/*
 * Stages reported through a recording status; Stop is the default value.
 */
namespace DaldeDor.Core.Interfaces;

public enum RecordingState
{
    Stop,
    Start,
    Update,
    Complete,
    Write,
    Fail
}
