using System;
using System.Collections.Generic;

using CymeVik.Business.Customers;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Data.Core;

namespace CymeVik.Business.Batch
{
    /// <summary>
    /// A job that periodically locks user accounts that have not logged in within the number of days
    /// allowed by their customer.
    /// </summary>
    public class LockInactiveAccountsJob : BatchJob
    {
        /// <summary>
        /// Initializes a new instance of the job
        /// </summary>
        /// <param name="interval"></param>
        public LockInactiveAccountsJob(TimeSpan interval) : base(JobType.LockInactiveAccounts, interval)
        {
        }

        protected override ProcessingError Process()
        {
            // Iterate over customers and lock accounts on a per-account basis
            IUserServices userServices = ServiceLocator<IUserServices>.Instance;
            IEnumerable<Customer> customers = ServiceLocator<ICustomerServices>.Instance.GetCustomers();

            // One context is shared by every lookup and lock across all customers in this run.
            using (SqlContext context = new SqlContext())
            {
                foreach (Customer customer in customers)
                {
                    if (customer.AccountInactivityAllowedDays.HasValue)
                    {
                        // The cutoff is the current local time minus the allowed days. For
                        // example, a 90-day limit run on day 100 locks users whose last login is
                        // before day 10.
                        DateTime dateTimeInThePast = DateTime.Now -
                            TimeSpan.FromDays(customer.AccountInactivityAllowedDays.Value);

                        IEnumerable<int> userIds =
                            userServices.GetUnlockedByLastLoginDate(customer.CustomerId, dateTimeInThePast, context);

                        foreach (int userId in userIds)
                        {
                            userServices.LockAccount(userId, context);
                        }
                    }
                }
            }

            // Null means the run completed without a processing error.
            return null;
        }
    }
}
