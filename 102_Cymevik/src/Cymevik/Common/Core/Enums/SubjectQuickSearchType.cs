using System.ComponentModel.DataAnnotations;

namespace CymeVik.Common.Core.Enums
{
    ///<summary>The SubjectQuickSearchType enumerator identifies which quick search we are using.</summary>
    public enum SubjectQuickSearchType
    {
		///<summary>Indicates an invalid type of subject search.</summary>
        [Display(Name = "Not Set")]
        NotSet = 0,

		///<summary>Indicates a subject search by reference id.</summary>
        [Display(Name = "Reference Id")]
        ReferenceId = 1,

		///<summary>Indicates a subject search by project-specific id.</summary>
        [Display(Name = "Id")]
        ProjectSpecificId = 2,

		///<summary>Indicates a subject search by last name, first name.</summary>
        [Display(Name = "LastName, FirstName")]
        LastNameFirstName = 3
    }
}
