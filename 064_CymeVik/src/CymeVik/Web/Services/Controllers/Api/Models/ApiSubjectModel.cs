/*
 * Builds one API view of a subject from either a full Subject or a search hit. The full
 * constructor fills enrollment details only when the subject has an enrollment. The search
 * constructor takes the customer ID from the caller, since the search result does not supply it.
 */
using CymeVik.Business.Subjects;
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core.Enums;
using Subject = CymeVik.Business.SubjectsNS.Subject;

namespace CymeVik.Web.Services.Controllers.Api.Models
{
  public class ApiSubjectModel
  {
    public int CustomerId { get; set; }
    /// <summary>
    /// Nullable, so a subject built without an enrollment reports no project instead of project 0.
    /// </summary>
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

    public ApiSubjectModel() { }

    public ApiSubjectModel(Subject subject)
    {
      CustomerId = subject.CustomerId;
      Id = subject.SubjectId;
      ReferenceId = subject.ReferenceId;
      FirstName = subject.FirstName;
      MiddleInitial = subject.MiddleInitial;
      LastName = subject.LastName;

      // Without an enrollment, ProjectSpecificId, ProjectId, SiteName and EnrollmentStatus keep
      // their defaults and SiteId stays 0. Inside the branch, ProjectSubject and ProjectRoles are
      // dereferenced without a check.
      if (subject.Enrollment != null)
      {
        ProjectSpecificId = subject.Enrollment.ProjectSubject.ProjectSpecificId;
        EnrollmentStatus = subject.Enrollment.EnrollmentStatus;
        ProjectId = subject.Enrollment.ProjectRoles.ProjectId;
        SiteId = subject.Enrollment.ProjectSubject.SiteId;
        SiteName = subject.Enrollment.ProjectSubject.SiteName;
      }
    }

    /// <summary>
    /// MiddleInitial, SiteId and EnrollmentStatus are not assigned here, so they keep their type
    /// defaults.
    /// </summary>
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
