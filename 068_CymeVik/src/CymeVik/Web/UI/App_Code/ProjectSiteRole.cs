/*
 * Read-only holder for a role's id, name and type, optionally tied to a site by id and name. Every
 * field is readonly and set in a constructor, so a value cannot change after creation. Only the
 * five-argument constructor assigns the site fields. With the three-argument one, SiteId stays
 * null and SiteName stays null, which callers can use to tell a role without a site.
 */
namespace CymeVik.Web.UI.App_Code {
    using System.Web.UI.WebControls;
    using CymeVik.Business;
    using CymeVik.Common.Core.Enums;
    using CymeVik.Core.Enums;
    using CymeVik.Core.Exceptions;
    using CymeVik.Core.Projections;
    using CymeVik.Web.UI.Core.Security;
    using CymeVik.Web.UI.Core.UserControls;
    using CymeVik.Web.UI.Forms;
    using CymeVik.Web.UI.Navigation.Pages;

    public class ProjectSiteRole {
        private readonly int _roleId;
        private readonly string _roleName;
        private readonly RoleType _roleType;
        /// <summary>
        /// Nullable so that a role without a site has no site id.
        /// </summary>
        private readonly int? _siteId;
        private readonly string _siteName;

        public int RoleId {
            get {
                return this._roleId;
            }
        }
        public string RoleName {
            get {
                return this._roleName;
            }
        }
        public RoleType RoleType {
            get {
                return this._roleType;
            }
        }
        public int? SiteId {
            get {
                return this._siteId;
            }
        }
        public string SiteName {
            get {
                return this._siteName;
            }
        }

        /// <summary>
        /// Role without a site: SiteId and SiteName keep their default null.
        /// </summary>
        public ProjectSiteRole(int roleId, string roleName, RoleType roleType) {
            this._roleId = roleId;
            this._roleName = roleName;
            this._roleType = roleType;
        }

        /// <summary>
        /// Role tied to a site; siteId may still be passed as null.
        /// </summary>
        public ProjectSiteRole(int roleId, string roleName, RoleType roleType, int? siteId, string siteName) {
            this._roleId = roleId;
            this._roleName = roleName;
            this._roleType = roleType;
            this._siteId = siteId;
            this._siteName = siteName;
        }
    }
}
