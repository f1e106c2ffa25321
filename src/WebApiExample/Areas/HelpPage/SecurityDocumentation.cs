using System.Collections.Generic;
using CymeVik.Common.Core.Enums;

namespace WebApiExample.Areas.HelpPage
{
    /// <summary>
    /// The documentation for authorization and authentication of an API.
    /// </summary>
    public class SecurityDocumentation
    {
        public bool RequiresAuthentication { get; set; }

        /// <summary>
        /// Permissions a caller must hold; may be null when no roles are set.
        /// </summary>
        public IList<UserPermission> Roles { get; set; }
    }
}
