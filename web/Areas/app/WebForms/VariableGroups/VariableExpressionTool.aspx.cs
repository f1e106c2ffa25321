/*
 * Page with page-history reset, history entry and cache reset all turned off, whose data cache
 * uses only the global context parameters.
 */
using System.Collections;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;

public partial class VariableGroups_VariableExpressionTool : BasePage, IDoNotEnforcePageId
{
    public VariableGroups_VariableExpressionTool()
    {
        ResetPageHistory = false;
        AddToHistory = false;
        ResetCache = false;
    }

    protected override IDictionary GetDataCacheParameters()
    {
        return ContextManager.Current.GetGlobalParameters();
    }
}
