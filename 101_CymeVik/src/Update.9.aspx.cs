/*
 * Medication edit page that loads or creates a Medication through the page data cache and saves
 * it. When the loader reports a new entity, GetEntity caches a fresh medication for the session's
 * user and customer. New and existing records are then read back through the same cache call.
 * Cache lookups use the global parameters plus this page's medication id.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.MedicationsNS;
using CymeVik.Common.Core;
using CymeVik.Common.Workers;
using CymeVik.Web.UI.Caching;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.DataLoaders;
using Telerik.Web.UI;
using CymeVik.Web.UI.Core.Security;

public class Medications_Update : UpdateEntityBasePage<Medication>
{
    protected CymeVik.Web.UI.Controls.NavigationPanel NavigationPanel;
    protected CymeVik.Web.UI.Controls.Buttons.ActivationButton AttributesButton;
    protected CymeVik.Web.UI.Controls.Buttons.ActivationButton MedicationClassesButton;
    protected Medications_Controls_Attributes Attributes;
    protected Medications_Controls_MedicationClassList MedicationClassList;

    /// <summary>
    /// Order matters: the attributes control writes its fields into Entity before the manager
    /// persists it. The class list is rebound last, after the update.
    /// </summary>
    public override bool OnSave()
    {
        Attributes.Save();
        MedicationManager.UpdateData(Entity);
        this.MedicationClassList.ReDataBind();

        return true;
    }

    protected override System.Collections.IDictionary GetDataCacheParameters()
    {
        // need to override this, otherwise get data with incorrect parameters
        System.Collections.IDictionary paramters = ContextManager.Current.GetGlobalParameters();
        paramters.Add("medicationId", this.EntityId);
        return paramters;
    }

    protected override Medication GetEntity()
    {
        var loader = MedicationDataLoaders.Medication; 
        // A new medication is stored under the loader key first, so the shared read below returns
        // it instead of loading by id.
        if (IsNewEntity(loader))
        {
            var value = new Medication(SessionManager.AuthorizationContext.UserId, SessionManager.AuthorizationContext.CustomerId);
            DataCache.AddCachedObject(loader, value);
        }

        return DataCache.GetCachedObject<int, int, Medication>(loader, true);
    }
}
