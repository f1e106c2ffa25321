using CymeVik.Business.Subjects;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models.Subjects
{
    /// <summary>
    /// A subject's identity within one project: adds the project's own ids for the subject.
    /// </summary>
    public class ProjectSubjectIdentityModel : SubjectIdentityModel
    {
        public int? ProjectId { get; set; }
        public string ProjectSpecificId { get; set; }
        public string RandomizationId { get; set; }

        public ProjectSubjectIdentityModel() { }

        public ProjectSubjectIdentityModel(int customerId, ProjectSubjectIdentity identity, bool showName)
            : base(customerId, identity, showName)
        {
            ProjectId = identity.ProjectId;
            ProjectSpecificId = identity.ProjectSpecificId;
            RandomizationId = identity.RandomizationId;
        }
    }
}
