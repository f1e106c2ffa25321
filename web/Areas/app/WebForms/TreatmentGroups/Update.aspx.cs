/*
 * Edits a treatment group that belongs to the cached randomization configuration. GetEntity
 * resolves the group id from ViewState or EntityId; when neither is set, it creates a new group
 * and adds it to the parent. The group is then cached for the rest of the request, and OnSave
 * copies the form fields into it. ValidateTreatmentCode relies on GetEntity having set the id
 * first.
 */
using System.Collections;
using CymeVik.Business.Randomizers;
using CymeVik.Common.Core.Entities;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Common.Core.Utils;
using CymeVik.Business.Managers;

using CymeVik.Web.UI.Controls;

using CymeVik.Common.Core.Enums;

using CymeVik.Web.UI.DataLoaders;

using CymeVik.Common.Core;

using CymeVik.Common.Core.FunctionInvoker;

using CymeVik.Common.Core.License;


using CymeVik.Web.UI.Navigation;
using CymeVik.Web.UI.Security;

public partial class TreatmentGroups_Update : UpdateEntityBasePage<TreatmentGroupImpl>
{


    #region SessionKeys

    private int? TreatmentGroupId
    {
        // Kept in ViewState so that a group created on the first request is found again on
        // postbacks instead of being created anew.
        get { return (int?) ViewState["TreatmentGroupId"]; }
        set { ViewState["TreatmentGroupId"] = value; }
    }

    #endregion

    protected override IDictionary GetDataCacheParameters()
    {
        var parameters = ContextManager.Current.GetGlobalParameters();

        return parameters;
    }

    public override bool OnSave()
    {
        UpdateProperites();
        return true;
    }

    private void UpdateProperites()
    {
        TreatmentGroupImpl treatmentGroup = Entity;
        treatmentGroup.TreatmentCode = TreatmentCode.Text;
        treatmentGroup.DisplayName = DisplayName.Text;
        treatmentGroup.TreatmentName = TreatmentName.Text;
        // int.Parse throws FormatException for non-numeric text and OverflowException for values
        // outside the int range.
        treatmentGroup.TreatmentWeight = int.Parse(TreatmentWeight.Text);
    }

    protected RandomizationConfiguration GetParent()
    {
        Function<int, int, RandomizationConfiguration> loader = RandomizationDataLoaders.RandomizationConfiguration;
        return DataCache.GetCachedObject(loader, true);
    }



    protected override TreatmentGroupImpl GetEntity()
    {
        if (_cachedTreatmentGroup!=null)
            return _cachedTreatmentGroup;
        

        // Example: a page opened with EntityId 7 copies 7 here. A page opened without one leaves
        // the id empty, so a new group is added below and its id is stored.
        if (!TreatmentGroupId.HasValue && EntityId.HasValue)
            TreatmentGroupId = EntityId;
        var parent = GetParent();
        if (!TreatmentGroupId.HasValue)
        {
            var treatmentGroup = new TreatmentGroupImpl(CymeVikPrincipal.Current.UserId);
            
            treatmentGroup = parent.AddTreatmentGroup(treatmentGroup);
            // The id returned by the parent is stored, so the GetTreatmentGroup lookup below and
            // later postbacks address this same group.
            TreatmentGroupId = treatmentGroup.TreatmentGroupId;
            
        }
        
        _cachedTreatmentGroup = parent.GetTreatmentGroup(TreatmentGroupId.Value);
        return _cachedTreatmentGroup;
    }

    private TreatmentGroupImpl _cachedTreatmentGroup;

    protected CodeMatchResult ValidateTreatmentCode(string exportName)
    {
        var parent = GetParent();

        // A non-null result flags a duplicate code, and null means the code is unique among the
        // parent's groups.
        if (!parent.IsTreatmentCodeUnique(TreatmentGroupId.Value, exportName))
        {
            return new CodeMatchResult();
        }
        return null;
    }
}
