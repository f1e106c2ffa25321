/*
 * Negative ids -100, -150 and -200 for subject, project subject and encounter variable groups.
 */
namespace CymeVik.Common.Core.Enums
{
    public enum SystemVariableGroupEnum
    {
        SubjectVariables = -100,
        ProjectSubjectVariables = -150,
        EncounterVariables = -200
    }
}
