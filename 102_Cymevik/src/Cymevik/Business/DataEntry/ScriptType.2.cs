/*
 * Enumerates script kinds with fixed integer values; None is zero, so it is the default.
 */
using CymeVik.Common.Utility;

namespace CymeVik.Business.DataEntry
{
    public enum ScriptType
    {
        None = 0,
        Dependency = 1,
        NumericCalculation = 2,
        IntervalExpression = 3,
        ProjectExpression = 4,
        ScreeningExpression = 5
    }
}
