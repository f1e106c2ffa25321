/*
 * Edits a subject report template. GetEntity either builds a new template or takes one from the
 * page's data cache, with the template id added to the global cache parameters, and the Attributes
 * user control binds to that entity through Attributes_GetData. Saving and validating both call
 * the control's Save first, so they act on the entity after the form has been written to it.
 */
using System;
using System.Web;
using System.Collections;
using System.Web.Caching;
using System.Web.SessionState;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using System.Resources;
using System.Web.Security;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Data.SqlClient;
using CymeVik.Business.AccountNS;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.ProjectsNS.ReportTemplates;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Entity;
using CymeVik.Web.UI.AJAX;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Controls.Grid;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Drawing;
using CymeVik.Web.UI.SiteMap;
using CymeVik.Web.UI.Utilities;
using CymeVik.Web.UI.WebControls;
using CymeVik.Web.UI.WebControls.Common;
using CymeVik.Web.UI.WebControls.Inputs;
public partial class SubjectReports_Update : CymeVik.Web.UI.Core.UpdateEntityBasePage<CymeVik.Business.ProjectsNS.ReportTemplates.SubjectReportTemplate> {

    public override bool OnSave() {
        ((UpdateEntityUserControl<SubjectReportTemplate>)this.Attributes).Save();
        SubjectReportTemplate report = this.GetEntity();
        SubjectReportTemplateManager.UpdateData(report);
        return true;
    }

    protected override IDictionary GetDataCacheParameters() {
        IDictionary param = ContextManager.Current.GetGlobalParameters();
        param.Add("subjectReportTemplateId", this.EntityId);
        return param;
    }

    protected override SubjectReportTemplate GetEntity() {
        CymeVik.Common.Core.FunctionInvoker.Function<int, int, int, SubjectReportTemplate> func = SubjectReportDataLoaders.SubjectReport;
        SubjectReportTemplate value;
        // A new template is built only when there is no id and nothing is cached yet, so repeated
        // calls on a new record reuse one instance; ProjectId must then have a value.
        if (((this.EntityId == null) 
                    && (this.DataCache.Contains(func) == false))) {
            value = new SubjectReportTemplate(this.UserId, this.CustomerId, this.ProjectId.Value);
            this.DataCache.AddCachedObject(func, value);
        }
        return this.DataCache.GetCachedObject<int, int, int, SubjectReportTemplate>(func, true);
    }

    protected SubjectReportTemplate Attributes_GetData() {
        return this.Entity;
    }
    protected void Validate_Click(object sender, EventArgs e) {
        ((UpdateEntityUserControl<SubjectReportTemplate>)this.Attributes).Save();
        // Reset first so a success from an earlier click doesn't stay visible after a failed
        // validation.
        ValidateSuccessful.Visible = false;
        if (this.Attributes.ValidateTemplate()) {
            ValidateSuccessful.Visible = true;
        }
        // Rebinds so the page shows the state after Save and validation.
        this.ReDataBind();
    }
}
