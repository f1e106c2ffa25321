/*
 * Declares a single lookup of last-run statistics for a job type.
 */
using CymeVik.Business.Batch;

namespace CymeVik.Business.Services
{
  public interface IJobServices
  {
    JobLastRunTime GetJobRunStatistics(JobType jobType);
  }
}
