/*
 * Lets the user choose the site at which a subject is enrolled. The sites are those where the user
 * holds SubjectManagement in the current project, sorted by name. The chosen site id is kept in
 * ViewState only when it is one of those sites, and SiteName maps the stored id back to its
 * display name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Services;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;

namespace CymeVik.Web.App.Subjects.Controls
{
    public partial class EnrollSubject : BaseUserControl
    {
        /// <summary>
        /// Filled on the first read of Sites and then reused for the rest of this control instance.
        /// </summary>
        private IList<UserRoleProjectSiteDataSet.UserRoleProjectSiteRow> _sites;

        protected DropDownList SiteDrop;

        public int SelectedSiteId
        {
            // int.Parse throws if the drop-down has no numeric selected value.
            get { return int.Parse(SiteDrop.SelectedValue); }
        }

        public string SiteIdString
        {
            get { return (string) ViewState["SiteIdValue"]; }
            set
            {
                // Null or empty input is ignored, so the previously stored id stays.
                if (String.IsNullOrEmpty(value)) return;

                // A non-numeric value throws a FormatException here, before the scope check.
                int siteId = int.Parse(value);
                bool isSiteInScope = Sites.Any(s => s.SiteId == siteId);
                if (isSiteInScope)
                    ViewState["SiteIdValue"] = value; // save it only of its a valid site
            }
        }

        protected string SiteName
        {
            get
            {
                string siteIdString = SiteIdString;
                if (String.IsNullOrEmpty(siteIdString)) return "";
                
                int siteId = int.Parse(siteIdString);
                var site = Sites.FirstOrDefault(s => s.SiteId == siteId);
                if (site != null) return site.SiteName;

                return "";
            }
        }

        protected IList<UserRoleProjectSiteDataSet.UserRoleProjectSiteRow> Sites
        {
            get
            {
                if (_sites == null)
                {
                    // Value throws if there is no current project.
                    int projectId = ContextManager.Current.CurrentProjectId.Value;
                    ProjectRoles roles = SessionManager.AuthorizationContext.GetProjectRoles(projectId);
                    _sites = roles.GetProjectSitesForRole(SystemRole.SubjectManagement).OrderBy(s => s.SiteName).ToList();
                }

                return _sites;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The handler is attached on every load because event subscriptions do not carry over
            // between postbacks.
            SiteDrop.SelectedIndexChanged += OnSiteChanged;
        }

        protected void OnSiteChanged(object sender, EventArgs e)
        {
            ListControl control = (ListControl) sender;
            SiteIdString = control.SelectedValue;
        }
        
    }
}
