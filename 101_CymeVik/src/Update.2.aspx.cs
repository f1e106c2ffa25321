/*
 * Hosts the customer attributes control. It supplies the customer id as a cache parameter. For a
 * new customer it caches a Customer preset with default password rules, and OnSave passes the
 * entity to CustomerManager.
 */
using System.Collections;
using CymeVik.Business.Customers;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;

public partial class Customers_Update : UpdateEntityBasePage<Customer>
{
	protected Customers_Controls_Attributes Attributes;

	protected override IDictionary GetDataCacheParameters()
	{
		IDictionary globalParameters = ContextManager.Current.GetGlobalParameters();
		// Null when creating a new customer.
		globalParameters[ "customerId"] = EntityId;

		return globalParameters;
	}

	protected override Customer GetEntity()
	{
		// The new customer is created only once. Later postbacks reuse the cached object, so
		// earlier edits are kept.
		if ( !EntityId.HasValue && !DataCache.Contains( CustomerDataLoaders.Customer) )
		{
			var customer = new Customer();
			customer.PasswordNonRepeatCount = 5;
			customer.MinimumPasswordLength = 8;
			customer.DaysPasswordIsValid = 180;
			customer.FailedLoginAttemptsAllowed = 3;
			customer.IsReferenceIdEditAllowed = true;
			DataCache.AddCachedObject( CustomerDataLoaders.Customer, customer );
		}

		return DataCache.GetCachedObject<int, Customer>( CustomerDataLoaders.Customer);
	}

	public override bool OnSave()
	{
		CustomerManager.UpdateCustomer( Entity );
		return true;
	}
}
