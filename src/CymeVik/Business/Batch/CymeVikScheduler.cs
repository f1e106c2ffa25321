/*
 * Builds and owns the application's single set of background jobs and keeps them in step with two
 * settings objects. The constructor fills the inherited Jobs list through InitializeJobs, then
 * subscribes to PropertyChanged on both settings so that later edits reach the running jobs.
 * Toggling SchedulerActive rebuilds or empties the list. A change to one of the tracked intervals
 * resets that job's timing and calls Start, and SMTP or host changes are pushed into the jobs that
 * hold them. The static Instance creates the scheduler lazily from ApplicationContext, and Stop
 * acts only on an instance that already exists.
 */
using System;
using System.ComponentModel;
using CymeVik.Business.Batch.Jobs;
using CymeVik.Business.Config;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Utils;
using ApplicationContext = CymeVik.Business.Config.ApplicationContext;

namespace CymeVik.Business.Batch
{
    public class CymeVikScheduler : Scheduler
    {
        /// <summary>
        /// Global switch read by Instance and InitializeJobs. While it is false, Instance returns
        /// null if no scheduler has been built yet, and any rebuild leaves Jobs empty.
        /// </summary>
        public static bool Enabled = true;
        public const string TestSubDomainName = "test";

        #region Private Constants

        private const int CleanJobIntervalSeconds = 300; // every 5 minutes
        private const int LockInactiveAccountsHours = 24;
        private const int NewMessageNotificationSeconds = 300; // 5 minutes
        private const int ReconcileRewardCardOrdersMinutes = 10;
        private const int TangoBalanceAlertJobHours = 24;

        #endregion

        #region Private Members

        private readonly CymeVikDbSettings _dbSettings;
        private readonly CymeVikSettings _settings;
        private static CymeVikScheduler _instance;

        #endregion

        #region public static members

