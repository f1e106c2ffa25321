/*
 * Names three cache kinds, numbered 0 to 2 in declaration order.
 */
namespace CymeVik.Common.Core.Enums
{
    public enum ScriptConsolidationCacheType
    {
        VariableGroups,
        ProjectSubjecExpression,
        IntervalExpression
    }
}
