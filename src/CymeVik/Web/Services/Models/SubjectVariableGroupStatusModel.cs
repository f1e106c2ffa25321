using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.Services.Models
{
    /// <summary>
    /// Http Response / Request Model for the Subject Variable Group Status Model 
    /// </summary>
    /// <remarks>
    /// Properties on this object correspond tables and column names of the database design.
    /// </remarks>
    public class SubjectVariableGroupStatusModel
    {
        /// <summary>
        /// Unique identifier (<see cref="SubjectVariableGroupSummaryModel.Id">For the Variable Group</see>)
        /// </summary>
        public int VariableGroupId { get; set; }

        /// <summary>
        /// The revision of the variable group (Currently theere is only 1 revision).
        /// </summary>
        public int Revision { get; set; }

        /// <summary>
        /// Unique identifier indicating the interval that was assigned to the subject when a form was initiated for a subject.
        /// </summary>
        public int IntervalId { get; set; }


        /// <summary>
        /// Identifies the type of variable group, this value is typically set to <see cref="VariableGroupCategory.Default"/>.
        /// </summary>
        public VariableGroupCategory Category { get; set; }

        /// <summary>
        /// The status for the Subject Variable Group, will be <see cref="DataCompletionStatus.NotStarted"/>, or <see cref="DataCompletionStatus.InProgress"/> if a form has been started for the subject, and <see cref="DataCompletionStatus.Complete"/> if all required fields have been entered.
        /// </summary>
        public DataCompletionStatus Status { get; set; }

        /// <summary>
        /// Flag indicating if the form has been electronically signed.
        /// </summary>
        /// <remarks>
        /// This flag is initially set to false.
        /// </remarks>
        public bool Signed { get; set; }

        /// <summary>
        /// Parameterless constructor so the model can be bound from a request body.
        /// </summary>
        public SubjectVariableGroupStatusModel()
        {
            
        }

        /// <summary>
        /// Copies every field of the business status; nothing is computed here, so Status and
        /// Signed are exactly what the business layer reported.
        /// </summary>
        public SubjectVariableGroupStatusModel(SubjectVariableGroupStatus status)
        {
            Category = status.Category;
            IntervalId = status.IntervalId;
            Signed = status.Signed;
            Status = status.Status;
            VariableGroupId = status.VariableGroupId;
            Revision = status.Revision;
        }
    }
}
