/*
 * View model for the portal login form. Username and Password are required by attributes, and
 * Validate adds one cross-field rule on top.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using CymeVik.Business.Portals;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Core.Mvc.Extensions;

namespace CymeVik.Web.UI.CustomPortal
{
    public class CustomPortalLoginModel : CustomPortalUpdateModel
    {
        [Required]
        public string Password { get; set; }

        public string ReferenceId { get; set; }

        [Required]
        public string Username { get; set; }

        public bool LoginAsSubject { get; set; }

        public CustomPortalLoginModel()
            : base(0, "", PortalUrlType.None)
        {
        }

        public CustomPortalLoginModel(int portalId, string pagePath, PortalUrlType matchMethod)
            : base(portalId, pagePath, matchMethod)
        {
        }

        protected override IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            var h = new ReflectionHelper<CustomPortalLoginModel>();
            var results = new List<ValidationResult>();

            // ReferenceId is required only when LoginAsSubject is set, and an empty string counts
            // as missing. The error is tied to the ReferenceId member, so it shows beside that
            // field.
            if (LoginAsSubject && string.IsNullOrEmpty(ReferenceId))
            {
                results.AddErrorMessage(new[] { h.PN(v => v.ReferenceId) }, ErrorCode.Required, h.PN(v => v.ReferenceId));
            }

            return results;
        }
    }
}
