/*
 * Holds a project role's id, name and RoleType together with an optional site. Values are set once
 * by a constructor and exposed only through getters, so an instance cannot change after creation.
 */
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Xsd;

namespace App_Code {
    public class ProjectSiteRole {
        private int _roleId;
        private string _roleName;
        private RoleType _roleType;
        private int? _siteId;
        private string _siteName;

        public int RoleId {
            get { return _roleId; }
        }

        public string RoleName {
            get { return _roleName; }
        }

        public RoleType RoleType {
            get { return _roleType; }
        }

        public int? SiteId {
            get { return _siteId; }
        }

        public string SiteName {
            get { return _siteName; }
        }

        /// <summary>
        /// Role without a site: SiteId and SiteName keep their null defaults.
        /// </summary>
        public ProjectSiteRole(int roleId, string roleName, RoleType roleType) {
            _roleId = roleId;
            _roleName = roleName;
            _roleType = roleType;
        }

        /// <summary>
        /// Site-scoped role; siteId may still be null here, so a null SiteId does not prove the
        /// first constructor was used.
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
