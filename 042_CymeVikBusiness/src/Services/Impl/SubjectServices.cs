/*
 * Implements ISubjectServices by forwarding each call unchanged to the matching static SubjectDAO
 * method. The two Search methods use the DAO's partial-id lookups and return lists of id strings.
 * The two GetSubjectId methods resolve a full id to a nullable subject id.
 */
using System.Collections.Generic;
using CymeVik.Business.Data.Dao.Subjects;
using CymeVik.Business.Subjects;

namespace CymeVik.Business.Services.Impl {
	public class SubjectServices : ISubjectServices {

		public List<SubjectSearchResult> FindSubjects(SubjectSearchParameters subjectSearchParameters) {
			return SubjectDAO.FindSubjects(subjectSearchParameters);
		}

		public List<string> SearchForReferenceId(int customerId, string referenceId) {
			// Passes the partial reference id, scoped to the customer, to the DAO.
			var results = SubjectDAO.GetReferenceIdFromPartial(customerId, referenceId);
			return results;
		}

		public List<string> SearchForProjectSpecificId(int projectId, string projectSpecificId) {
			var results = SubjectDAO.GetProjectSpecificIdFromPartial(projectId, projectSpecificId);
			return results;
		}

		public int? GetSubjectIdFromProjectSpecificId(int projectId, string projectSpecificId) {
			return SubjectDAO.GetSubjectIdFromProjectSpecific(projectId, projectSpecificId);
		}

		public int? GetSubjectIdFromReferenceId(int customerId, string referenceId) {
			return SubjectDAO.GetSubjectIdFromReferenceId(customerId, referenceId);
		}
	}
}
