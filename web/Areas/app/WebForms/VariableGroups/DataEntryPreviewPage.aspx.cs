/*
 * Standalone preview page that binds a data-entry panel through an IVariablePanelItemProvider.
 * Each load first tries the adapter cached under "VariablePanelPreviewAdapter" in the session data
 * cache. Without one, it loads the group named by the EntityId request value through a separate
 * DataCache and wraps it in a PreviewVariablePanelItemProvider. VariableGroup is set only on that
 * second path.
 */
using System;
using System.Collections;
using System.Web.UI;
using CymeVik.Business.Variables;
using CymeVik.Business.Variables.ValueProcessor;
using CymeVik.Common.Core;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.CachedData;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Variables;

public partial class VariableGroups_DataEntryPreviewPage : Page
{
    private VariableGroup _variableGroup;

    public IVariablePanelItemProvider Adapter { get; set; }

    public DataCache DataCache
    {
        get { return SessionManager.DataCache; }
    }

    public VariableGroup VariableGroup
    {
        get { return _variableGroup; }
    }

    protected SessionManager SessionManager
    {
        get { return ContextManager.Current.SessionManager; }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        Adapter = DataCache.GetCachedObject<IVariablePanelItemProvider>("VariablePanelPreviewAdapter");
        if (Adapter == null)
        {
            ContextManager contextManager = ContextManager.Current;
            IDictionary parameters = contextManager.GetGlobalParameters();
            ParameterCollection requestParameters = contextManager.RequestParameters;
            parameters.Add("variableGroupIdentity", requestParameters.Get<int?>("EntityId"));
            // A new DataCache carries these parameters without altering the session cache's own.
            DataCache dataCache = new DataCache();
            dataCache.Parameters = parameters;
            _variableGroup = dataCache.GetCachedObject<int, Identity, VariableGroup>(VariableGroupsDataLoaders.GetVariableGroup, true);
            Adapter = new PreviewVariablePanelItemProvider(_variableGroup);
        }
        DataBind();
    }
}
