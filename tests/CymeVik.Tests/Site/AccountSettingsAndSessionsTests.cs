/*
 * Tests three account and administration pages without rendering them, by invoking their
 * non-public members through reflection. Each test first sets up ambient state: WebHost.Request,
 * the thread principal, request parameters on ContextManager.Current, or settings registered in
 * ApplicationContext. It then calls the method the page's markup would bind to. The first test
 * restores the previous principal in finally so that later tests keep their identity. The third
 * test builds a scheduler on the same settings instances the page edits, so changes made through
 * the page's entity show up as scheduler jobs.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using CymeVik.Business.Batch;
using CymeVik.Business.Config;
using CymeVik.Business.Security;
using CymeVik.Business.Sessions;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Security;
using CymeVik.Tests.WebUI;
using CymeVik.Web.App.Account;
using CymeVik.Web.UI.Navigation;
using CymeVik.Web.UI.Security;
using Xunit;
using ApplicationContext = CymeVik.Business.Config.ApplicationContext;
using User = CymeVik.Business.UserNS.User;

namespace CymeVik.Tests.Site
{
    public class AccountSettingsAndSessionsTests
    {
        // A page's own protected method, as its markup calls it.
        private static object Call(object page, string name)
        {
            // Finds only non-public instance methods declared on the page's own type, and passes
            // no arguments, so it suits parameterless markup callbacks only; an unknown name makes
            // GetMethod return null and Invoke fail with a NullReferenceException.
            return page.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Invoke(page, null);
        }

        [Fact]
        public void AccountSettingsBuildsANewAccountAsANormalUserOfTheRequestedCustomerLastUpdatedByTheSignedInUser()
        {
            // Kept so the finally block can put back whatever identity the thread had before the
            // test.
            var signedIn = Thread.CurrentPrincipal;
            try
            {
                WebHost.Request();
                // User id 7 is the value later expected as LastUpdateUserId.
                Thread.CurrentPrincipal = new CymeVikPrincipal(null, new UserSecurityContext(7, UserType.Normal, "me", new List<UserRoleAssignment>(), null));
                // Customer 3 is the value later expected as PrimaryCustomer of the new account.
                CymeVik.Web.UI.Core.ContextManager.Current.RequestParameters.Add("CustomerId", 3);

                var user = (User)Call(new Account_Settings(), "User_GetData");

                Assert.Equal(UserType.Normal, user.UserType);
                Assert.Equal(3, user.PrimaryCustomer);
                Assert.Equal(7, user.LastUpdateUserId);
                Assert.True(user.IsNew);
            }
            finally
            {
                Thread.CurrentPrincipal = signedIn;
            }
        }

        [Fact]
        public void SessionListRowShowsTheMinutesAndSecondsLeftUntilTheStoredSessionExpires()
        {
            var control = Markup.Parse(new Sessions_Controls_List());
            var now = DateTime.Now;
            // Expiration is set 1 h 5 min 30 s ahead; total minutes would be 65, so the expected
            // "5:" prefix shows the hour is dropped, and the 30-second margin keeps the minutes at
            // 5 while the test runs.
            var session = new Session(1, 7, 1, null, now, 20, now.AddHours(1).AddMinutes(5).AddSeconds(30), now, "10.0.0.1", null);
            // Builds ListViewDataItem<Session> from the assembly that holds ListViewDecorator,
            // passing two zero constructor arguments.
            var row = Activator.CreateInstance(typeof(CymeVik.Web.UI.Controls.ListViews.ListViewDecorator).Assembly
                .GetType("CymeVik.Web.UI.Controls.ListViews.ListViewDataItem`1").MakeGenericType(typeof(Session)), 0, 0);
            row.GetType().GetProperty("DataItem").SetValue(row, session);

            // Invoked on the parsed control with the row, as the list's markup would call it per
            // item.
            var timeLeft = (string)typeof(Sessions_Controls_List).GetMethod("GetSessionTimeLeft", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new[] { row });

            Assert.StartsWith("5:", timeLeft);
        }

        [Fact]
        public void SystemConfigurationEditsTheRegisteredSettingsWhoseSchedulerRebuildsItsJobsWhenTheyChange()
        {
            WebHost.Request();
            ResourceContext.RegisterUrlProvider(new CymeVikUrlProvider());
            // The scheduler starts inactive, so no Emailer job should exist until the page's
            // entity switches it on.
            var settings = new CymeVikSettings { SchedulerActive = false, EmailerIntervalSeconds = 60, SmtpMonitorIntervalSeconds = 60, SubjectNotificationsIntervalSeconds = 60, UrlPingSeconds = 60 };
            ApplicationContext.RegisterCymeVikSettings(settings);
            var dbSettings = new CymeVikDbSettings();
            ApplicationContext.RegisterCymeVikDbSettings(dbSettings);
            // Built after registration and on the same instances, so it sees every change made
            // through the page's entity.
            var scheduler = new CymeVikScheduler(settings, dbSettings);

            // Assert.Same below shows GetEntity hands back the registered settings object itself;
            // setting SchedulerActive on it is what makes the Emailer job appear.
            var entity = (CymeVikSettings)Call(new SystemConfiguration_Update(), "GetEntity");
            entity.SchedulerActive = true;
            Assert.Same(settings, entity);
            Assert.NotNull(scheduler.GetJob(JobType.Emailer));

            entity.SchedulerActive = false;
            // Switching the flag off again is expected to remove the job, so the rebuild runs in
            // both directions.
            Assert.Null(scheduler.GetJob(JobType.Emailer));
        }
    }
}
