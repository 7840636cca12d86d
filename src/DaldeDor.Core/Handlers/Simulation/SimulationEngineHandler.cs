/*
 * Passes every inbound channel message to each registered simulation engine, and removes the
 * channel from all engines when the handler is deregistered from it. Register and Deregister
 * change one list and return the handler, so calls can be chained. IsSharable returning true lets
 * one instance sit in several pipelines, all using that same engine list. ChannelRead asks
 * typeUtil for a domain number from the message and then updates and feeds each engine.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DaldeDor.Common.Models;
using DaldeDor.Core.Interfaces;
using DaldeDor.Transport.Channels;

namespace DaldeDor.Core.Handlers.Simulation;

public class SimulationEngineHandler : ChannelHandlerAdapter
{
    private readonly List<ISimulationEngine> simulationEngines;
    private readonly ITypeUtil typeUtil;

    public override bool IsSharable => true;

    public SimulationEngineHandler(ITypeUtil typeUtil)
    {
        this.typeUtil = typeUtil;
        this.simulationEngines = new List<ISimulationEngine>();
    }

    public SimulationEngineHandler Register(ISimulationEngine engine)
    {
        this.simulationEngines.Add(engine);
        return this;
    }

    public SimulationEngineHandler Deregister(ISimulationEngine engine)
    {
        this.simulationEngines.Remove(engine);
        return this;
    }

    public override Task DeregisterAsync(IChannelHandlerContext context)
    {
        foreach (var engine in this.simulationEngines)
        {
            engine.RemoveConnectedDomain(context.Channel);
        }

        return base.DeregisterAsync(context);
    }

    public override void ChannelRead(IChannelHandlerContext context, object message)
    {
        if (context is not null && context.Channel is not null)
        {
            var domain = typeUtil.GetSendSW(message);

            foreach (var engine in this.simulationEngines)
            {
                // The domain record is updated before Read, so the engine already links this
                // channel to the domain when it handles the message.
                engine.UpdateConnectedDomain(domain, context.Channel);
                engine.Read(context.Channel.ChannelType, message, domain);
            }
        }

        // The message is forwarded in every case, so later handlers still receive it.
        base.ChannelRead(context, message);
    }
}
