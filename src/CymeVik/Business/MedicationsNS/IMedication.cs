using CymeVik.Business.MedicationsNS;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.MedicationsNS
{
    /// <summary>
    /// Represents a medication.
    /// </summary>
    public interface IMedication : ICodedEntity, IDescriptiveEntity
    {
        /// <summary>
        /// Gets the export name for this medication.
        /// </summary>
        string DataExportName { get; }

        /// <summary>
        /// Gets the generic name for the medication.
        /// </summary>
        string GenericName { get; }

        /// <summary>
        /// Gets the key.
        /// </summary>
        int MedicationId { get; }

        /// <summary>
        /// Gets the trade name for this medication.
        /// </summary>
        string TradeName { get; }

        /// <summary>
        /// Gets the unit of measure for the medication.
        /// </summary>
        string UnitOfMeasure { get; }
    }

    /// <summary>
    /// Interface for a medication group.
    /// </summary>
    public interface IMedicationGroup : ICodedEntity, IDescriptiveEntity
    {
        /// <summary>
        /// Gets the data export name for this medication group.
        /// </summary>
        string DataExportName { get; }

        /// <summary>
        /// Gets the key.
        /// </summary>
        int MedicationGroupId { get; }

        /// <summary>
        /// Gets the name for the medication group.
        /// </summary>
        string MedicationGroupName { get; }

        /// <summary>
        /// Gets the unit of measure for this group of medications.
        /// </summary>
        string UnitOfMeasure { get; }
    }
}
