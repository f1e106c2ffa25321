using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Subjects;
using CymeVik.Common.Core.Security;
using Subject = CymeVik.Business.SubjectsNS.Subject;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models.Subjects
{
    /// <summary>
    /// A subject of a customer. Name is only filled when the caller may see subject names; a body
    /// without a name leaves the stored name alone.
    /// </summary>
    public class SubjectModel
    {
        /// <summary>
        /// A subject's name parts.
        /// </summary>
        public class SubjectNameModel
        {
            public string FirstName { get; set; }
            public string MiddleInitial { get; set; }
            public string LastName { get; set; }
        }

        public int Id { get; set; }
        public int CustomerId { get; set; }
        public string ReferenceId { get; set; }
        public int? UserId { get; set; }
        public DateTime? LastUpdateDate { get; set; }
        public SubjectNameModel Name { get; set; }
        public IEnumerable<int> ProjectIds { get; set; }

        public SubjectModel() { }

        public SubjectModel(Subject subject, bool showNameInformation, IEnumerable<ProjectSubjectSummary> projectSubjects = null)
        {
            Id = subject.SubjectId;
            CustomerId = subject.CustomerId;
            ReferenceId = subject.ReferenceId;
            UserId = subject.UserId;
            LastUpdateDate = subject.LastUpdateDate;
            if (showNameInformation)
            {
                Name = new SubjectNameModel
                {
                    FirstName = subject.FirstName,
                    MiddleInitial = subject.MiddleInitial,
                    LastName = subject.LastName
                };
            }
            ProjectIds = projectSubjects?.Select(p => p.ProjectId).ToList();
        }

        /// <summary>
        /// Names are shown when one of the subject's projects shows subject names and the caller
        /// has a role in that project, or when the customer lets the caller see names of subjects
        /// outside the caller's projects.
        /// </summary>
        public static bool CanShowNameInformation(int customerId, IEnumerable<ProjectSubjectSummary> projectSubjects, IList<UserRoleAssignment> roleAssignments)
        {
            if (projectSubjects != null && projectSubjects.Any(p => p.SubjectNameShown &&
                    roleAssignments.Any(r => r.CustomerId == customerId && r.ProjectId == p.ProjectId)))
            {
                return true;
            }

            return UserRoleUtils.ShowNameForSubjectsNotInProject(customerId, roleAssignments);
        }

        /// <summary>
        /// An Id of 0 or less makes a new subject; otherwise the stored subject is read and the
        /// model's values are set on it. Name parts are set only when a name is given.
        /// </summary>
        public Subject ToBusinessObject(int customerId, int userId)
        {
            Subject subject = Id > 0
                ? ServiceLocator<ISubjectServices>.Instance.GetSubject(userId, Id, false, false)
                : new Subject(customerId, userId);

            subject.ReferenceId = ReferenceId;
            if (Name != null)
            {
                subject.FirstName = Name.FirstName;
                subject.MiddleInitial = Name.MiddleInitial;
                subject.LastName = Name.LastName;
            }

            return subject;
        }
    }
}
