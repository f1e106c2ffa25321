/*
 * A page that lists the reports of the selected project. It implements IProjectSelector so the
 * toolbar project drop can notify it. List_GetData loads the reports once into the page cache
 * under the key "Reports". OnProjectChanged clears that cache and rebinds the list, so the reports
 * are fetched again for the new project.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;


using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core;

using CymeVik.Web.UI;
using CymeVik.Web.UI.Controls.Input.DataBound;
using CymeVik.Web.UI.Controls.Toolbar;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Resources;
using CymeVik.Web.UI.Reports;

public class Reports_Default : BasePage, IProjectSelector
{
    protected ToolbarProjectDrop ProjectDrop;
    protected Reports_Controls_List List;

    /// <summary>
    /// Cache parameters come from the global context parameters rather than from page-specific
    /// values.
    /// </summary>
    protected override IDictionary GetDataCacheParameters()
    {
        return ContextManager.Current.GetGlobalParameters();
    }

    public ToolbarProjectDrop ProjectDropControl
    {
        get { return this.ProjectDrop; }
    }

    public void OnProjectChanged()
    {
        // Without this, List_GetData would return the previous project's cached "Reports" entry.
        this.DataCache.Clear();
        this.List.ReDataBind();
    }

    #region List-Delegated Methods
    protected List<IDescriptiveEntity> List_GetData()
    {
        // The reports are fetched only when the cache lacks the key, and they are fetched for the
        // current ProjectValue.
        if (!this.DataCache.Contains("Reports"))
        {
            ReportManager reportManager = new ReportManager();
            this.DataCache.AddCachedObject("Reports", reportManager.GetReports(this.ProjectValue));
        }

        return this.DataCache.GetCachedObject<List<IDescriptiveEntity>>("Reports");
    }
    #endregion
}
