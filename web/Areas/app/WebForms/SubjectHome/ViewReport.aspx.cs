/*
 * Shows a report inside this page. The entity being reported on is built from the EntityId, Name
 * and Description page parameters, and ReportUrl builds an HTML report link that a startup script
 * passes to the client-side loadReport function. The constructor turns off both adding this page
 * to the page history and resetting it. The script is registered on the first load and again on
 * each Submit postback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CymeVik.Business.Reports;
using CymeVik.Common.Core.Entities;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Reports;

public partial class SubjectHome_ViewReport : CymeVik.Web.UI.Core.Pages.BasePage
{
  public SubjectHome_ViewReport()
  {
    ResetPageHistory = false;
    AddToHistory = false;
  }

  public IDescriptiveEntity Entity
  {
    get
    {
      // Built once from the URL-decoded Name and Description and cached under "Entity"; later
      // reads reuse it.
      if (!DataCache.Contains("Entity"))
      {
        int entityId = PageParameters.Get<int>("EntityId");
        string name = Server.UrlDecode(PageParameters.Get<string>("Name"));
        string description = Server.UrlDecode(PageParameters.Get<string>("Description"));
        DescriptiveEntity entity = new DescriptiveEntity(entityId, name, description);
        DataCache.AddCachedObject("Entity", entity);
      }

      return DataCache.GetCachedObject<DescriptiveEntity>("Entity");
    }
  }

  /// <summary>
  /// Helper Property for ReportType parameters
  /// </summary>
  public ReportType ReportType
  {
    get
    {
      return PageParameters.Get<ReportType>("ReportType");
    }
  }

  public string ReportUrl
  {
    get
    {
      IDictionary<string, object> queryStringParameters = new Dictionary<string, object>();
      queryStringParameters.Add("ProjectId", PageParameters.Get<int>("ProjectId"));
      queryStringParameters.Add("EncounterId", PageParameters.Get<int?>("EncounterId"));
      // Name and Description are passed on as received, not URL-decoded as they are in Entity.
      queryStringParameters.Add("Name", PageParameters.Get<string>("Name"));
      queryStringParameters.Add("Description", PageParameters.Get<string>("Description"));
      // The subject id comes from the current principal's security context, not from a page
      // parameter.
      queryStringParameters.Add("SubjectId", CymeVik.Web.UI.Security.CymeVikPrincipal.Current.SecurityContext.SubjectId);
      // The report type sent is always SubjectReport, whatever the ReportType page parameter
      // holds.
      queryStringParameters.Add("ReportType", ReportType.SubjectReport);

      // Builds the link for the entity's id with HTML output and the query-string values collected
      // above.
      string reportUrl = PageLinks.Reports.Binary.UrlCreator(Entity.EntityId, ReportOutputType.Html, false, queryStringParameters).Create();
      return reportUrl;
    }
  }

  protected override IDictionary GetDataCacheParameters()
  {
    return CymeVik.Web.UI.Core.ContextManager.Current.GetGlobalParameters();

  }

  protected void Page_Load(object sender, EventArgs e)
  {
    if (!IsPostBack)
    {
      CymeVik.Web.UI.Core.PageInfo pageInfo = PageInfo;
      // The report name is appended to the page title on the first request only.
      pageInfo.DisplayName += " - " + PageParameters.Get<string>("Name");

      // JavaScriptStringEncode escapes the URL so it can sit inside the single-quoted script
      // argument.
      string script = string.Format("loadReport('{0}');", System.Web.HttpUtility.JavaScriptStringEncode(ReportUrl));
      System.Web.UI.ScriptManager.RegisterStartupScript(this, GetType(), "loadReport", script, true);
    }
  }

  protected void Submit_Click(object sender, EventArgs e)
  {
    // Page_Load skips postbacks, so the report is reloaded here when Submit posts back.
    string script = string.Format("loadReport('{0}');", System.Web.HttpUtility.JavaScriptStringEncode(ReportUrl));
    System.Web.UI.ScriptManager.RegisterStartupScript(this, GetType(), "loadReport", script, true);
  }
}
