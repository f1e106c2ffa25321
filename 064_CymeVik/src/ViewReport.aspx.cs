/*
 * Shows one report to the logged-in subject by letting client script fetch it from a generated
 * URL. The report's id, name and description come from the query string and are kept in the
 * DataCache as a descriptive entity. ReportUrl combines that id with the project, encounter, name,
 * description and subject into an HTML report link. On first load, and on each Submit click, a
 * startup script is registered that calls loadReport with that URL.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using CymeVik.Business.Reports;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Core.Security.Authentications;
using CymeVik.Web.UI.Navigation;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Reports;


public partial class SubjectHome_ViewReport : BasePage
{
	public CymeVik.Common.Core.Entities.IDescriptiveEntity Entity
	{
		get
		{
			// The entity is built only on the first read. Name and Description are URL-decoded
			// here, while ReportUrl passes the raw query values on.
			if (!DataCache.Contains("Entity"))
			{
				var id = PageParameters.Get<int>("EntityId");
				var name = Server.UrlDecode(PageParameters.Get("Name"));
				var description = Server.UrlDecode(PageParameters.Get("Description"));
				var entity = new CymeVik.Common.Core.Entities.DescriptiveEntity(id, name, description);

				DataCache.AddCachedObject("Entity", entity);
			}

			return DataCache.GetCachedObject<CymeVik.Common.Core.Entities.DescriptiveEntity>("Entity");
		}
	}

	public CymeVik.Business.Reports.ReportType ReportType { get { return PageParameters.Get<CymeVik.Business.Reports.ReportType>("ReportType"); } }
	
	public string ReportUrl
	{
		get
		{
			var parameters = new Dictionary<string, object>();

			parameters.Add("ProjectId", PageParameters.Get<int>("ProjectId"));
			parameters.Add("EncounterId", PageParameters.Get<int?>("EncounterId"));		

			parameters.Add("Name", PageParameters.Get("Name"));
			parameters.Add("Description", PageParameters.Get("Description"));

			parameters.Add("SubjectId", SessionManager.AuthorizationContext.LoginResult.UsersSubjectId);
			parameters.Add("ReportType", ReportType.Subject);
			
			return PageLinks.Reports.Binary.UrlCreator(Entity.EntityId, ReportOutputType.Html, false, parameters).Create();
		}
	}

	public SubjectHome_ViewReport()
	{
		// This page neither resets the page history nor adds itself to it.
		this.ResetPageHistory = false;
		this.AddToHistory = false;
	}

    protected override IDictionary GetDataCacheParameters()
    {
        return ContextManager.Current.GetGlobalParameters();
    }

	protected void Page_Load(object sender, EventArgs e)
	{
		if (!IsPostBack)
		{
			PageInfo.DisplayName = PageInfo.DisplayName + " - " + PageParameters.Get("Name");

			// Both handlers register under the same "loadReport" key, so ScriptManager emits at
			// most one such script per request.
			string script = string.Format("loadReport('{0}');", ReportUrl);
			ScriptManager.RegisterStartupScript(this, GetType(), "loadReport", script, true);
		}
	}

	protected void Submit_Click(object sender, EventArgs e)
	{
		string script = string.Format("loadReport('{0}');", ReportUrl);
		ScriptManager.RegisterStartupScript(this, GetType(), "loadReport", script, true);
	}


}
