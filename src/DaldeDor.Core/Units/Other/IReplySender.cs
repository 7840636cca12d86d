/*
 * Declares how reply packets are sent: actions registered per data type build the packets, and a
 * schedule type chooses when they go out.
 */
using DaldeDor.Transport.Channels;

using System.Collections.Generic;

namespace DaldeDor.Units;

public interface IReplySender
{
    Task ReplyAsync<T>(IChannel channel, T data, CancellationToken token = default) where T : class;
    IReplySender Add<T>(params Action<T, IList<object>>[] actions) where T : class;
    IReplySender Remove<T>() where T : class;
}

public enum ScheduleType
{
    Aperiodic,  //非周期性
    Periodic,   //定时
    Defered,    //延迟
}
