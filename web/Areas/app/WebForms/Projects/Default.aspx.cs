/*
 * Project home page that lists the customer's projects, supplies cache parameters and deletes
 * projects. The project list comes from the data cache, which the delete handler keeps in step
 * without reloading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Security;
using CymeVik.Core;
using CymeVik.Core.Caches;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Constants;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Security;
using CymeVik.Core.Value;
using System.Collections;
using CymeVik.Business.Services;

public class Projects_Default : BasePage {
    #region Fields

    protected NavigationPanel NavigationPanel;
    protected ActivationButton ProjectsButton, ImportButton;
    protected ActivatableControlPanel ActivatableControlPanel;
    protected Projects_Controls_List ProjectList;
    protected Projects_Controls_Import Import;

    #endregion

    /// <summary>
    /// True when the customer has at least one project or one site. For example, 0 projects and 2
    /// sites gives true, and 0 and 0 gives false.
    /// </summary>
    protected bool CanCreateNewProjects {
        get {
            int projectCount = GetData_Projects().Count;

            int siteCount = ServiceLocator<ISiteServices>.Instance.GetSites( base.CustomerId ).Count;

            return ( projectCount > 0 || siteCount > 0 );
        }
    }

    /// <summary>
    /// The cached project table is copied into a list of rows.
    /// </summary>
    public List<ProjectDataSet.ProjectRow> GetData_Projects() {
        return DataCache.GetCachedObject<int, int, bool, ProjectDataSet.ProjectDataTable>( ProjectDataLoaders.ProjectList )
            .ToList();
    }

    /// <summary>
    /// Used to add custom values to global data cache parameters
    /// </summary>
    protected override IDictionary GetDataCacheParameters() {
        var parameters = ContextManager.Current.GetGlobalParameters();

        var customerLicense = CustomerCache.GetValue( CustomerId ).CustomerLicense;
        // Any customer license object counts as unlimited subjects; a null license gives false.
        var unlimitedSubjects = customerLicense == null ? false : true;

        parameters.Add( "isUnlimitedSubjects", unlimitedSubjects );
        return parameters;
    }

    /// <summary>
    /// The project is deleted first, then its row is removed from the cached table so the list can
    /// rebind without a reload, and finally the project's cached values are cleared.
    /// </summary>
    protected void Project_DeleteItem( int entityId, object sender, EventArgs e ) {
        ProjectManager.Delete( entityId );
        DataSetUtils.DeleteRowAndAcceptChanges( DataCache.GetCachedObject<int, int, bool, ProjectDataSet.ProjectDataTable>( ProjectDataLoaders.ProjectList ), "ProjectId", entityId );

        ProjectList.ReDataBind();

        // clear project specific caches
        ServiceLocator<ICacheServices>.Instance.ClearProjectValue( entityId );
    }
}
