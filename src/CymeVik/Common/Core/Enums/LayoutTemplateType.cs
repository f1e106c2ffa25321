/*
 * Template kinds; Both has value 3, equal to VariableGroup | Variable.
 */
namespace CymeVik.Common.Core.Enums
{
  public enum LayoutTemplateType
  {
    Special = 0,
    VariableGroup = 1,
    Variable = 2,
    Both = 3
  }
}
