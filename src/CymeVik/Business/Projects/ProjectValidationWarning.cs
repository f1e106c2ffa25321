namespace CymeVik.Business.Projects
{
    #region Usings

    using Common.Core.Enums;

    using Data;

    using ReportTemplates;
    using Sites;
    using Users;
    using Variables;
    using Medications;
    using Subjects;
    using Intervals;

    using System.Management;
    using System.Xml.XPath;


    #endregion
   
	#region Enums

	/// <summary>
	/// Business Rule Validation Warnings
	/// </summary>
	public enum ProjectValidationWarning
	{
		/// <summary>
		/// Value that specifies whether subject name have to be exported during data sync up
		/// </summary>
		AllowSubjectNameToBeExported,

		/// <summary>
		/// Value that specifies whether subject name should be shown
		/// </summary>
		ShowSubjectName,

		/// <summary>
		/// Value that specifies whether specific project id has to be exported during data sync up
		/// </summary>
		NoProjectSpecificId,

		/// <summary>
		/// Value that specifies whether no variable groups exists for the current project
		/// </summary>
		EmptyVariableGroups,

		/// <summary>
		/// Value that specifies whether no roles have been assigned to the users of 
		/// the current project.
		/// </summary>
		UserRolesNotAssigned,

		/// <summary>
		/// Value that specifies whether any issue in project is associated with project variables
		/// </summary>
		InCompleteProjectVariables,

		/// <summary>
		/// Value that specifies whether no medications have been included in the 
		/// project yet.
		/// </summary>
		NoMedicationsIncluded,

		/// <summary>
		/// Value that specifies whether project does not have any intervals for 
		/// subject screening purpose.
		/// </summary>
		NoScreeningStatusInterval
	}
	#endregion
}
