/*
 * Gives normal and calculated variable columns the negative codes -100 and -200.
 */
namespace CymeVik.Common.Core.Enums
{
    public enum ColumnTypeEnum
    {
        NormalVariable = -100,
        CalculatedVariable = -200
    }
}
