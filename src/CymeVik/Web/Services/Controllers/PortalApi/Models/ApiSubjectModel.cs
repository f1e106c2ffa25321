/*
 * Builds a subject model either from a full Subject or from a SubjectSearchResult. The Subject
 * path fills project and site details only when the subject has an enrollment. The search path
 * takes the customer id from the caller and never sets SiteId, MiddleInitial or EnrollmentStatus,
 * which stay at their defaults.
 */
using CymeVik.Business.Subjects;
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core.Enums;
using Subject = CymeVik.Business.SubjectsNS.Subject;

namespace CymeVik.Web.Services.Controllers.PortalApi.Models
{
    public class ApiSubjectModel
    {
        public int CustomerId { get; set; }
        public int? ProjectId { get; set; }
        public int SiteId { get; set; }
        public string SiteName { get; set; }
        public int Id { get; set; }
        public string ReferenceId { get; set; }
        public string ProjectSpecificId { get; set; }
        public string FirstName { get; set; }
        public string MiddleInitial { get; set; }
        public string LastName { get; set; }
        public EnrollmentStatus EnrollmentStatus { get; set; }

        public ApiSubjectModel()
        {
        }

        public ApiSubjectModel(Subject subject)
        {
            CustomerId = subject.CustomerId;
            Id = subject.SubjectId;
            ReferenceId = subject.ReferenceId;
            FirstName = subject.FirstName;
            MiddleInitial = subject.MiddleInitial;
            LastName = subject.LastName;

            // Without an enrollment, ProjectSpecificId, SiteName and ProjectId stay null, SiteId
            // stays 0 and EnrollmentStatus keeps its default enum value.
            if (subject.Enrollment != null)
            {
                ProjectSpecificId = subject.Enrollment.ProjectSubject.ProjectSpecificId;
                EnrollmentStatus = subject.Enrollment.EnrollmentStatus;
                // Takes the project from the first project role only, so an enrollment with no
                // roles throws on this index.
                ProjectId = subject.Enrollment.ProjectRoles[0].ProjectId;
                SiteId = subject.Enrollment.ProjectSubject.SiteId;
                SiteName = subject.Enrollment.ProjectSubject.SiteName;
            }
        }

        public ApiSubjectModel(int customerId, SubjectSearchResult searchResult)
        {
            CustomerId = customerId;
            FirstName = searchResult.FirstName;
            LastName = searchResult.LastName;
            ReferenceId = searchResult.ReferenceId;
            ProjectSpecificId = searchResult.ProjectSpecificId;
            ProjectId = searchResult.ProjectId;
            SiteName = searchResult.SiteName;
            Id = searchResult.SubjectId;
        }
    }
}
