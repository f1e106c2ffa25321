/*
 * Singleton change tracker that supplies its base class with a customer's subject-variable change
 * date from CustomerManager.
 */
using System;
using CymeVik.Business.Customers;

namespace CymeVik.Core.ChangeTrackers {
	public sealed class SubjectVariableChangeTracker : ChangeTrackerBase {
		public static readonly SubjectVariableChangeTracker Instance = new SubjectVariableChangeTracker();

		protected override DateTime GetValueFromDatabase(int customerId) {
			return CustomerManager.GetSubjectVariableChangeDate(customerId);
		}
	}
}
