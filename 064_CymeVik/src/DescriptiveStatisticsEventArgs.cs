/*
 * Carries event data naming a variable id and an optional interval id, which may be null.
 */
using System;

public class DescriptiveStatisticsEventArgs : EventArgs
{
    public int? IntervalId { get; private set; }

    public int VariableId { get; private set; }

    public DescriptiveStatisticsEventArgs(int variableId, int? intervalId)
    {
        VariableId = variableId;
        IntervalId = intervalId;
    }
}
