/*
 * Backs a page whose entity is a project loaded from the data cache, using the request's global
 * parameters.
 */
using CymeVik.Web.UI.Core;
using CymeVik.Business.ProjectsNS;
using CymeVik.Web.UI.DataLoaders;
using System.Collections;
using System.Web.UI;
using CymeVik.Business.Variables;
using CymeVik.Common.Core;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.Toolbar;
using CymeVik.Web.UI.Core.UserControls;

public partial class VariableGroups_SelectUniversals : EntityBasePage<Project>
{
    protected ToolbarImageButton SaveAndReturnButton;
    protected ToolbarImageButton SaveAndContinueButton;
    protected CymeVik.Web.UI.Controls.NavigationPanel NavigationPanel;
    protected ActivationButton AttributesButton;
    protected ActivatableControlPanel ActivatableControlPanel;

    #region Methods (2)

    // Protected Methods (2) 

    protected override IDictionary GetDataCacheParameters()
    {
        // The project loader reads its three integer arguments from these parameters.
        return ContextManager.Current.GetGlobalParameters();
    }

    protected override Project GetEntity()
    {
        // The type arguments match the loader's signature: three integer inputs and a Project
        // result.
        return DataCache.GetCachedObject<int, int, int, Project>(ProjectDataLoaders.Project);
    }

    #endregion Methods 
}
