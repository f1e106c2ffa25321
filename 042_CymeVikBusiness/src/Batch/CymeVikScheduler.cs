/*
 * Builds the recurring batch jobs run by the Scheduler base class and keeps them in step with two
 * settings objects. The constructor fills Jobs through InitializeJobs and then subscribes to
 * PropertyChanged on both settings objects. After that, edits adjust the jobs in place. A change
 * to application settings either rebuilds or empties the job list when SchedulerActive changes, or
 * gives one job a new interval and restarts it. A change to database settings refreshes the ping
 * URLs, or the SMTP configuration held by the monitor and emailer jobs. A static instance is
 * created lazily from ApplicationContext settings, and the static Stop only acts on it if it
 * already exists.
 */
using System;
using System.Web.Hosting;
using CymeVik.Business.Batch;
using CymeVik.Business.Config;
using CymeVik.Business.Portals;
using CymeVik.Common.Core.Applications;

namespace CymeVik.Business.Batch
{
    public class CymeVikScheduler : Scheduler
    {
        #region Members and Constants

        public const string TestSubDomainName = "test";
        /// <summary>
        /// The clean-and-archive interval is fixed at 300 seconds (five minutes). Every other job
        /// interval comes from settings, so Settings_Changes never retimes this job.
        /// </summary>
        private const int CleanJobIntervalSeconds = 300;
        /// <summary>
        /// Global switch read by InitializeJobs. While it is false, no jobs are created, whatever
        /// the value of SchedulerActive.
        /// </summary>
        public static bool Enabled = true;
        private static CymeVikScheduler _instance;

        #endregion

        #region Properties

        private readonly CymeVikDbSettings _dbSettings;
        private readonly CymeVikSettings _settings;

