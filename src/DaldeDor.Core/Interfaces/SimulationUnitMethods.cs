/*
 * Extension that returns a unit's input and output types as a pair, or two nulls when the unit is
 * null.
 */
using System;

namespace DaldeDor.Core.Interfaces;

public static class SimulationUnitMethods
{
    public static (Type, Type) InputOutputType(this ISimulationUnit source)
    {
        if (source is null)
            return default;

        return (source.InputType, source.OutputType);
    }
}
