using CymeVik.Business.Batch;

namespace CymeVik.Business.Services
{
	/// <summary>
	/// Contract for reading batch job run statistics.
	/// </summary>
	public interface IJobServices
	{
		/// <summary>
		/// Returns the run statistics for one job type.
		/// </summary>
		JobLastRunTime GetJobRunStatistics(JobType jobType);
	}
}
