using System.Collections.Generic;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Variables
{
    /// <summary>
    /// This class is used by the Encounter
    /// It allows us to do as little work as possible at login when we populate the Views.
    /// Only the items therein are required for initial display. This class must have
    /// many, many, (many) of these items, hence it should be streamlined to minimize any
    /// memory footprint issues.
    /// </summary>
    public interface IVariableGroupSummary
    {
        /// <summary>
        /// Gets the variable group id.
        /// </summary>
        int VariableGroupId { get; }

        /// <summary>
        /// Gets the revision.
        /// </summary>
        int Revision { get; }

        /// <summary>
        /// Gets the display order.
        /// </summary>
        int DisplayOrder { get; }

        /// <summary>
        /// Gets the data completion status. Used in displaying a status on views
        /// to indicate if the Variable Group has recorded data.
        /// </summary>
        DataCompletionStatus DataCompletionStatus { get; }

        /// <summary>
        /// Gets if the VariableGroup needs to be signed.
        /// </summary>
        bool IsSigned { get; }

        /// <summary>
        /// A collection of variable Ids that have recorded values
        /// </summary>
        List<int> IncompleteVariables { get; }
    }
}