        /// <summary>
        /// The instance is built on first read from the ApplicationContext settings. The setter can
        /// replace it, and assigning null makes the next read build a new one.
        /// </summary>
        public static CymeVikScheduler Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new CymeVikScheduler(ApplicationContext.CymeVikSettings, ApplicationContext.CymeVikDbSettings);
                }
                return _instance;
            }
            set
            {
                _instance = value;
            }
        }

        private EmailerJob EmailerJob { get; set; }
        private SmtpMonitor SmtpMonitor { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Jobs are built before the handlers are subscribed, so building them never triggers
        /// Settings_Changes or DbSettings_Changes.
        /// </summary>
        public CymeVikScheduler(CymeVikSettings settings, CymeVikDbSettings dbSettings)
        {
            _settings = settings;
            _dbSettings = dbSettings;

            InitializeJobs();

            _settings.PropertyChanged += Settings_Changes;
            _dbSettings.PropertyChanged += DbSettings_Changes;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Does nothing when no instance exists yet. It reads the field rather than Instance, so
        /// stopping never creates a scheduler.
        /// </summary>
        public static void Stop()
        {
            if (_instance == null)
                return;
            _instance.StopInternal();
        }

        private void InitializeJobs()
        {
            // Clearing first lets this run again when SchedulerActive turns back on without adding
            // every job a second time. It also leaves the list empty when the scheduler is
            // disabled.
            Jobs.Clear();
            if (!Enabled || !_settings.SchedulerActive) return;

            // The monitor and the emailer are kept in properties so that DbSettings_Changes can
            // hand them a new SmtpConfig later.
            SmtpMonitor = new SmtpMonitor(_dbSettings.SmtpConfig, TimeSpan.FromSeconds(_settings.SmtpMonitorIntervalSeconds));
            EmailerJob = new EmailerJob(_dbSettings.SmtpConfig, TimeSpan.FromSeconds(_settings.EmailerIntervalSeconds));
            Jobs.Add(SmtpMonitor);
            Jobs.Add(EmailerJob);
            Jobs.Add(new SubjectNotificationJob(TimeSpan.FromSeconds(_settings.SubjectNotificationsIntervalSeconds)));
            Jobs.Add(new CleanAndArchiveJob(TimeSpan.FromSeconds(CleanJobIntervalSeconds)));
            Jobs.Add(new UrlPingerJob(JobType.UrlPingAdmin, TimeSpan.FromSeconds(_settings.UrlPingSeconds),
                                      ResourceContext.UrlProvider.GetLoginUrl()));

            // The portal ping target is the test subdomain under the application's virtual path.
            // The same call is repeated in DbSettings_Changes when PortalHostName changes.
            var url = PortalPageFunctionExecuter.CreateUrl(HostingEnvironment.ApplicationVirtualPath, "", TestSubDomainName,
                                                           "", PortalUrlType.SubDomain, "", true);
            Jobs.Add(new UrlPingerJob(JobType.UrlPingPortal, TimeSpan.FromSeconds(_settings.UrlPingSeconds), url));
        }

        /// <summary>
        /// Walks every job, but updates a ping job by looking it up again through GetJob by type
        /// rather than through the loop variable.
        /// </summary>
        private void DbSettings_Changes(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var P = new Common.Core.Utils.ReflectionHelper<CymeVikDbSettings>();
            foreach (var j in Jobs)
            {
                if (j.JobType == JobType.UrlPingPortal &&
                    e.PropertyName == P.PN(p => p.PortalHostName))
                {
                    ((UrlPingerJob)GetJob(JobType.UrlPingPortal)).Url =
                        PortalPageFunctionExecuter.CreateUrl(HostingEnvironment.ApplicationVirtualPath, "", TestSubDomainName,
                                                           "", PortalUrlType.SubDomain, "", true);
                } 
                else if (j.JobType == JobType.UrlPingAdmin &&
                         e.PropertyName == P.PN(p => p.HostName))
                {
                    ((UrlPingerJob)GetJob(JobType.UrlPingAdmin)).Url =
                        ResourceContext.UrlProvider.GetLoginUrl();
                }

                // This only runs while an EmailSender job is in Jobs. After the list has been
                // cleared, the monitor and emailer keep their old SmtpConfig. Both jobs receive
                // the same config object.
                if (j.JobType == JobType.EmailSender && e.PropertyName == P.PN(p => p.SmtpConfig))
                {
                    SmtpMonitor.SmtpConfig = _dbSettings.SmtpConfig;
                    EmailerJob.SmtpConfig = _dbSettings.SmtpConfig;
                }
            }
        }

        /// <summary>
        /// A change to SchedulerActive rebuilds or empties the whole list. Any other property only
        /// retimes the jobs whose interval setting it names. Other properties are ignored.
        /// </summary>
        private void Settings_Changes(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var P = new Common.Core.Utils.ReflectionHelper<CymeVikSettings>();
            if (e.PropertyName == P.PropertyName(p => p.SchedulerActive))
            {
                if (_settings.SchedulerActive)
                {
                    InitializeJobs();
                }
                else
                {
                    Jobs.Clear();
                }
            }
            else
                foreach (var j in Jobs)
                {
                    // Stays null when the changed property does not belong to this job's type. For
                    // example, a change to EmailerIntervalSeconds leaves the ping and notification
                    // jobs alone.
                    int? newSeconds = null;
                    if (j.JobType == JobType.EmailSender &&
                         e.PropertyName == P.PropertyName(p => p.EmailerIntervalSeconds)) newSeconds = _settings.EmailerIntervalSeconds;
                    else if ((j.JobType == JobType.UrlPingAdmin || j.JobType == JobType.UrlPingPortal) &&
                         e.PropertyName == P.PropertyName(p => p.UrlPingSeconds)) newSeconds = _settings.UrlPingSeconds;
                    else if (j.JobType == JobType.SmtpMonitor &&
                         e.PropertyName == P.PropertyName(p => p.SmtpMonitorIntervalSeconds)) newSeconds = _settings.SmtpMonitorIntervalSeconds;
                    else if (j.JobType == JobType.SubjectNotification &&
                         e.PropertyName == P.PropertyName(p => p.SubjectNotificationsIntervalSeconds)) newSeconds = _settings.SubjectNotificationsIntervalSeconds;

                    if (newSeconds.HasValue)
                    {
                        // The start time is moved to one second before now and the new interval is
                        // applied. Start is called once for each matching job, so a change to
                        // UrlPingSeconds calls it twice: once for the admin pinger and once for
                        // the portal pinger.
                        j.StartTime = DateTime.Now.AddSeconds(-1);
                        j.Interval = TimeSpan.FromSeconds(newSeconds.Value);
                        Start();
                    }
                }
        }
        #endregion
    }
}
