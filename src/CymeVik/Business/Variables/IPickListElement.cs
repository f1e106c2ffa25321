using DataTypes = CymeVik.Common.Core.DataTypes;

namespace CymeVik.Business.Variables
{
    /// <summary>
    /// Describes a picklist element.
    /// </summary>
    public interface IPickListElement
    {
        /// <summary>
        /// Text used for this element during data entry in place of its display name.
        /// </summary>
        string DataEntryOverride { get; set; }

        /// <summary>
        /// Gets or sets the display text.
        /// </summary>
        string DisplayName { get; set; }

        /// <summary>
        /// Gets the display order value for a picklist element.
        /// </summary>
        int DisplayOrder { get; }

        /// <summary>
        /// Gets or sets the display order value for a picklist element with improved granularity.
        /// </summary>
        double? DisplayOrderNew { get; set; }

        /// <summary>
        /// True when this element stands for a missing value rather than a real answer.
        /// </summary>
        bool IsMissingValue { get; set; }

        /// <summary>
        /// Gets the PicklistElementId.
        /// </summary>
        int PickListElementId { get; }

        /// <summary>
        /// Gets the PicklistElement <see cref="DataTypes.Identity"/>.
        /// </summary>
        DataTypes.Identity PickListElementIdentity { get; }

        /// <summary>
        /// Gets or sets the picklist element value.
        /// </summary>
        double PickListElementValue { get; set; }

        /// <summary>
        /// Gets the VariableId.
        /// </summary>
        int VariableId { get; }
    }
}
