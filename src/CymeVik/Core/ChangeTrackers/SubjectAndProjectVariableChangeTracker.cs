/*
 * Supplies ChangeTrackerBase, keyed by customer id, with the date from
 * CustomerManager.GetSubjectVariableChangeDate, and callers share one cache through the static
 * Instance.
 */
using System;
using CymeVik.Business.Customers;

namespace CymeVik.Core.ChangeTrackers
{
    // Tracks changes to Subject and Project variable schemas
    public sealed class SubjectAndProjectVariableChangeTracker : ChangeTrackerBase
    {
        public static readonly SubjectAndProjectVariableChangeTracker Instance = new SubjectAndProjectVariableChangeTracker();

        protected override DateTime GetValueFromDatabase(int customerId)
        {
            return CustomerManager.GetSubjectVariableChangeDate(customerId);
        }
    }
}
