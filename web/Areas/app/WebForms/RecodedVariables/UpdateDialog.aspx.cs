/*
 * Popup page that edits one recoded variable of the cached data set, and creates the variable
 * first when no entity id is given. On the first non-postback load it stores a clone of the data
 * set as "EntityCopy" and the recoded variable under "RecodedVariable". Later requests read the
 * variable from the cache. Cancel puts the clone back in place of the data set, which throws away
 * the edits, while save builds the variable's expression and user-defined function. Both paths
 * remove the two cache entries.
 */
using System.Collections;
using CymeVik.Business.DataSets;
using CymeVik.Business.Projects;
using CymeVik.Business.Variables;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.DataLoaders;

public class RecodedVariables_UpdateDialog : PopupUpdateEntityBasePage<DataSetOutputVariableRecoded>
{
    private const string CacheKey = "RecodedVariable";

    protected RecodedVariables_Controls_Attributes Attributes;
    protected RecodedVariables_Controls_Values Values;

    private DataSet DataSet
    {
        get { return DataCache.GetCachedObject<int, bool, bool, bool, bool, DataSet>(DataSetDataLoaders.DataSet); }
    }

    public override bool OnCancel()
    {
        // The clone must be restored before ClearCache runs, because ClearCache removes the copy.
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
        // The Values control's entry validators are disabled before the page's own pre-validation
        // runs.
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
        return ContextManager.Current.GetGlobalParameters();
    }

    private ISearcher Searcher
    {
        get { return DataCache.GetCachedObject<ISearcher>("VariableFinderEntity"); }
    }

    protected override DataSetOutputVariableRecoded GetEntity()
    {
        // The clone is taken before any new variable is created, so cancelling also removes a
        // variable that was created here.
        if (!IsPostBack && !DataCache.Contains(CacheKey))
        {
            DataCache.AddCachedObject("EntityCopy", DataSet.Clone());

            int? recodedVariableId = EntityId;
            if (recodedVariableId == null)
            {
                int variableId = PageParameters.Get<int>("VariableId");
                ISearcherEntity variable = Searcher.FindVariable(variableId, null);
                DataSetOutputVariableRecoded recodedVariable = DataSet.CreateRecodedVariable(variableId);
                // The export name is the source variable's code plus a suffix, so code "AGE"
                // becomes "AGE_recoded".
                recodedVariable.OutputVariable.DataExportName = variable.Code + "_recoded";
                recodedVariableId = recodedVariable.OutputVariable.DataSetOutputVariableId;
            }

            DataCache.AddCachedObject(CacheKey, DataSet.GetRecodedVariable((int)recodedVariableId));
        }
        return DataCache.GetCachedObject<DataSetOutputVariableRecoded>(CacheKey);
    }

    protected DataSetOutputVariable Attributes_GetData()
    {
        return Entity.OutputVariable;
    }
}
