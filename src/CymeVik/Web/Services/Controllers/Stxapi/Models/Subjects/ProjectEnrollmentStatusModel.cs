using CymeVik.Business.Projects;
using CymeVik.Web.Services.Models;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models.Subjects
{
    /// <summary>
    /// A project with how many of its subjects are screened, enrolled and discontinued (zero
    /// when there are no details for it).
    /// </summary>
    public class ProjectEnrollmentStatusModel : ProjectModel
    {
        public int Screened { get; set; }
        public int Enrolled { get; set; }
        public int Discontinued { get; set; }

        public ProjectEnrollmentStatusModel()
        {
        }

        public ProjectEnrollmentStatusModel(Project project, ProjectEnrollmentDetails details) : base(project)
        {
            Screened = details?.Screened ?? 0;
            Enrolled = details?.Enrolled ?? 0;
            Discontinued = details?.Discontinued ?? 0;
        }
    }
}
