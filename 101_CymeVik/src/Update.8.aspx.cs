/*
 * Edit page for a medication class. Its data cache key is a static loader function, and GetEntity
 * creates a new class for the current user and customer when there is no entity id and nothing is
 * cached. OnSave copies the attribute form onto the entity before passing it to
 * MedicationClassManager.UpdateData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business;
using CymeVik.Data;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.ControlWrappers;
using CymeVik.Web.UI.Controls.Input.DataBound;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Controls.ListViews.Pager;
using CymeVik.Web.UI.Controls.Navigation;
using CymeVik.Web.UI.Controls.Standard;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Business.MedicationsNS;
using CymeVik.Common.Core;

public partial class MedicationClasses_Update : UpdateEntityBasePage<MedicationClass>
{ 
    /// <summary>
    /// Both the Contains check and the reads in GetEntity use this key.
    /// </summary>
    private static readonly FunctionInvoker.Function<int, int, MedicationClass> DataCacheKey = MedicationDataLoaders.MedicationClass;

    #region UpdateEmianuenceBasePage Members

    public override Boolean OnSave()
    {
        // Must run before UpdateData; without it the values typed into the form would not reach
        // the entity that is saved.
        Attributes.Save();
        MedicationClassManager.UpdateData(Entity);
        return true;
    }

    protected override IDictionary GetDataCacheParameters()
    {
        IDictionary parameters = ContextManager.Current.GetGlobalParameters();
        // Passes the class id to the cache loaders; it is null when a new class is being created.
        parameters.Add(@"medicationClassId",EntityId);
        return parameters;
    }

    protected override MedicationClass GetEntity()
    {
        //get the cached entity
        if (EntityId == null && !DataCache.Contains(DataCacheKey))
        {
            MedicationClass medicationClass = new MedicationClass(SessionManager.AuthorizationContext.UserId, SessionManager.AuthorizationContext.CustomerId);
            DataCache.AddCachedObject(DataCacheKey, medicationClass);
        }
        return DataCache.GetCachedObject<int, int, MedicationClass>(DataCacheKey, true);
    }

    #endregion
}
