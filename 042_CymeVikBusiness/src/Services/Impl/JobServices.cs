/*
 * Returns the last-run statistics for one job type directly from JobRunStatisticsDAO.
 */
#region Using Directives

using CymeVik.Business.Batch;
using CymeVik.Data.Dao.Batch;

#endregion

namespace CymeVik.Business.Services.Impl
{
    public class JobServices : IJobServices
    {

        public JobLastRunTime GetJobRunStatistics(JobType jobType)
        {
            return JobRunStatisticsDAO.GetJobRunStatistics(jobType);
        }
    }
}
