/*
 * Backs a customer edit page. It adds the customer id to the parameters used for cache loading,
 * seeds a new customer with default password and login limits when no id is given, and saves
 * through the customer manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections;
using CymeVik.Web.Common;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;
using fi = CymeVik.Web.UI.Core.PageLoadImageIndexes;
using CymeVik.Web.UI.Core.Helpers;
using CymeVik.Business.LessonPlans;
using CymeVik.Business.Users;
using CymeVik.Business.Steps;
using CymeVik.Business.Customers;

public partial class Customers_Update : CymeVik.Web.UI.Core.UpdateEntityBasePage<CymeVik.Business.Customers.CustomerValue>
{
    protected override IDictionary GetDataCacheParameters()
    {
        IDictionary retVal = ContextManager.Current.GetGlobalParameters();
        // EntityId is nullable and has no value when a new customer is being created.
        retVal["customerId"] = this.EntityId;
        return retVal;
    }

    protected override CymeVik.Business.Customers.CustomerValue GetEntity()
    {
        // A blank customer is created only when there is no id and nothing is cached yet, so a
        // customer already in the cache is never overwritten.
        if ((!this.EntityId.HasValue) && (!this.DataCache.Contains(CustomerDataLoaders.Customer)))
        {
            var p = new CustomerValue();
            p.PasswordNonRepeatCount = 5;
            p.MinimumPasswordLength = 8;
            p.DaysPasswordIsValid = 180;
            p.FailedLoginAttemptsAllowed = 3;
            this.DataCache.AddCachedObject(CustomerDataLoaders.Customer, p);
        }

        // New and existing customers are both read back from the cache here.
        return this.DataCache.GetCachedObject<int, CymeVik.Business.Customers.CustomerValue>(CustomerDataLoaders.Customer);
    }

    public override bool OnSave()
    {
        // The same update call is used for new and existing customers, and success is reported
        // unconditionally.
        CymeVik.Business.Customers.CustomerManager.UpdateCustomer(this.Entity);
        return true;
    }
}
