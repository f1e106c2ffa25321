/*
 * Plain data holder pairing a project id with three counts: screened, enrolled and discontinued.
 */
namespace CymeVik.Business.Projects
{
    public class ProjectEnrollmentDetails
    {
        public int ProjectId { get; set; }
        public int Screened { get; set; }
        public int Enrolled { get; set; }
        public int Discontinued { get; set; }
    }
}
