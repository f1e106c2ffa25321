/*
 * Static helpers that look up a customer's Tango configuration, convert dollars to points, and
 * choose production or test ids, keys and platforms from a project's status or an explicit
 * override.
 */
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using System;
using System.Linq;

namespace CymeVik.Business.Rewards
{
    public static class RewardUtils
    {
        public static TangoConfiguration GetTangoConfiguration(int customerId)
        {
            // An id that is not for a persisted entity returns null before any service lookup
            // happens.
            if (!EntityIdManager.IsIdForPersistedEntity(customerId))
            {
                return null;
            }

            var customer = ServiceLocator<ICacheServices>.Instance.GetCustomerValue(customerId);

            // Single throws when no configuration, or more than one, has the customer's
            // TangoConfigurationId.
            return ServiceLocator<IRewardServices>.Instance.GetTangoConfigurations()
                .Single(c => c.TangoConfigurationId == customer.TangoConfigurationId);
        }

        /// <summary>
        /// Works in decimal and rounds up: 3 points per dollar and 2.5 dollars give 7.5, returned
        /// as 8. A result outside the int range throws OverflowException.
        /// </summary>
        public static int ConvertDollarsToPoints(int pointsPerDollar, double dollars) =>
            (int)Math.Ceiling(pointsPerDollar * (decimal)dollars);

        /// <summary>
        /// Because ?? binds tighter than ?:, a non-null override decides on its own and the status
        /// is checked only when the override is null. For example, an override of false with status
        /// Analysis still returns TangoTestAccountId. GetGroupId uses the same rule.
        /// </summary>
        public static string GetAccountId(IProject project, bool? inProductionOverride = null) => 
            inProductionOverride ?? IsInProduction(project.Status) ? project.TangoAccountId : project.TangoTestAccountId;

        public static string GetApiKey(TangoConfiguration tangoConfiguration, bool inProduction) =>
            inProduction ? tangoConfiguration.ApiKey : tangoConfiguration.TestApiKey;

        public static string GetGroupId(IProject project, bool? inProductionOverride = null) =>
            inProductionOverride ?? IsInProduction(project.Status) ? project.TangoGroupId : project.TangoTestGroupId;

        public static string GetPlatform(TangoConfiguration tangoConfiguration, bool inProduction) =>
            inProduction ? tangoConfiguration.Platform : tangoConfiguration.TestPlatform;

        /// <summary>
        /// Only DataCollection and Analysis count as production, and every other status selects the
        /// test values.
        /// </summary>
        public static bool IsInProduction(ProjectStatus status) => 
            status == ProjectStatus.DataCollection || status == ProjectStatus.Analysis;
    }
}
