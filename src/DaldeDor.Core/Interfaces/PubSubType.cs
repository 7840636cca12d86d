/*
 * Flags enum where None is 0, Pub is 1, Sub is 2, and Both is 3, the two combined.
 */
using System;

namespace DaldeDor.Core.Interfaces;

[Flags]
public enum PubSubType
{
    None,
    Pub,
    Sub,
    Both = Pub | Sub
}
