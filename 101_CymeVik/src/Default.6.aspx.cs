/*
 * Reports page that lists the reports for the selected project. The fetched list is cached under
 * the "Reports" key in the page data cache. Changing the project clears that cache and rebinds the
 * list, so the next fetch reloads for the new project.
 */
using System.Collections;
using System.Collections.Generic;
using CymeVik.Common.Core.Entities;
using CymeVik.Web.UI.Controls.Input.DataBound;
using CymeVik.Web.UI.Controls.Toolbar;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Reports;

public partial class Reports_Default : BasePage, IProjectSelector
{
    protected ToolbarProjectDrop ProjectDrop;

    protected Reports_Controls_List List;

    protected override IDictionary GetDataCacheParameters()
    {
        return ContextManager.Current.GetGlobalParameters();
    }

    #region IProjectSelector Members

    public ToolbarProjectDrop ProjectDropControl
    {
        get { return ProjectDrop; }
    }

    public void OnProjectChanged()
    {
        // Clearing first matters, or List_GetData would keep returning the previous project's
        // cached reports.
        DataCache.Clear();
        List.ReDataBind();
    }

    #endregion

    protected List<IDescriptiveEntity> List_GetData()
    {
        if (!DataCache.Contains("Reports"))
        {
            var reportManager = new ReportManager();
            DataCache.AddCachedObject("Reports", reportManager.GetReports(ProjectValue));
        }
        return DataCache.GetCachedObject<List<IDescriptiveEntity>>("Reports");
    }
}
