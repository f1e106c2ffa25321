/*
 * Locks user accounts that have gone unused too long, customer by customer. Only customers with
 * AccountInactivityAllowedDays set take part. For each of them, unlocked users whose last login is
 * before the cutoff are fetched and locked one at a time, all through one shared SqlContext. Abort
 * is checked before each customer, so a customer already being processed is always finished.
 */
using System;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;

namespace CymeVik.Business.Batch.Jobs
{

    public class LockInactiveAccountsJob : BatchJob
    {
        #region Constructors

        public LockInactiveAccountsJob(TimeSpan interval) : base(JobType.LockInactiveAccounts, interval)
        {
        }

        #endregion Constructors

        #region Methods

        protected override ProcessingError Process()
        {
            var userServices = ServiceLocator<IUserServices>.Instance;
            var customers = ServiceLocator<ICustomerServices>.Instance.GetCustomers();
            using (var sqlContext = new CymeVik.Data.Core.SqlContext())
            {
                foreach (var customer in customers)
                {
                    if (Abort) { return null; }

                    if (customer.AccountInactivityAllowedDays.HasValue)
                    {
                        // For example, with 30 allowed days the cutoff is exactly 30 days before
                        // the current local time.
                        var inactiveDate = DateTime.Now - TimeSpan.FromDays(customer.AccountInactivityAllowedDays.Value);
                        var accountsToLock = userServices.GetUnlockedByLastLoginDate(customer.CustomerId, inactiveDate, sqlContext);
                        foreach (var userId in accountsToLock)
                        {
                            userServices.LockAccount(userId, sqlContext);
                        }
                    }
                }
            }

            return null;
        }

        #endregion Methods
    }
}
