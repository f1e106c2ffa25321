using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.Services.Models
{
    /// <summary>
    /// Http Response / Request Model for the Subject Variable Group
    /// </summary>
    /// <remarks>
    /// Properties on this object correspond tables and column names of the database design.
    /// </remarks>
    public class SubjectVariableGroupSummaryModel
    {
        /// <summary>
        /// Unique identifier for the Variable Group
        /// </summary>
        /// <remarks>
        /// For use in retrieving the specific Variable Group in the <see cref="Controllers.SubjectVariableGroupsController">Variable Groups Controller</see> 
        /// </remarks>
        public int Id { get; set; }

        /// <summary>
        /// Identifies the type of variable group, this value is typically set to <see cref="VariableGroupCategory.Default"/>.
        /// </summary>
        public VariableGroupCategory Category { get; set; }

        /// <summary>
        /// The name of the group.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The display order of the group.
        /// </summary>
        public int DisplayOrder { get; set; }

        /// <summary>
        /// The status for the Subject Variable Group, will be <see cref="DataCompletionStatus.NotStarted"/>, or <see cref="DataCompletionStatus.InProgress"/> if a form has been started for the subject, and <see cref="DataCompletionStatus.Complete"/> if all required fields have been entered.
        /// </summary>
        public DataCompletionStatus DataCompletionStatus { get; set; }

        /// <summary>
        /// Represents the percentage complete for the Group.
        /// </summary>
        /// <remarks>
        /// This value is calculated by dividing the number of required fields that have values assigned, by the total number of
        /// required fields for the group. Missing values are not counted towards the page completion percentage.
        /// </remarks>
        public double PercentComplete
        {
            get
            {
                // A group with no required fields counts as fully complete (1.0) rather than
                // dividing by zero. Multiplying by 1.0 forces floating point division, so 3 of 4
                // gives 0.75 and not 0.
                return RequiredVariableCount == 0 ? 1.0 : ((RequiredVariableValueCount * 1.0) / (RequiredVariableCount * 1.0));
            }
        }

        /// <summary>
        /// Represents the total number of required fields for the group.
        /// </summary>
        public int RequiredVariableCount { get; set; }
        /// <summary>
        /// Represents the number of required fields that have values assigned.
        /// </summary>
        public int RequiredVariableValueCount { get; set; }

        /// <summary>
        /// Parameterless constructor for request binding; PercentComplete has no setter, so it is
        /// always derived from the two counts.
        /// </summary>
        public SubjectVariableGroupSummaryModel()
        {
            
        }

        /// <summary>
        /// Id takes its value from VariableGroupId and Name from VariableGroupName, because the
        /// business object names these differently.
        /// </summary>
        public SubjectVariableGroupSummaryModel(SubjectVariableGroupSummary group)
        {
            Category = group.Category;
            DataCompletionStatus = group.DataCompletionStatus;
            DisplayOrder = group.DisplayOrder;
            Id = group.VariableGroupId;
            Name = group.VariableGroupName;
            RequiredVariableCount = group.RequiredVariableCount;
            RequiredVariableValueCount = group.RequiredVariableValueCount;
   
        }
    }
}
