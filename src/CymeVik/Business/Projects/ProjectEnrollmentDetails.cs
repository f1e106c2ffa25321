using System.Data.SqlClient;

namespace CymeVik.Business.Projects
{
    /// <summary>
    /// Stores the enrollment details regarding a project
    /// </summary>
    public class ProjectEnrollmentDetails
    {
        public int ProjectId { get; set; }

        /// <summary>
        /// Holds per-project subject counts: screened, then enrolled, then discontinued.
        /// </summary>
        public int Screened { get; set; }

        public int Enrolled { get; set; }

        public int Discontinued { get; set; }
    }
}
