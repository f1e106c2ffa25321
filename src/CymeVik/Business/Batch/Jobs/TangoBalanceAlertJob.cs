/*
 * Emails an alert for each active project whose Tango account balance has fallen close to its
 * configured threshold. Process first opens one database context and collects the projects flagged
 * for Tango alerts that have every required field, together with the reward points remaining for
 * each. The balance checks and emails happen after that context is closed. The balance is fetched
 * from the Tango service for each project, and a failed or missing balance counts as zero.
 */
using System.Collections.Generic;
using CymeVik.Business.Data.Dao.Projects;
using CymeVik.Business.Data.Dao.Rewards;
using CymeVik.Business.Projects;
using CymeVik.Business.Rewards;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Impl;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core;
using CymeVik.Data.Core;

namespace CymeVik.Business.Batch.Jobs
{
    public class TangoBalanceAlertJob : BatchJob
    {
        public TangoBalanceAlertJob(System.TimeSpan interval)
            : base(JobType.TangoBalanceAlertJob, interval)
        { }

        protected override ProcessingError Process()
        {
            // Filled inside the SQL context and read after it closes, so the remote balance calls
            // and emails run without the database context held open.
            var projectsDictionary = new Dictionary<Project, int>();

            using (var ctx = new SqlContext(false))
            {
                // MESSAGE (from spec): Alert only if the project is still in production and remainingBalance < threshhold.
                var projectsNearingBalanceThreshold = ProjectDAO.GetActiveWithTangoAlert(ctx);

                foreach (var project in projectsNearingBalanceThreshold)
                {
                    if (VerifyProjectHasDataWeNeed(project))
                    {
                        var remainingRewardPoints = RewardTransactionDAO.GetRewardPoints(project.ProjectId, ctx);
                        projectsDictionary.Add(project, remainingRewardPoints);
                    }
                }
            }

            foreach (var kvp in projectsDictionary)
            {
                var project = kvp.Key;

                // have to do calculations outside of SQL since the values in RewardTransaction are floats, and SQL will
                // give us rounded-down int values
                var tangoBalanceAlertThreshold = project.TangoBalanceAlertThreshold ?? 0;
                var remainingRewardPoints = kvp.Value;
                var rewardPointsPerDollar = project.RewardPointsPerDollar;
                // Converts the remaining points to dollars; for example, 5000 points at 100 points
                // per dollar gives 50. A null RewardPointsPerDollar would make the result null and
                // fall back to 1, but VerifyProjectHasDataWeNeed has already excluded such
                // projects.
                var allowedMargin = (int?)(remainingRewardPoints / rewardPointsPerDollar) ?? 1;
                // A balance that could not be read becomes 0.
                var tangoBalance = GetTangoBalance(project) ?? 0;

                // An alert is sent when the threshold is at or above the balance minus the margin.
                // For example, threshold 100, balance 140 and margin 50 gives 100 >= 90, so the
                // alert goes out. With a balance of 0 from a failed lookup, any non-negative
                // threshold triggers the alert.
                if (tangoBalanceAlertThreshold >= tangoBalance - allowedMargin)
                {
                    ServiceLocator<IEmailServices>.Instance.SendTangoBalanceAlertMessage(project);
                }
            }
            return null;
        }

        /// <summary>
        /// Returns null both when the service throws and when it returns no balance, and logs each
        /// case with its own message.
        /// </summary>
        private static float? GetTangoBalance(Project project)
        {
            var inProduction = RewardUtils.IsInProduction(project.Status);

            var (platformName, apiKey) = RewardServices.GetPlatformAndApiKeyForCustomer(project.CustomerId, inProduction);
            // Unlike the credential lookup, the account id is resolved with null for the
            // environment argument rather than inProduction.
            var accountId = RewardUtils.GetAccountId(project, null);
            float? remainingBalance;

            try
            {
                remainingBalance = ServiceLocator<ITangoServices>.Instance.GetAccountBalance(platformName, apiKey, accountId, inProduction).GetAwaiter().GetResult();
            }
            catch (System.Exception ex)
            {
                Loggers.HighPriority.Error(
                    $"Could not get Tango account balance for project {project.ProjectId} - {project.ProjectName} and Tango account id {accountId} because of exception {ex.Message}");
                return null;
            }

            if (remainingBalance == null)
            {
                Loggers.HighPriority.Error("Could not get Tango account balance for project {0} - {1} and Tango account id {2}",
                    project.ProjectId, project.ProjectName, accountId);
            }
            return remainingBalance;
        }

        private static bool VerifyProjectHasDataWeNeed(Business.Projects.Project project)
        {
            var accountId = RewardUtils.GetAccountId(project);
            var projectGroupId = RewardUtils.GetGroupId(project);
            // All five fields must be present. If any is missing, an error is logged and the
            // project is left out of this run.
            if (project.RewardPointsPerDollar == null ||
                project.TangoBalanceAlertThreshold == null ||
                string.IsNullOrEmpty(project.TangoAlertEmailAddress) ||
                string.IsNullOrEmpty(accountId) || string.IsNullOrEmpty(projectGroupId))
            {
                Loggers.HighPriority.Error("Project {0} - {1} does not have all the required Tango fields populated.",
                    project.ProjectId, project.ProjectName);

                return false;
            }
            return true;
        }
    }
}
