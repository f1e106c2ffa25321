/*
 * Declares subject lookups: a search by parameters, exact id resolution by reference id or
 * project-specific id, and lists of matching id strings for a partial id.
 */
using System.Collections.Generic;
using CymeVik.Business.Subjects;

namespace CymeVik.Business.Services {
	public interface ISubjectServices {
		List<SubjectSearchResult> FindSubjects(SubjectSearchParameters subjectSearchParameters);
		int? GetSubjectIdFromProjectSpecificId(int projectId, string projectSpecificId);
		int? GetSubjectIdFromReferenceId(int customerId, string referenceId);
		List<string> SearchForProjectSpecificId(int projectId, string projectSpecificId);
		List<string> SearchForReferenceId(int customerId, string referenceId);
	}
}
