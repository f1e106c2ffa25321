/*
 * Registration form model whose validation combines attribute rules with checks that depend on the
 * portal's project and customer. Validate keeps the inherited results and loads the portal by
 * PortalId. From the cached project value it takes the customer id and the name flag, then adds
 * name and password-rule errors.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Applications.Resources;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;
using CymeVik.Web.UI.Core.Mvc;

namespace CymeVik.Web.UI.CustomPortal
{
    public class CustomPortalRegisterModel : CustomPortalAccountUpdateModel
    {
        [DataType(DataType.Password)]
        public string Password { get; set; }

        /// <summary>
        /// ConfirmPassword is required and must equal Password, while Password itself carries no
        /// Required attribute. An empty Password is still checked against the customer's password
        /// rules.
        /// </summary>
        [Required]
        [DataType(DataType.Password)]
        [System.Web.Mvc.Compare("Password")]
        public string ConfirmPassword { get; set; }

        [NotRequired]
        public DateTime? LastUpdateDate { get; set; }

        protected override IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // The base results are copied into a list so errors from this class can be appended to
            // them.
            var results = base.Validate(validationContext).ToList();

            var portalServices = ServiceLocator<IPortalServices>.Instance;
            var userServices = ServiceLocator<IUserServices>.Instance;
            var helper = new ReflectionHelper<CustomPortalRegisterModel>();
            var portal = portalServices.Get(this.PortalId);
            var projectValue = ServiceLocator<ICacheServices>.Instance.GetProjectValue(portal.ProjectId);
            int customerId = projectValue.CustomerId;

            // The inherited FirstName and LastName are required only for projects that show
            // subject names. Each message comes from the page resources, with the member name as
            // its argument.
            if (projectValue.IsSubjectNameShown)
            {
                if (string.IsNullOrEmpty(this.FirstName))
                {
                    results.Add(new ValidationResult(ResourceAccessors.Page.Get("ErrorMessage_" + ErrorCode.Required.ToString(), false, helper.PN(v => v.FirstName)), new[] { helper.PN(v => v.FirstName) }));
                }

                if (string.IsNullOrEmpty(this.LastName))
                {
                    results.Add(new ValidationResult(ResourceAccessors.Page.Get("ErrorMessage_" + ErrorCode.Required.ToString(), false, helper.PN(v => v.LastName)), new[] { helper.PN(v => v.LastName) }));
                }
            }
            // Password rules are looked up per customer, and every returned message becomes a
            // separate result attached to Password. One password can therefore produce several
            // errors.
            IList<ValidationMessage> passwordErrors = userServices.VerifyPasswordRulesLegacy(customerId, this.Password);
            if (passwordErrors.Count > 0)
            {
                foreach (ValidationMessage error in passwordErrors)
                {
                    results.Add(new ValidationResult(error.GetErrorMessage(), new[] { helper.PN(v => v.Password) }));
                }
            }

            return results;
        }

        public CustomPortalRegisterModel()
        {
        }

        public static CymeVik.Business.UserNS.User.ClassMetadata Metadata = CymeVik.Business.UserNS.User.ClassMetadata.Instance;
    }
}
