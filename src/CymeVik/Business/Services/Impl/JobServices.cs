using CymeVik.Business.Batch;
using CymeVik.Data.Core;
using CymeVik.Data.Dao.Batch;

namespace CymeVik.Business.Services.Impl
{
    /// <summary>
    /// Job service that reads the last run times for batch job types.
    /// </summary>
    public class JobServices : IJobServices
    {
        /// <summary>
        /// Gets the last run times for a job type.
        /// </summary>
        public JobLastRunTime GetJobRunStatistics(JobType jobType)
        {
            // A context is created for each call and disposed once the statistics have been read.
            using (var context = new SqlContext())
            {
                return JobRunStatisticsDAO.GetJobRunStatistics(jobType, context);
            }
        }
    }
}
