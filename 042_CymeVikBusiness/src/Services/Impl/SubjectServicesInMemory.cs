/*
 * Implements ISubjectServices over an in-memory list of SubjectSearchResult objects filled through
 * the AddSubjectSearchResult overloads. GetSubjectIdFromProjectSpecificId and
 * GetSubjectIdFromReferenceId read that list and return the SubjectId of the single matching
 * entry, or null when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SpreadsheetGear.Formulas.Functions;
using CymeVik.Business.Common;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Services;
using CymeVik.Business.Subjects;
using CymeVik.Business.Subjects.Criteria;
using CymeVik.Business.Subjects.Events;
using CymeVik.Business.SubjectViews;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Metadata;
using CymeVik.Core.Value;

namespace CymeVik.Business.Services.Impl {
	
	public class SubjectServicesInMemory : ISubjectServices {

		private readonly IList<SubjectSearchResult> _searchResults = new List<SubjectSearchResult>();

		public void AddSubjectSearchResult(int subjectId, int? projectId, string referenceId, string projectSpecificId) {
			// The short overload stores only the ids. Names, project name and site name are empty
			// strings, the two dates are null, both show-names flags are true and the status is
			// DataCompletionStatus.Unknown.
			_searchResults.Add(new SubjectSearchResult(true, true, subjectId, referenceId, "", "", projectId, projectSpecificId, "", "", null, null, DataCompletionStatus.Unknown));
		}

		/// <summary>
		/// The interval, due date and overdue arguments are optional and default to null.
		/// </summary>
		public void AddSubjectSearchResult(bool showNamesForSubjectsNotInAnyProject, bool? projectShowsNames, int subjectId, string referenceId, string firstName, string lastName, int? projectId, string projectSpecificId, string projectName, string siteName, DateTime? enrollmentDate, DateTime? screeningDate, DataCompletionStatus completionStatus, int? intervalId = null, string intervalName = null, DateTime? dueDate = null, int? daysOverDue = null) {
			_searchResults.Add(new SubjectSearchResult(showNamesForSubjectsNotInAnyProject, projectShowsNames, subjectId, referenceId, firstName, lastName, projectId, projectSpecificId, projectName, siteName, enrollmentDate, screeningDate, completionStatus, intervalId, intervalName, dueDate, daysOverDue));
		}

		public List<SubjectSearchResult> FindSubjects(SubjectSearchParameters subjectSearchParameters) {
			throw new NotImplementedException();
		}

		public int? GetSubjectIdFromProjectSpecificId(int projectId, string projectSpecificId) {
			// SingleOrDefault throws InvalidOperationException if two stored entries share this
			// project id and project-specific id, so duplicates must not be added.
			var result = _searchResults.Where(s => s.ProjectId == projectId && s.ProjectSpecificId == projectSpecificId).SingleOrDefault();
			if (result == null) return null;
			return result.SubjectId;
		}

		public int? GetSubjectIdFromReferenceId(int customerId, string referenceId) {
			// Only referenceId is used to filter; customerId plays no part. Two entries with the
			// same reference id under different customers therefore make this call throw.
			var result = _searchResults.Where(s => s.ReferenceId == referenceId).SingleOrDefault();
			if (result == null) return null;
			return result.SubjectId;
		}

		public List<string> SearchForProjectSpecificId(int projectId, string projectSpecificId) {
			throw new NotImplementedException();
		}

		public List<string> SearchForReferenceId(int customerId, string referenceId) {
			throw new NotImplementedException();
		}
	}
}
