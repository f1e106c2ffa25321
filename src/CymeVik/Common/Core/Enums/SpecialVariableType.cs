/*
 * Names two special variable kinds: death date and discontinuation.
 */
namespace CymeVik.Common.Core.Enums
{
    public enum SpecialVariableType
    { 
        DeathDate,
        Discontinuation
    }
}
