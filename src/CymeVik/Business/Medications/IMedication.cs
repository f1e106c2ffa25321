/*
 * Declares the read-only shape of a coded medication: its id, generic and trade names, export name
 * and unit of measure.
 */
namespace CymeVik.Business.Medications
{
    using CymeVik.Common.Core.Entities;

    public interface IMedication : ICodedEntity
    {
        string DataExportName { get; }

        string GenericName { get; }

        int MedicationId { get; }

        string TradeName { get; }

        string UnitOfMeasure { get; }
    }
}