        /// <summary>
        /// The scheduler is built on first read, and only while Enabled is true. Once built, the
        /// same instance is returned even if Enabled later turns false.
        /// </summary>
        public static CymeVikScheduler Instance
        {
            get
            {
                if (_instance == null && Enabled)
                {
                    _instance = new CymeVikScheduler(ApplicationContext.CymeVikSettings,
                        ApplicationContext.CymeVikDbSettings);
                }
                return _instance;
            }
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// Kept as properties, beside their entries in Jobs, so DbSettings_Changes can hand both of
        /// them a new SmtpConfig directly.
        /// </summary>
        private EmailerJob EmailerJob { get; set; }
        private SmtpMonitorJob SmtpMonitor { get; set; }

        #endregion

        #region Constructors

        public CymeVikScheduler(CymeVikSettings settings, CymeVikDbSettings dbSettings)
        {
            _settings = settings;
            _dbSettings = dbSettings;
            // InitializeJobs runs before the handlers are attached. The handlers rely on
            // SmtpMonitor and EmailerJob having been set whenever the Emailer job is in Jobs.
            InitializeJobs();

            _settings.PropertyChanged += Settings_Changes;
            _dbSettings.PropertyChanged += DbSettings_Changes;
        }

        #endregion

        public static void Stop()
        {
            // Does nothing if Instance has never built a scheduler; it does not create one.
            if (_instance != null)
                _instance.StopInternal();
        }

        private void InitializeJobs()
        {
            // The list is cleared first so that a rebuild, when SchedulerActive turns back on,
            // does not add a second copy of each job. With the scheduler disabled, the list stays
            // empty.
            Jobs.Clear();

            if (!Enabled || !_settings.SchedulerActive)
                return;

            // Both SMTP jobs get the same SmtpConfig from the database settings. Their intervals
            // come from settings in seconds, so an SmtpMonitorIntervalSeconds of 60 gives a
            // one-minute interval.
            SmtpMonitor = new SmtpMonitorJob(_dbSettings.SmtpConfig, TimeSpan.FromSeconds(_settings.SmtpMonitorIntervalSeconds));
            EmailerJob = new EmailerJob(_dbSettings.SmtpConfig, TimeSpan.FromSeconds(_settings.EmailerIntervalSeconds));

            Jobs.Add(SmtpMonitor);
            Jobs.Add(EmailerJob);
            Jobs.Add(new CleanAndArchiveJob(TimeSpan.FromSeconds(CleanJobIntervalSeconds)));
            Jobs.Add(new LockInactiveAccountsJob(TimeSpan.FromHours(LockInactiveAccountsHours)));
            // No interval is passed here, unlike the other jobs; its timing comes from its own
            // constructor.
            Jobs.Add(new MoveDocumentsFromDatabaseToRemoteJob());
            Jobs.Add(new ReconcileRewardCardOrdersJob(TimeSpan.FromMinutes(ReconcileRewardCardOrdersMinutes)));
            Jobs.Add(new TangoBalanceAlertJob(TimeSpan.FromHours(TangoBalanceAlertJobHours)));
            Jobs.Add(new SubjectNotificationJob(TimeSpan.FromSeconds(_settings.SubjectNotificationsIntervalSeconds)));
            Jobs.Add(new UserNotificationJob(TimeSpan.FromSeconds(NewMessageNotificationSeconds)));
            // The ping target is the login URL at build time. DbSettings_Changes replaces it when
            // HostName changes.
            Jobs.Add(new UrlPingerJob(JobType.ExternalServerUrlMonitor,
                TimeSpan.FromSeconds(_settings.UrlPingSeconds),
                ResourceContext.UrlProvider.GetLoginUrl()));
        }

        /// <summary>
        /// The loop's job-type checks only confirm that the matching job is present, so when Jobs
        /// is empty nothing is updated. An SmtpConfig change is pushed to both SMTP jobs at once,
        /// gated on the Emailer job alone; this works because the two jobs are always added
        /// together.
        /// </summary>
        private void DbSettings_Changes(object sender, PropertyChangedEventArgs e)
        {
            var helper = new ReflectionHelper<CymeVikDbSettings>();
            foreach (Job job in Jobs)
            {
                if (job.JobType == JobType.ExternalServerUrlMonitor)
                {
                    // Looks the job up through GetJob instead of using the loop variable, then
                    // casts it to UrlPingerJob to set its Url.
                    if (e.PropertyName == helper.PN(p => p.HostName))
                    {
                        ((UrlPingerJob)GetJob(JobType.ExternalServerUrlMonitor)).Url = ResourceContext.UrlProvider.GetLoginUrl();
                    }
                }

                if (job.JobType == JobType.Emailer)
                {
                    if (e.PropertyName == helper.PN(p => p.SmtpConfig))
                    {
                        SmtpMonitor.SmtpConfig = _dbSettings.SmtpConfig;
                        EmailerJob.SmtpConfig = _dbSettings.SmtpConfig;
                    }
                }
            }
        }

        /// <summary>
        /// A SchedulerActive change rebuilds or clears the whole list. Any other property only
        /// retimes the one job type tied to it.
        /// </summary>
        private void Settings_Changes(object sender, PropertyChangedEventArgs e)
        {
            var helper = new ReflectionHelper<CymeVikSettings>();
            if (e.PropertyName == helper.PropertyName(p => p.SchedulerActive))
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
            {
                foreach (Job job in Jobs)
                {
                    // Stays null unless this job's type matches the changed property, so an
                    // unrelated property leaves every job's timing untouched.
                    int? newSeconds = null;

                    if (job.JobType == JobType.Emailer)
                    {
                        if (e.PropertyName == helper.PropertyName(p => p.EmailerIntervalSeconds))
                        {
                            newSeconds = _settings.EmailerIntervalSeconds;
                        }
                    }
                    else if (job.JobType == JobType.ExternalServerUrlMonitor)
                    {
                        if (e.PropertyName == helper.PropertyName(p => p.UrlPingSeconds))
                        {
                            newSeconds = _settings.UrlPingSeconds;
                        }
                    }
                    else if (job.JobType == JobType.SmtpMonitor)
                    {
                        if (e.PropertyName == helper.PropertyName(p => p.SmtpMonitorIntervalSeconds))
                        {
                            newSeconds = _settings.SmtpMonitorIntervalSeconds;
                        }
                    }
                    else if (job.JobType == JobType.Notifications)
                    {
                        if (e.PropertyName == helper.PropertyName(p => p.SubjectNotificationsIntervalSeconds))
                        {
                            newSeconds = _settings.SubjectNotificationsIntervalSeconds;
                        }
                    }

                    if (newSeconds.HasValue)
                    {
                        // update the start time and interval so the new interval is respected.
                        job.StartTime = DateTime.Now.AddSeconds(-1);
                        // For example, changing EmailerIntervalSeconds to 120 sets the Emailer
                        // job's Interval to two minutes and then calls the inherited Start.
                        job.Interval = TimeSpan.FromSeconds(newSeconds.Value);
                        Start();
                    }
                }
            }
        }
    }
}
