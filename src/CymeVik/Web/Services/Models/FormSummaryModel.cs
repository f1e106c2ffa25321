using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.Services.Models
{
    /// <summary>
    /// Http Response / Request Model the Form Summary Entity
    /// </summary>
    /// <remarks>
    /// Properties on this object correspond tables and column names of the database design.
    /// </remarks>
    public class FormSummaryModel
    {
        /// <summary>
        /// Unique identifier for the form (variable group)
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Sequence id of the form (variable group) rows to preserve form revision history 
        /// </summary>
        public int Identity { get; set; }
        /// <summary>
        /// A flag indicating if a current revision of the form (variable group) is in use for the project
        /// </summary>
        /// <remarks>
        /// The active flag is set to false when a new form revision is posted. This preserves the previous revision of the 
        /// form in the audit log.  Previous revisions of the form are created when the form defintion has been changed after
        /// one or more form responses (data values) have been entered.
        /// </remarks>
        public bool Active { get; set; }
        /// <summary>
        /// Identifies the type of form (variable group), this value is typically set to <see cref="VariableGroupCategory.Default"/>.
        /// </summary>
        public VariableGroupCategory Category { get; set; }
        /// <summary>
        /// A description of the form (variable group)
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// A flag indicating if any form responses (subject variable group) exist for that the form (variable group); 
        /// if there are form responses, the from cannot be deleted, and only comments and formatting changes are allowed
        /// </summary>
        public bool HasData { get; set; }
        /// <summary>
        /// The name of the form (variable group); this must be unique within the project.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// The display order of the form (variable group) within the project forms.  Required, but not currently used.
        /// </summary>
        public int Order { get; set; }
        /// <summary>
        /// The revision number of the form used to create form responses (subject variable groups); when a form is assigned
        /// to an interval and a subject is assigned to the project, the current form (variable group) revision number
        /// is saved with each subject variable group 
        /// </summary>
        public int Revision { get; set; }

        public FormSummaryModel()
        {
        }

        public FormSummaryModel(ReferenceableVariableGroup variableGroup)
        {
	        Id = variableGroup.VariableGroupId;
	        // The identity is cast down to int; a value outside the int range would overflow.
	        Identity = (int) variableGroup.VariableGroupIdentity;
	        Active = variableGroup.IsActive;
	        Category = variableGroup.Category;
	        Description = variableGroup.Description;
	        HasData = variableGroup.HasData;
	        Name = variableGroup.VariableGroupName;
	        // Order takes its value from DisplayOrder.
	        Order = variableGroup.DisplayOrder;
	        Revision = variableGroup.Revision;
        }
    }
}
