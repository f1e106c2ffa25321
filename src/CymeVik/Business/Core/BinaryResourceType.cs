/*
 * Enumerates kinds of stored binary resources, mostly exports, numbered 1 to 11 with zero meaning
 * not set.
 */
namespace CymeVik.Business.Core
{
    public enum BinaryResourceType
    {
        NotSet = 0,
        DataSetExport = 1,
        Document = 2,
        LogFile = 3,
        ProjectExport = 4,
        ProjectRawExport = 5,
        RewardTransactionsExport = 6,
        SubjectDataExport = 7,
        SubjectMedicationExport = 8,
        VariableGroupDefinitionExport = 9,
        WorkspaceItem = 10,
        Report = 11
    }
}
