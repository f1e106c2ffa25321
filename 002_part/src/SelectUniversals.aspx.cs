/*
 * Page for a Project entity whose data cache uses the global context parameters and whose entity
 * comes from the cached ProjectDataLoaders.Project loader.
 */
using System.Collections;
using CymeVik.Business.ProjectsNS;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;

public partial class VariableGroups_SelectUniversals : EntityBasePage<Project>
{
    protected override IDictionary GetDataCacheParameters()
    {
        return ContextManager.Current.GetGlobalParameters();
    }

    protected override Project GetEntity()
    {
        return DataCache.GetCachedObject<int, int, int, Project>(ProjectDataLoaders.Project);
    }
}
