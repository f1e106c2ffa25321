/// <summary>
/// How a variable detail filter compares values.
/// </summary>
public enum VariableDetailFilterType
{
    /// <summary>
    /// Values start at 1, so a default of 0 matches no member.
    /// </summary>
    Value = 1,
    StandardDeviationFromMeanInside = 2,
    StandardDeviationFromMeanOutside = 3,
}
