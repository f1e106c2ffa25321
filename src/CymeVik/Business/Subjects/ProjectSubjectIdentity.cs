/*
 * Extends SubjectIdentity with an optional project id, project-specific id and randomization id.
 */
namespace CymeVik.Business.Subjects
{
	public class ProjectSubjectIdentity : SubjectIdentity
	{
		public int? ProjectId { get; set; }
		public string ProjectSpecificId { get; set; }
		public string RandomizationId { get; set; }
	}
}
