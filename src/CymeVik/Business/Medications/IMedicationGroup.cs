/*
 * Declares the read-only shape of a coded medication group: its id, name, export name and unit of
 * measure.
 */
namespace CymeVik.Business.Medications
{
    using CymeVik.Common.Core.Entities;

    public interface IMedicationGroup : ICodedEntity
    {
        string DataExportName { get; }

        int MedicationGroupId { get; }

        string MedicationGroupName { get; }

        string UnitOfMeasure { get; }
    }
}
