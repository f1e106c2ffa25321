/*
 * Gathers system status for a summary view: batch job run times, SMTP configuration, host names,
 * application start time and version, and current sessions.
 */
using System;
using System.Collections.Generic;
using System.Web;
using CymeVik.Business.Batch;
using CymeVik.Business.Sessions;

namespace CymeVik.Web.App._mvc.Models.System
{
  public class SystemSummaryModel
  {
    public class Job
    {
      public JobType JobType { get; private set; }
      public int?    Duration { get; private set; }
      public DateTime? LastRun { get; private set; }
      public DateTime? LastSuccess { get; private set; }
      public DateTime? NextRun { get; private set; }
      
      /// <summary>
      /// Copies the job type, duration, last run time and last successful run time from the stored
      /// run record; the next run time is supplied separately by the caller.
      /// </summary>
      public Job(JobLastRunTime runTime, DateTime? nextRun)
      {
        JobType = runTime.JobType;
        Duration = runTime.Duration;
        LastRun = runTime.LastRunTime;
        LastSuccess = runTime.LastSuccessfulRunTime;
        NextRun = nextRun;
      }
    }

    public IList<Job> Jobs { get; set; }

    /// <summary>
    /// Derived solely from IsSmtpConfigured; no other field affects it.
    /// </summary>
    public bool HasErrors
    {
      get { return !IsSmtpConfigured; }
    }
    public bool        IsSmtpConfigured     { get; set; }
    public string      HostName             { get; set; }
    public string      PortalHostName       { get; set; }
    public DateTime    ApplicationStartTime { get; set; }
    public string      ApplicationVersion   { get; set; }
    public IList<Session> Sessions          { get; set; }
  }
}
