/*
 * Lists the kinds of document; Unknown comes first, so it is the default value.
 */
namespace CymeVik.Business.Documents
{
    public enum DocumentType
    {
        Unknown,
        EncounterVariableValue,
        SubjectVariableValue,
        ProjectSubjectVariableValue,
        Query,
        FileDefinition,
        Message,
        UserPhoto
    }
}
