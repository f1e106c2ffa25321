/*
 * Layout kinds with fixed values. Numbers skip from 4 to 8, then jump to 99.
 */
namespace CymeVik.Business.Variables
{
    public enum LayoutTemplateType
    {
        UseVariableGroup = 0,
        Horizontal = 1,
        ReverseHorizontal = 2,
        Vertical = 3,
        Matrix = 4,
        Heading = 8,
        UserDefined = 99
    }
}
