/*
 * Holds a role's id, name and type, plus an optional site id and name, exposed through read-only
 * properties.
 */
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.UI.App_Code {
    public class ProjectSiteRole {
        private int _roleId;
        private string _roleName;
        private RoleType _roleType;
        /// <summary>
        /// Left null by the three-argument constructor, as is _siteName, so a role created without
        /// a site has neither.
        /// </summary>
        private int? _siteId;
        private string _siteName;

        public int RoleId {
            get {
                return _roleId;
            }
        }

        public string RoleName {
            get {
                return _roleName;
            }
        }

        public RoleType RoleType {
            get {
                return _roleType;
            }
        }

        public int? SiteId {
            get {
                return _siteId;
            }
        }

        public string SiteName {
            get {
                return _siteName;
            }
        }

        public ProjectSiteRole(int roleId, string roleName, RoleType roleType) {
            _roleId = roleId;
            _roleName = roleName;
            _roleType = roleType;
        }

        /// <summary>
        /// Site-bound form. The siteId parameter is nullable, so a site name can come with no site
        /// id.
        /// </summary>
        public ProjectSiteRole(int roleId, string roleName, RoleType roleType, int? siteId, string siteName) {
            _roleId = roleId;
            _roleName = roleName;
            _roleType = roleType;
            _siteId = siteId;
            _siteName = siteName;
        }
    }
}
