/*
 * Carries one subject's standing in one project as flat data, including display fields such as the
 * project names and a SubjectNameShown flag. The constructor takes plain DateTime? dates and
 * stores them as CymeVikDate through an explicit cast. All properties keep public setters, so
 * values can still change after construction.
 */
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;
using System;

namespace CymeVik.Business.Subjects
{
	public class ProjectSubjectSummary
	{
		public int ProjectId { get; set; }
		public DataCompletionStatus DataCompletionStatus { get; set; }
		/// <summary>
		/// Null when no date was supplied to the constructor.
		/// </summary>
		public CymeVikDate EnrollmentDate { get; set; }
		public EnrollmentStatus EnrollmentStatus { get; set; }
		public string ProjectName { get; set; }
		public string ProjectNameForSubjects { get; set; }
		public string ProjectSpecificId { get; set; }
		public string RandomizationId { get; set; }
		public CymeVikDate ScreeningDate { get; set; }
		public int SiteId { get; set; }
		public int SubjectId { get; set; }
		public bool SubjectNameShown { get; set; }

		/// <summary>
		/// The parameter order differs from the property order: siteId comes second and subjectId
		/// last. Positional callers must follow this list, not the declarations above.
		/// </summary>
		public ProjectSubjectSummary( int projectId,
								      int siteId,
								      DataCompletionStatus dataCompletionStatus,
									  DateTime? enrollmentDate,
								      EnrollmentStatus enrollmentStatus,
								      string projectName,
								      string projectNameForSubjects,
								      string projectSpecificId,
								      string randomizationId,
									  DateTime? screeningDate,
								      bool subjectNameShown,
								      int subjectId )
		{
			ProjectId = projectId;
			DataCompletionStatus = dataCompletionStatus;
			// A null date stays null instead of being converted to CymeVikDate.
			EnrollmentDate = enrollmentDate.HasValue ? (CymeVikDate) enrollmentDate.Value : null;
			EnrollmentStatus = enrollmentStatus;
			ProjectName = projectName;
			ProjectNameForSubjects = projectNameForSubjects;
			ProjectSpecificId = projectSpecificId;
			RandomizationId = randomizationId;
			// Same rule as the enrollment date: a missing screening date stays null.
			ScreeningDate = screeningDate.HasValue ? (CymeVikDate) screeningDate.Value : null;
			SiteId = siteId;
			SubjectId = subjectId;
			SubjectNameShown = subjectNameShown;
		}
	}
}
