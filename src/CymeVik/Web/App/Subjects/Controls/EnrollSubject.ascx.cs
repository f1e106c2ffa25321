/*
 * Lets a user pick the site a subject is enrolled at, offering only sites where the signed-in user
 * holds SubjectManagement on the current project. The dropdown's change event stores the chosen id
 * in ViewState through SiteIdString, whose setter keeps it only when it names one of those sites.
 * SiteName then looks the stored id up again to get its name.
 */
using CymeVik.Business.UserNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Security;
using CymeVik.Common.Core.Security;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace CymeVik.Web.App.Subjects.Controls
{
    /// <summary>
    /// UI to enroll a subject onto a project
    /// </summary>
    public class EnrollSubject : BaseUserControl
    {

       
        private IList<UserRoleAssignment> _sites;

        protected DropDownList SiteDrop;

        /// <summary>
        /// Gets the selected site id.
        /// </summary>
        /// <value>
        /// The selected site id.
        /// </value>
        public Int32 SelectedSiteId
        {
            // int.Parse throws when the dropdown's selected value is empty or not numeric.
            get { return int.Parse(this.SiteDrop.SelectedValue); }
        }

        public String SiteIdString
        {
            get { return (String)this.ViewState["SiteIdValue"]; }
            set
            {
                // Null or empty is ignored and keeps the previously stored id. A non-numeric value
                // throws a FormatException, and a number not found among Sites is silently
                // dropped.
                if (String.IsNullOrEmpty(value))
                {
                    return;
                }

                // make sure we can turn the value into an int
                //      if this fails, we have a malformed string
                int siteId = int.Parse(value);

                // validate the string
                bool found = this.Sites.Any(s => s.SiteId == siteId);
                if (found)
                {
                    this.ViewState["SiteIdValue"] = value;
                }
            }
        }

        protected String SiteName
        {
            get
            {
                String siteIdString = this.SiteIdString;
                if (String.IsNullOrEmpty(siteIdString))
                {
                    return "";
                }

                int siteId = int.Parse(siteIdString);
                var site = this.Sites.FirstOrDefault(s => s.SiteId == siteId);

                return site == null ? "" : site.SiteName;
            }
        }

        /// <summary>
        /// Built once per control instance, and needs a current project, since Value throws when
        /// there is none. Assignments without a site are dropped and the rest are collapsed to the
        /// first per site, so assignments at sites 5, 5 and 7 give two entries.
        /// </summary>
        protected IList<UserRoleAssignment> Sites
        {
            get
            {
                if (_sites == null)
                {
                    Int32 projectId = ContextManager.Current.CurrentProjectId.Value;
                    _sites = CymeVikPrincipal.Current.SecurityContext.GetRoleAssignments(CustomerId, projectId, null, UserPermission.SubjectManagement)
                        .Where(a => a.SiteId != null).GroupBy(a => a.SiteId).Select(g => g.First()).ToList();
                }

                return _sites;
            }
        }




        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Attached on every load, because event handlers wired in code do not persist between
            // ASP.NET requests.
            this.SiteDrop.SelectedIndexChanged += new EventHandler(OnSiteChanged);
        }


        protected void OnSiteChanged(Object sender, EventArgs e)
        {
            this.SiteIdString = ((ListControl)sender).SelectedValue;
        }

    }


}
