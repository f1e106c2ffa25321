/*
 * Holds one row of a subject search: the subject's ids, optional project membership and dates,
 * and, for the two longer constructors, an interval with its due date and overdue days. Each
 * constructor copies its arguments into properties but leaves FirstName and LastName null unless
 * names may be shown. The first two constructors allow names when the project flag is true, or
 * when there is no project and the caller's switch is on. The third requires a project and
 * interval and allows names only when the project flag is true.
 */
using System;
using CymeVik.Business.DataSets.Export;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Subjects
{
    public class SubjectSearchResult
    {
        /// <summary>
        /// A null projectShowsNames counts as not allowing names, because only an explicit true
        /// passes the check below.
        /// </summary>
        public SubjectSearchResult(bool showNamesForSubjectsNotInAnyProject, bool? projectShowsNames, 
            int subjectId, string referenceId, string firstName, string lastName, int? projectId,
            string projectSpecificId, string projectName, DateTime? enrollmentDate, DateTime? screeningDate)
        {
            SubjectId = subjectId;
            ReferenceId = referenceId;
            // Names appear when the project allows them, or when the subject is outside any project
            // and the caller's setting to show names for such subjects is on.
            if (projectShowsNames == true || (!projectId.HasValue && showNamesForSubjectsNotInAnyProject))
            {
                FirstName = firstName;
                LastName = lastName;
            }
            ProjectId = projectId;
            ProjectSpecificId = projectSpecificId;
            ProjectName = projectName;
            EnrollmentDate = enrollmentDate;
            ScreeningDate = screeningDate;
        }
        /// <summary>
        /// Same name rule as the first constructor, plus the interval fields, which stay null when
        /// null is passed.
        /// </summary>
        public SubjectSearchResult(bool showNamesForSubjectsNotInAnyProject, bool? projectShowsNames,
            int subjectId, string referenceId, string firstName, string lastName, int? projectId,
            string projectSpecificId, string projectName, DateTime? enrollmentDate, DateTime? screeningDate,
            int? intervalId, string intervalName, DateTime? dueDate, int? daysOverDue)
        {
            SubjectId = subjectId;
            ReferenceId = referenceId;
            // Example: flag null, projectId null, switch on gives names; flag false, projectId 5
            // leaves both names null whatever the switch says.
            if (projectShowsNames == true || (!projectId.HasValue && showNamesForSubjectsNotInAnyProject))
            {
                FirstName = firstName;
                LastName = lastName;
            }
            ProjectId = projectId;
            ProjectSpecificId = projectSpecificId;
            ProjectName = projectName;
            EnrollmentDate = enrollmentDate;
            ScreeningDate = screeningDate;
            IntervalId = intervalId;
            IntervalName = intervalName;
            DueDate = dueDate;
            DaysOverDue = daysOverDue;
        }

        /// <summary>
        /// ProjectId and intervalId are non-nullable here, and there is no switch for subjects
        /// outside a project, so only the project flag decides.
        /// </summary>
        public SubjectSearchResult(bool? projectShowsNames,
            int subjectId, string referenceId, string firstName, string lastName, int projectId,
            string projectSpecificId, string projectName, DateTime? enrollmentDate, DateTime? screeningDate,
            int intervalId, string intervalName, DateTime? dueDate, int? daysOverDue)
        {
            SubjectId = subjectId;
            ReferenceId = referenceId;
            // A null flag becomes false, so names appear only when the project explicitly allows
            // them.
            if (projectShowsNames ?? false)
            {
                FirstName = firstName;
                LastName = lastName;
            }
            ProjectId = projectId;
            ProjectSpecificId = projectSpecificId;
            ProjectName = projectName;
            EnrollmentDate = enrollmentDate;
            ScreeningDate = screeningDate;
            IntervalId = intervalId;
            IntervalName = intervalName;
            DueDate = dueDate;
            DaysOverDue = daysOverDue;
        }

        public int SubjectId { get; set; }

        public string ReferenceId { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public int? ProjectId { get; set; }

        public string ProjectSpecificId { get; set; }

        public string ProjectName { get; set; }

        public DateTime? EnrollmentDate { get; set; }

        public DateTime? ScreeningDate { get; set; }

        public int? IntervalId { get; set; }

        public string IntervalName { get; set; }

        public DateTime? DueDate { get; set; }

        /// <summary>
        /// Stored as given; this class does not work out the overdue count from DueDate.
        /// </summary>
        public int? DaysOverDue { get; set; }
    }
}
