/*
 * Hosts the customer attributes control. GetEntity supplies the customer from the data cache,
 * keyed by the customerId parameter. OnSave sends the edited customer to the customer services
 * update along with the current user's id.
 */
using System;
using CymeVik.Business.Customers;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core;
using System.Collections;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Core;

public class Customers_Update : UpdateEntityBasePage<Customer>
{
    protected Customers_Controls_Attributes Attributes;

    #region Controls

    protected override IDictionary GetDataCacheParameters()
    {
        IDictionary parameters = ContextManager.Current.GetGlobalParameters();

        parameters["customerId"] = EntityId;

        return parameters;
    }

    protected override Customer GetEntity()
    {
        // With no id and nothing cached yet, a new customer with default password and reference id
        // settings is cached once. Later calls during the same edit then return that same object.
        if (!EntityId.HasValue && !DataCache.Contains(CustomerDataLoaders.Customer))
        {
            Customer newCustomer = new Customer();
            newCustomer.ReferenceIdTemplate = "RI-{Seq:000000}";
            newCustomer.PasswordNonRepeatCount = 5;
            newCustomer.MinimumPasswordLength = 8;
            newCustomer.PasswordRequiresNumber = true;
            newCustomer.DaysPasswordIsValid = 180;
            newCustomer.IsReferenceIdEditAllowed = true;
            newCustomer.IsActive = true;
            newCustomer.AbVersion = "new-encounter-update";
            DataCache.AddCachedObject(CustomerDataLoaders.Customer, newCustomer);
        }
    
        return DataCache.GetCachedObject<int, Customer>(CustomerDataLoaders.Customer);
    }

    #region Attributes

    public override bool OnSave()
    {
        // Returns true without checking any result of the update call.
        ServiceLocator<ICustomerServices>.Instance.Update(CymeVikPrincipal.Current.UserId, Entity, true);
        return true;
    }

    #endregion

    #endregion

}
