/*
 * Projects a subject into a transfer model from one of two sources: a full subject object or a
 * search result row. Enrollment-dependent fields (project id, project-specific id, enrollment
 * status) are filled from a subject only when it has an enrollment; otherwise they keep their
 * defaults.
 */
using CymeVik.Business.Subjects;
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core.Enums;
using Subject = CymeVik.Business.SubjectsNS.Subject;

namespace CymeVik.Web.Services.Models
{
    public class SubjectModel
    {
        public int CustomerId { get; set; }
        /// <summary>
        /// Nullable, so a subject without an enrollment has no project id instead of 0.
        /// </summary>
        public int? ProjectId { get; set; }
        public int SubjectId { get; set; }
        public string ReferenceId { get; set; }
        public string ProjectSpecificId { get; set; }
        public string FirstName { get; set; }
        public string MiddleInitial { get; set; }
        public string LastName { get; set; }
        public EnrollmentStatus EnrollmentStatus { get; set; }
        
        public SubjectModel(Subject subject)
        {
            CustomerId = subject.CustomerId;
            SubjectId = subject.SubjectId;
            ReferenceId = subject.ReferenceId;

            FirstName = subject.FirstName;
            MiddleInitial = subject.MiddleInitial;
            LastName = subject.LastName;

            if (subject.Enrollment != null)
            {
                // Only Enrollment itself is null-checked; ProjectSubject and ProjectRoles must be
                // set whenever it is.
                ProjectSpecificId = subject.Enrollment.ProjectSubject.ProjectSpecificId;
                EnrollmentStatus = subject.Enrollment.EnrollmentStatus;
                ProjectId = subject.Enrollment.ProjectRoles.ProjectId;
            }
        }

        /// <summary>
        /// MiddleInitial and EnrollmentStatus are not set here, so they stay null and the enum
        /// default.
        /// </summary>
        public SubjectModel(int customerId, SubjectSearchResult searchResult)
        {
            CustomerId = customerId;
            SubjectId = searchResult.SubjectId;
            ReferenceId = searchResult.ReferenceId;

            ProjectId = searchResult.ProjectId;
            ProjectSpecificId = searchResult.ProjectSpecificId;

            FirstName = searchResult.FirstName;
            LastName = searchResult.LastName;
            SubjectId = searchResult.SubjectId;
        }
    }
}
