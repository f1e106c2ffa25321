/*
 * Kinds of subject data views and exports, numbered explicitly from zero to eleven. Unknown is
 * zero and therefore the default, so existing numbers should stay fixed when members are added.
 */
namespace CymeVik.Business.Subjects
{
    /// <summary>
    /// Kind of subject data view.
    /// </summary>
    public enum SubjectViewType
    {
        Unknown = 0,
        DataSetExport = 1,
        FilteredDataSetExport = 2,
        RawExport = 3,
        ImportableSubjectDataExport = 4,
        SubjectMedicationExport = 5,
        SubjectAuditLogReport = 6,
        DoubleDataEntryReport = 7,
        AdverseEventReport = 8,
        SubjectVariableValues = 9,
        EncounterVariableValues = 10,
        SecondaryEncounterVariableValues = 11
    }
}
