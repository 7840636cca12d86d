/*
 * Tests SimulationEngineHandler with two substitute engines. On a read, each registered engine is
 * given the message's domain for the channel and then the message itself. On deregistration, each
 * engine drops the channel. In both cases the event is passed on to the context.
 */
using DaldeDor.Common.Models;
using DaldeDor.Core.Handlers.Simulation;
using DaldeDor.Core.Interfaces;
using DaldeDor.Transport.Channels;
using NSubstitute;

namespace DaldeDor.Tests;

public class SimulationEngineHandlerTests
{
    private readonly ITypeUtil typeUtil = Substitute.For<ITypeUtil>();
    private readonly IChannel channel = Substitute.For<IChannel>();
    private readonly IChannelHandlerContext context = Substitute.For<IChannelHandlerContext>();
    private readonly ISimulationEngine first = Substitute.For<ISimulationEngine>();
    private readonly ISimulationEngine second = Substitute.For<ISimulationEngine>();
    private readonly SimulationEngineHandler handler;

    public SimulationEngineHandlerTests()
    {
        // The type util gives domain 7 for "msg", and the channel reports Udp. The asserts below
        // check these values.
        typeUtil.GetSendSW("msg").Returns(7);
        channel.ChannelType.Returns(ChannelType.Udp);
        context.Channel.Returns(channel);
        // Register returns the handler, so calls can be chained.
        handler = new SimulationEngineHandler(typeUtil).Register(first).Register(second);
    }

    [Fact]
    public void ChannelRead_gives_every_registered_engine_the_message_and_passes_it_on()
    {
        // Deregister also returns the handler and removes the second engine, so the second engine
        // must see no call at all.
        handler.Deregister(second).ChannelRead(context, "msg");

        first.Received(1).UpdateConnectedDomain(7, channel);
        // Read receives the channel's type, the message and its domain.
        first.Received(1).Read(ChannelType.Udp, "msg", 7);
        Assert.Empty(second.ReceivedCalls());
        context.Received(1).FireChannelRead("msg");
    }

    [Fact]
    public void ChannelRead_without_a_channel_reaches_no_engine_but_passes_on()
    {
        // Without a channel no engine is told anything, but the read is still passed on.
        context.Channel.Returns((IChannel)null);

        handler.ChannelRead(context, "msg");

        Assert.Empty(first.ReceivedCalls());
        context.Received(1).FireChannelRead("msg");
    }

    [Fact]
    public async Task DeregisterAsync_makes_every_engine_forget_the_channel_and_passes_on()
    {
        await handler.DeregisterAsync(context);

        first.Received(1).RemoveConnectedDomain(channel);
        second.Received(1).RemoveConnectedDomain(channel);
        await context.Received(1).DeregisterAsync();
    }

    [Fact]
    public void InputOutputType_gives_a_units_pair_and_default_for_null()
    {
        var unit = Substitute.For<ISimulationUnit>();
        unit.InputType.Returns(typeof(string));
        unit.OutputType.Returns(typeof(int));

        // InputOutputType pairs the unit's InputType with its OutputType. For a null unit it
        // returns a tuple of two nulls.
        Assert.Equal((typeof(string), typeof(int)), unit.InputOutputType());
        Assert.Equal(default, ((ISimulationUnit)null).InputOutputType());
    }
}
