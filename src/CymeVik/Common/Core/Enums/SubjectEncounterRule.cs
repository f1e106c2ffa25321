/*
 * Rule choices never, always or specify, numbered 0 to 2.
 */
namespace CymeVik.Common.Core.Enums
{
    public enum SubjectEncounterRule
    {
        Never,
        Always,
        Specify
    }
}
