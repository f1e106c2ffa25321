/*
 * Shows a PDF report for the logged-in subject in the browser. Entity is built from the report id,
 * name and description in the page parameters and cached. ReportUrl turns these, together with the
 * subject and encounter, into a binary report link. A startup script then calls loadReport with
 * that link on the first load and again on each submit.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using CymeVik.Common.Core.Entities;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Reports;
using CymeVik.Business.ProjectsNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Controls.Input.DataBound;
using CymeVik.Common.Core.EventArgs;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Business.LookupsNS;
using CymeVik.Business.IntervalsNS;
using System.Linq;
using CymeVik.Data.Xsd;
using CymeVik.Common.Core.Entities.Query;
using CymeVik.Business.QueryNS;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.Reports;
using CymeVik.Common.Core.Applications;
using System.Collections;
using CymeVik.Web.UI.Core.Pages;

public class SubjectHome_ViewReport : BasePage
{
    /// <summary>
    /// Name and Description are URL-decoded before they are stored. The entity is built once per
    /// cache lifetime, under the key "Entity".
    /// </summary>
    public IDescriptiveEntity Entity
    {
        get
        {
            if (!DataCache.Contains("Entity"))
            {
                int entityId = PageParameters.Get<int>("EntityId");
                string name = Server.UrlDecode(PageParameters.Get("Name"));
                string description = Server.UrlDecode(PageParameters.Get("Description"));

                DescriptiveEntity entity = new DescriptiveEntity(entityId, name, description);

                DataCache.AddCachedObject("Entity", entity);
            }

            return DataCache.GetCachedObject<DescriptiveEntity>("Entity");
        }
    }

    public ReportType ReportType
    {
        get { return PageParameters.Get<ReportType>("ReportType"); }
    }

    /// <summary>
    /// The link always carries ReportType.Subject, whatever the ReportType page parameter says. The
    /// subject id comes from the login rather than from the query. Output is always PDF.
    /// </summary>
    public string ReportUrl
    {
        get
        {
            IDictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("ProjectId", PageParameters.Get<int>("ProjectId"));
            parameters.Add("EncounterId", PageParameters.Get<int?>("EncounterId"));
            parameters.Add("Name", PageParameters.Get("Name"));
            parameters.Add("Description", PageParameters.Get("Description"));
            parameters.Add("SubjectId", SessionManager.AuthorizationContext.LoginResult.UsersSubjectId);
            parameters.Add("ReportType", ReportType.Subject);

            return PageLinks.Reports.Binary.UrlCreator(Entity.EntityId, ReportOutputType.Pdf, false, parameters).Create();

        }
    }

    public SubjectHome_ViewReport()
    {
        ResetPageHistory = false;
        AddToHistory = false;
    }

    protected override IDictionary GetDataCacheParameters()
    {
        return ContextManager.Current.GetGlobalParameters();
    }
   
    /// <summary>
    /// The display name gets " - " plus the report name only on the first load. On postbacks the
    /// script is registered by Submit_Click instead.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            PageInfo info = PageInfo;
            info.DisplayName = info.DisplayName + " - " + PageParameters.Get("Name");
            string src = String.Format("loadReport('{0}');", ReportUrl);
            ScriptManager.RegisterStartupScript(this, GetType(), "loadReport", src, true); 

        }
    }
    protected void Submit_Click(object sender, EventArgs e)
    {
        string src = String.Format("loadReport('{0}');", ReportUrl);
        // The same script key as in Page_Load is used, so at most one loadReport call is
        // registered per response.
        ScriptManager.RegisterStartupScript(this, GetType(), "loadReport", src, true); 
    }
    
}
