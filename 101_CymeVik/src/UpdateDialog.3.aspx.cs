/*
 * Popup dialog for creating or editing a recoded variable inside a cached data set. On the first
 * non-postback load it stores a clone of the data set as "EntityCopy", creates the recoded
 * variable if no entity id was given, and caches the edited variable. Cancel restores the clone.
 * Save builds the expression and user-defined function. Both cancel and save drop the two cache
 * entries.
 */
using System.Collections;
using CymeVik.Business.DataSets;
using CymeVik.Business.Projects;
using CymeVik.Business.Variables;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.DataLoaders;

public partial class RecodedVariables_UpdateDialog : PopupUpdateEntityBasePage<DataSetOutputVariableRecoded>
{
    private const string CacheKey = "RecodedVariable";

    private DataSet DataSet
    {
        get { return DataCache.GetCachedObject<int, bool, bool, bool, DataSet>(DataSetDataLoaders.DataSet); }
    }

    public override bool OnCancel()
    {
        // Putting the clone back undoes changes made to the cached data set, such as a recoded
        // variable created by GetEntity.
        DataCache.ReplaceCachedObject(DataSetDataLoaders.DataSet, DataCache.GetCachedObject<DataSet>("EntityCopy"));
        ClearCache();
        return base.OnCancel();
    }

    private void ClearCache()
    {
        DataCache.Remove("EntityCopy");
        DataCache.Remove(CacheKey);
    }

    public override void PreValidate()
    {
        Values.PreValidate();
        base.PreValidate();
    }

    public override bool OnSave()
    {
        Entity.CreateExpressionAndUserDefinedFunction();
        ClearCache();
        return true;
    }

    protected override IDictionary GetDataCacheParameters()
    {
        var parameters = ContextManager.Current.GetGlobalParameters();
        return parameters;
    }

    private ISearcher Searcher
    {
        get { return DataCache.GetCachedObject<ISearcher>("VariableFinderEntity"); }
    }

    protected override DataSetOutputVariableRecoded GetEntity()
    {
        if (!IsPostBack && !DataCache.Contains(CacheKey))
        {
            // The clone is taken before any new variable is created, so cancelling removes that
            // variable again.
            DataCache.AddCachedObject("EntityCopy", DataSet.Clone());

            // Add new recoded variable
            var recodedVariableId = EntityId;
            if (EntityId == null)
            {
                var variableId = PageParameters.Get<int>("VariableId");
                var variable = Searcher.FindVariable(variableId);
                var recodedVariable = DataSet.CreateRecodedVariable(variableId);
                // A new variable's export name is the source variable's code plus "_recoded", so
                // code AGE gives AGE_recoded.
                recodedVariable.OutputVariable.DataExportName = variable.Code + "_recoded";
                recodedVariableId = recodedVariable.OutputVariable.DataSetOutputVariableId;
            }

            DataCache.AddCachedObject(CacheKey, DataSet.GetRecodedVariable(recodedVariableId.Value));
        }
        return DataCache.GetCachedObject<DataSetOutputVariableRecoded>(CacheKey);
    }

    protected DataSetOutputVariable Attributes_GetData()
    {
        return Entity.OutputVariable;
    }
}
